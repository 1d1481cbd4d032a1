/*
 * Reports the package name and version of the WebView implementation in use. From API 26 it reads
 * the platform's current WebView package. On older versions it creates a WebView for the current
 * activity, reads the loaded package through reflection on WebViewFactory, and disposes the
 * WebView. Any failure leaves both values null in the returned WebViewInfo.
 */
using Android;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Webkit;
using ObvaVex.Mobile.Contracts;
using Java.Lang;
using Plugin.CurrentActivity;
using System;

namespace ObvaVex.Mobile.Services
{
    public class DroidWebViewInfo : IWebViewInfo
    {
        public WebViewInfo GetCurrent()
        {
            PackageInfo packageInfo = null;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                packageInfo = WebView.CurrentWebViewPackage;
            }
            else
            {
                WebView webView = null;
                try
                {
                    webView = new WebView(CrossCurrentActivity.Current.Activity);

                    var factoryClass = Class.ForName("android.webkit.WebViewFactory");
                    var getLoadedPackageInfo = factoryClass.GetMethod("getLoadedPackageInfo");
                    packageInfo = (PackageInfo)getLoadedPackageInfo.Invoke(null);
                }
                catch (System.Exception e)
                {
                }
                finally
                {
                    webView?.Dispose();
                    webView = null;
                }
            }

            return new WebViewInfo(packageInfo?.PackageName, packageInfo?.VersionName);
        }
    }
}
