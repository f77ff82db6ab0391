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
    public class CommentedControlLTP : SolitaryControl
    {
        private int m_version = 620;

        private Form form;
        private string m_text;                  // Comment
        private Font m_font;                    // Font of the comment
        private SizeF m_sizeText;               // Measured size of the comment
        private int m_space = 6;                // From the control's right side to the comment

        /// <summary>A control with its comment to the right of it.</summary>
        /// <param name="frm">The form of the control.</param>
        /// <param name="control">The control.</param>
        /// <param name="comment">The comment.</param>
        public CommentedControlLTP(Form frm, Control control, string comment)
            : base(control)
        {
            form = frm;
            m_text = comment;
            m_font = control.Font;
            m_sizeText = Auxi_Geometry.MeasureString(form, m_text, m_font);
        }

        /// <summary>Font of the control and of the comment.</summary>
        public new Font Font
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

        /// <summary>The frame of the control (nodes 0 to 3) and the comment's rectangle (node 4).</summary>
        public override void DefineCover()
        {
            CoverNode[] nodes = FrameNodes(1);
            Rectangle rcText = RectText();
            nodes[4] = new CoverNode(4, new Point[] { rcText.Location, new Point(rcText.Right, rcText.Top),
                                                      new Point(rcText.Right, rcText.Bottom), new Point(rcText.Left, rcText.Bottom) });
            cover = new Cover(nodes);
        }

        /// <summary>Writes the control's location, the comment and the font into the registry.</summary>
        /// <param name="regkey">Key in the registry.</param>
        /// <param name="name">Name of the value.</param>
        public new void IntoRegistry(RegistryKey regkey, string name)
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
