/*
 * Stand-in for Mono.Android (not served by any registry here): the media provider.
 */
namespace Android.Provider
{
    /// <summary>
    /// The URIs of the media provider's tables.
    /// </summary>
    public static class MediaStore
    {
        public static class Images
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/images/media");
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/video/media");
            }
        }

        public static class Audio
        {
            public static class Media
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/audio/media");
            }
        }
    }
}
