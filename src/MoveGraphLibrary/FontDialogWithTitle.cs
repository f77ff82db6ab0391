using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Font dialog with its own caption. Under Mono the dialog is a managed form (kept in the non-public
    /// field "form" of CommonDialog) whose Text is set; under Windows the hook sets the window's text.
    /// </summary>
    public class FontDialogWithTitle : FontDialog
    {
        private const int WM_INITDIALOG = 0x0110;

        private string m_title = "Font";

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool SetWindowText(IntPtr hWnd, string text);

        /// <summary>Caption of the dialog.</summary>
        public string Title
        {
            get { return m_title; }
            set { m_title = SetTitle(this, value); }
        }

        /// <summary>Sets the caption of the dialog's managed form (Mono); gives the title back.</summary>
        internal static string SetTitle(CommonDialog dlg, string title)
        {
            FieldInfo fi = typeof(CommonDialog).GetField("form", BindingFlags.Instance | BindingFlags.NonPublic);
            Form form = (fi != null) ? fi.GetValue(dlg) as Form : null;
            if (form != null) {
                form.Text = title;
            }
            return title;
        }
        /// <summary>Sets the caption when the Windows dialog starts.</summary>
        internal static void HookTitle(IntPtr hWnd, int msg, string title)
        {
            if (msg == WM_INITDIALOG) {
                SetWindowText(hWnd, title);
            }
        }

        /// <summary>Sets the caption when the Windows dialog starts.</summary>
        protected override IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wparam, IntPtr lparam)
        {
            HookTitle(hWnd, msg, m_title);
            return base.HookProc(hWnd, msg, wparam, lparam);
        }
    }
}
