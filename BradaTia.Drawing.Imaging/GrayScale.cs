/*
 * Returns a grayscale copy of an image by locking a clone as 24-bit pixels and overwriting each
 * pixel's three bytes with one weighted brightness value.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace BradaTia.Drawing.Imaging
{
    public class GrayScale
    {
        public static unsafe Bitmap ToGray(Image image)
        {
            Bitmap b = (Bitmap)image.Clone();
            Rectangle rect = new Rectangle(0, 0, b.Width, b.Height);

            BitmapData bmpInfo = b.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

            byte* pInt = (byte*)bmpInfo.Scan0.ToPointer();

            for (int i = 0; i < bmpInfo.Height; i++)
            {
                for (int j = 0; j < bmpInfo.Width; j++)
                {
                    // Format24bppRgb stores each pixel as blue, green, red bytes.
                    int red = *(pInt + 2);
                    int green = *(pInt + 1);
                    int blue = *(pInt + 0);
                    // The weights sum to 16382, just under 2^14, so white (255) gives 254 and grey
                    // always fits a byte.
                    int grey = (4897 * red + 9617 * green + 1868 * blue) >> 14;

                    *pInt = *(pInt + 1) = *(pInt + 2) = (byte)grey;

                    pInt += 3;
                }

                // Skips row padding, since Stride may exceed Width times three.
                pInt += bmpInfo.Stride - bmpInfo.Width * 3;
            }

            b.UnlockBits(bmpInfo);

            return b;
        }
    }
}
