using System;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Color dialog with its own caption, set as in FontDialogWithTitle.
    /// </summary>
    public class ColorDialogWithTitle : ColorDialog
    {
        private string m_title = "Color";

        /// <summary>Caption of the dialog.</summary>
        public string Title
        {
            get { return m_title; }
            set { m_title = FontDialogWithTitle.SetTitle(this, value); }
        }

        /// <summary>Sets the caption when the Windows dialog starts.</summary>
        protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            FontDialogWithTitle.HookTitle(hWnd, msg, m_title);
            return base.HookProc(hWnd, msg, wparam, lparam);
        }
    }
}
