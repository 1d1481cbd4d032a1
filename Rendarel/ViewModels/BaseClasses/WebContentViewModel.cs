/*
 * Base for screens that show web content served locally. The constructor takes the content URL
 * from AtviseManager and turns on managing the web service. When managing, Initialize resets the
 * display stack and starts the local server if it is not running. Release stops the server only
 * once the display stack is empty, and finalizing pops this view's display before releasing.
 */
using System;
using System.Linq;
using ObvaVex;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.Services;
using ObvaVex.Utils;

namespace Rendarel.ViewModels.BaseClasses {
	/// <summary>
	/// Used for all the screens with Backoffice
	/// </summary>
	public abstract class WebContentViewModel : InteractionCommandsViewModel {
		private LocalServersManager localServersManager;
		protected LocalServersManager LocalServersManager => localServersManager ?? (localServersManager = IoC.Instance.Resolve<LocalServersManager>());

		private AtviseManager atviseManager;
		protected AtviseManager AtviseManager => atviseManager ?? (atviseManager = IoC.Instance.Resolve<AtviseManager>());

		public string WebContentUrl {
			get => webContentUrl;
			set => SetProperty(ref webContentUrl, value);
		}
		private string webContentUrl;

		public bool ManageWebService {
			get => manageWebService;
			set => SetProperty(ref manageWebService, value);
		}
		private bool manageWebService;

		/// <summary>
		/// Resolving AtviseManager here means the IoC container must already hold it when any
		/// subclass is constructed.
		/// </summary>
		public WebContentViewModel() : base() {
			ManageWebService = true;
			WebContentUrl = AtviseManager.GetWebContentUrl();
		}

		public void SetRootFolder(string rootFolder) {
			LocalServersManager.FilesRootPath = rootFolder;
		}

		public override void Initialize() {
			base.Initialize();

			// An empty URL is treated as a setup error, raised before any server is started.
			if(string.IsNullOrEmpty(WebContentUrl)) {
				throw new ArgumentNullException(nameof(WebContentUrl));
			}

			// Does nothing while the server is already active, so an already running server and
			// its display stack are left untouched.
			if(ManageWebService && !LocalServersManager.IsActive) {
				AtviseManager.Clear();
				// "_ root _" es una forma de marcar que se busque la pantalla en la ruta root, ya que al cerrar una pagina el sistema necesita saber que DisplayCode tenia la anterior
				AtviseManager.AddDisplayToStack("_ root _");

				LocalServersManager.StartListen();
			}
		}
		public override void Release() {
			// Keeps the shared server running while any display remains on the stack.
			if(ManageWebService && AtviseManager.DisplaysCodesOnStack.Count() == 0) {
				LocalServersManager.StopListen();
			}

			base.Release();
		}

		public virtual void ShowLoading() { }

		public virtual void HideLoading() { }

		public virtual void OnError() { }

		protected override void OnFinalize() {
			// Pops the display before Release, so Release sees the stack without it and can stop
			// the server when this view was the last one.
			if(ManageWebService) {
				AtviseManager.RemoveAndGetLastStackDisplay();
			}
			Release();

			base.OnFinalize();
		}
	}
}
