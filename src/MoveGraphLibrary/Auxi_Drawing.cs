using System.Drawing;
using System.Drawing.Drawing2D;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Drawing helpers: circles by centre and radius, turned text.
    /// </summary>
    public static class Auxi_Drawing
    {
        /// <summary>Fills the circle.</summary>
        public static void FillEllipse(Graphics grfx, PointF ptC, float radius, Color clr)
        {
            using (SolidBrush brush = new SolidBrush(clr)) {
                // The bounding box is the centre minus the radius, with size twice the radius. For
                // example, centre (10,10) and radius 4 give the box (6,6,8,8).
                grfx.FillEllipse(brush, ptC.X - radius, ptC.Y - radius, 2 * radius, 2 * radius);
            }
        }
        /// <summary>Draws the circle line.</summary>
        public static void DrawEllipse(Graphics grfx, PointF ptC, float radius, Color clr)
        {
            using (Pen pen = new Pen(clr)) {
                grfx.DrawEllipse(pen, ptC.X - radius, ptC.Y - radius, 2 * radius, 2 * radius);
            }
        }
        /// <summary>Draws the text turned by the angle (radians, counter-clockwise) about its basis point.</summary>
        public static void DrawText(Graphics grfx, string text, Font fnt, double angle, Color clr, Point ptBasis, TextBasis basis)
        {
            // The saved state is restored at the end, so the translation and rotation do not carry
            // over into the caller's later drawing.
            GraphicsState state = grfx.Save();
            SizeF size = grfx.MeasureString(text, fnt);
            grfx.TranslateTransform(ptBasis.X, ptBasis.Y);
            // With y pointing down, a positive GDI+ angle turns clockwise. The angle is negated so
            // that a positive radian value turns counter-clockwise.
            grfx.RotateTransform(-(float)Auxi_Convert.RadianToDegree(angle));
            using (SolidBrush brush = new SolidBrush(clr)) {
                // Offsetting by half the measured size centres the string on the translated
                // origin.
                grfx.DrawString(text, fnt, brush, -size.Width / 2, -size.Height / 2);
            }
            grfx.Restore(state);
        }
    }
}
