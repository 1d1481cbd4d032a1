using System.Windows.Input;

namespace Rendarel.ViewModels.BaseClasses {
	/// <summary>
	/// Used in all popups shown over the current screen of the app
	/// </summary>
	public abstract class CustomPopupViewModel : BaseMobileNavigableViewModel {
		public CustomPopupViewModel() : base() {
			IsModal = true;
		}

		public string Title {
			get => title;
			set => SetProperty(ref title, value);
		}
		private string title = string.Empty;

		public string CancelText {
			get => cancelText;
			set => SetProperty(ref cancelText, value);
		}
		private string cancelText = string.Empty;

		protected ICommand onCancel;
		public ICommand OnCancel => onCancel ?? (onCancel = new ObvaVex.Components.Commands.DelegateCommand(Disappear));
	}
}
