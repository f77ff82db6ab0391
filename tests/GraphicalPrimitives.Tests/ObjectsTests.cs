/*
 * Checks that the program's objects keep themselves: circles and rings written into the registry
 * and read back, a text through the registry and through a binary stream, and copies that keep all
 * but the center. It also checks which area RectangleAllCellsInView gives each cell and which cell
 * it finds under a point. Every registry test goes through ThroughRegistry, which writes and reads
 * in one test key and then deletes it. Each test gets its own Form and Mover, and the form is
 * disposed after the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;

namespace GraphicalPrimitives.Tests
{
    // Job 14: the objects keep themselves (registry, file), copy themselves; the cells of a rectangle.
    [Collection("GraphicalPrimitives.Tests.Registry")]
    public class ObjectsTests : IDisposable
    {
        /// <summary>
        /// The tests in this class share one registry key; the Collection attribute keeps xUnit
        /// from running them in parallel with other tests of the same collection.
        /// </summary>
        internal const string KeyPath = "Software\\GraphicalPrimitives.Tests";
        readonly Form form = new Form();
        readonly Mover mover;

        public ObjectsTests() { mover = new Mover(form); }
        public void Dispose() { form.Dispose(); }

        /// <summary>Writes into a fresh test key, reads back, deletes the key.</summary>
        internal static T ThroughRegistry<T>(Action<RegistryKey> write, Func<RegistryKey, T> read)
        {
            // The key is deleted in finally, so it is gone even when write or read throws; false
            // keeps the delete from throwing when the key is missing.
            try {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath)) {
                    write(key);
                    return read(key);
                }
            }
            finally { Registry.CurrentUser.DeleteSubKeyTree(KeyPath, false); }
        }

        /// <summary>
        /// Puts all the kept parts into one string so a single Assert.Equal compares them and shows
        /// every difference at once; the angle is cut to six decimals and each colour is written as
        /// eight hex digits with its alpha.
        /// </summary>
        static string View(object place, double angle, double[] vals, IEnumerable<Color> clrs, Rotation dir)
        {
            return string.Format("{4}; angle {0:F6}; values {1}; colours {2}; {3}", angle, string.Join(" ", vals),
                string.Join(" ", clrs.Select(c => c.ToArgb().ToString("X8"))), dir, place);
        }

        /// <summary>
        /// The first colour has alpha 200, so the round trips must keep transparency as well as the
        /// colour.
        /// </summary>
        static readonly Color[] clrs3 = { Color.FromArgb(200, 10, 20, 30), Color.FromArgb(255, 0, 128, 128), Color.FromArgb(255, 250, 200, 0) };

        [Fact]
        public void Circle_FromRegistry_GivesTheCircleWritten()
        {
            // The center and radius are fractional, so a round trip that rounds them to whole
            // pixels fails.
            Circle c = new Circle(form, mover, new PointF(120.5f, 80.25f), 60.5f, 37, new double[] { 1.5, 2, 3.25 });
            c.SetColors(clrs3);
            c.DrawingDirection = Rotation.CounterClockwise;

            Circle back = ThroughRegistry(k => c.IntoRegistry(k, "c"), k => Circle.FromRegistry(form, mover, k, "c"));

            Assert.NotNull(back);
            Assert.Equal(View(c.Center + " " + c.Radius, c.Angle, c.Values, c.Colors, c.DrawingDirection),
                         View(back.Center + " " + back.Radius, back.Angle, back.Values, back.Colors, back.DrawingDirection));
        }

        [Fact]
        public void RingSimpleCover_FromRegistryAndCopy_KeepEverything()
        {
            var ring = new Ring_SimpleCover(form, mover, new PointF(200.5f, 150), 90.5f, 35.25f, 250, new double[] { 4, 1.5, 2.5 });
            ring.SetColors(clrs3);
            ring.DrawingDirection = Rotation.CounterClockwise;
            Func<Ring_SimpleCover, PointF, string> view = (r, c) => View(c + " " + r.OuterRadius + " " + r.InnerRadius, r.Angle, r.Values, r.Colors, r.DrawingDirection);

            var back = ThroughRegistry(k => ring.IntoRegistry(k, "r"), k => Ring_SimpleCover.FromRegistry(form, mover, k, "r"));
            // The copy keeps everything but the center, which is compared at (50, 60), and gets
            // its own Values array.
            var copy = ring.Copy(new PointF(50, 60));

            Assert.NotNull(back);
            Assert.Equal(view(ring, ring.Center), view(back, back.Center));
            Assert.Equal(view(ring, new PointF(50, 60)), view(copy, copy.Center));
            Assert.NotSame(ring.Values, copy.Values);
        }

        [Fact]
        public void RingSlidingPartitions_FromRegistryAndCopy_KeepEverything()
        {
            var ring = new Ring_SlidingPartitions(form, mover, new PointF(300, 210.5f), 120.5f, 60.25f, -40, new double[] { 4, 1.5, 2.5 });
            ring.SetColors(clrs3.ToList());
            ring.DrawingDirection = Rotation.CounterClockwise;
            Func<Ring_SlidingPartitions, PointF, string> view = (r, c) => View(c + " " + r.OuterRadius + " " + r.InnerRadius, r.Angle, r.Values, r.Colors, r.DrawingDirection);

            var back = ThroughRegistry(k => ring.IntoRegistry(k, "r"), k => Ring_SlidingPartitions.FromRegistry(form, mover, k, "r"));
            var copy = ring.Copy(new PointF(50, 60));

            Assert.NotNull(back);
            Assert.Equal(view(ring, ring.Center), view(back, back.Center));
            Assert.Equal(view(ring, new PointF(50, 60)), view(copy, copy.Center));
            Assert.NotSame(ring.Values, copy.Values);
        }

        [Fact]
        public void MoveableText_FromRegistryAndFromFile_KeepEverything()
        {
            var text = new MoveableText(form, new Point(140, 90), "Sectors: 4", new Font("DejaVu Sans", 11.5f, FontStyle.Bold | FontStyle.Italic),
                                        35, Color.FromArgb(255, 10, 120, 200), true, Color.FromArgb(255, 250, 240, 200));
            text.Movable = false;
            text.Rotatable = false;

            MoveableText fromReg = ThroughRegistry(k => text.IntoRegistry(k, "text"), k => MoveableText.FromRegistry(form, k, "text"));
            MoveableText fromFile;
            using (var ms = new MemoryStream()) {
                // The writer is made with leaveOpen true so disposing it flushes the data without
                // closing the stream, which is then rewound and read.
                using (var bw = new BinaryWriter(ms, Encoding.UTF8, true)) { text.IntoFile(bw); }
                ms.Position = 0;
                using (var br = new BinaryReader(ms)) { fromFile = MoveableText.FromFile(form, br); }
            }

            foreach (MoveableText t in new[] { fromReg, fromFile }) {
                Assert.NotNull(t);
                Assert.Equal(text.Text, t.Text);
                Assert.Equal(text.Location, t.Location);
                Assert.Equal(text.Font.Name + text.Font.Size + text.Font.Style, t.Font.Name + t.Font.Size + t.Font.Style);
                // The angle is compared to nine decimals, since the registry keeps doubles as
                // text.
                Assert.Equal(text.Angle, t.Angle, 9);
                Assert.Equal(text.Color.ToArgb(), t.Color.ToArgb());
                Assert.True(t.ShowBackground);
                Assert.Equal(text.BackColor.ToArgb(), t.BackColor.ToArgb());
                Assert.False(t.Movable);
            }
            // Only the registry copy is checked for Rotatable.
            Assert.False(fromReg.Rotatable);

            // the view of a text in a larger font brings its size, and so its frame, along
            var plain = new MoveableText(form, text.Location, text.Text);
            plain.CopyView(text);
            Assert.Equal(text.RectAround, plain.RectAround);
        }

        [Fact]
        public void RectangleAllCellsInView_GivesCellAreasAndTheCellUnderAPoint()
        {
            // 100 x 50 holds 5 x 2 cells of 20; only 6 of them are used
            var rect = new RectangleAllCellsInView(new Rectangle(10, 20, 100, 50), 6, 20);
            Assert.Equal(new Rectangle(10, 20, 20, 20), rect.CellArea(0));
            // Cell 4 is the last of the first row at x = 10 + 4 · 20 = 90; cell 5 starts the
            // second row at y = 40.
            Assert.Equal(new Rectangle(90, 20, 20, 20), rect.CellArea(4));
            Assert.Equal(new Rectangle(10, 40, 20, 20), rect.CellArea(5));
            Assert.Equal(Rectangle.Empty, rect.CellArea(6));
            int row, col;
            for (int i = 0; i < 6; i++) {
                Rectangle cell = rect.CellArea(i);
                // The bottom right pixel of each cell still belongs to it, and the order equals
                // row · Columns + col.
                Assert.Equal(i, rect.CellOrderByPoint(new Point(cell.Right - 1, cell.Bottom - 1), out row, out col));
                Assert.Equal(i, row * rect.Columns + col);
            }
            // The point (75, 45) is in row 1, column 3, which is cell 8, beyond the six used.
            Assert.Equal(-1, rect.CellOrderByPoint(new Point(75, 45), out row, out col));  // a cell beyond the 6 used
            Assert.Equal(-1, rect.CellOrderByPoint(new Point(15, 65), out row, out col));  // inside the area, below the cells
            Assert.Equal(-1, rect.CellOrderByPoint(new Point(5, 25), out row, out col));
            Assert.Equal(-1, row);
            Assert.Equal(-1, col);

            // too small for 5 cells: two rows of three, the area grows to hold them
            var small = new RectangleAllCellsInView(new Rectangle(0, 0, 30, 30), 5, 16);
            // Three columns of 16 make 48 and two rows make 32; cell 4 is row 1, column 1, at (16,
            // 16).
            Assert.Equal(new Rectangle(0, 0, 48, 32), small.Area);
            Assert.Equal(new Rectangle(16, 16, 16, 16), small.CellArea(4));
            Assert.Equal(4, small.CellOrderByPoint(new Point(20, 20), out row, out col));
            // The point (40, 20) is in row 1, column 2, which is cell 5, beyond the five used.
            Assert.Equal(-1, small.CellOrderByPoint(new Point(40, 20), out row, out col));
        }
    }
}
