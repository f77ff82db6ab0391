/*
 * Checks the rules that the graphical objects and the Mover keep: which object a click catches,
 * what Move and Release return, how sliding partitions share values, and several geometry,
 * form-placement, colour and registry helpers. Each test instance gets its own form and Mover,
 * which Dispose frees. The sliding-partition theory builds a separate Mover for each object
 * through Make. The Slidable adapter of delegates lets that theory drive Ring_SlidingPartitions
 * and Circle_SlidingPartitions with the same steps. The named collection keeps these tests from
 * running in parallel with other tests of that collection, since some of them write to the
 * registry.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;

namespace GraphicalPrimitives.Tests
{
    // The rules the jobs rest on, through the objects and the Mover as the forms use them.
    [Collection("GraphicalPrimitives.Tests.Registry")]
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for every test, so each test starts with an empty
        /// form and Mover.
        /// </summary>
        readonly Form form = new Form();
        readonly Mover mover;

        public RulesTests() { mover = new Mover(form); }
        public void Dispose() { form.Dispose(); }

        static double Rad(double deg) { return deg * Math.PI / 180; }
        /// <summary>
        /// Rounds to whole pixels because Catch and Move take a Point. This rounding is why the
        /// angle checks below allow about 0.02 rad.
        /// </summary>
        static Point P(PointF c, double angle, double r) { return Point.Round(Auxi_Geometry.PointToPoint(c, angle, r)); }
        /// <summary>a - b brought into (-pi, pi].</summary>
        static double Diff(double a, double b) { double d = Auxi_Common.LimitedRadian(a - b); return d > Math.PI ? d - 2 * Math.PI : d; }

        /// <summary>
        /// Checks both that Catch reports a hit and that the caught object is this very instance,
        /// not just one of the same type.
        /// </summary>
        void AssertCaught(Point pt, MouseButtons button, GraphicalObject expected)
        {
            Assert.True(mover.Catch(pt, button));
            Assert.Same(expected, mover.CaughtSource);
        }

        [Fact]
        public void Catch_HolesOfRingsAndImmovableText_LetTheClickThroughAsTheirNodesSay()
        {
            var sliding = new Ring_SlidingPartitions(form, mover, new PointF(150, 150), 100, 40, 0, new double[] { 1, 2, 3 });
            var simple = new Ring_SimpleCover(form, mover, new PointF(420, 150), 100, 40, 0, new double[] { 1, 2, 3 });
            var text = new MoveableText(form, new Point(250, 380), "Immovable text");
            var beneath = new Circle(form, mover, new PointF(300, 250), 600, 0, new double[] { 1 });
            // The large circle beneath is added last. The assertions show it is caught only where
            // the objects added before it let the click through.
            mover.Add(text); mover.Add(sliding); mover.Add(simple); mover.Add(beneath);

            foreach (MouseButtons b in new[] { MouseButtons.Left, MouseButtons.Right }) {
                // (220,170) lies about 72.8 from the centre (150,150), between the radii 40 and
                // 100, so it lands on the ring's body.
                AssertCaught(new Point(220, 170), b, sliding);          // the ring itself
                // The centre is at distance 0, inside the hole of radius 40. The click falls
                // through to the circle of radius 600 for both buttons.
                AssertCaught(new Point(150, 150), b, beneath);          // its hole (Behaviour.NO)
            }
            AssertCaught(new Point(490, 170), MouseButtons.Left, simple);
            // (440,150) is 20 from the centre (420,150), so it is in the hole. Here the button
            // decides which object is caught.
            AssertCaught(new Point(440, 150), MouseButtons.Left, beneath);   // hole of Ring_SimpleCover: left goes through
            AssertCaught(new Point(440, 150), MouseButtons.Right, simple);   // ... the right one turns the ring
            Assert.Equal(0, mover.CaughtNode);
            // The grab point lies at angle 0 from the centre. Moving to (420,130), straight up on
            // screen, is a quarter turn counterclockwise, so the angle goes from 0 to pi/2.
            simple.StartRotation(new Point(440, 150));
            Assert.True(mover.Move(new Point(420, 130)));
            Assert.Equal(Math.PI / 2, simple.Angle, 6);
            Assert.True(mover.Release());

            text.Movable = false;
            // Once Movable is false, a left click on the text falls through to the circle, while a
            // right click still catches the text for rotation.
            AssertCaught(text.Location, MouseButtons.Left, beneath);
            AssertCaught(new Point(text.Location.X + 30, text.Location.Y), MouseButtons.Right, text);
            // As with the ring, dragging from 30 px right of Location to 30 px above it turns the
            // text by pi/2.
            text.StartRotation(new Point(text.Location.X + 30, text.Location.Y));
            Assert.True(mover.Move(new Point(text.Location.X, text.Location.Y - 30)));
            Assert.Equal(Math.PI / 2, text.Angle, 6);
            mover.Release();
            text.Movable = true;
            AssertCaught(text.Location, MouseButtons.Left, text);
        }

        [Fact]
        public void Mover_MoveIsTrueWhileCaughtEvenForAPlainMove_ReleaseIsTrueOnce()
        {
            var c = new Circle(form, mover, new PointF(100, 100), 50, 0, new double[] { 1, 2 });
            mover.Add(c);
            // Move reports false while nothing is caught.
            Assert.False(mover.Move(new Point(110, 100)));                  // nothing caught
            AssertCaught(new Point(100, 100), MouseButtons.Left, c);
            // MoveNode itself returns false for a plain move, yet the Mover's Move below still
            // returns true while the object is caught.
            Assert.False(c.MoveNode(mover.CaughtNode, 0, 0, new Point(100, 100), MouseButtons.Left)); // a plain move reports no change
            Assert.True(mover.Move(new Point(112, 95)));
            // The centre was caught exactly, so the shift (12,-5) puts it at the mouse point.
            Assert.Equal(new PointF(112, 95), c.Center);
            Assert.True(mover.Move(new Point(112, 95)));                    // no shift, still caught
            Assert.True(mover.Release());
            // A second Release finds nothing caught and returns false. Later moves then leave the
            // circle where it was.
            Assert.False(mover.Release());
            Assert.False(mover.Move(new Point(150, 150)));
            Assert.Equal(new PointF(112, 95), c.Center);
        }

        /// <summary>
        /// Holds one sliding-partition object and delegates to its members, so the theory can treat
        /// either class the same way.
        /// </summary>
        class Slidable
        {
            public GraphicalObject Obj; public Mover Mover; public PointF C; public float R;
            public Func<double> Angle; public Func<double[]> Sweep, Vals;
            public Action<int> StartResectoring; public Action<Point> StartRotation;
            public Point At(double angle) { return P(C, angle, R); }
            /// <summary>
            /// Partition k lies at the start angle plus the first k sweep angles. Partition 0 is
            /// the start angle itself. The sweeps can be negative, depending on the drawing
            /// direction.
            /// </summary>
            public double Partition(int k) { double a = Angle(); for (int i = 0; i < k; i++) a += Sweep()[i]; return a; }
        }

        /// <summary>
        /// Each object gets its own Mover, so a catch can only find that object.
        /// </summary>
        Slidable Make(bool ring, Rotation dir)
        {
            var s = new Slidable { Mover = new Mover(form), C = new PointF(200, 200) };
            double[] v = { 2, 3, 4, 3 };
            if (ring) {
                var o = new Ring_SlidingPartitions(form, s.Mover, s.C, 100, 40, 30, v) { DrawingDirection = dir };
                // At uses radius 70, which lies between the ring's radii 100 and 40, so points
                // land on the ring's body.
                s.Obj = o; s.R = 70; s.Angle = () => o.Angle; s.Sweep = o.GetSweepAngles; s.Vals = () => o.Values;
                s.StartResectoring = o.StartResectoring; s.StartRotation = o.StartRotation;
            }
            else {
                var o = new Circle_SlidingPartitions(form, s.Mover, s.C, 100, 30, v) { DrawingDirection = dir };
                s.Obj = o; s.R = 60; s.Angle = () => o.Angle; s.Sweep = o.GetSweepAngles; s.Vals = () => o.Values;
                s.StartResectoring = o.StartResectoring; s.StartRotation = o.StartRotation;
            }
            s.Mover.Add(s.Obj);
            return s;
        }

        // A partition follows the mouse, the two sectors beside it share their sum, the others stay; dragged on past
        // the next partition it stops before the sector between vanishes. Also after a turn by the right button
        // (caught at 300 degrees, turned by 300: the angles of the partitions cross 0, and so does the first partition
        // as it slides; the last one still slides all the way after it).
        [Theory]
        [InlineData(true, Rotation.Clockwise, 0)]
        [InlineData(true, Rotation.CounterClockwise, 0)]
        [InlineData(false, Rotation.Clockwise, 0)]
        [InlineData(false, Rotation.CounterClockwise, 0)]
        [InlineData(true, Rotation.Clockwise, 300)]
        [InlineData(true, Rotation.CounterClockwise, 300)]
        [InlineData(false, Rotation.Clockwise, 300)]
        [InlineData(false, Rotation.CounterClockwise, 300)]
        public void SlidingPartition_KeepsTheSumOfItsSectors_StopsBeforeOneVanishes(bool ring, Rotation dir, int turnDegrees)
        {
            const int n = 4;
            // Each order starts from a new object. In the first order, partition 0 is slid and
            // then partition 3 is slid on the already changed object.
            foreach (int[] order in new[] { new[] { 0, n - 1 }, new[] { 1 }, new[] { 2 } }) {   // partitions slid one after another on one object
                Slidable s = Make(ring, dir);
                if (turnDegrees != 0) {
                    double a0 = s.Angle();
                    // Grabbing at 300 degrees and moving to 600 degrees (which is 240) turns the
                    // object by 300 degrees. Diff compares the result modulo a full turn.
                    Assert.True(s.Mover.Catch(s.At(Rad(300)), MouseButtons.Right));
                    s.StartRotation(s.At(Rad(300)));
                    Assert.True(s.Mover.Move(s.At(Rad(300 + turnDegrees))));
                    s.Mover.Release();
                    Assert.True(Math.Abs(Diff(s.Angle(), a0 + Rad(turnDegrees))) < 0.02, "not turned");
                }
                foreach (int k in order) {
                    double[] before = (double[])s.Vals().Clone();
                    // With Clockwise drawing and n = 4, partition 0 sits between sector 3 (on its
                    // counterclockwise side) and sector 0. With CounterClockwise drawing the two
                    // sectors swap roles.
                    int ccw = dir == Rotation.Clockwise ? (k + n - 1) % n : k;   // sector on the counterclockwise side of partition k
                    int cw = dir == Rotation.Clockwise ? k : (k + n - 1) % n;
                    double sum = before[ccw] + before[cw];
                    double jk = s.Partition(k);

                    // A left press on a partition catches a strip node whose number equals the
                    // partition's index.
                    Assert.True(s.Mover.Catch(s.At(jk), MouseButtons.Left));
                    Assert.Equal(NodeShape.Strip, s.Mover.CaughtNodeShape);
                    Assert.Equal(k, s.Mover.CaughtNode);
                    s.StartResectoring(k);
                    // Moving 0.15 rad counterclockwise must shift the partition by the same angle.
                    // Diff keeps the result correct when the partition angle crosses 0.
                    Assert.True(s.Mover.Move(s.At(jk + 0.15)));
                    double moved = Diff(s.Partition(k), jk);
                    Assert.True(Math.Abs(moved - 0.15) < 0.02, string.Format("partition {0} moved by {1:F3} rad, not 0.15 (angle {2:F3})", k, moved, s.Angle()));
                    double[] after = s.Vals();
                    // The two neighbouring sectors keep their sum, the one on the counterclockwise
                    // side shrinks, and every other value stays unchanged.
                    Assert.Equal(sum, after[ccw] + after[cw], 9);
                    Assert.True(after[ccw] < before[ccw]);
                    for (int i = 0; i < n; i++)
                        if (i != ccw && i != cw) Assert.Equal(before[i], after[i]);

                    double width = Math.Abs(s.Sweep()[ccw]);
                    // The drag goes on in steps of 0.03 rad to 0.45 rad beyond the far edge of the
                    // shrinking sector, which is past the next partition. The sector must end
                    // between 0.04 and 0.12 rad wide, never zero, and the sum must still hold.
                    for (double a = jk + 0.15; a < jk + 0.45 + width; a += 0.03)
                        s.Mover.Move(s.At(a));
                    s.Mover.Release();
                    Assert.InRange(Math.Abs(s.Sweep()[ccw]), 0.04, 0.12);
                    Assert.Equal(sum, s.Vals()[ccw] + s.Vals()[cw], 9);
                }
            }
        }

        [Fact]
        public void Geometry_AnglesGoCounterClockwiseOnScreen_NearestPointIsClampedToTheSegment()
        {
            PointF c = new PointF(50, 50);
            // Screen y grows downward, so the point straight above the centre has angle pi/2.
            Assert.Equal(Math.PI / 2, Auxi_Geometry.Line_Angle(c, new PointF(50, 20)), 9);      // up on the screen
            for (int deg = 0; deg < 360; deg += 30) {
                PointF pt = Auxi_Geometry.PointToPoint(c, Rad(deg), 40);
                Assert.Equal(Rad(deg), Auxi_Geometry.Line_Angle(c, pt), 5);
                Assert.Equal(40, Auxi_Geometry.Distance(c, pt), 4);
            }
            PointF a = new PointF(0, 0), b = new PointF(100, 0), foot, nearest;
            PointOfSegment place;
            // (-30,40) lies before the start of the segment. The foot on the extended line is
            // (-30,0), but the nearest point is clamped to a, giving a distance of sqrt(30² + 40²)
            // = 50.
            Assert.Equal(50, Auxi_Geometry.Distance_PointSegment(new PointF(-30, 40), a, b, out foot, out place, out nearest), 6);
            Assert.Equal(PointOfSegment.Start, place); Assert.Equal(a, nearest); Assert.Equal(new PointF(-30, 0), foot);
            // Past the end, the nearest point is clamped to b: sqrt(30² + 40²) = 50.
            Assert.Equal(50, Auxi_Geometry.Distance_PointSegment(new PointF(130, -40), a, b, out foot, out place, out nearest), 6);
            Assert.Equal(PointOfSegment.End, place); Assert.Equal(b, nearest);
            // Inside the segment, the nearest point is the foot (40,0), 25 below the given point.
            Assert.Equal(25, Auxi_Geometry.Distance_PointSegment(new PointF(40, 25), a, b, out foot, out place, out nearest), 6);
            Assert.Equal(PointOfSegment.Inside, place); Assert.Equal(new PointF(40, 0), nearest);
        }

        [Fact]
        public void FormPosition_KeepsTheFormOnTheScreenBesideTheMouse()
        {
            Rectangle scr = Screen.PrimaryScreen.WorkingArea;
            using (Form f = new Form { Size = new Size(300, 200) }) {
                // The mouse is 5 px inside the bottom-right corner of the working area. The
                // 300×200 form must stay on screen and keep the 10 px gap above and to the left of
                // the mouse.
                Point corner = new Point(scr.Right - 5, scr.Bottom - 5);
                Rectangle rc = new Rectangle(Auxi_Common.FormPosition(f, corner, 10), f.Size);
                Assert.True(scr.Contains(rc), rc + " off the screen " + scr);
                Assert.True(rc.Right <= corner.X - 10 && rc.Bottom <= corner.Y - 10, rc + " covers the mouse " + corner);
                Point start = new Point(scr.Left + 5, scr.Top + 5);
                // Where there is room, the form goes 10 px right of and below the mouse.
                Assert.Equal(new Point(start.X + 10, start.Y + 10), Auxi_Common.FormPosition(f, start, 10));
            }
        }

        [Fact]
        public void DefaultColours_DistinctForUpTo15Sectors()
        {
            var ring = new Ring_SlidingPartitions(form, mover, new PointF(200, 200), 100, 40, 0, Enumerable.Repeat(1.0, 15).ToArray());
            // Fifteen equal values must get fifteen different default colours.
            Assert.Equal(15, ring.Colors.Select(c => c.ToArgb()).Distinct().Count());
        }

        /// <summary>
        /// Pairs a writer with a reader, so one loop can cover all five classes.
        /// </summary>
        static Tuple<Action<RegistryKey>, Func<RegistryKey, object>> Kind(Action<RegistryKey> write, Func<RegistryKey, object> read)
        {
            return Tuple.Create(write, read);
        }

        [Fact]
        public void FromRegistry_OfAValueWithAnotherVersion_GivesNull()
        {
            PointF c = new PointF(100, 100);
            double[] v = { 1, 2, 3 };
            var kinds = new[] {
                Kind(k => new Circle(form, mover, c, 50, 10, v).IntoRegistry(k, "v"), k => Circle.FromRegistry(form, mover, k, "v")),
                Kind(k => new Ring_SimpleCover(form, mover, c, 80, 30, 10, v).IntoRegistry(k, "v"), k => Ring_SimpleCover.FromRegistry(form, mover, k, "v")),
                Kind(k => new Ring_SlidingPartitions(form, mover, c, 80, 30, 10, v).IntoRegistry(k, "v"), k => Ring_SlidingPartitions.FromRegistry(form, mover, k, "v")),
                Kind(k => new Circle_SlidingPartitions(form, mover, c, 50, 10, v).IntoRegistry(k, "v"), k => Circle_SlidingPartitions.FromRegistry(form, mover, k, "v")),
                Kind(k => new MoveableText(form, new Point(50, 50), "text").IntoRegistry(k, "v"), k => MoveableText.FromRegistry(form, k, "v")),
            };
            foreach (var kind in kinds) {
                // The reader reads the stored value once, then lowers the first string of the
                // key's single multi-string value by one and reads again. The first read must give
                // an object and the second null.
                object[] read = ObjectsTests.ThroughRegistry(kind.Item1, k => {
                    object same = kind.Item2(k);
                    // Single requires that writing the object left exactly one value under the
                    // key.
                    string name = k.GetValueNames().Single();
                    string[] strs = (string[])k.GetValue(name);
                    strs[0] = (Convert.ToInt32(strs[0]) - 1).ToString();
                    k.SetValue(name, strs, RegistryValueKind.MultiString);
                    return new[] { same, kind.Item2(k) };
                });
                Assert.NotNull(read[0]);
                Assert.Null(read[1]);
            }
        }
    }
}
