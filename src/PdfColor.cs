/*
 * Clamps PDF colour components to the 0..1 range and turns a component array into a
 * System.Drawing.Color, choosing gray, RGB or CMYK by the array's length. SetColor does no
 * clamping of its own, so for gray and RGB it relies on the values already being in range; only
 * the CMYK path clamps its results.
 */
using System;
using System.Drawing;
using System.Linq;

namespace PdfToVector
{
    public static class PdfColor
    {
        private static double VerifyColor(double color)
        {
            // Forces the value into 0..1; for example -0.2 becomes 0 and 1.3 becomes 1.
            return Math.Min(1.0, Math.Max(0.0, color));
        }
        public static double[] VerifyColors(double[] colors)
        {
            // Works in place, so the caller's array is changed and the same array is returned.
            for (int i = 0; i < colors.Length; i++)
                colors[i] = VerifyColor(colors[i]);
            return colors;
        }

        public static Color SetColor(double[] colors)
        {
            // Length picks the colour space: 1 is gray, 3 is RGB and 4 is CMYK; any other length
            // gives opaque black.
            switch (colors.Length)
            {
                case 1:
                    // Gray repeats one value on all channels; 0.5 gives (int)127.5 = 127 for R, G
                    // and B.
                    return Color.FromArgb((int)(255*colors[0]), (int)(255*colors[0]), (int)(255*colors[0]));
                case 3:
                    return Color.FromArgb((int)(255*colors[0]), (int)(255*colors[1]), (int)(255*colors[2]));
                case 4:
                    return FromCMYK(colors);
            }
            return Color.FromArgb(0, 0, 0);
        }
        private static Color FromCMYK(double[] cmyk)
        {
            // Each channel is 255 * (1 - ink) * (1 - K); for C = 0.2 and K = 0.5, red = 255 * 0.8
            // * 0.5 = 102.
            double fRed = 255 * (1 - cmyk[0]) * (1 - cmyk[3]);
            double fGreen = 255 * (1 - cmyk[1]) * (1 - cmyk[3]);
            double fBlue = 255 * (1 - cmyk[2]) * (1 - cmyk[3]);

            Int32 iRed = (Int32)(fRed);
            Int32 iGreen = (Int32)(fGreen);
            Int32 iBlue = (Int32)(fBlue);

            // Clamping covers CMYK inputs outside 0..1, which would otherwise give channel values
            // outside 0..255.
            iRed = (iRed > 255 ? 255 : iRed);
            iRed = (iRed < 0 ? 0 : iRed);
            iGreen = (iGreen > 255 ? 255 : iGreen);
            iGreen = (iGreen < 0 ? 0 : iGreen);
            iBlue = (iBlue > 255 ? 255 : iBlue);
            iBlue = (iBlue < 0 ? 0 : iBlue);
            
            return Color.FromArgb(255, iRed, iGreen, iBlue);
        }
    }
}
