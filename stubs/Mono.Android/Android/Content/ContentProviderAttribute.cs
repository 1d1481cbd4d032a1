/*
 * Stand-in for Mono.Android (not served by any registry here): declares a content provider in the manifest.
 */
using System;

namespace Android.Content
{
    /// <summary>
    /// Declares a class as a content provider of the app, under its authorities.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities)
        {
            Authorities = authorities;
        }

        public string[] Authorities { get; }
    }
}
