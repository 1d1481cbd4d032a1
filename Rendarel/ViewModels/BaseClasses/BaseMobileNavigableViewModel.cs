/*
 * Base for navigable mobile view models. It lazily resolves the workspace and NFC manager from IoC
 * and shows or hides the view through Navigator. On Disappear it runs Release before leaving the
 * Navigator, and subclasses extend the empty Initialize and Release hooks. A refresh raises a
 * change notification for every public getter and then repeats up the chain of Parent view models.
 */
using System.Linq;
using Rendarel.NFC;
using Rendarel.Services;
using ObvaVex;
using ObvaVex.Commissioning.Contracts;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Utils;

namespace Rendarel.ViewModels.BaseClasses {
	/// <summary>
	/// Used for all the Mobile Navigable views 
	/// </summary>
	public class BaseMobileNavigableViewModel : BaseServicesViewModel, INavigableViewModel, IInitializer, IReleaser {

		private MobileWorkspace mobileWorkspace;
		private BaseNFCManager baseNFCManager;

		/// <summary>
		/// Resolved once on first use and cached; the cast requires the registered
		/// WorkspaceDesignerViewModel to be a MobileWorkspace.
		/// </summary>
		public MobileWorkspace MobileWorkspace => mobileWorkspace ?? (mobileWorkspace = (MobileWorkspace)IoC.Instance.Resolve<WorkspaceDesignerViewModel>());
		public BaseNFCManager NFCManager => baseNFCManager ?? (baseNFCManager = IoC.Instance.Resolve<BaseNFCManager>());

		public string PageTitle {
			get => pageTitle;
			set => SetProperty(ref pageTitle, value);
		}
		private string pageTitle = string.Empty;

		public BaseMobileNavigableViewModel Parent { get; set; }

		public bool ShowInChildPage { get; set; } = true;

		public string BindId { get; set; }
		public bool IsModal { get; set; }

		public virtual void Appear() {
			Navigator.Instance.Appear(this);
		}

		/// <summary>
		/// Releases first, so subclasses can detach handlers and stop services before the view
		/// leaves the Navigator.
		/// </summary>
		public virtual void Disappear() {
			ReleaseContext(this);
			Navigator.Instance.Disappear(this);
		}
		public virtual void Initialize() {
		}
		public virtual void Release() {
		}

		/// <summary>
		/// Both helpers do nothing when the context lacks the matching interface or is null.
		/// </summary>
		public static void InitializeContext(object context) => (context as IInitializer)?.Initialize();
		public static void ReleaseContext(object context) => (context as IReleaser)?.Release();

		/// <summary>
		/// Uses reflection, so properties that subclasses add are refreshed as well.
		/// </summary>
		public void PropagateRefreshAllPublicProperties() {
			GetType().GetProperties()
				.Where(propertyInfo => propertyInfo.GetMethod != null && propertyInfo.GetMethod.IsPublic)
				.ForEach(propertyInfo => { OnPropertyChanged(propertyInfo.Name); });

			// Propagate changes to parent
			Parent?.PropagateRefreshAllPublicProperties();
		}
	}
}
