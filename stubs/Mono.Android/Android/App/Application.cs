/*
 * Stand-in for Mono.Android (not served by any registry here): the app's process.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Runtime;

namespace Android.App
{
    /// <summary>
    /// The application: its context and its package name, read from the manifest (an embedded
    /// AndroidManifest.xml) of the assembly whose resources are marked as the application's.
    /// </summary>
    public class Application : Content.Context
    {
        #region Fields

        private static readonly Lazy<Application> context = new Lazy<Application>(() => new Application());
        private readonly Lazy<string> packageName = new Lazy<string>(ReadPackageName);

        #endregion

        #region Properties

        /// <summary>
        /// The context of the application.
        /// </summary>
        public static Content.Context Context => context.Value;

        public override Content.Context ApplicationContext => this;

        public override string PackageName => packageName.Value;

        #endregion

        #region Methods

        private static string ReadPackageName()
        {
            var app = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => a.GetCustomAttributes<ResourceDesignerAttribute>().Any(d => d.IsApplication));
            using (var manifest = app?.GetManifestResourceStream("AndroidManifest.xml"))
                return manifest == null ? null : (string)XDocument.Load(manifest).Root.Attribute("package");
        }

        #endregion
    }
}
