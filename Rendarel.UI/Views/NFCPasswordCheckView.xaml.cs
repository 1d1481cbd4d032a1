/*
 * Page that puts the cursor in the password field when shown, and on leaving unfocuses it and
 * removes its behaviors.
 */
using Rendarel.UI.Views.BaseClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFCPasswordCheckView : InitContentPage
    {
        public NFCPasswordCheckView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Focusing here sends typing straight to the password field.
            passwordEntry.Focus();
        }
        protected override void OnDisappearing()
        {
            passwordEntry.Unfocus();
            // Clearing detaches every behavior from the entry, so they stop reacting once the page
            // is gone.
            passwordEntry.Behaviors.Clear();
            base.OnDisappearing();
        }
    }
}
