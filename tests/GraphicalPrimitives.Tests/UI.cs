using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GraphicalPrimitives.Tests
{
    /// <summary>Drives the real forms: mouse events raised on a shown form, dialogs answered while they are open.</summary>
    static class UI
    {
        /// <summary>Forgets the views that the forms keep in the registry, so that they open with their default views.</summary>
        public static void ClearRegistry()
        {
            // false: no error when the key does not exist, as on a first run.
            Registry.CurrentUser.DeleteSubKeyTree(Form_Main.strRegKey.TrimEnd('\\'), false);
        }
        public static T Show<T>(T form) where T : Form
        {
            form.Show();
            // Lets the shown form handle its pending messages before the test drives it.
            Application.DoEvents();
            return form;
        }

        static void Raise(Control control, string name, MouseButtons button, Point pt)
        {
            // Invokes the protected handler by reflection. The call is virtual, so the form's
            // overrides run as if the mouse had acted.
            typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(button, 1, pt.X, pt.Y, 0) });
        }
        public static void Down(Control control, MouseButtons button, Point pt) { Raise(control, "OnMouseDown", button, pt); }
        public static void MoveTo(Control control, MouseButtons button, Point pt) { Raise(control, "OnMouseMove", button, pt); }
        public static void Up(Control control, MouseButtons button, Point pt) { Raise(control, "OnMouseUp", button, pt); }
        public static void Click(Control control, MouseButtons button, Point pt)
        {
            Down(control, button, pt);
            Up(control, button, pt);
        }
        public static void Drag(Control control, MouseButtons button, Point from, Point to)
        {
            Down(control, button, from);
            // One step at the midpoint, so a drag always has a move between down and up.
            MoveTo(control, button, new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2));
            MoveTo(control, button, to);
            Up(control, button, to);
        }
        public static Point Round(PointF pt) { return Point.Round(pt); }

        /// <summary>A private field of a form.</summary>
        public static T Field<T>(object obj, string name)
        {
            // Looks only at fields of the runtime type; private fields of base classes are not
            // found.
            return (T)obj.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
        }

        /// <summary>Runs act on the first open form that matches (a dialog shown later by the code under test), then makes sure it closes.</summary>
        public static void When(Func<Form, bool> match, Action<Form> act)
        {
            // A Windows Forms timer ticks on the UI thread even while a modal dialog runs its own
            // loop, so When has to be called before the code that opens the dialog. It keeps
            // ticking until a form matches.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) => {
                foreach (Form form in Application.OpenForms) {
                    if (form.Visible && match(form)) {
                        // Stopped before act, so that a tick during act cannot run it a second
                        // time.
                        timer.Stop();
                        try { act(form); }
                        finally { if (form.Visible) form.Close(); }
                        return;
                    }
                }
            };
            timer.Start();
        }
        public static void When<T>(Action<T> act) where T : Form
        {
            When(f => f is T, f => act((T)f));
        }
        /// <summary>Runs act on the first modal dialog that opens.</summary>
        public static void WhenDialog(Action<Form> act)
        {
            // Modal is true only for forms shown by ShowDialog.
            When(f => f.Modal, act);
        }
    }
}
