/*
 * Exposes the add-in's 32-pixel button images as Bitmaps read from manifest resources by file
 * name. Each property access builds a new Bitmap from the resource stream, so every caller
 * receives its own instance rather than a cached one.
 */
using System.Drawing;

namespace Lorvolin.CA.OutlookIntegration2010.Properties
{
    /// <summary>
    /// The add-in's button images, embedded as PNG files.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap contact_png32
        {
            get { return GetBitmap("contact_png32.png"); }
        }

        internal static Bitmap parkRetrieve_png32
        {
            get { return GetBitmap("parkRetrieve_png32.png"); }
        }

        internal static Bitmap presence_png32
        {
            get { return GetBitmap("presence_png32.png"); }
        }

        internal static Bitmap viewFax_png32
        {
            get { return GetBitmap("viewFax_png32.png"); }
        }

        internal static Bitmap playBackWithPC_png32
        {
            get { return GetBitmap("playBackWithPC_png32.png"); }
        }

        internal static Bitmap playBackWithPhone_png32
        {
            get { return GetBitmap("playBackWithPhone_png32.png"); }
        }

        internal static Bitmap settings_png32
        {
            get { return GetBitmap("settings_png32.png"); }
        }

        private static Bitmap GetBitmap(string name)
        {
            // The name must match an embedded resource exactly. GetManifestResourceStream returns
            // null for an unknown name, and the Bitmap constructor then throws instead of this
            // method returning null.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(name));
        }
    }
}
