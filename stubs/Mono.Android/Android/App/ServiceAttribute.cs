/*
 * Stand-in for Mono.Android (not served by any registry here): declares a service in the manifest.
 */
using System;

namespace Android.App
{
    /// <summary>
    /// Declares a class as a service of the app.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        /// <summary>
        /// The permission a caller needs to start or bind the service.
        /// </summary>
        public string Permission { get; set; }
    }
}
