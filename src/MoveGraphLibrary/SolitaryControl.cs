using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    /// <summary>
    /// A control moved by the mouse: it is caught on a thin frame just outside the control's bounds
    /// (inside them the control gets the mouse itself).
    /// </summary>
    public class SolitaryControl : GraphicalObject
    {
        private int m_version = 620;

        /// <summary>The control moved by the mouse.</summary>
        protected Control m_control;
        private int m_offset = 3;               // Distance of the frame's middle line from the control's bounds
        private int m_halfstrip = 3;            // Half width of the frame

        /// <summary>Makes the control movable.</summary>
        /// <param name="control">The control.</param>
        public SolitaryControl(Control control)
        {
            m_control = control;
        }

        /// <summary>Font of the control.</summary>
        public Font Font
        {
            get { return m_control.Font; }
            set { m_control.Font = value; }
        }

        /// <summary>Four strips along the sides of the control, just outside it.</summary>
        public override void DefineCover()
        {
            cover = new Cover(FrameNodes());
        }
        /// <summary>The frame: four strips along the sides of the control (nodes 0 to 3), with room for more nodes after them.</summary>
        /// <param name="nMore">Number of nodes that follow the frame.</param>
        protected CoverNode[] FrameNodes(int nMore = 0)
        {
            Rectangle rc = m_control.Bounds;
            rc.Inflate(m_offset, m_offset);
            Point lt = rc.Location, rt = new Point(rc.Right, rc.Top), rb = new Point(rc.Right, rc.Bottom), lb = new Point(rc.Left, rc.Bottom);
            CoverNode[] nodes = new CoverNode[4 + nMore];
            nodes[0] = new CoverNode(0, lt, lb, m_halfstrip);
            nodes[1] = new CoverNode(1, rt, rb, m_halfstrip);
            nodes[2] = new CoverNode(2, lt, rt, m_halfstrip);
            nodes[3] = new CoverNode(3, lb, rb, m_halfstrip);
            for (int i = 0; i < 4; i++) {
                nodes[i].Cursor = Cursors.SizeAll;
            }
            return nodes;
        }
        /// <summary>Moves the control by dx and dy.</summary>
        /// <param name="dx">The increment on the x axis.</param>
        /// <param name="dy">The increment on the y axis.</param>
        public override void Move(int dx, int dy)
        {
            m_control.Location = new Point(m_control.Left + dx, m_control.Top + dy);
        }
        /// <summary>Any node moved by the left button moves the control.</summary>
        /// <param name="i">The caught node.</param>
        /// <param name="dx">The increment on the x axis.</param>
        /// <param name="dy">The increment on the y axis.</param>
        /// <param name="ptM">The mouse position.</param>
        /// <param name="catcher">The pressed mouse button.</param>
        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            if (catcher == MouseButtons.Left) {
                Move(dx, dy);
            }
            return false;
        }

        /// <summary>Writes the control's location and font into the registry.</summary>
        /// <param name="regkey">Key in the registry.</param>
        /// <param name="name">Name of the value.</param>
        public void IntoRegistry(RegistryKey regkey, string name)
        {
            try {
                Font fnt = m_control.Font;
                regkey.SetValue(name, new string[] {
                    m_version.ToString(),
                    m_control.Left.ToString(), m_control.Top.ToString(),
                    fnt.Name, fnt.SizeInPoints.ToString(), ((int)fnt.Style).ToString()
                }, RegistryValueKind.MultiString);
            } catch { }
        }
        /// <summary>Puts the control back to its place and font from the registry; null on failure.</summary>
        /// <param name="regkey">Key in the registry.</param>
        /// <param name="name">Name of the value.</param>
        /// <param name="control">The control.</param>
        public static SolitaryControl FromRegistry(RegistryKey regkey, string name, Control control)
        {
            try {
                string[] strs = (string[])regkey.GetValue(name);
                if (strs != null && strs.Length == 6 && Convert.ToInt32(strs[0]) >= 620) {
                    control.Location = Auxi_Convert.ToPoint(strs, 1);
                    control.Font = Auxi_Convert.ToFont(strs, 3);
                    return new SolitaryControl(control);
                }
                return null;
            } catch {
                return null;
            }
        }
    }
}
