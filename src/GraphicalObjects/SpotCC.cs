using System;
using System.Drawing;
using System.Windows.Forms;
using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    /// <summary>
    /// Class of a round coloured spot. The spot is moved by the left button;
    /// its radius stays between MinRadius and MaxRadius.
    /// </summary>
    public class SpotCC : GraphicalObject
    {
        private static int minRadius = 3;
        private static int maxRadius = 12;

        private Form form;                  // Interesting form
        private Mover supervisor;           // Supervisor object
        private Point m_center;             // Center of the spot
        private int m_radius;               // Radius of the spot
        private Color m_color;              // Color of the spot

        /// <summary>Initializes a spot.</summary>
        /// <param name="frm">The interesting form.</param>
        /// <param name="mvr">Supervisor for movings and nodes.</param>
        /// <param name="ptC">Center.</param>
        /// <param name="rad">Radius, kept between MinRadius and MaxRadius.</param>
        /// <param name="clr">Color.</param>
        public SpotCC(Form frm, Mover mvr, Point ptC, int rad, Color clr)
        {
            form = frm;
            supervisor = mvr;
            m_center = ptC;
            Radius = rad;
            m_color = clr;
        }

        /// <summary>The smallest radius.</summary>
        public static int MinRadius
        {
            get { return minRadius; }
        }
        /// <summary>The largest radius.</summary>
        public static int MaxRadius
        {
            get { return maxRadius; }
        }
        /// <summary>Center of the spot.</summary>
        public Point Center
        {
            get { return m_center; }
        }
        /// <summary>Radius, kept between MinRadius and MaxRadius.</summary>
        public int Radius
        {
            get { return m_radius; }
            set { m_radius = Math.Min(Math.Max(minRadius, value), maxRadius); }
        }
        /// <summary>Color of the spot.</summary>
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        /// <summary>Draws the spot.</summary>
        /// <param name="grfx">The interesting graphics.</param>
        public void Draw(Graphics grfx)
        {
            Auxi_Drawing.FillEllipse(grfx, m_center, m_radius, m_color);
        }

        /// <summary>Defines the cover: one circle over the spot.</summary>
        public override void DefineCover()
        {
            cover = new Cover(new CoverNode[] { new CoverNode(0, m_center, m_radius, Cursors.SizeAll) });
        }
        /// <summary>Moves the spot by dx and dy.</summary>
        /// <param name="dx">The increment as a distance on the x axis.</param>
        /// <param name="dy">The increment as a distance on the y axis.</param>
        public override void Move(int dx, int dy)
        {
            m_center.X += dx;
            m_center.Y += dy;
        }
        /// <summary>The left button moves the spot.</summary>
        /// <param name="i">The caught node.</param>
        /// <param name="dx">The increment as a distance on the x axis.</param>
        /// <param name="dy">The increment as a distance on the y axis.</param>
        /// <param name="ptM">The current mouse position.</param>
        /// <param name="catcher">The pressed mouse button.</param>
        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher == MouseButtons.Left) {
                Move(dx, dy);
            }
            return false;
        }
    }
}
