/*
 * Draws a circle split into sectors whose angles are proportional to positive values, and lets the
 * mouse move it, resize it, rotate it and slide the partitions between neighbouring sectors. The
 * sectors are laid out from the start angle m_angle using signed sweep angles, and sweep is
 * recomputed whenever the values or the drawing direction change. The cover has one strip node per
 * partition, then an inside circle node, then a border circle node. MoveNode picks the action from
 * the node index and the mouse button. Before resizing, resectoring or rotating, the matching
 * Start method must run first, because MoveNode reads the limits and offsets that it stores.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using MoveGraphLibrary;

namespace GraphicalPrimitives {
    public class Circle_SlidingPartitions : GraphicalObject {
        /* supporting variables */
        private static int minRadius = 10;
        private const String nameMain = "CircleSliding_";
        /// <summary>
        /// Written as the first registry string; FromRegistry rejects any stored version other than
        /// 620.
        /// </summary>
        private int m_version = 620;
        private Form form;
        private Mover supervisor;
        /// <summary>
        /// One colour per sector, kept index-aligned with vals.
        /// </summary>
        private List<Color> clrs = new List<Color>();
        /// <summary>
        /// Margin in radians by which a dragged partition must stay inside its allowed range, so
        /// neither of the two sectors it separates can shrink below about 0.05 rad.
        /// </summary>
        private double minSector = 0.05;
        /// <summary>
        /// The inside node has radius m_radius - delta and the border node has radius m_radius +
        /// delta.
        /// </summary>
        private int delta = 4;
        private Pen penBorders = new Pen(Color.DarkGray);
        /* main variables */
        private PointF m_center;
        private float m_radius;
        private double m_angle;
        /// <summary>
        /// Positive values; sector i takes the share vals[i] / sum of the whole circle.
        /// </summary>
        private double[] vals;
        private Rotation dirDrawing;
        /// <summary>
        /// Signed sweep per sector in radians, adding up to 2π, or to -2π when the direction is
        /// clockwise.
        /// </summary>
        private double[] sweep;
        /* variables for moving */
        private double compensation;
        /* variables for resizing */
        private PointF ptInnerLimit, ptOuterLimit;
        /* variables for resectoring */
        private int iBorderToMove;
        /// <summary>
        /// The two sectors on either side of the partition being dragged, named by which side of it
        /// they lie on.
        /// </summary>
        private int iSector_Counterclock, iSector_Clockwise;
        /// <summary>
        /// Angular window for the dragged partition, and the combined value of the two sectors,
        /// which stays fixed during a drag so that other sectors keep their size.
        /// </summary>
        private double min_angle_Resectoring, max_angle_Resectoring, two_sectors_sum_values;

        /// <summary>
        /// Creates a Circle_SlidingPartitions instance and initializes its attributes.
        /// </summary>
        public Circle_SlidingPartitions(Form frm, Mover mvr, PointF ptC, float rad, double angleDegree, double[] fVals) {
            form = frm;
            supervisor = mvr;
            m_center = ptC;
            m_radius = Math.Max(rad, minRadius);
            Angle = Auxi_Convert.DegreeToRadian(angleDegree);
            // The direction must be set before CheckedValues, because SweepAngles reads it to sign
            // the sweeps.
            dirDrawing = Rotation.Clockwise;
            CheckedValues(fVals);
            // Must follow CheckedValues, since the number of colours comes from vals.Length.
            DefaultColors();
        }

        /* main functions */
        private void CheckedValues(double[] fVals) {
            bool bValid = true;
            // Null, empty or zero-sum input, or any entry that is zero or negative, makes the
            // whole set invalid and is replaced by the default values {1, 2, 3, 4}.
            if (fVals == null || fVals.Length < 1 || Auxi_Common.SumArray(fVals, true) == 0) {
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
                // Copied element by element, so later drags change this array and not the
                // caller's.
                vals = new double[fVals.Length];
                for (int i = 0; i < vals.Length; i++) {
                    vals[i] = fVals[i];
                }
            }
            sweep = new double[vals.Length];
            SweepAngles();
        }
        private void SweepAngles() {
            double total = Auxi_Common.SumArray(vals, false);
            for (int i = 0; i < vals.Length; i++) {
                // Example: vals {1, 2, 3, 4} gives a total of 10 and sweeps of 0.2π, 0.4π, 0.6π
                // and 0.8π, which are negated when the direction is clockwise.
                sweep[i] = 2.0 * Math.PI * vals[i] / total;
            }
            if (dirDrawing == Rotation.Clockwise)
                for (int i = 0; i < vals.Length; i++)
                    sweep[i] *= -1.0;
        }
        /// <summary>
        /// Returns the live array, which SweepAngles overwrites in place.
        /// </summary>
        public double[] GetSweepAngles() {
            return sweep;
        }
        private void DefaultColors() {
            clrs.Clear();
            for (int i = 0; i < vals.Length; i++) {
                // The first sector gets predefined colour 1, so index 0 of the predefined table is
                // reached only for the sixteenth sector.
                clrs.Add(Auxi_Colours.ColorPredefined(i + 1));
            }
        }

        /* tool functions */
        public PointF Center {
            get { return m_center; }
        }
        public float Radius {
            get { return m_radius; }
            set {
                m_radius = Math.Max(value, minRadius);
                // The cover geometry depends on the radius, so it is rebuilt here.
                DefineCover();
            }
        }
        public double[] Values {
            get { return vals; }
        }
        public double Angle {
            get { return m_angle; }
            set { m_angle = Auxi_Common.LimitedRadian(value); }
        }
        public Color Color {
            get { return clrs[0]; }
            set { clrs[0] = value; }
        }
        public List<Color> Colors {
            get { return clrs; }
        }
        /// <summary>
        /// Only the overlapping count is copied; extra colours are ignored and missing ones leave
        /// the existing colours unchanged.
        /// </summary>
        public void SetColors(List<Color> colors) {
            if (colors != null)
                for (int i = 0; i < Math.Min(clrs.Count, colors.Count); i++)
                    clrs[i] = colors[i];
        }
        public void SetColors(Color[] colors) {
            if (colors != null)
                for (int i = 0; i < Math.Min(clrs.Count, colors.Length); i++)
                    clrs[i] = colors[i];
        }
        public void SetColor(int iSector, Color clr) {
            if (0 <= iSector && iSector < clrs.Count)
                clrs[iSector] = clr;
        }
        public Rotation DrawingDirection {
            get { return dirDrawing; }
            // Only the signs of the sweeps change; the values and the start angle stay as they
            // were.
            set {
                dirDrawing = value;
                SweepAngles();
            }
        }
        public void ChangeDrawingDirection() {
            dirDrawing = (dirDrawing == Rotation.Clockwise)
                       ? Rotation.CounterClockwise : Rotation.Clockwise;
            SweepAngles();
        }

        public void Draw(Graphics grfx) {
            Rectangle rc = Rectangle.Round(new RectangleF(m_center.X - m_radius,
                m_center.Y - m_radius, 2.0f * m_radius, 2.0f * m_radius));
            // GDI+ pie angles are in degrees measured clockwise, so the radian angles here are
            // negated; for example, m_angle = π/6 gives -30.
            float aS = -(float)Auxi_Convert.RadianToDegree(m_angle);
            for (int i = 0; i < vals.Length; i++) {
                /* sweep angle */
                float fS = -(float)Auxi_Convert.RadianToDegree(sweep[i]);
                using (SolidBrush brush = new SolidBrush(clrs[i]))
                    grfx.FillPie(brush, rc, aS, fS);
                // Each sector starts where the previous one ended.
                aS += fS;
            }
            /* partitions and border */
            double ang = m_angle;
            // One radial line is drawn at the start of each sector, so a single sector shows one
            // line.
            for (int i = 0; i < vals.Length; i++) {
                grfx.DrawLine(penBorders, m_center, Auxi_Geometry.PointToPoint(m_center, ang, m_radius));
                ang += sweep[i];
            }
            grfx.DrawEllipse(penBorders, rc);
        }

        /* resizing tools */
        public void StartResizing(Point ptMouse) {
            double angle = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            // The radius may later change only along this ray, between minRadius and 4000 pixels
            // from the centre.
            ptInnerLimit = Auxi_Geometry.PointToPoint(m_center, angle, minRadius);
            ptOuterLimit = Auxi_Geometry.PointToPoint(m_center, angle, 4000);
            // Puts the cursor on the rim along that ray, so the drag starts exactly at the current
            // radius.
            Cursor.Position = form.PointToScreen(Point.Round(Auxi_Geometry.PointToPoint(m_center, angle, m_radius)));
        }
        public void StartResectoring(int iNode) {
            iBorderToMove = iNode;
            // The sum of the sweeps of the preceding sectors gives the angle of partition iNode,
            // which is where sector iNode starts.
            double jAngle = m_angle;
            for (int i = 0; i < iBorderToMove; i++)
                jAngle += sweep[i];
            jAngle = Auxi_Common.LimitedRadian(jAngle);
            // Sector iNode lies on one side of the partition and sector iNode-1 (wrapping to the
            // last sector for 0) lies on the other. Their far edges give the window.
            // Counterclockwise example: four equal values, m_angle 0, iNode 1 gives jAngle π/2,
            // max π and min 0.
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
            // Kept constant while dragging, so only these two sectors trade size.
            two_sectors_sum_values = vals[iSector_Clockwise] + vals[iSector_Counterclock];
        }
        public void StartRotation(Point ptMouse) {
            double angle = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            // Stores the offset from the start angle to the mouse angle so the circle does not
            // jump. Example: mouse at 1.0 and m_angle 0.3 give 0.7; a later mouse angle of 1.5
            // then sets Angle to 0.8.
            compensation = Auxi_Common.LimitedRadian(angle - m_angle);
        }

        /* cover: partitions 0..n-1, inside n, border n+1 */
        public override void DefineCover() {
            int nSectors = vals.Length;
            // Layout: nodes 0 to n-1 are the partitions, n is the inside and n+1 is the border.
            CoverNode[] cns = new CoverNode[nSectors + 2];
            double ang = m_angle;
            for (int i = 0; i < nSectors; i++) {
                cns[i] = new CoverNode(i, m_center, Auxi_Geometry.PointToPoint(m_center, ang, m_radius));
                ang += sweep[i];
            }
            cns[nSectors] = new CoverNode(nSectors, m_center, m_radius - delta, Cursors.SizeAll);
            cns[nSectors + 1] = new CoverNode(nSectors + 1, m_center, m_radius + delta);
            base.cover = new Cover(cns);
            base.cover.SetClearance(false);
        }

        public override void Move(int dx, int dy) {
            // Only the centre shifts; the cover is not rebuilt here.
            m_center += new Size(dx, dy);
        }

        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher) {
            bool bNeedsDefineCover = false;
            if (catcher == MouseButtons.Left) {
                // The branch is chosen from the node layout set in DefineCover.
                if (i == vals.Length) { // inside
                    Move(dx, dy);
                } else if (i == vals.Length + 1) { // radius
                    PointF ptBase, ptR; PointOfSegment place;
                    // The mouse is projected onto the segment fixed in StartResizing, so the new
                    // radius stays between minRadius and 4000.
                    Auxi_Geometry.Distance_PointSegment(ptM, ptInnerLimit, ptOuterLimit, out ptBase, out place, out ptR);
                    Radius = Convert.ToSingle(Auxi_Geometry.Distance(m_center, ptR));
                    // Holds the cursor on the ray while resizing.
                    Cursor.Position = form.PointToScreen(Point.Round(ptR));
                    bNeedsDefineCover = true;
                } else if (vals.Length > 1) { // partition; a single sector has none to slide
                    // Shifts the mouse angle by one turn when needed, so that it falls in the same
                    // 2π range as the window limits, which can lie outside 0 to 2π.
                    double angle = Auxi_Geometry.Line_Angle(m_center, ptM);
                    if (angle > max_angle_Resectoring)
                        angle -= 2.0 * Math.PI;
                    else if (angle < min_angle_Resectoring)
                        angle += 2.0 * Math.PI;
                    // Mouse positions outside the window, less the margin at each end, leave the
                    // partition where it is.
                    if (min_angle_Resectoring + minSector < angle && angle < max_angle_Resectoring - minSector) {
                        // The ratio is the counterclockwise sector's share of the window. In the
                        // example above with angle π/4, the ratio is 0.75, so two equal values of
                        // 1 become 1.5 and 0.5.
                        double ratio = (max_angle_Resectoring - angle) / (max_angle_Resectoring - min_angle_Resectoring);
                        // Partition 0 is the start angle itself, so dragging it also rotates the
                        // start.
                        if (iBorderToMove == 0)
                            Angle = angle;
                        vals[iSector_Counterclock] = two_sectors_sum_values * ratio;
                        vals[iSector_Clockwise] = two_sectors_sum_values - vals[iSector_Counterclock];
                        SweepAngles();
                    }
                }
            } else if (catcher == MouseButtons.Right) {
                // A right drag on any node rotates the circle, keeping the offset stored by
                // StartRotation.
                Angle = Auxi_Geometry.Line_Angle(m_center, ptM) - compensation;
                bNeedsDefineCover = true;
            }
            // True tells the caller that the radius or the angle changed.
            return bNeedsDefineCover;
        }

        /* registry tools */
        public void IntoRegistry(Microsoft.Win32.RegistryKey regkey, String strAdd) {
            try {
                // Layout: version, centre X and Y, radius, angle in degrees, n values, 4n colour
                // components in ARGB order, then direction, for 6 + 5n strings in all.
                String[] str = new String[5 + vals.Length + 4 * vals.Length + 1];
                /* version */
                str[0] = m_version.ToString();
                /* center */
                str[1] = m_center.X.ToString();
                str[2] = m_center.Y.ToString();
                /* values */
                str[3] = m_radius.ToString();
                str[4] = Auxi_Convert.RadianToDegree(Angle).ToString();
                for (int i = 0; i < vals.Length; i++)
                    str[5 + i] = vals[i].ToString();
                int ind = 5 + vals.Length;
                for (int i = 0; i < vals.Length; i++) {
                    str[ind + i * 4] = clrs[i].A.ToString();
                    str[ind + i * 4 + 1] = clrs[i].R.ToString();
                    str[ind + i * 4 + 2] = clrs[i].G.ToString();
                    str[ind + i * 4 + 3] = clrs[i].B.ToString();
                }
                ind += 4 * vals.Length;
                str[ind] = ((int)DrawingDirection).ToString();
                /* keeping to registry */
                regkey.SetValue(nameMain + strAdd, str, Microsoft.Win32.RegistryValueKind.MultiString);
            } catch { }
        }
        public static Circle_SlidingPartitions FromRegistry(Form frm, Mover mvr, Microsoft.Win32.RegistryKey regkey, String strAdd) {
            try {
                String[] str = (String[])regkey.GetValue(nameMain + strAdd);
                // Eleven strings is the size for one sector; any failed conversion reaches the
                // catch and also returns null.
                if (frm == null || mvr == null || str == null || str.Length < 11 || Convert.ToInt32(str[0]) != 620)
                    return null;
                // Reverses the layout; for example, 26 strings give 4 sectors.
                int k = (str.Length - 6) / 5;
                double[] d = new double[k];
                List<Color> cls = new List<Color>();
                int indVals = 5, indColors = indVals + k, indDirection = indColors + 4 * k;
                for (int i = 0; i < k; i++) {
                    d[i] = Convert.ToDouble(str[indVals + i]);
                    cls.Add(Auxi_Convert.ToColor(str, indColors + i * 4));
                }
                Circle_SlidingPartitions ps = new Circle_SlidingPartitions(frm, mvr,
                    Auxi_Convert.ToPointF(str, 1), Convert.ToSingle(str[3]), Convert.ToDouble(str[4]), d);
                if (ps != null) {
                    ps.SetColors(cls);
                    // The direction is restored last, because the constructor always starts
                    // clockwise and this setter recomputes the sweeps.
                    ps.DrawingDirection = (Rotation)Convert.ToInt32(str[indDirection]);
                }
                return ps;
            } catch { return null; }
        }
    }
}
