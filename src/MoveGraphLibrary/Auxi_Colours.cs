using System;
using System.Collections.Generic;
using System.Drawing;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Colours: the default colours of sectors and colours between two others.
    /// </summary>
    public static class Auxi_Colours
    {
        private static Color[] clrsPredefined = { Color.White, Color.Red, Color.Yellow, Color.Blue, Color.LimeGreen, Color.Orange,
                                                  Color.Cyan, Color.Magenta, Color.Brown, Color.Pink, Color.DarkGreen, Color.Navy,
                                                  Color.Gold, Color.Purple, Color.Gray, Color.Olive };

        /// <summary>Default colour of sector i (1 for the first), distinct for 1 to 15.</summary>
        public static Color ColorPredefined(int i)
        {
            return clrsPredefined[Math.Abs(i) % clrsPredefined.Length];
        }
        /// <summary>n colours changing smoothly from clr0 to clr1.</summary>
        public static List<Color> SmoothColorsList(int n, Color clr0, Color clr1)
        {
            List<Color> clrs = new List<Color>();
            for (int i = 0; i < n; i++) {
                clrs.Add(IntermediateClr((n > 1) ? (double)i / (n - 1) : 0, clr0, clr1));
            }
            return clrs;
        }
        /// <summary>The colour at coef (0 to 1) of the way from clr0 to clr1.</summary>
        public static Color IntermediateClr(double coef, Color clr0, Color clr1)
        {
            return Color.FromArgb(Convert.ToInt32(clr0.A + coef * (clr1.A - clr0.A)), Convert.ToInt32(clr0.R + coef * (clr1.R - clr0.R)),
                                  Convert.ToInt32(clr0.G + coef * (clr1.G - clr0.G)), Convert.ToInt32(clr0.B + coef * (clr1.B - clr0.B)));
        }
    }
}
