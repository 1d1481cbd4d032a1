/*
 * The app's settings store as App.InitIoC registers it: MobileSettingsService over Acr.Settings.
 */
using System;
using ObvaVex;
using ObvaVex.Components.Services;
using Rendarel.Services;
using Xunit;

namespace Rendarel.Tests.Services
{
    /// <summary>
    /// Shares the "IoC" collection with the other tests that reset the global IoC container, so
    /// xUnit does not run them in parallel.
    /// </summary>
    [Collection("IoC")]
    public class SettingsTests
    {
        /// <summary>
        /// Resetting and registering again yields a fresh service instance, so a value read after
        /// the second Start has to come from persistent storage.
        /// </summary>
        private static IRegistryService Start()
        {
            IoC.Reset();
            IoC.Instance.Register<IRegistryService, MobileSettingsService>(true);
            return IoC.Instance.Resolve<IRegistryService>();
        }

        [Fact]
        public void ValuesStoredAreReadBackAfterARestart()
        {
            // A new GUID on each run means the read-back value cannot match a leftover from an
            // earlier run.
            string tenant = Guid.NewGuid().ToString();
            var settings = Start();
            // Reads the stored count with 1 passed as the default; storing it plus one makes the
            // stored value change on every run, e.g. 3 is read and 4 is written.
            settings.TryGetValue("LogExportPeriodDayCount", out int days, 1);
            Assert.True(settings.TrySetValue("ContentTenant", tenant));
            Assert.True(settings.TrySetValue("LogExportPeriodDayCount", ++days));

            settings = Start();
            Assert.True(settings.TryGetValue("ContentTenant", out string storedTenant));
            Assert.Equal(tenant, storedTenant);
            Assert.True(settings.TryGetValue("LogExportPeriodDayCount", out int storedDays, 1));
            Assert.Equal(days, storedDays);
        }
    }
}
