/*
 * Models a ring cut into annular sectors whose angular sizes are proportional to a set of positive
 * values, and lets a Mover drag it as a whole, change either radius, rotate it, or slide any
 * border between two neighbouring sectors. DefineCover builds the nodes the Mover uses: one strip
 * per sector border, then four circles around the centre. The node indices decide which branch of
 * MoveNode runs. StartResizing, StartResectoring and StartRotation store limits and offsets that
 * MoveNode reads, so the matching Start call has to come before a drag. Geometry, values, colours
 * and direction can be saved to and restored from a registry multi-string value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using MoveGraphLibrary;

namespace GraphicalPrimitives {
    public class Ring_SlidingPartitions : GraphicalObject {
        /* supporting variables */
        private static int minInner = 10, minWidth = 15;
        private const String nameMain = "RingSliding_";
        /// <summary>
        /// Written as the first registry string; FromRegistry accepts only the literal 620.
        /// </summary>
        private int m_version = 620;
        private Form form;
        private Mover supervisor;
        private List<Color> clrs = new List<Color>();
        /// <summary>
        /// Margin in radians that a dragged border must keep from the far edges of its two sectors,
        /// so neither sector shrinks to nothing.
        /// </summary>
        private double minSector = 0.05;
        /// <summary>
        /// Pixel offset of the circular cover nodes on each side of the inner and outer radius,
        /// giving a narrow band in which each border can be caught.
        /// </summary>
        private int delta = 4;
        /* main variables */
        private PointF m_center;
        private float rOuter, rInner;
        private double m_angle;
        /// <summary>
        /// Sector i spans vals[i] / sum(vals) of the full circle; resectoring rewrites two entries
        /// in place.
        /// </summary>
        private double[] vals;
        private Rotation dirDrawing;
        /// <summary>
        /// Signed sweep per sector in radians, negative when drawing clockwise; the magnitudes
        /// always add up to 2π.
        /// </summary>
        private double[] sweep;
        /* variables for moving */
        private double compensation;
        /* variables for resizing */
        private PointF ptInnerLimit, ptOuterLimit;
        /* variables for show borders */
        private bool bShowBorders;
        private Pen penBorders;
        private Color clrBorder;
        /* variables for resectoring */
        private int iBorderToMove;
        /// <summary>
        /// Indices of the two sectors on either side of the border being dragged, their angular
        /// limits, and their combined value, which stays constant during the drag.
        /// </summary>
        private int iSector_Counterclock, iSector_Clockwise;
        private double min_angle_Resectoring, max_angle_Resectoring, two_sectors_sum_values;

        /// <summary>
        /// Creates a Ring_SlidingPartitions instance and initializes its attributes.
        /// </summary>
        public Ring_SlidingPartitions(Form frm, Mover mvr, PointF ptC, float rOut, float rIn, double angleDegree, double[] fVals) {
            form = frm;
            supervisor = mvr;
            m_center = ptC;
            // Example: rIn = 5, rOut = 20 gives rInner = 10 and rOuter = max(20, 10 + 15) = 25.
            rInner = Math.Max(rIn, minInner);
            rOuter = Math.Max(rOut, rInner+minWidth);
            // CheckedValues runs before dirDrawing is assigned, so the sweep it computes uses the
            // enum's default value.
            CheckedValues(fVals);
            // Needs vals to be set already, because one colour is created per value.
            DefaultColors();
            /* */
            clrBorder = Color.DarkGray;
            penBorders = new Pen(clrBorder);
            /* */
            dirDrawing = Rotation.Clockwise;
            m_angle = Auxi_Convert.DegreeToRadian(angleDegree);
            // Sweep is rebuilt now that dirDrawing is clockwise, so the signs match the direction.
            sweep = new double[vals.Length];
            SweepAngles();
        }
        public Ring_SlidingPartitions(Form frm, Mover mvr, PointF ptC, float rOut, float rIn, Color clr)
            : this(frm, mvr, ptC, rOut, rIn, 0.0, new double[] { 5.0, 2.0 }) {
                // The default values give two sectors in a 5:2 ratio; only the first sector's
                // colour is replaced.
                clrs[0] = clr;
        }
        public Ring_SlidingPartitions(Form frm, Mover mvr, PointF ptC, float rOut, float rIn, 
            double[] fVals, Color clr_0, Color clr_1) 
            : this(frm, mvr, ptC, rOut, rIn, 0.0, fVals) {
                // Colours blend smoothly from clr_0 to clr_1 across all sectors.
                SetColors(Auxi_Colours.SmoothColorsList(vals.Length, clr_0, clr_1));
        }
        
        /* main functions */
        private void CheckedValues(double[] fVals) {
            bool bValid = true;
            // Null input, fewer than two values, a zero sum or any non-positive entry switches to
            // the fallback values 1, 2, 3, 4; for example {3, -1} is replaced.
            if (fVals == null || fVals.Length < 2 || Auxi_Common.SumArray(fVals, true) == 0) {
                bValid = false;
            } else {
                foreach (double d in fVals)
                    if (d <= 0) {
                        bValid = false;
                        break;
                    }
            }
            if (!bValid) {
                vals = new double[] { 1.0, 2.0, 3.0, 4.0 };
            } else {
                // Copied element by element, so later resectoring never writes into the caller's
                // array.
                vals = new double[fVals.Length];
                for (int i = 0; i < vals.Length; i++) {
                    vals[i] = fVals[i];
                }
            }
            sweep = new double[vals.Length];
            SweepAngles();
        }
        /// <summary>
        /// Example: vals {1, 3} give total 4 and sweeps π/2 and 3π/2, which become −π/2 and −3π/2
        /// when drawing clockwise.
        /// </summary>
        private void SweepAngles() {
            double total = Auxi_Common.SumArray(vals, false);
            for (int i = 0; i < vals.Length; i++) {
                sweep[i] = 2.0 * Math.PI * vals[i] / total;
            }
            if (dirDrawing == Rotation.Clockwise)
                for (int i = 0; i < vals.Length; i++)
                    sweep[i] *= -1.0;
        }
        /// <summary>
        /// Returns the live array; SweepAngles overwrites it in place, so callers see later
        /// changes.
        /// </summary>
        public double[] GetSweepAngles() {
            return sweep;
        }

        /// <summary>
        /// New ring at pt with the same radii, angle, values, colours and direction; the values
        /// array is duplicated so the two rings resect independently.
        /// </summary>
        public Ring_SlidingPartitions Copy(PointF pt) {
            double[] vs = new double[vals.Length];
            for (int i = 0; i < vals.Length; i++)
                vs[i] = vals[i];
            Ring_SlidingPartitions pp = new Ring_SlidingPartitions(form, supervisor, pt, 
                rOuter, rInner, Auxi_Convert.RadianToDegree(m_angle), vs);
            for (int i = 0; i < vals.Length; i++)
                pp.SetColor(i, clrs[i]);
            pp.DrawingDirection = DrawingDirection;
            return pp;
        }
        /// <summary>
        /// Rebuilds the list with one predefined colour per sector, numbered from 1.
        /// </summary>
        public void DefaultColors() {
            clrs.Clear();
            for (int i = 0; i < vals.Length; i++) {
                clrs.Add(Auxi_Colours.ColorPredefined(i + 1));
            }
        }

        /* tool functions */
        public RectangleF RectAround {
            get {
                return new RectangleF(m_center.X - rOuter, m_center.Y - rOuter, 2.0f * rOuter, 2.0f * rOuter);
            }
        }
        public PointF Center {
            get { return m_center; }
            // Unlike Move, this setter rebuilds the cover right away.
            set { m_center = value; DefineCover(); }
        }
        public float InnerRadius {
            get { return rInner; }
            set {
                // Out-of-range values are ignored silently and leave the radius unchanged.
                if (minInner <= value && value + minWidth <= rOuter) {
                    rInner = value;
                    DefineCover();
                }
            }
        }
        public float OuterRadius {
            get { return rOuter; }
            set {
                if (rInner + minWidth <= value) {
                    rOuter = value;
                    DefineCover();
                }
            }
        }
        public static int MinimumInnerRadius {
            get { return minInner; }
        }
        public static int MinimumWidth {
            get { return minWidth; }
        }
        public void SetRadii(float rOut, float rIn) {
            // Checks both radii together, so a change that fails through separate setters can
            // succeed here. For example, going from (25, 10) to (60, 40) fails if the inner radius
            // is set first, because 40 + 15 > 25.
            if (minInner <= rIn && rIn + minWidth <= rOut) {
                rInner = rIn;
                rOuter = rOut;
                DefineCover();
            }
        }
        public double[] Values {
            get { return vals; }
        }
        public double Angle {
            get { return m_angle; }
            // Stored after normalising with LimitedRadian.
            set { m_angle = Auxi_Common.LimitedRadian(value); }
        }
        public Color GetSectorColor(int iSector) {
            // The index wraps modulo the colour count, while SetColor ignores indices out of
            // range.
            return clrs[iSector % clrs.Count];
        }
        public void SetSectorColor(int iSector, Color color) {
            clrs[iSector % clrs.Count] = color;
        }
        public List<Color> Colors {
            get { return clrs; }
        }
        public void SetColors(List<Color> colors) {
            // Copies only as many colours as the shorter list holds.
            if (colors != null)
                for (int i = 0; i < Math.Min(clrs.Count, colors.Count); i++)
                    clrs[i] = colors[i];
        }
        public void SetColor(int iSector, Color clr) {
            if (0 <= iSector && iSector < clrs.Count)
                clrs[iSector] = clr;
        }
        public Rotation DrawingDirection {
            get { return dirDrawing; }
            set {
                dirDrawing = value;
                // Changing direction only flips the sweep signs; the values stay the same.
                SweepAngles();
            }
        }
        public void ChangeDrawingDirection() {
            dirDrawing = (dirDrawing == Rotation.Clockwise) 
                       ? Rotation.CounterClockwise : Rotation.Clockwise;
            SweepAngles();
        }

        /* show borders tools */
        public bool ShowBorders {
            get { return bShowBorders; }
            set { bShowBorders = value; }
        }
        public Color BordersColor {
            get { return penBorders.Color; }
            set { penBorders.Color = value; }
        }
        /// <summary>
        /// GDI+ measures angles in degrees clockwise on screen, so radians are converted and
        /// negated, which makes a positive m_angle turn counterclockwise. Each sector is closed by
        /// an inner arc going forward and an outer arc coming back. Example: m_angle 0 with a
        /// clockwise sweep of −π/2 gives fS = 90.
        /// </summary>
        public void Draw(Graphics grfx) {
            Rectangle recInner = Rectangle.Round(new RectangleF(m_center.X - rInner, 
                m_center.Y - rInner, 2.0f * rInner, 2.0f * rInner));
            Rectangle recOuter = Rectangle.Round(RectAround);
            GraphicsPath gp = new GraphicsPath();
            float aS = -(float)Auxi_Convert.RadianToDegree(m_angle);
            for (int i = 0; i < vals.Length; i++) {
                SolidBrush sb = new SolidBrush(clrs[i]);
                /* sweep angle */
                float fS = -(float)Auxi_Convert.RadianToDegree(sweep[i]);
                gp.AddArc(recInner, aS, fS);
                gp.AddArc(recOuter, aS + fS, -fS);
                grfx.FillPath(sb, gp);
                sb.Dispose();
                // The same path object is cleared and reused for the next sector.
                gp.Reset();
                /* for borders */
                Point ptIn = Auxi_Geometry.EllipsePoint(recInner, -aS, 1.0);
                Point ptOut = Auxi_Geometry.EllipsePoint(recOuter, -aS, 1.0);
                if (this.bShowBorders)
                    grfx.DrawLine(this.penBorders, ptIn, ptOut);
                /* */
                aS += fS;
            }
            gp.Dispose();
            // Both circles are drawn after all sectors, so they lie on top of the fills.
            if (this.bShowBorders) {
                grfx.DrawEllipse(penBorders, recInner);
                grfx.DrawEllipse(penBorders, recOuter);
            }
        }

        /* resizing tools */
        public void StartResizing(Point ptMouse, int iNode) {
            // Node n+1 is the inner border and n+3 the outer one. The inner radius may range from
            // the minimum to outer − minWidth; the outer one from inner + minWidth out to 4000
            // pixels. The cursor is then placed on the border along the mouse ray.
            if (iNode == vals.Length + 1 || iNode == vals.Length + 3) {
                double angle = Auxi_Geometry.Line_Angle(Center, ptMouse);
                float rm;
                if (iNode == vals.Length + 1) {
                    rm = rInner;
                    ptInnerLimit = Auxi_Geometry.PointToPoint(Center, angle, MinimumInnerRadius);
                    ptOuterLimit = Auxi_Geometry.PointToPoint(Center, angle, OuterRadius - MinimumWidth);
                } else {
                    rm = rOuter;
                    ptInnerLimit = Auxi_Geometry.PointToPoint(Center, angle, InnerRadius + MinimumWidth);
                    ptOuterLimit = Auxi_Geometry.PointToPoint(Center, angle, 4000);
                }
                Cursor.Position = form.PointToScreen(Point.Round(Auxi_Geometry.PointToPoint(Center, angle, rm)));
            }
        }
        /// <summary>
        /// Border j lies at m_angle plus the sweeps of sectors 0..j−1; its neighbour before it
        /// wraps to the last sector when j is 0. Example: vals {1, 1, 2}, clockwise, m_angle 0:
        /// border 1 has jAngle −π/2, clockwise sector 1 with min −π, counterclockwise sector 0 with
        /// max 0, and a sum of 2.
        /// </summary>
        public void StartResectoring(int iNode) {
            iBorderToMove = iNode;
            double jAngle = m_angle;
            for (int i = 0; i < iBorderToMove; i++)
                jAngle += sweep[i];
            if (dirDrawing == Rotation.Clockwise) {
                iSector_Clockwise = iBorderToMove;
                min_angle_Resectoring = jAngle + sweep[iSector_Clockwise];
                iSector_Counterclock = ((iSector_Clockwise == 0) ? vals.Length - 1 : iSector_Clockwise - 1);
                max_angle_Resectoring = jAngle - sweep[iSector_Counterclock];
            } else {
                iSector_Counterclock = iBorderToMove;
                max_angle_Resectoring = jAngle + sweep[iSector_Counterclock];
                iSector_Clockwise = ((iSector_Counterclock == 0) ? vals.Length - 1 : iSector_Counterclock - 1);
                min_angle_Resectoring = jAngle - sweep[iSector_Clockwise];
            }
            two_sectors_sum_values = vals[iSector_Clockwise] + vals[iSector_Counterclock];
        }
        public void StartRotation(Point ptMouse) {
            double angle = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            // Normalised with LimitedRadian, then subtracted back out in MoveNode.
            compensation = Auxi_Common.LimitedRadian(angle - this.m_angle);
        }
        /// <summary>
        /// Node layout: 0..n−1 are border strips; n is the inner disc with Behaviour.NO; n+1 and
        /// n+3 are circles just outside the inner and outer radii; n+2 is a circle just inside the
        /// outer radius with the SizeAll cursor.
        /// </summary>
        public override void DefineCover() {
            CoverNode[] cns = new CoverNode[vals.Length + 4];
            int nSectors = vals.Length;
            double ang = m_angle;
            for (int i = 0; i < nSectors; i++) {
                cns[i] = new CoverNode(i, Auxi_Geometry.PointToPoint(m_center, ang, rInner),
                    Auxi_Geometry.PointToPoint(m_center, ang, rOuter));
                ang += sweep[i];
            }
            cns[nSectors] = new CoverNode(nSectors, this.Center, rInner - delta, Behaviour.NO);
            cns[nSectors + 1] = new CoverNode(nSectors + 1, this.Center, rInner + delta);
            cns[nSectors + 2] = new CoverNode(nSectors + 2, this.Center, rOuter - delta, Cursors.SizeAll);
            cns[nSectors + 3] = new CoverNode(nSectors + 3, this.Center, rOuter + delta);
            base.cover = new Cover(cns);
            base.cover.SetClearance(false);
        }

        public override void Move(int dx, int dy) {
            // Shifts only the centre; the cover is not rebuilt here.
            m_center += new Size(dx, dy);
        }

        /// <summary>
        /// Returns true after radius and rotation changes so the caller can rebuild the cover; the
        /// left-button branches depend on the state set by StartResizing or StartResectoring.
        /// </summary>
        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher) {
            bool bNeedsDefineCover = false;
            if (catcher == MouseButtons.Left) {
                if (i == vals.Length + 2) { // center
                    Move(dx, dy);
                } else if (i == vals.Length + 1 || i == vals.Length + 3) { // radius
                    PointF ptBase, ptR; PointOfSegment place;
                    // ptR is the point of the limit segment nearest the mouse; its distance from
                    // the centre becomes the new radius, and the cursor snaps to it.
                    Auxi_Geometry.Distance_PointSegment(ptM, ptInnerLimit, ptOuterLimit, out ptBase, out place, out ptR);
                    if (i == vals.Length + 1)
                        this.InnerRadius = Convert.ToSingle(Auxi_Geometry.Distance(Center, ptR));
                    else
                        this.OuterRadius = Convert.ToSingle(Auxi_Geometry.Distance(Center, ptR));
                    Cursor.Position = form.PointToScreen(Point.Round(ptR));
                    bNeedsDefineCover = true;
                } else {
                    double angle = Auxi_Geometry.Line_Angle(m_center, ptM);
                    // The mouse angle is shifted by 2π to land inside the [min, max] window stored
                    // by StartResectoring.
                    if (angle > this.max_angle_Resectoring)
                        angle -= 2.0 * Math.PI;
                    else if (angle < this.min_angle_Resectoring)
                        angle += 2.0 * Math.PI;
                    if (this.min_angle_Resectoring + this.minSector < angle && angle < this.max_angle_Resectoring - this.minSector) {
                        // Continuing the example: an angle of −π/4 gives ratio (0 + π/4) / π =
                        // 0.25. Sector 0 gets 0.5 and sector 1 gets 1.5, so sector 0 then spans
                        // exactly π/4.
                        double ratio = (this.max_angle_Resectoring - angle) / (this.max_angle_Resectoring - this.min_angle_Resectoring);
                        // Border 0 is where the ring starts, so moving it also moves m_angle.
                        if (this.iBorderToMove == 0)
                            this.Angle = angle;
                        this.vals[this.iSector_Counterclock] = this.two_sectors_sum_values * ratio;
                        this.vals[this.iSector_Clockwise] = this.two_sectors_sum_values - this.vals[this.iSector_Counterclock];
                        this.SweepAngles();
                    }
                }
            } else if (catcher == MouseButtons.Right) {
                // With the right button the ring rotates, keeping the offset captured by
                // StartRotation.
                double angle = Auxi_Geometry.Line_Angle(this.m_center, ptM);
                this.Angle = angle - this.compensation;
                bNeedsDefineCover = true;
            }
            return bNeedsDefineCover;
        }

        /* registry tools */
        public void IntoRegistry(Microsoft.Win32.RegistryKey regkey, String strAdd) {
            try {
                // Layout: version, centre X and Y, outer and inner radius, angle in degrees, n
                // values, then A, R, G and B per sector, then the direction, which is 5n + 7
                // strings in all; for n = 4 that is 27.
                String[] str = new String[6 + vals.Length + 4 * vals.Length + 1];
                /* version */
                str[0] = m_version.ToString();
                /* center */
                str[1] = m_center.X.ToString();
                str[2] = m_center.Y.ToString();
                /* values */
                str[3] = this.rOuter.ToString();
                str[4] = this.rInner.ToString();
                str[5] = Auxi_Convert.RadianToDegree(Angle).ToString();
                for (int i = 0; i < vals.Length; i++)
                    str[6 + i] = vals[i].ToString();
                int ind = 6 + vals.Length;
                for (int i = 0; i < vals.Length; i++) {
                    str[ind + i * 4] = clrs[i].A.ToString();
                    str[ind + i * 4 + 1] = clrs[i].R.ToString();
                    str[ind + i * 4 + 2] = clrs[i].G.ToString();
                    str[ind + i * 4 + 3] = clrs[i].B.ToString();
                }
                ind += 4 * vals.Length;
                str[ind] = ((int)this.DrawingDirection).ToString();
                /* keeping to registry */
                regkey.SetValue(nameMain + strAdd, str, Microsoft.Win32.RegistryValueKind.MultiString);
            } catch { }
        }
        public static Ring_SlidingPartitions FromRegistry(Form frm, Mover mvr, Microsoft.Win32.RegistryKey regkey, String strAdd) {
            try {
                String[] str = (String[])regkey.GetValue(nameMain + strAdd);
                // Twelve strings is the layout for a single value, and the constructor then
                // replaces that single value with the fallback values.
                if (frm == null || mvr == null || str == null || str.Length < 12 || Convert.ToInt32(str[0]) != 620)
                    return null;
                // Inverts the 5n + 7 layout to recover the sector count.
                int k = (str.Length - 7) / 5;
                double[] d = new double[k];
                List<Color> cls = new List<Color>();
                int indVals = 6, indColors = indVals + k, indDirection = indColors + 4 * k;
                for (int i = 0; i < k; i++) {
                    d[i] = Convert.ToDouble(str[indVals + i]);
                    cls.Add(Auxi_Convert.ToColor(str, indColors + i * 4));
                }
                Ring_SlidingPartitions ps = new Ring_SlidingPartitions(frm, mvr,
                    Auxi_Convert.ToPointF(str, 1), Convert.ToSingle(str[3]), Convert.ToSingle(str[4]),
                    Convert.ToDouble(str[5]), d);
                if (ps != null) {
                    ps.SetColors(cls);
                    // The stored integer is cast back to Rotation; the setter recomputes the sweep
                    // signs.
                    ps.DrawingDirection = (Rotation)Convert.ToInt32(str[indDirection]);
                }
                return ps;
            } catch { return null; }
        }
    }
}
