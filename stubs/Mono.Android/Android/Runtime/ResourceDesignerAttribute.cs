/*
 * Stand-in for Mono.Android (not served by any registry here): marks the class that holds an
 * assembly's resource ids (its Resource.designer).
 */
using System;

namespace Android.Runtime
{
    /// <summary>
    /// Names the resource class of an assembly: its nested classes (Layout, Id, …) hold the ids,
    /// and the assembly carries the resource files as embedded resources named res/&lt;type&gt;/&lt;name&gt;.xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        #region Constructors

        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The full name of the resource class.
        /// </summary>
        public string FullName { get; }

        /// <summary>
        /// True for the app's own resources, false for a library's.
        /// </summary>
        public bool IsApplication { get; set; }

        #endregion
    }
}
