/*
 * Drives the program's real forms with simulated mouse drags and clicks, then checks the objects'
 * fields, read through UI.Field, against the numbers each gesture must produce. Each test shows a
 * form, acts on it, asserts, and closes it. When a gesture opens a modal dialog, the dialog's
 * steps are handed to UI.When or UI.WhenDialog before the click that opens it, and the callback
 * copies what it needs into locals that are checked after the click. Closing a form and opening a
 * new one is how the tests check what a form keeps in the registry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
using Xunit;

namespace GraphicalPrimitives.Tests
{
    /// <summary>The jobs of shared/JOBS.md, done with the mouse on the real forms.</summary>
    public class JobsTests
    {
        const MouseButtons Left = MouseButtons.Left, Right = MouseButtons.Right;

        public JobsTests()
        {
            // Every test starts with the registry cleared, so no view saved by an earlier test or
            // by Views_ComeBackFromRegistry is read back.
            UI.ClearRegistry();
        }

        /// <summary>
        /// The default of 0.02 is used for angles in radians; positions and radii pass their own
        /// wider precision because the mouse points are whole pixels.
        /// </summary>
        static void AssertNear(double expected, double actual, double precision = 0.02)
        {
            Assert.InRange(actual, expected - precision, expected + precision);
        }

        [Fact]
        public void Start_OpensMainWindow()
        {
            // The handler is set before the entry point runs, because the main window is shown
            // from inside that call; the title is read in the handler and checked afterwards.
            string shown = null;
            UI.When(f => f is Form_Main, f => shown = f.Text);
            typeof(Form_Main).Assembly.EntryPoint.Invoke(null, null);
            Assert.Equal("Graphical primitives", shown);
        }

        [Fact]
        public void MainWindow_CircleAndRingMoveResizeAndTurn()
        {
            Form_Main form = UI.Show(new Form_Main());
            Circle circle = UI.Field<Circle>(form, "circle");
            Ring_SimpleCover ring = UI.Field<Ring_SimpleCover>(form, "ringSimple");

            // A drag by (40, 40) leaves the center at (200, 240), so the circle starts centered at
            // (160, 200).
            UI.Drag(form, Left, new Point(160, 200), new Point(200, 240));
            Assert.Equal(new PointF(200, 240), circle.Center);
            // From the new center (200, 240), the point (300, 240) lies 100 to the right; pulling
            // it 20 further out gives a radius of about 120.
            UI.Drag(form, Left, new Point(300, 240), new Point(320, 240));
            AssertNear(120, circle.Radius, 1);
            double angle = circle.Angle;
            // The pressed point goes from 60 above the center to 60 left of it, a quarter turn, so
            // the angle grows by π/2; both sides pass through LimitedRadian so they are compared
            // after the same reduction.
            UI.Drag(form, Right, new Point(200, 180), new Point(140, 240));
            AssertNear(Auxi_Common.LimitedRadian(angle + Math.PI / 2), Auxi_Common.LimitedRadian(circle.Angle));

            // The last drag shows the ring starts centered at (450, 200), so x = 560 is 110 out on
            // the outer border and x = 500 is 50 out on the inner one; the two drags give radii of
            // 130 and 40.
            UI.Drag(form, Left, new Point(560, 200), new Point(580, 200));
            AssertNear(130, ring.OuterRadius, 1);
            UI.Drag(form, Left, new Point(500, 200), new Point(490, 200));
            AssertNear(40, ring.InnerRadius, 1);
            UI.Drag(form, Right, new Point(470, 200), new Point(450, 180));
            AssertNear(Math.PI / 2, ring.Angle);
            // A press on the ring's body moves it by (10, 10), from (450, 200) to (460, 210).
            UI.Drag(form, Left, new Point(530, 200), new Point(540, 210));
            Assert.Equal(new PointF(460, 210), ring.Center);
            form.Close();
        }

        [Fact]
        public void MainWindow_TextMovesAndTurnsWithAngleLabel_SpotMoves()
        {
            Form_Main form = UI.Show(new Form_Main());
            MoveableText text = UI.Field<MoveableText>(form, "text");
            SpotCC spot = UI.Field<SpotCC>(form, "spot");

            UI.Drag(form, Left, new Point(220, 430), new Point(230, 400));
            Assert.Equal(new Point(230, 400), text.Location);
            // Down, move and up are separate calls so the angle label can be checked while the
            // right button is still held; it shows 45 for π/4 and is gone after the release.
            UI.Down(form, Right, new Point(330, 400));
            // The pressed point starts 100 right of the text's location and ends 100 right and 100
            // up, which is 45 degrees.
            UI.MoveTo(form, Right, new Point(330, 300));
            AssertNear(Math.PI / 4, text.Angle);
            Assert.Equal("45", form.Controls.OfType<Label>().Single().Text);
            UI.Up(form, Right, new Point(330, 300));
            Assert.Empty(form.Controls.OfType<Label>());

            UI.Drag(form, Left, new Point(560, 430), new Point(600, 450));
            Assert.Equal(new Point(600, 450), spot.Center);
            form.Close();
        }

        [Fact]
        public void SpotClick_TuningSetsRadius_SampleAreaMovesAndResizes()
        {
            Form_Main form = UI.Show(new Form_Main());
            SpotCC spot = UI.Field<SpotCC>(form, "spot");
            // The spot's center is turned into screen coordinates because the dialog's Location is
            // in screen coordinates; the dialog must open within 40 pixels of it.
            Point ptScreen = form.PointToScreen(spot.Center);
            Rectangle area = Rectangle.Empty;
            UI.When<Form_Tuning_Spot>(dlg => {
                Assert.InRange(Auxi_Geometry.Distance(dlg.Location, ptScreen), 0, 40);
                RectangleAllCellsInView samples = UI.Field<RectangleAllCellsInView>(dlg, "rrSamples");
                // The sample cells go up from SpotCC.MinRadius, so cell MaxRadius − MinRadius
                // holds the largest spot, and clicking it sets the radius to MaxRadius.
                UI.Click(dlg, Left, Auxi_Geometry.Middle(samples.CellArea(SpotCC.MaxRadius - SpotCC.MinRadius)));
                Rectangle rc = samples.Area;
                // The first drag pulls the right side of the samples area 40 to the right; the
                // second catches the area near its top left corner and moves it by (10, 20).
                UI.Drag(dlg, Left, new Point(rc.Right, rc.Top + rc.Height / 2), new Point(rc.Right + 40, rc.Top + rc.Height / 2));
                UI.Drag(dlg, Left, new Point(rc.Left + 5, rc.Top + 5), new Point(rc.Left + 15, rc.Top + 25));
                area = samples.Area;
                UI.Field<Button>(dlg, "btnOK").PerformClick();
            });
            UI.Click(form, Left, spot.Center);

            Assert.Equal(SpotCC.MaxRadius, spot.Radius);
            Assert.Equal(Color.Red, spot.Color);
            // The area starts five cells wide, each cell 2 · MaxRadius + 8, so only the 40 added
            // by the drag remains after that width is taken away.
            Assert.Equal(40, area.Width - 5 * (2 * SpotCC.MaxRadius + 8));
            // The area starts at the form's top space, which Spaces sets to the font height, so
            // only the 20 from the drag remains.
            Assert.Equal(20, area.Top - new Spaces(form).FormTopSpace);
            form.Close();
        }

        [Fact]
        public void AddRing_PutsTheSampleOnMainWindowWhereItsPartitionsSlide()
        {
            Form_Main form = UI.Show(new Form_Main());
            double[] values = null;
            UI.When<Form_Add_Ring>(dlg => {
                UI.Field<NumericUpDown>(dlg, "numericUD_Sectors").Value = 4;
                UI.Drag(dlg, Left, new Point(200, 270), new Point(240, 265));      // partition 1, at the bottom
                // A point on the outer border at π/4, 100 from the sample's center (200, 200), is
                // pulled to 120, so the ring added later has an outer radius near 120.
                UI.Drag(dlg, Left, UI.Round(Auxi_Geometry.PointToPoint(new PointF(200, 200), Math.PI / 4, 100)),
                    UI.Round(Auxi_Geometry.PointToPoint(new PointF(200, 200), Math.PI / 4, 120)));      // outer border
                // The values are cloned inside the callback, before Add is clicked, so they hold
                // the sample as it was when it was added.
                values = (double[])dlg.Sample.Values.Clone();
                UI.Field<Button>(dlg, "btnAdd").PerformClick();
            });
            UI.Field<ToolStripMenuItem>(form, "miAddRing").PerformClick();

            Ring_SlidingPartitions ring = UI.Field<List<Ring_SlidingPartitions>>(form, "rings").Single();
            Assert.Equal(4, values.Length);
            Assert.NotEqual(values[0], values[1]);
            Assert.Equal(values, ring.Values);
            AssertNear(120, ring.OuterRadius, 1);
            Assert.Equal(Auxi_Geometry.Middle(form.ClientRectangle), UI.Round(ring.Center));

            PointF c = ring.Center;
            double sum = ring.Values[1] + ring.Values[2];
            // Moving a partition only shifts value between its two neighbouring sectors, so
            // Values[1] + Values[2] stays the same while sector 2 grows.
            UI.Drag(form, Left, UI.Round(new PointF(c.X - 80, c.Y)), UI.Round(new PointF(c.X - 70, c.Y + 40)));   // partition 2, on the left
            AssertNear(sum, ring.Values[1] + ring.Values[2], 1e-9);
            Assert.True(ring.Values[2] > values[2]);
            UI.Drag(form, Right, UI.Round(new PointF(c.X + 80, c.Y + 30)), UI.Round(new PointF(c.X + 30, c.Y + 80)));
            Assert.NotEqual(0, ring.Angle);
            form.Close();
        }

        [Fact]
        public void MainWindow_OpensCirclesWithSlidingPartitions()
        {
            Form_Main form = UI.Show(new Form_Main());
            UI.Field<ToolStripMenuItem>(form, "miCircles").PerformClick();
            Form circles = Application.OpenForms.OfType<Form_Circles_SlidingPartitions>().Last();
            Assert.Equal("Circles with sliding partitions", circles.Text);
            circles.Close();
            form.Close();
        }

        /// <summary>
        /// Finds a pixel inside or on a circle: it starts from the circle's angle, adds the sweeps
        /// of all sectors before iSector, then the fraction part of that sector's sweep, and goes
        /// out coefRadius times the radius. For example, iSector 1, part 0, coefRadius 0.6 gives
        /// the border between sectors 0 and 1 at 0.6 of the radius.
        /// </summary>
        static Point OnCircle(Circle_SlidingPartitions circle, int iSector, double part, double coefRadius)
        {
            double angle = circle.Angle;
            double[] sweeps = circle.GetSweepAngles();
            for (int i = 0; i < iSector; i++)
                angle += sweeps[i];
            return UI.Round(Auxi_Geometry.PointToPoint(circle.Center, angle + part * sweeps[iSector], coefRadius * circle.Radius));
        }

        [Fact]
        public void Circles_DefaultView_MoveResizeSlideTurn()
        {
            Form_Circles_SlidingPartitions form = new Form_Circles_SlidingPartitions();
            // The private rand field is seeded before Show, so the default view is built the same
            // way each run and the sector counts 7, 4, 17 and 1 are known.
            typeof(Form_Circles_SlidingPartitions).GetField("rand", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, new Random(1));
            UI.Show(form);
            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            Assert.Equal(new[] { 7, 4, 17, 1 }, circles.Select(c => c.Values.Length));
            Circle_SlidingPartitions circle = circles[0];

            // A press in the middle of sector 0 at half the radius moves the whole circle by (20,
            // 10), to (180, 170).
            UI.Drag(form, Left, OnCircle(circle, 0, 0.5, 0.5), Point.Add(OnCircle(circle, 0, 0.5, 0.5), new Size(20, 10)));
            Assert.Equal(new PointF(180, 170), circle.Center);
            // A point on the border, in the middle of sector 0, is pulled 15 further out along
            // that direction; the precision of 1.5 covers rounding to whole pixels.
            UI.Drag(form, Left, OnCircle(circle, 0, 0.5, 1), UI.Round(Auxi_Geometry.PointToPoint(OnCircle(circle, 0, 0.5, 1),
                circle.Angle + circle.GetSweepAngles()[0] / 2, 15)));
            AssertNear(105, circle.Radius, 1.5);

            double[] before = (double[])circle.Values.Clone();
            // The partition between sectors 0 and 1 is pulled to the middle of sector 1, so about
            // half of sector 1 moves to sector 0 while their sum stays the same.
            UI.Drag(form, Left, OnCircle(circle, 1, 0, 0.6), OnCircle(circle, 1, 0.5, 0.6));
            AssertNear(before[0] + before[1], circle.Values[0] + circle.Values[1], 1e-9);
            AssertNear(before[0] + before[1] / 2, circle.Values[0], 0.05 * before[1]);

            double angle = circle.Angle;
            // The pressed point turns π/6 around the center at half the radius, so the circle's
            // angle grows by π/6.
            UI.Drag(form, Right, OnCircle(circle, 0, 0.5, 0.5), UI.Round(Auxi_Geometry.PointToPoint(circle.Center,
                angle + circle.GetSweepAngles()[0] / 2 + Math.PI / 6, circle.Radius / 2)));
            AssertNear(Auxi_Common.LimitedRadian(angle + Math.PI / 6), circle.Angle);

            MoveableText info = UI.Field<MoveableText>(form, "info");
            Point ptInfo = info.Location;
            UI.Drag(form, Left, ptInfo, Point.Add(ptInfo, new Size(-30, 10)));
            Assert.Equal(Point.Add(ptInfo, new Size(-30, 10)), info.Location);
            Assert.True(info.ShowBackground);
            ptInfo = info.Location;
            // The pressed point goes from 30 above the text's location to 30 left and 30 above it,
            // a turn of 45 degrees.
            UI.Drag(form, Right, new Point(ptInfo.X, ptInfo.Y - 30), new Point(ptInfo.X - 30, ptInfo.Y - 30));
            AssertNear(Math.PI / 4, info.Angle);
            form.Close();
        }

        [Fact]
        public void Circles_CoversButtonShowsAndHidesCovers()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            Button btnCovers = UI.Field<Button>(form, "btnCovers");
            btnCovers.PerformClick();
            Assert.True(UI.Field<bool>(form, "bShowCovers"));
            // The form is painted while the covers are shown before they are hidden again.
            form.Refresh();
            btnCovers.PerformClick();
            Assert.False(UI.Field<bool>(form, "bShowCovers"));
            form.Close();
        }

        /// <summary>
        /// Checks that the named menu is the form's current context menu, which shows the last
        /// right click chose that menu, then returns its item by name.
        /// </summary>
        static ToolStripItem Item(Form form, string menu, string name)
        {
            ContextMenuStrip strip = UI.Field<ContextMenuStrip>(form, menu);
            Assert.Same(strip, form.ContextMenuStrip);
            return strip.Items[name];
        }

        [Fact]
        public void Circles_ContextMenuOnCircle()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            Circle_SlidingPartitions top = circles[0], second = circles[1];

            // The first circle in the list is the top one, so on it the items that raise a circle
            // are off and the one that lowers it is on.
            UI.Click(form, Right, OnCircle(top, 0, 0.5, 0.5));
            Assert.False(Item(form, "menuOnCircles", "miPutOnTop").Enabled);
            Assert.False(Item(form, "menuOnCircles", "miOneLevelUp").Enabled);
            Assert.True(Item(form, "menuOnCircles", "miPutUnderneath").Enabled);
            Item(form, "menuOnCircles", "miOneLevelDown").PerformClick();
            Assert.Equal(new[] { second, top }, circles.Take(2));

            UI.Click(form, Right, OnCircle(second, 0, 0.5, 0.5));
            // The duplicate goes in front of the list, shifted by (50, 50), and the list grows
            // from four circles to five.
            Item(form, "menuOnCircles", "miDuplicate").PerformClick();
            Circle_SlidingPartitions copy = circles[0];
            Assert.Equal(5, circles.Count);
            Assert.Equal(second.Values, copy.Values);
            Assert.Equal(new PointF(second.Center.X + 50, second.Center.Y + 50), copy.Center);

            UI.Click(form, Right, OnCircle(copy, 0, 0.5, 0.5));
            Rotation direction = copy.DrawingDirection;
            Item(form, "menuOnCircles", "miChangeDrawingDirection").PerformClick();
            Assert.NotEqual(direction, copy.DrawingDirection);
            Item(form, "menuOnCircles", "miDelete").PerformClick();
            Assert.DoesNotContain(copy, circles);

            UI.Click(form, Right, OnCircle(second, 0, 0.5, 0.5));
            // Putting a circle underneath moves it to the end of the list.
            Item(form, "menuOnCircles", "miPutUnderneath").PerformClick();
            Assert.Same(second, circles.Last());
            form.Close();
        }

        [Fact]
        public void Circles_ColorsKeepDirection_OneSectorGetsColorDialog()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            Circle_SlidingPartitions pale = circles[2];         // counter-clockwise
            UI.When<Form_Colors_Circle>(dlg => {
                dlg.Sample.SetColor(3, Color.Black);
                UI.Field<Button>(dlg, "btnOK").PerformClick();
            });
            // A right click 80 above the center of circles[2] catches that circle; after the
            // dialog its sector 3 is black while its direction, values and center stay as they
            // were.
            UI.Click(form, Right, UI.Round(new PointF(pale.Center.X, pale.Center.Y - 80)));
            Item(form, "menuOnCircles", "miColors").PerformClick();
            Assert.Equal(Color.Black.ToArgb(), circles[2].Colors[3].ToArgb());
            Assert.Equal(Rotation.CounterClockwise, circles[2].DrawingDirection);
            Assert.Equal(pale.Values, circles[2].Values);
            Assert.Equal(pale.Center, circles[2].Center);

            string title = null;
            // For circles[3] the same menu item opens a dialog titled "Color", caught here by its
            // title.
            UI.WhenDialog(dlg => title = dlg.Text);
            UI.Click(form, Right, UI.Round(circles[3].Center));
            Item(form, "menuOnCircles", "miColors").PerformClick();
            Assert.Equal("Color", title);
            form.Close();
        }

        [Fact]
        public void Circles_InfoMenuDialogsCarryTitles_EmptyMenuGivesDefaultView()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            MoveableText info = UI.Field<MoveableText>(form, "info");
            List<string> titles = new List<string>();
            foreach (string name in new[] { "miInfoFont", "miInfoTextColor", "miInfoBackColor" }) {
                // A new handler is set before each click so each of the three dialogs adds its own
                // title in order.
                UI.WhenDialog(dlg => titles.Add(dlg.Text));
                UI.Click(form, Right, info.Location);
                Item(form, "menuOnInfo", name).PerformClick();
            }
            Assert.Equal(new[] { "Information font", "Information color", "Information background" }, titles);

            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            // Removing a circle makes the view differ from the default; the item on the menu for
            // an empty place brings back four circles.
            circles.RemoveAt(0);
            UI.Click(form, Right, new Point(700, 80));
            Item(form, "menuOnEmpty", "miDefaultView").PerformClick();
            Assert.Equal(4, UI.Field<List<Circle_SlidingPartitions>>(form, "circles").Count);
            form.Close();
        }

        [Fact]
        public void Circles_AddButtonPutsNewCircleInTheMiddle()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            Point ptAdd = Point.Empty;
            UI.When<Form_Add_Circle>(dlg => {
                Button btnAdd = UI.Field<Button>(dlg, "btnAdd");
                NumericUpDown numeric = UI.Field<NumericUpDown>(dlg, "numericUD_Sectors");
                numeric.Value = 3;
                // The press is three pixels left of the button, on the middle line where
                // SolitaryControl puts its frame, and the drag moves the button by (10, 20).
                UI.Drag(dlg, Left, new Point(btnAdd.Left - 3, btnAdd.Top + 5), new Point(btnAdd.Left + 7, btnAdd.Top + 25));
                Point ptNumeric = numeric.Location;
                UI.Drag(dlg, Left, new Point(numeric.Right + 10, numeric.Top + numeric.Height / 2), new Point(numeric.Right + 30, numeric.Top + numeric.Height / 2));
                Assert.Equal(new Point(ptNumeric.X + 20, ptNumeric.Y), numeric.Location);
                ptAdd = btnAdd.Location;
                btnAdd.PerformClick();
            });
            UI.Field<Button>(form, "btnAdd").PerformClick();

            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            Assert.Equal(5, circles.Count);
            Assert.Equal(3, circles[0].Values.Length);
            Assert.Equal(Auxi_Geometry.Middle(form.ClientRectangle), UI.Round(circles[0].Center));

            // A new Form_Add_Circle shows the button where it was moved and the three sectors that
            // were chosen, so both are kept on closing.
            Form_Add_Circle again = UI.Show(new Form_Add_Circle());
            Assert.Equal(ptAdd, UI.Field<Button>(again, "btnAdd").Location);
            Assert.Equal(3, again.Sample.Values.Length);
            again.Close();
            form.Close();
        }

        /// <summary>Values read back from the registry, which keeps them with 15 digits.</summary>
        class Tolerance : IEqualityComparer<double>
        {
            public bool Equals(double x, double y) { return Math.Abs(x - y) < 1e-12; }
            /// <summary>
            /// Every value gets the same hash so that two values equal within the tolerance never
            /// fall into different buckets; Equals alone decides.
            /// </summary>
            public int GetHashCode(double x) { return 0; }
        }

        [Fact]
        public void Views_ComeBackFromRegistry()
        {
            Form_Circles_SlidingPartitions form = UI.Show(new Form_Circles_SlidingPartitions());
            List<Circle_SlidingPartitions> circles = UI.Field<List<Circle_SlidingPartitions>>(form, "circles");
            // Moving circles[1] by (30, 30) and turning covers on gives a view that differs from
            // the default, so the reopened form can only match it by reading the registry.
            UI.Drag(form, Left, OnCircle(circles[1], 0, 0.5, 0.5), Point.Add(OnCircle(circles[1], 0, 0.5, 0.5), new Size(30, 30)));
            UI.Field<Button>(form, "btnCovers").PerformClick();
            form.Close();
            Form_Circles_SlidingPartitions reopened = UI.Show(new Form_Circles_SlidingPartitions());
            List<Circle_SlidingPartitions> restored = UI.Field<List<Circle_SlidingPartitions>>(reopened, "circles");
            Assert.Equal(circles.Select(c => c.Center), restored.Select(c => c.Center));
            Assert.Equal(circles[2].Values, restored[2].Values, new Tolerance());
            Assert.Equal(Rotation.CounterClockwise, restored[2].DrawingDirection);
            Assert.True(UI.Field<bool>(reopened, "bShowCovers"));
            reopened.Close();
            // With the "Info" value deleted, the form no longer reads the saved view and builds
            // the default one, so circles[1] is at (500, 260), not where it was dragged.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Form_Main.strRegKey + "Form_Circles_SlidingPartitions", true))
                key.DeleteValue("Info");
            Form_Circles_SlidingPartitions noInfo = UI.Show(new Form_Circles_SlidingPartitions());   // a view without its text: the default view
            Assert.Equal(new PointF(500, 260), UI.Field<List<Circle_SlidingPartitions>>(noInfo, "circles")[1].Center);
            noInfo.Close();

            Form_Add_Ring ring = UI.Show(new Form_Add_Ring());
            UI.Field<NumericUpDown>(ring, "numericUD_Sectors").Value = 9;
            ring.Close();
            Form_Add_Ring ringAgain = UI.Show(new Form_Add_Ring());
            Assert.Equal(9, ringAgain.Sample.Values.Length);
            ringAgain.Close();

            Form_Tuning_Spot spot = UI.Show(new Form_Tuning_Spot(new Point(300, 300), "Spot", 5, Color.Blue));
            Button btnColor = UI.Field<Button>(spot, "btnColor");
            // The drag catches the frame three pixels left of btnColor and moves it 10 to the
            // right; a new Form_Tuning_Spot must show it at the same place.
            UI.Drag(spot, Left, new Point(btnColor.Left - 3, btnColor.Top + 5), new Point(btnColor.Left + 7, btnColor.Top + 5));
            Point ptColor = btnColor.Location;
            spot.Close();
            Form_Tuning_Spot spotAgain = UI.Show(new Form_Tuning_Spot(new Point(300, 300), "Spot", 5, Color.Blue));
            Assert.Equal(ptColor, UI.Field<Button>(spotAgain, "btnColor").Location);
            spotAgain.Close();
        }
    }
}
