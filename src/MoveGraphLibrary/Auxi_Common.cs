using System;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Common helpers: limited angles, sums, random numbers, info labels, the place of a dialog.
    /// </summary>
    public static class Auxi_Common
    {
        /// <summary>The angle brought into [0, 2pi).</summary>
        public static double LimitedRadian(double angle)
        {
            angle %= 2 * Math.PI;
            return (angle < 0) ? angle + 2 * Math.PI : angle;
        }
        /// <summary>The angle brought into [0, 360).</summary>
        public static double LimitedDegree(double angle)
        {
            angle %= 360;
            return (angle < 0) ? angle + 360 : angle;
        }
        /// <summary>Sum of the values, or of their absolute values.</summary>
        public static double SumArray(double[] vals, bool bAbsolute)
        {
            double sum = 0;
            foreach (double val in vals) {
                sum += bAbsolute ? Math.Abs(val) : val;
            }
            return sum;
        }
        /// <summary>A random generator seeded by the current time.</summary>
        public static Random RandomByCurTime(out int seed)
        {
            seed = (int)(DateTime.Now.Ticks & int.MaxValue);
            return new Random(seed);
        }
        /// <summary>A small label that shows information beside an object.</summary>
        public static Label CreateInfoLabel(Point pt, int width, int height, string text)
        {
            Label label = new Label();
            label.Bounds = new Rectangle(pt, new Size(width, height));
            label.BorderStyle = BorderStyle.FixedSingle;
            label.BackColor = SystemColors.Info;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = text;
            return label;
        }
        /// <summary>
        /// Location of a form beside the mouse point (screen) that opened it, at the distance from it, kept on the screen.
        /// </summary>
        public static Point FormPosition(Form form, Point ptMouseScreen, int distance)
        {
            Rectangle rcScreen = Screen.FromPoint(ptMouseScreen).WorkingArea;
            int x = ptMouseScreen.X + distance, y = ptMouseScreen.Y + distance;
            if (x + form.Width > rcScreen.Right) {
                x = ptMouseScreen.X - distance - form.Width;
            }
            if (y + form.Height > rcScreen.Bottom) {
                y = ptMouseScreen.Y - distance - form.Height;
            }
            return new Point(Math.Max(rcScreen.Left, Math.Min(x, rcScreen.Right - form.Width)),
                             Math.Max(rcScreen.Top, Math.Min(y, rcScreen.Bottom - form.Height)));
        }
    }
}
