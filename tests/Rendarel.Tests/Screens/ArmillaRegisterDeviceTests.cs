/*
 * The settings rows that the Armilla sign-in opens (ArmillaViewModel, the cloud environment,
 * RegisterDeviceViewModel: a new device registered, a known one renamed and put in a plant), as the
 * settings screen opens them, on the Armilla cloud stand-in and the mobile workspace of the
 * controller stand-in; the person at the stand-in phone answers the dialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Applica.Resources;
using ArmillaCloud;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using Rendarel.Resources;
using Rendarel.Services;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class ArmillaRegisterDeviceTests : IDisposable
    {
        private const string Email = "ann@example.com";
        private readonly WorkspaceSession session = new WorkspaceSession(true);
        /// <summary>
        /// Created per test; the constructor writes its BaseUrl into the settings file, and Dispose
        /// shuts it down.
        /// </summary>
        private readonly ArmillaCloudStandIn cloud = new ArmillaCloudStandIn(0);
        /// <summary>
        /// Sign-in state lives in this registry. Dispose removes the keys the tests may write, so
        /// every test starts signed out.
        /// </summary>
        private readonly IRegistryService registry = IoC.Instance.Resolve<IRegistryService>();

        public ArmillaRegisterDeviceTests()
        {
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[ARMILLA]\nBaseURL = {cloud.BaseUrl}\n");
            // One user whose profiles carry the developer role, the signed-in kind that the
            // environment and register rows are used with.
            cloud.Users.Add(new ArmillaUser { Tenant = cloud.Tenant, Email = Email, Password = "s3cret", Profiles = { ["contentmanager"] = new[] { "developer" } } });
            // A plant with id P1, offered later when the registered device is put in a plant.
            cloud.Plants.Add(new ArmillaPlant { Id = "P1" });
        }

        public void Dispose()
        {
            new[] { "ContentTenant", "ContentUser", "ContentPassword", "ContentToken", "ContentEnvironment", "PriberoUserEnabled" }.ForEach(key => registry.Remove(key));
            // The mobile workspace is closed only if it loaded, since the sign-in test never opens
            // it.
            if (session.Mobile.DataLoaded)
                session.CloseMobile();
            cloud.Dispose();
            session.Dispose();
        }

        // The settings screen as it comes on screen; the row of the name, once listed
        private static SettingsViewModel.SettingAdapter Row(string name, bool device = false)
        {
            // Initialize runs on every call, so the rows reflect the current sign-in and
            // connection.
            var settings = IoC.Instance.Resolve<SettingsViewModel>();
            settings.Initialize();
            SettingsViewModel.SettingAdapter row = null;
            // Device rows and app rows are separate lists. The row is polled for up to ten
            // seconds; the result is null if it never appears.
            SpinWait.SpinUntil(() => (row = (device ? settings.DeviceSettings : settings.RendarelSettings).FirstOrDefault(item => item.Name == name)) != null, 10000);
            return row;
        }

        private static T Open<T>(SettingsViewModel.SettingAdapter row)
        {
            // Clicking the row pushes its page. The page's binding context must be of the expected
            // type, or IsType fails the test.
            row.OnClick(row);
            return Assert.IsType<T>(WorkspaceSession.Shown.BindingContext);
        }

        [Fact]
        public void ABadPasswordIsRefused_TheRightOneSignsInAndClosesTheScreen_WhichThenSignsOut()
        {
            var armilla = Open<ArmillaViewModel>(Row(RendarelStrings.ArmillaAuth));
            Assert.Equal(ApplicaStrings.Login, armilla.ButtonText);
            int done = 0;
            // Counts ButtonText change notifications: a refused login raises at least one, which
            // the wait below relies on.
            armilla.PropertyChanged += (sender, e) => done += e.PropertyName == nameof(armilla.ButtonText) ? 1 : 0;
            (armilla.Tenant, armilla.UserName, armilla.Password) = (cloud.Tenant, Email, "wrong");
            armilla.Login.Execute(null);
            // The refusal is answered in the dialog that shows the login-failure message.
            session.Confirm(ApplicaStrings.LoginFail);
            Assert.True(SpinWait.SpinUntil(() => done > 0, 10000));
            armilla.Password = "s3cret";
            // The login is executed again until it succeeds, so a slow first attempt does not fail
            // the test.
            Assert.True(SpinWait.SpinUntil(() => { if (!armilla.IsLoginSucessful) armilla.Login.Execute(null); return armilla.IsLoginSucessful; }, 10000));
            // A successful sign-in closes the screen, so the shown page stops being bound to it.
            Assert.True(SpinWait.SpinUntil(() => !(WorkspaceSession.Shown.BindingContext is ArmillaViewModel), 10000));
            // The stored token must be present and decode to an expiry after now.
            Assert.True(registry.TryGetValue("ContentToken", out string token, null) && MobileWorkspace.GetJwtExpirationDate(token) > DateTime.UtcNow);

            // Reopened while signed in, the screen shows the stored tenant and user, and its
            // button reads Logout.
            armilla = Open<ArmillaViewModel>(Row(RendarelStrings.ArmillaAuth));
            Assert.Equal((ApplicaStrings.Logout, cloud.Tenant, Email), (armilla.ButtonText, armilla.Tenant, armilla.UserName));
            // The same Login command now signs out: the tenant empties and the token key is
            // removed.
            armilla.Login.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => armilla.Tenant == string.Empty && !registry.TryGetValue("ContentToken", out string _, null), 10000));
            Assert.Equal(ApplicaStrings.Login, armilla.ButtonText);
        }

        [Fact]
        public void ASignedInDeveloperChoosesTheEnvironment_RegistersTheConnectedDevice_NotWithoutAName_ThenPutsItInAPlant()
        {
            Assert.True(session.OpenMobile());
            // Signs in through the workspace helper rather than the screen, storing into the same
            // registry.
            MobileWorkspace.ArmillaLogin(registry, cloud.Tenant, Email, "s3cret");
            SettingsViewModel.SettingAdapter environment = Row(RendarelStrings.ArmillaEnvironment);
            Assert.Equal("PROD", environment.Value);
            // The row's click blocks while its choice list is up, so it runs on another task while
            // the session picks TEST; it must finish within five seconds.
            var choosing = Task.Run(() => environment.OnClick(environment));
            session.Choose("TEST");
            Assert.True(choosing.Wait(5000));
            Assert.True(registry.TryGetValue("ContentEnvironment", out string chosen, null) && chosen == "TEST");

            var register = Open<RegisterDeviceViewModel>(Row(RendarelStrings.RegisterDevice, true));
            // Two options: option 0 takes the device name and option 1 the plant, which is used on
            // the second visit.
            Assert.True(SpinWait.SpinUntil(() => register.Options.Count == 2, 10000));
            // With the name empty, Next asks for all fields and the cloud stays without devices.
            register.Next.Execute(null);
            session.Confirm(RendarelStrings.FillAllFields);
            Assert.Empty(cloud.Devices);
            register.Options[0].Value = "Boiler";
            Assert.True(SpinWait.SpinUntil(() => { if (cloud.Devices.IsEmpty) register.Next.Execute(null); return !cloud.Devices.IsEmpty; }, 10000));
            Assert.Equal("Boiler", cloud.Devices[0xABCDEF]);
            // A success message follows the registration.
            Assert.NotNull(session.Next(asking => asking.Message == RendarelStrings.RegisterSuccessfull));

            register = Open<RegisterDeviceViewModel>(Row(RendarelStrings.RegisterDevice, true));
            // On the second visit the device is known: the button reads Update and the plant
            // option gains a click handler.
            Assert.True(SpinWait.SpinUntil(() => register.ButtonText == RendarelStrings.Update && register.Options.Count == 2 && register.Options[1].OnClick != null, 10000));
            // Not awaited, because the plant list blocks until P1 is chosen below.
            Task.Run(() => register.Options[1].OnClick(register.Options[1]));
            session.Choose("P1");
            Assert.True(SpinWait.SpinUntil(() => register.Options[1].Value == "P1", 10000));
            register.Options[0].Value = "Boiler 2";
            // Update is executed again until the device is put in a plant; the cloud then holds
            // both the new name and P1.
            Assert.True(SpinWait.SpinUntil(() => { if (cloud.DevicePlants.IsEmpty) register.Next.Execute(null); return !cloud.DevicePlants.IsEmpty; }, 10000));
            Assert.Equal(("Boiler 2", "P1"), (cloud.Devices[0xABCDEF], cloud.DevicePlants[0xABCDEF]));
        }
    }
}
