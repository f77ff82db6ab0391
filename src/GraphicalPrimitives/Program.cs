/*
 * Starts the program: enables visual styles and GDI text rendering for controls, then runs
 * Form_Main's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace GraphicalPrimitives
{
    static class Program
    {
        /// <summary>The start: runs the main window.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_Main());
        }
    }
}
