using System.Drawing;
using System.Windows.Forms;
using stdole;

namespace Lorvolin.CA.OutlookIntegrationCommon.CustomUI
{
    /// <summary>
    /// Turns a button image into the picture that a ribbon's getImage callback returns.
    /// </summary>
    public class PictureConverter : AxHost
    {
        private PictureConverter() : base(string.Empty)
        {
        }

        public static IPictureDisp ImageToPictureDisp(Image image)
        {
            return (IPictureDisp)GetIPictureDispFromPicture(image);
        }
    }
}
