/*
 * Finds a drawable resource by name in the app package and returns it as PNG-encoded bytes, for
 * callers that need an image buffer instead of an Android resource.
 */
using Android.Graphics.Drawables;
using Rendarel.Services.Contracts;
using System.IO;

namespace Rendarel.Droid.Services
{
    internal class DroidResourceStreamer : IResourceStreamer
    {
        public byte[] GetResourceBuffer(string resName)
        {
            Android.Graphics.Bitmap bitmap = (Android.App.Application.Context.GetDrawable(Android.App.Application.Context.Resources.GetIdentifier(resName, "drawable", Android.App.Application.Context.PackageName)) as BitmapDrawable)?.Bitmap;
            byte[] file = null;

            // If the drawable is not a bitmap drawable, bitmap is null and the method returns
            // null.
            if (bitmap != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // PNG is lossless, so the quality value 100 has no effect.
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, ms);
                    file = ms.ToArray();
                }
            }

            return file;
        }
    }
}
