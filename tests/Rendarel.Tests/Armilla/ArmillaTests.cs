/*
 * Tests that drive the Armilla API helpers against an in-process cloud object, which each test
 * builds afresh with one user and one plant, plus a settings file whose base URL points the API at
 * that cloud. Tests sign in through the token endpoint, turn JSON responses into typed objects,
 * register, rename and place a device in the plant, and follow a metric through a monitored watch.
 * Dispose removes the settings file and the cloud after each test.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ArmillaCloud;
using Newtonsoft.Json;
using ObvaVex.Targeting;
using Rendarel.Armilla;
using Rendarel.Tests.Http;
using Xunit;

namespace Rendarel.Tests.Armilla
{
    /// <summary>
    /// xUnit keeps tests of the same collection from running at the same time, so these tests never
    /// overlap with the other Settings tests.
    /// </summary>
    [Collection("Settings")]
    public sealed class ArmillaTests : IDisposable
    {
        private const string Email = "ann@example.com";
        private readonly ArmillaCloudStandIn cloud = new ArmillaCloudStandIn(0);
        private readonly SettingsFile settings;

        public ArmillaTests()
        {
            settings = new SettingsFile($"[ARMILLA]\nBaseURL = {cloud.BaseUrl}\n");
            cloud.Users.Add(new ArmillaUser { Tenant = cloud.Tenant, Email = Email, Password = "s3cret", Name = "Ann", Profiles = { ["contentmanager"] = new[] { "fw developer" } } });
            cloud.Plants.Add(new ArmillaPlant { Id = "P1", Descriptions = { ["en"] = "Boiler room" }, TimeZone = "Europe/Rome" });
        }

        public void Dispose()
        {
            settings.Dispose();
            cloud.Dispose();
        }

        private static async Task<T> Read<T>(Task<HttpResponseMessage> request)
        {
            using (var response = await request)
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        private async Task<string> SignIn(string password)
        {
            var request = ArmillaAPI.PostToken(cloud.Tenant, Email, password);
            // The request task is awaited twice: first for its status, then Read takes the
            // finished response, reads its body and disposes it. Any status other than OK, such as
            // a wrong password, yields null.
            return (await request).StatusCode == HttpStatusCode.OK ? (await Read<TokenResponse>(request)).Token : null;
        }

        [Fact]
        public async Task SignInWithTheRightPasswordOnlyAndReadTheUser()
        {
            Assert.Null(await SignIn("wrong"));
            var user = await Read<UserResponse>(ArmillaAPI.GetUser(await SignIn("s3cret"), cloud.Tenant, Email));
            Assert.Equal("Ann", user.Name);
            Assert.Equal(new[] { "fw developer" }, user.Profiles["contentmanager"]);
        }

        [Fact]
        public async Task RegisterThenUpdateADeviceInAPlant()
        {
            var token = await SignIn("s3cret");
            // The device is unknown before it is posted, so the HEAD gives NotFound; after
            // PostDevice the same HEAD gives OK.
            Assert.Equal(HttpStatusCode.NotFound, (await ArmillaAPI.HeadDevice(0xABC)).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await ArmillaAPI.PostDevice(token, 0xABC, "Boiler")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await ArmillaAPI.HeadDevice(0xABC)).StatusCode);

            var plant = (await Read<CustomResponse<Plant>>(ArmillaAPI.GetPlants(token, cloud.Tenant))).Resources.Single();
            Assert.Equal("Boiler room", plant.Descriptions["en"]);
            Assert.Equal(HttpStatusCode.OK, (await ArmillaAPI.PatchDevice(0xABC, "Boiler 2")).StatusCode);
            Assert.Equal(HttpStatusCode.OK, (await ArmillaAPI.PostDevicePlant(token, 0xABC, plant.ID)).StatusCode);
            Assert.Equal("P1", (await Read<SimplePlant[]>(ArmillaAPI.GetDevicePlant(token, 0xABC))).Single().Code);
            // The cloud keeps devices by id, so the patched name replaces the one given at
            // registration.
            Assert.Equal("Boiler 2", cloud.Devices[0xABC]);
        }

        [Fact]
        public async Task MonitorAMetricThroughTheWatch()
        {
            cloud.Metrics["P1/D1/Setpoint"] = 21.5;
            var manager = new ArmillaManager(await SignIn("s3cret"), cloud.Tenant, "P1", "D1");
            using (var monitored = new MonitoredWatch(manager, new ArmillaWatch(manager, new ParameterInfo { Name = "Setpoint", DataKind = DataKind.REAL })))
            {
                // The first value seen is the one seeded for P1/D1/Setpoint; after TextValue is
                // set, the next value read back is the new one, 23.5.
                Assert.Equal("21.5", monitored.Next());
                monitored.Watch.TextValue = "23.5";
                Assert.Equal("23.5", monitored.Next());
                Assert.True(monitored.Watch.Read(out var value));
                Assert.Equal(23.5f, value.Value.REAL);
            }
        }
    }
}
