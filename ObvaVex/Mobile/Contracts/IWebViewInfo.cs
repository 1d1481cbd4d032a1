/*
 * Reports the name and version of the current web view as an immutable WebViewInfo value.
 */
using System;

namespace ObvaVex.Mobile.Contracts
{
    public class WebViewInfo
    {
        public string Name { get; }

        public string Version { get; }

        public WebViewInfo(string name, string version)
        {
            this.Name = name;
            this.Version = version;
        }
    }

    public interface IWebViewInfo
    {
        WebViewInfo GetCurrent();
    }
}
