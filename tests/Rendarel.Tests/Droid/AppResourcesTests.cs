/*
 * Checks that the app's package name and version, a bundled asset, the ValueComparisonDialog
 * layout with its list and button, and the app_icon drawable all load through the Android API the
 * tests run on.
 */
using System.IO;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Xunit;
using AppResource = Rendarel.Droid.Resource;

namespace Rendarel.Tests.Droid
{
    public class AppResourcesTests
    {
        [Fact]
        public void TheAppsManifestAssetsLayoutsAndDrawablesLoadThroughTheStandIn()
        {
            var context = Application.Context;
            Assert.Equal(("com.pribero.controlla", "1.0"), (context.PackageName, context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName));
            using (var target = new StreamReader(context.Assets.Open("ACU_HIGH_END.tdef", Access.Streaming)))
                Assert.Contains("Name = ACU_HIGH_END", target.ReadToEnd());

            var comparison = LayoutInflater.From(context).Inflate(AppResource.Layout.ValueComparisonDialog, null);
            Assert.NotNull(comparison.FindViewById<ListView>(AppResource.Id.ValueComparisonDialog_afterList));
            Assert.NotNull(comparison.FindViewById<Button>(AppResource.Id.ValueComparisonDialog_okButton));
            // The drawable is looked up by name at runtime with GetIdentifier instead of through a
            // generated Resource constant.
            Assert.IsType<BitmapDrawable>(context.GetDrawable(context.Resources.GetIdentifier("app_icon", "drawable", context.PackageName)));
        }
    }
}
