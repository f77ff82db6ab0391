using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// The set of nodes by which a graphical object is caught; the first node that holds a point is the caught one.
    /// </summary>
    public class Cover
    {
        private CoverNode[] m_nodes;
        private bool m_clearance = true;

        /// <summary>A cover of the given nodes, in their order.</summary>
        public Cover(CoverNode[] nodes)
        {
            // The array is kept by reference, not copied. Its order is the catching order.
            m_nodes = nodes;
        }
        /// <summary>
        /// The frame of a rectangle: 0 to 3 the corners left-top, right-top, right-bottom, left-bottom,
        /// 4 to 7 the sides left, right, top, bottom, 8 the whole rectangle.
        /// </summary>
        public Cover(Rectangle rc, Resizing resize, int radius, int halfstrip)
        {
            // The corner nodes come before the side nodes, and the sides before the whole area.
            // Since NodeAt returns the first hit, a point on a corner resizes from that corner
            // rather than from a side or moving the whole shape.
            Point lt = rc.Location, rt = new Point(rc.Right, rc.Top), rb = new Point(rc.Right, rc.Bottom), lb = new Point(rc.Left, rc.Bottom);
            m_nodes = new CoverNode[] {
                new CoverNode(0, lt, radius, Cursors.SizeNWSE), new CoverNode(1, rt, radius, Cursors.SizeNESW),
                new CoverNode(2, rb, radius, Cursors.SizeNWSE), new CoverNode(3, lb, radius, Cursors.SizeNESW),
                new CoverNode(4, lt, lb, halfstrip), new CoverNode(5, rt, rb, halfstrip),
                new CoverNode(6, lt, rt, halfstrip), new CoverNode(7, lb, rb, halfstrip),
                new CoverNode(8, new Point[] { lt, rt, rb, lb }) };
            // Side nodes get straight resize cursors: left and right get horizontal ones, top and
            // bottom get vertical ones.
            m_nodes[4].Cursor = m_nodes[5].Cursor = Cursors.SizeWE;
            m_nodes[6].Cursor = m_nodes[7].Cursor = Cursors.SizeNS;
        }

        /// <summary>Node i.</summary>
        public CoverNode this[int i]
        {
            // An index outside 0..NodesCount-1 throws, as any array index does.
            get { return m_nodes[i]; }
        }
        /// <summary>Number of nodes.</summary>
        public int NodesCount
        {
            get { return m_nodes.Length; }
        }
        /// <summary>Whether the nodes are cleared (filled with white) when the cover is drawn.</summary>
        public void SetClearance(bool bClear)
        {
            m_clearance = bClear;
        }
        /// <summary>The first node that holds the point, -1 if none.</summary>
        public int NodeAt(Point pt)
        {
            for (int i = 0; i < m_nodes.Length; i++) {
                // The first match wins, so overlapping nodes are resolved by their order in the
                // array. An empty cover always gives -1.
                if (m_nodes[i].Contains(pt)) { return i; }
            }
            return -1;
        }
        /// <summary>Draws all nodes, the last (usually the largest) first.</summary>
        public void Draw(Graphics grfx)
        {
            Pen pen = new Pen(Color.Red);
            // Drawing runs back to front, so the nodes checked first by NodeAt end up drawn on
            // top.
            for (int i = m_nodes.Length - 1; i >= 0; i--) {
                m_nodes[i].Draw(grfx, pen, m_clearance);
            }
            pen.Dispose();
        }
    }
}
