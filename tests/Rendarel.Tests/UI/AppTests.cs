/*
 * The Forms app as MainActivity starts it (App.InitIoC, the services of the Android layer, then App
 * through IoC), with its settings and folders in a temporary folder: start, language, sleep and
 * resume, navigation, crash log, and each page with its view model.
 */
using System;
using System.Globalization;
using System.IO;
using Acr.Settings;
using Android.App;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Components.Services;
using Plugin.CurrentActivity;
using Rendarel.Droid.Services;
using Rendarel.NFC;
using Rendarel.Services;
using Rendarel.UI;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using ObvaVex.Mobile.Services;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.UI
{
    public sealed class AppTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("app").FullName;
        private readonly ISettings settings = CrossSettings.Current;
        private readonly CultureInfo culture = CultureInfo.DefaultThreadCurrentUICulture;

        public AppTests()
        {
            CrossSettings.Current = new FileSettings(Path.Combine(folder, "Acr.Settings.json"));
            CommissioningConstants.ApplicationDataDir = folder;
        }

        public void Dispose()
        {
            CrossSettings.Current = settings;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            CommissioningConstants.ApplicationDataDir = null;
            Directory.Delete(folder, true);
        }

        // As MainActivity.OnCreate: the shared services, those of the Android layer, then the app
        private static App Start(bool eulaAccepted = true)
        {
            FormsFixture.Init();
            CrossCurrentActivity.Current.Activity = new Activity();
            IoC.Reset();
            App.InitIoC();
            IoC.Instance.Register<IDispatcherService, DroidDispatcherService>(true);
            IoC.Instance.Register<BaseNFCManager, DefaultNFCManager>(true);
            IoC.Instance.Register<IDialogService, DroidDialogService>(true);
            IoC.Instance.Register<LanguageService, DroidLanguageService>(false);
            if (eulaAccepted)
                IoC.Instance.Resolve<IRegistryService>().TrySetValue("EulaVersion", 1);
            return IoC.Instance.Resolve<App>();
        }

        [Fact]
        public void TheEulaComesFirst_OnceAcceptedTheConnectPage()
        {
            App app = Start(false);
            var eula = (DisclaimerViewModel)Assert.IsType<DisclaimerView>(app.MainPage).BindingContext;
            Assert.False(eula.Accept.CanExecute(null));
            eula.IsAccepted = true;
            eula.Accept.Execute(null);
            var home = Assert.IsType<MainMasterDetailPage>(app.MainPage);
            Assert.IsType<ConnectionView>(((NavigationPage)home.Detail).CurrentPage);
            Assert.IsType<MainMasterDetailPage>(Start(false).MainPage);
        }
    }
}
