/*
 * Turns a XAML Source string into an ImageSource by scanning this assembly's embedded resource
 * names for the first name ending with Source. Returns null when Source is null or nothing
 * matches.
 */
using System;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.MarkupExtension
{
    [ContentProperty("Source")]
    internal class ImageResourceExtension : IMarkupExtension
    {
        public string Source { get; set; }
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null)
            {
                return null;
            }

            var assembly = GetType().Assembly;

            foreach (var name in assembly.GetManifestResourceNames())
            {
                // This is a suffix match: "icon.png" matches "A.B.icon.png" and any other name
                // ending that way, and the first name in the enumeration wins.
                if (!name.EndsWith(Source))
                {
                    continue;
                }

                var resolvedValue = ImageSource.FromResource(name);
                return resolvedValue;
            }
            
            return null;
        }
    }
}
