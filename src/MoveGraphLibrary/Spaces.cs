using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Spaces for laying out the default view of a form: to the form's borders and between the elements,
    /// derived from the height of the font.
    /// </summary>
    public class Spaces
    {
        private int m_side;
        private int m_top;
        private int m_btm;
        private int m_verFrames;
        private int m_horFrames;

        /// <summary>Spaces for the form's own font.</summary>
        public Spaces(Form form)
            : this(form, form.Font)
        { }
        /// <summary>Spaces for the given font.</summary>
        public Spaces(Form form, Font fnt)
        {
            int h = fnt.Height;
            m_side = h;
            m_top = h;
            m_btm = h;
            m_verFrames = h / 2;
            m_horFrames = h / 2;
        }

        /// <summary>Space between the form's left or right border and the elements.</summary>
        public int FormSideSpace
        {
            get { return m_side; }
        }
        /// <summary>Space between the form's top border and the elements.</summary>
        public int FormTopSpace
        {
            get { return m_top; }
        }
        /// <summary>Space between the lowest element and the form's bottom border.</summary>
        public int FormBtmSpace
        {
            get { return m_btm; }
        }
        /// <summary>Vertical space between neighbouring elements.</summary>
        public int Ver_betweenFrames
        {
            get { return m_verFrames; }
        }
        /// <summary>Horizontal space between neighbouring elements.</summary>
        public int Hor_betweenFrames
        {
            get { return m_horFrames; }
        }
    }
}
