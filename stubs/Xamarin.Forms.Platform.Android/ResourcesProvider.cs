/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the system styles.
 */
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// The Device.Styles label styles, sized like Android's text appearances.
    /// </summary>
    internal class ResourcesProvider : ISystemResourcesProvider
    {
        #region Methods

        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            void Add(string key, NamedSize size) => resources[key] = new Style(typeof(Label))
            {
                Setters = { new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(size, typeof(Label)) } }
            };
            Add(Device.Styles.TitleStyleKey, NamedSize.Large);
            Add(Device.Styles.SubtitleStyleKey, NamedSize.Medium);
            Add(Device.Styles.BodyStyleKey, NamedSize.Small);
            Add(Device.Styles.CaptionStyleKey, NamedSize.Small);
            Add(Device.Styles.ListItemTextStyleKey, NamedSize.Medium);
            Add(Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
            return resources;
        }

        #endregion
    }
}
