/*
 * Stand-in for Mono.Android (not served by any registry here): a manifest meta-data entry.
 */
using System;

namespace Android.App
{
    /// <summary>
    /// A named value or resource that the manifest gives a component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The resource given, such as "@xml/name".
        /// </summary>
        public string Resource { get; set; }
    }
}
