using System;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Geometry on the screen: angles in radians (degrees where said), counted counter-clockwise, y grows downwards.
    /// </summary>
    public static class Auxi_Geometry
    {
        /// <summary>Distance between two points.</summary>
        public static double Distance(PointF pt0, PointF pt1)
        {
            double dx = pt1.X - pt0.X, dy = pt1.Y - pt0.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
        /// <summary>The point at the distance from pt in the direction of the angle.</summary>
        public static PointF PointToPoint(PointF pt, double angle, double distance)
        {
            return new PointF((float)(pt.X + distance * Math.Cos(angle)), (float)(pt.Y - distance * Math.Sin(angle)));
        }
        /// <summary>Angle of the line from ptFrom to ptTo, in [0, 2pi).</summary>
        public static double Line_Angle(PointF ptFrom, PointF ptTo)
        {
            return Auxi_Common.LimitedRadian(-Math.Atan2(ptTo.Y - ptFrom.Y, ptTo.X - ptFrom.X));
        }
        /// <summary>The point of the ellipse inscribed into rc at the angle (degrees), its radii multiplied by coef.</summary>
        public static Point EllipsePoint(Rectangle rc, double angleDegree, double coef)
        {
            double angle = Auxi_Convert.DegreeToRadian(angleDegree);
            return Point.Round(new PointF((float)(rc.Left + rc.Width / 2.0 * (1 + coef * Math.Cos(angle))),
                                          (float)(rc.Top + rc.Height / 2.0 * (1 - coef * Math.Sin(angle)))));
        }
        /// <summary>
        /// Distance from pt to the segment ab: foot is the foot of the perpendicular on the line ab, place says where it lies,
        /// nearest is the point of the segment closest to pt.
        /// </summary>
        public static double Distance_PointSegment(PointF pt, PointF ptA, PointF ptB, out PointF foot, out PointOfSegment place, out PointF nearest)
        {
            double dx = ptB.X - ptA.X, dy = ptB.Y - ptA.Y;
            double len2 = dx * dx + dy * dy;
            double t = (len2 == 0) ? 0 : ((pt.X - ptA.X) * dx + (pt.Y - ptA.Y) * dy) / len2;
            foot = new PointF((float)(ptA.X + t * dx), (float)(ptA.Y + t * dy));
            if (t <= 0) {
                place = PointOfSegment.Start;
                nearest = ptA;
            }
            else if (t >= 1) {
                place = PointOfSegment.End;
                nearest = ptB;
            }
            else {
                place = PointOfSegment.Inside;
                nearest = foot;
            }
            return Distance(pt, nearest);
        }
        /// <summary>Middle point of a rectangle.</summary>
        public static Point Middle(Rectangle rc)
        {
            return new Point(rc.Left + rc.Width / 2, rc.Top + rc.Height / 2);
        }
        /// <summary>Size of a text drawn with the font on the form.</summary>
        public static SizeF MeasureString(Form form, string text, Font fnt)
        {
            using (Graphics grfx = form.CreateGraphics()) {
                return grfx.MeasureString(text, fnt);
            }
        }
        /// <summary>
        /// Nine points of a text rectangle w x h turned by the angle about its basis point:
        /// three rows (top, middle, bottom) of three (left, middle, right).
        /// </summary>
        public static Point[] TextGeometry(int w, int h, double angle, Point ptBasis, TextBasis basis)
        {
            Point[] pts = new Point[9];
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            for (int row = 0; row < 3; row++) {
                for (int col = 0; col < 3; col++) {
                    double x = (col - 1) * w / 2.0, y = (row - 1) * h / 2.0;
                    pts[row * 3 + col] = Point.Round(new PointF((float)(ptBasis.X + x * cos + y * sin), (float)(ptBasis.Y - x * sin + y * cos)));
                }
            }
            return pts;
        }
        /// <summary>Corners of a turned text rectangle: left-top, right-top, right-bottom, left-bottom.</summary>
        public static Point[] TextCorners(int w, int h, double angle, Point ptBasis, TextBasis basis)
        {
            Point[] pts = TextGeometry(w, h, angle, ptBasis, basis);
            return new Point[] { pts[0], pts[2], pts[8], pts[6] };
        }
        /// <summary>The smallest rectangle around the points.</summary>
        public static Rectangle RectAroundPoints(Point[] pts)
        {
            int left = pts[0].X, right = pts[0].X, top = pts[0].Y, bottom = pts[0].Y;
            foreach (Point pt in pts) {
                left = Math.Min(left, pt.X);
                right = Math.Max(right, pt.X);
                top = Math.Min(top, pt.Y);
                bottom = Math.Max(bottom, pt.Y);
            }
            return Rectangle.FromLTRB(left, top, right, bottom);
        }
    }
}
