using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// A node of a cover: a circle, a strip along a segment or a polygon. Its number i is its place in the cover.
    /// </summary>
    public class CoverNode
    {
        private static float halfstripDefault = 3;

        private NodeShape m_shape;
        private PointF m_center;            // Circle
        private float m_radius;
        private PointF m_ptA, m_ptB;        // Strip
        private float m_halfstrip;
        private PointF[] m_pts;             // Polygon
        private Behaviour m_behaviour = Behaviour.Normal;
        private Cursor m_cursor = Cursors.Hand;

        /// <summary>A circle node.</summary>
        public CoverNode(int i, PointF ptC, float rad)
        {
            m_shape = NodeShape.Circle;
            m_center = ptC;
            m_radius = rad;
        }
        /// <summary>A circle node with its cursor.</summary>
        public CoverNode(int i, PointF ptC, float rad, Cursor cursor)
            : this(i, ptC, rad)
        {
            m_cursor = cursor;
        }
        /// <summary>A circle node with its behaviour.</summary>
        public CoverNode(int i, PointF ptC, float rad, Behaviour behaviour)
            : this(i, ptC, rad)
        {
            m_behaviour = behaviour;
        }
        /// <summary>A strip node along the segment from pt0 to pt1.</summary>
        public CoverNode(int i, PointF pt0, PointF pt1)
            : this(i, pt0, pt1, halfstripDefault)
        { }
        /// <summary>A strip node along the segment from pt0 to pt1, halfstrip to each side.</summary>
        public CoverNode(int i, PointF pt0, PointF pt1, float halfstrip)
        {
            m_shape = NodeShape.Strip;
            m_ptA = pt0;
            m_ptB = pt1;
            m_halfstrip = halfstrip;
        }
        /// <summary>A polygon node.</summary>
        public CoverNode(int i, Point[] pts)
        {
            m_shape = NodeShape.Polygon;
            m_pts = new PointF[pts.Length];
            for (int j = 0; j < pts.Length; j++) {
                m_pts[j] = pts[j];
            }
            m_cursor = Cursors.SizeAll;
        }
        /// <summary>A polygon node with its behaviour and cursor.</summary>
        public CoverNode(int i, Point[] pts, Behaviour behaviour, Cursor cursor)
            : this(i, pts)
        {
            m_behaviour = behaviour;
            m_cursor = cursor;
        }

        /// <summary>Shape of the node.</summary>
        public NodeShape Shape
        {
            get { return m_shape; }
        }
        /// <summary>How the node reacts on the mouse.</summary>
        public Behaviour Behaviour
        {
            get { return m_behaviour; }
        }
        /// <summary>The cursor over the node.</summary>
        public Cursor Cursor
        {
            get { return m_cursor; }
            set { m_cursor = value; }
        }

        /// <summary>Whether the point is inside the node.</summary>
        public bool Contains(PointF pt)
        {
            if (m_shape == NodeShape.Circle) {
                return Auxi_Geometry.Distance(m_center, pt) <= m_radius;
            }
            if (m_shape == NodeShape.Strip) {
                PointF foot, nearest;
                PointOfSegment place;
                return Auxi_Geometry.Distance_PointSegment(pt, m_ptA, m_ptB, out foot, out place, out nearest) <= m_halfstrip;
            }
            bool inside = false;            // Polygon: count the crossings of a ray to the right
            for (int i = 0, j = m_pts.Length - 1; i < m_pts.Length; j = i++) {
                if ((m_pts[i].Y > pt.Y) != (m_pts[j].Y > pt.Y) &&
                    pt.X < (m_pts[j].X - m_pts[i].X) * (pt.Y - m_pts[i].Y) / (m_pts[j].Y - m_pts[i].Y) + m_pts[i].X) {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>Draws the node; filled with white first when the cover has clearance.</summary>
        public void Draw(Graphics grfx, Pen pen, bool bClearance)
        {
            PointF[] pts = m_pts;
            if (m_shape == NodeShape.Circle) {
                RectangleF rc = new RectangleF(m_center.X - m_radius, m_center.Y - m_radius, 2 * m_radius, 2 * m_radius);
                if (bClearance) { grfx.FillEllipse(Brushes.White, rc); }
                grfx.DrawEllipse(pen, rc.X, rc.Y, rc.Width, rc.Height);
                return;
            }
            if (m_shape == NodeShape.Strip) {
                double angle = Auxi_Geometry.Line_Angle(m_ptA, m_ptB) + System.Math.PI / 2;
                pts = new PointF[] { Auxi_Geometry.PointToPoint(m_ptA, angle, m_halfstrip), Auxi_Geometry.PointToPoint(m_ptB, angle, m_halfstrip),
                                     Auxi_Geometry.PointToPoint(m_ptB, angle, -m_halfstrip), Auxi_Geometry.PointToPoint(m_ptA, angle, -m_halfstrip) };
            }
            if (bClearance) { grfx.FillPolygon(Brushes.White, pts); }
            grfx.DrawPolygon(pen, pts);
        }
    }
}
