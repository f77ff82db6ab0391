using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MoveGraphLibrary
{
    /// <summary>
    /// A control with its comment, moved together by the mouse: caught on a thin frame just outside the
    /// control's bounds or on the comment. The comment's position is kept relative to the control:
    /// to its right, vertically centred.
    /// </summary>
    public class CommentedControlLTP : GraphicalObject
    {
        private int m_version = 620;

        private Form form;
        private Control m_control;
        private string m_text;                  // Comment
        private Font m_font;                    // Font of the comment
        private SizeF m_sizeText;               // Measured size of the comment
        private int m_space = 6;                // From the control's right side to the comment
        private int m_offset = 3;               // Distance of the frame's middle line from the control's bounds
        private int m_halfstrip = 3;            // Half width of the frame

        /// <summary>A control with its comment to the right of it.</summary>
        /// <param name="frm">The form of the control.</param>
        /// <param name="control">The control.</param>
        /// <param name="comment">The comment.</param>
        public CommentedControlLTP(Form frm, Control control, string comment)
        {
            form = frm;
            m_control = control;
            m_text = comment;
            m_font = control.Font;
            m_sizeText = Auxi_Geometry.MeasureString(form, m_text, m_font);
        }

        /// <summary>Font of the control and of the comment.</summary>
        public Font Font
        {
            get { return m_font; }
            set
            {
                m_font = value;
                m_control.Font = value;
                m_sizeText = Auxi_Geometry.MeasureString(form, m_text, m_font);
            }
        }
        /// <summary>Rectangle of the comment: to the right of the control, vertically centred.</summary>
        private Rectangle RectText()
        {
            Rectangle rc = m_control.Bounds;
            int w = Convert.ToInt32(m_sizeText.Width);
            int h = Convert.ToInt32(m_sizeText.Height);
            return new Rectangle(rc.Right + m_space, rc.Top + (rc.Height - h) / 2, w, h);
        }
        /// <summary>Draws the comment.</summary>
        /// <param name="grfx">The interesting graphics.</param>
        public void Draw(Graphics grfx)
        {
            using (SolidBrush brush = new SolidBrush(form.ForeColor)) {
                grfx.DrawString(m_text, m_font, brush, RectText().Location);
            }
        }

        /// <summary>Four strips along the sides of the control, just outside it, and the comment's rectangle.</summary>
        public override void DefineCover()
        {
            Rectangle rc = m_control.Bounds;
            rc.Inflate(m_offset, m_offset);
            Point lt = rc.Location, rt = new Point(rc.Right, rc.Top), rb = new Point(rc.Right, rc.Bottom), lb = new Point(rc.Left, rc.Bottom);
            Rectangle rcText = RectText();
            CoverNode[] nodes = new CoverNode[] {
                new CoverNode(0, lt, lb, m_halfstrip), new CoverNode(1, rt, rb, m_halfstrip),
                new CoverNode(2, lt, rt, m_halfstrip), new CoverNode(3, lb, rb, m_halfstrip),
                new CoverNode(4, new Point[] { rcText.Location, new Point(rcText.Right, rcText.Top),
                                               new Point(rcText.Right, rcText.Bottom), new Point(rcText.Left, rcText.Bottom) }) };
            foreach (CoverNode node in nodes) {
                node.Cursor = Cursors.SizeAll;
            }
            cover = new Cover(nodes);
        }
        /// <summary>Moves the control and its comment by dx and dy.</summary>
        /// <param name="dx">The increment on the x axis.</param>
        /// <param name="dy">The increment on the y axis.</param>
        public override void Move(int dx, int dy)
        {
            m_control.Location = new Point(m_control.Left + dx, m_control.Top + dy);
        }
        /// <summary>Any node moved by the left button moves the control with its comment.</summary>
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

        /// <summary>Writes the control's location, the comment and the font into the registry.</summary>
        /// <param name="regkey">Key in the registry.</param>
        /// <param name="name">Name of the value.</param>
        public void IntoRegistry(RegistryKey regkey, string name)
        {
            try {
                regkey.SetValue(name, new string[] {
                    m_version.ToString(),
                    m_control.Left.ToString(), m_control.Top.ToString(),
                    m_text,
                    m_font.Name, m_font.SizeInPoints.ToString(), ((int)m_font.Style).ToString()
                }, RegistryValueKind.MultiString);
            } catch { }
        }
        /// <summary>Puts the control back to its place and font from the registry and gives it its comment; null on failure.</summary>
        /// <param name="frm">The form of the control.</param>
        /// <param name="regkey">Key in the registry.</param>
        /// <param name="name">Name of the value.</param>
        /// <param name="control">The control.</param>
        public static CommentedControlLTP FromRegistry(Form frm, RegistryKey regkey, string name, Control control)
        {
            try {
                string[] strs = (string[])regkey.GetValue(name);
                if (strs != null && strs.Length == 7 && Convert.ToInt32(strs[0]) >= 620) {
                    control.Location = Auxi_Convert.ToPoint(strs, 1);
                    control.Font = Auxi_Convert.ToFont(strs, 4);
                    return new CommentedControlLTP(frm, control, strs[3]);
                }
                return null;
            } catch {
                return null;
            }
        }
    }
}
