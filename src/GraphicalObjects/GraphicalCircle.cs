using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    /// <summary>
    /// Class of a graphical object circle.
    /// The circle can be drawn as pie (slices) or as a single circle.
    /// The circle size (radius; center as far as it is visible) can be changed by dragging the border.<para/>
    /// A radius smaller than 10 pixel is not allowed. The reason is, that each node in the border
    /// requires for itself - so enough space. <para/>
    /// The angle (angular width) in case of dragging the a node may not be changed at all.
    /// </summary>
    public class Circle : GraphicalObject
    {
        private const string nameMain = "Circle_";          // Name in registry
        private int m_version = 620;                        // 620

        private Form form;                  // Interesting form
        /// <summary> Class for checking moving and knots. </summary>
        private Mover supervisor;           // Supervisor object
        private PointF m_center;           // Center of circle
        private float m_radius;             // Radius of circle
        private double m_angle;             // Angle in radian from 0 to 2pi
        private int minRadius = 10;         // Min radius ... (10)
        private int nrSmall = 5;            // Min node radius

        private int nNodesOnBorder;                     // Equidistant number of nodes on border
        private int distanceNeighbours = 8;             // Distance as cord between two neighbours
        private double[] vals;              // Values for slices, more than 0, if not the default values 1, 2, 3, 4
        private List<Color> clrs = new List<Color>();    // Fill colors
        private double[] sweep;             // Sweep angles
        private Rotation dirDrawing;        // Drawing direction

        private double compensation;
        private PointF ptNearestToCenter;   // Node on segment        
        private PointF ptFarAway;           // Second node on segment

        private Pen penInnerBorder;
        
        /// <summary>Initializes a circle.</summary>
        /// <param name="frm">The interesting form.</param>
        /// <param name="mvr">Supervisor for movings and nodes.</param>
        /// <param name="ptC">Center.</param>
        /// <param name="rad">Radius, set to max{rad, 10}.</param>
        /// <param name="angleDegree">Angle in degree.</param>
        /// <param name="fVals">Values for slices, at least one entry, each value > 0, else the default values 1, 2, 3, 4.</param>
        public Circle(Form frm, Mover mvr, PointF ptC, float rad, double angleDegree, double[] fVals)
        {
            form = frm;
            supervisor = mvr;
            m_center = ptC;
            // Radii below minRadius are raised to it, so at minRadius 10 the border always holds
            // at least 8 nodes.
            m_radius = System.Math.Max(rad, minRadius);     // 10;
            m_angle = Auxi_Convert.DegreeToRadian(angleDegree);
            // This must be set before CheckedValues, because SweepAngles reads the direction to
            // choose the sign of each sweep.
            dirDrawing = Rotation.Clockwise;
            penInnerBorder = new Pen(Color.DarkGray);
            
            CheckedValues(fVals);
            // This runs after CheckedValues so there is one color per stored value; Draw and
            // IntoRegistry index clrs by value position.
            DefaultColors();

            // This needs the clamped radius. Example: radius 10 gives 2*pi*10/8 = 7.85, which
            // rounds to 8 nodes.
            NodesOnBorder();            
        }

        /// <summary>Initializes a single color dot (as circle).</summary>
        /// <param name="frm">The interesting form.</param>
        /// <param name="mvr">Supervisor for movings and nodes.</param>
        /// <param name="ptC">Center.</param>
        /// <param name="rad">Radius, at least 10.</param>
        /// <param name="clr">Color of this dot.</param>
        public Circle(Form frm, Mover mvr, PointF ptC, float rad, Color clr)
            : this(frm, mvr, ptC, rad, 0, new double[] { 5 })
        {
            // The single value gives one slice spanning the full 2*pi, so clrs[0] is the whole
            // dot.
            clrs[0] = clr;
        }

        /// <summary>Initializes a pie chart with smoothly changing colors.</summary>
        /// <param name="frm">The interesting form.</param>
        /// <param name="mvr">Supervisor for movings and nodes.</param>
        /// <param name="ptC">Center.</param>
        /// <param name="rad">Radius, at least 10.</param>
        /// <param name="fVals">Values for slices, at least one entry, else the default values 1, 2, 3, 4.</param>
        /// <param name="clr_0">Color for first entry in fVals.</param>
        /// <param name="clr_1">Color for last entry in fVals.</param>
        public Circle(Form frm, Mover mvr, PointF ptC, float rad, double[] fVals, Color clr_0, Color clr_1)
            : this(frm, mvr, ptC, rad, 0, fVals)
        {
              // vals.Length is used rather than fVals, because invalid input was replaced by four
              // default values.
              SetColors(Auxi_Colours.SmoothColorsList(vals.Length, clr_0, clr_1));
        }

        /// <summary>Calculates new value for distances of the nodes on the border.</summary>
        private void NodesOnBorder()
        {
            // Nodes are spaced about distanceNeighbours pixels apart along the border. Example:
            // radius 40 gives 251.3/8 = 31.4, so 31 nodes.
            nNodesOnBorder = Convert.ToInt32(2 * System.Math.PI * m_radius / distanceNeighbours);
        }
        /// <summary>Checks the values and stores or changes them, for drawing required positive values.</summary>
        /// <param name="fVals">Array with values.</param>
        private void CheckedValues(double[] fVals)
        {
            bool bValid = true;
            // A null or empty array, or one whose sum is zero, falls back to the defaults.
            if (fVals == null || fVals.Length < 1 || Auxi_Common.SumArray(fVals, true) == 0) {
                bValid = false;
            }
            else {
                foreach (double x in fVals) {                               // x > 0             
                    // One non-positive entry rejects the whole array, not just that entry.
                    if (x <= 0) { bValid = false; break; }
                }
            }
            if (!bValid) {
                vals = new double[] { 1, 2, 3, 4 };
            }
            else {
                vals = new double[fVals.Length];
                // The values are copied element by element, so later changes to the caller's array
                // do not reach the slices.
                for (int i = 0; i < vals.Length; i++) { vals[i] = fVals[i]; }
            }
            // sweep must have its final length before SweepAngles writes it by index.
            sweep = new double[vals.Length];
            SweepAngles();
        }
        /// <summary>Setting colors for drawing of values.</summary>
        public void DefaultColors()
        {
            clrs.Clear();
            for (int i = 0; i < vals.Length; i++) {
                // Predefined colors are taken from index 1 upward.
                clrs.Add(Auxi_Colours.ColorPredefined(i+1));
            }
        }
        /// <summary>Calculates the sweep angles for a circle drawing ('pie').</summary>
        private void SweepAngles()
        {
            double sum = Auxi_Common.SumArray(vals, false);
            for (int i = 0; i < vals.Length; i++) {
                // Each slice gets its share of 2*pi. Example: values 1, 2, 3, 4 (sum 10) give
                // 0.2pi, 0.4pi, 0.6pi and 0.8pi.
                sweep[i] = 2 * System.Math.PI * vals[i] / sum;
            }
            if (dirDrawing == Rotation.Clockwise) {
                // Clockwise slices get negative sweeps. Draw negates them again, so they become
                // positive GDI+ sweeps, which run clockwise on screen.
                for (int i = 0; i < vals.Length; i++) { sweep[i] *= -1; }
            }
        }

        /// <summary>Center of the circle on the drawing area.</summary>
        public PointF Center
        {
            get { return m_center; }
            // The cover is rebuilt so its nodes follow the new center.
            set { m_center = value; DefineCover(); }
        }
        /// <summary>Radius.</summary>
        public float Radius
        {
            get { return m_radius; }
            // The same lower limit as in the constructor applies here.
            set { m_radius = System.Math.Max(minRadius, value); DefineCover(); }
        }
        /// <summary>Rectangle area around the circle.</summary>
        public RectangleF RectAround
        {
            get { return new RectangleF(m_center.X - m_radius, m_center.Y - m_radius, 2 * m_radius, 2 * m_radius); }
        }
        /// <summary>The values which give all slices at the circle.</summary>
        public double[] Values
        {
            get { return vals; }
        }
        /// <summary>The angle in radians from 0 to 2PI of system of rays from origin to center.</summary>
        public double Angle
        {
            get { return m_angle; }
            // The value is normalized into the 0 to 2pi range.
            set { m_angle = Auxi_Common.LimitedRadian(value); }
        }
        /// <summary>The color of the single drawing (circle).</summary>
        public Color Color
        {
            // This is the first slice's color, which is the whole circle when there is one value.
            get { return clrs[0]; }
            set { clrs[0] = value; }
        }
        /// <summary>The colors when drawing with/as several slices.</summary>
        public List<Color> Colors
        {
            get { return clrs; }
        }
        /// <summary>Setting new colors from a list (for several slices).</summary>
        /// <param name="colors">New color list.</param>
        public void SetColors(List<Color> colors)
        {
            if (colors != null)
            {
                // Only the overlapping entries are copied: extra entries are ignored, and missing
                // ones keep their old colors.
                for (int i = 0; i < System.Math.Min(clrs.Count, colors.Count); i++)
                {
                    clrs[i] = colors[i];
                }
            }
        }
        /// <summary>Setting new colors from an array of colors (for several slices).</summary>
        /// <param name="clrsNew">New color array, must have the same length like clrs.</param>
        public void SetColors(Color[] clrsNew)
        {
            // On a length mismatch nothing is changed.
            if (clrs.Count == clrsNew.Length)
            {
                for (int i = 0; i < clrs.Count; i++)
                {
                    clrs[i] = clrsNew[i];
                }
            }
        }

        /// <summary>Drawing direction of the slices, clockwise or counterclockwise.</summary>
        public Rotation DrawingDirection
        {
            get { return dirDrawing; }
            // Sweep angles are recomputed so the next Draw uses the new direction.
            set { dirDrawing = value; SweepAngles(); }
        }
        /// <summary>Changes the drawing direction of the slices from clockwise to counterclockwise or vice versa.</summary>
        public void ChangeDrawingDirection()
        {
            dirDrawing = (dirDrawing == Rotation.Clockwise) ? Rotation.CounterClockwise : Rotation.Clockwise;
            SweepAngles();
        }
        /// <summary>Draws the circle.</summary>
        /// <param name="grfx">The interesting graphics.</param>
        public void Draw(Graphics grfx)
        {
            // Position on circle: factor * radius * (cos(Angle), -sin(Angle))
            Rectangle rcC = Rectangle.Round(RectAround);
            // GDI+ measures angles clockwise from the x axis, so m_angle is negated to count
            // counterclockwise on screen.
            float start = -(float)Auxi_Convert.RadianToDegree(m_angle);
            float sweep;

            for (int i = 0; i < vals.Length; i++)
            {
                sweep = -(float)Auxi_Convert.RadianToDegree(this.sweep[i]);
                using (SolidBrush brush = new SolidBrush(clrs[i]))
                    grfx.FillPie(brush, rcC, start, sweep);
                // Each slice starts where the previous one ended, so the slices close the full
                // circle.
                start += sweep;
            }
            // This line marks m_angle, where the first slice starts.
            grfx.DrawLine(penInnerBorder, m_center, Auxi_Geometry.PointToPoint(m_center, m_angle, m_radius));
        }

        public void StartResizing(Point ptMouse, int iNode)
        {
            double angle = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            PointF ptInCircle = Auxi_Geometry.PointToPoint(m_center, angle, m_radius);
            // The cursor snaps onto the border along the mouse direction, so the drag starts
            // exactly at the current radius.
            Cursor.Position = form.PointToScreen(Point.Round(ptInCircle));

            // The drag segment runs on this ray from minRadius to 4000 pixels. MoveNode takes the
            // radius from the point on it, which keeps resizing along the ray.
            ptNearestToCenter = Auxi_Geometry.PointToPoint(m_center, angle, minRadius);
            ptFarAway = Auxi_Geometry.PointToPoint(m_center, angle, 4000);
        }
        public void StopResizing()
        {
            // The node count is only recomputed after dragging, so the cover keeps its node
            // indices while the radius changes.
            NodesOnBorder();
            DefineCover();
        }

        public void StartRotation(Point ptMouse)
        {
            double angle = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            // The offset between the grab direction and m_angle is stored so the pie does not
            // jump. Example: m_angle 0.5 and mouse at 1.2 give 0.7; a mouse later at 1.5 gives
            // m_angle 0.8.
            compensation = Auxi_Common.LimitedRadian(angle - m_angle);
        }
        /// <summary>Defines the cover around the circle for possible modifications.</summary>
        public override void DefineCover()
        {
            // There is one slot per border node plus a final slot for the central node.
            CoverNode[] nodes = new CoverNode[nNodesOnBorder + 1];
            PointF ptInt;
              
            for (int i = 0; i < nNodesOnBorder; i++) {
                // The nodes are equally spaced by angle. Example: 8 nodes step by pi/4.
                ptInt = Auxi_Geometry.PointToPoint(m_center, 2 * System.Math.PI * i / nNodesOnBorder, m_radius);
                nodes[i] = new CoverNode(i, ptInt, nrSmall);
            }
            // Last node is the important one (for moving the whole circle)
            nodes[nNodesOnBorder] = new CoverNode(nNodesOnBorder, m_center, m_radius, Cursors.SizeAll);

            cover = new Cover(nodes);
            cover.SetClearance(false);
        }

        /// <summary>
        /// Moves the graphical object with distances dx to the right (dx>0) or to the left (dx<0) 
        /// and dy top down (dy>0) or bottom up (dy<0).
        /// </summary>
        /// <param name="dx">The increment as a distance on the x axis.</param>
        /// <param name="dy">The increment as a distance on the y axis.</param>
        public override void Move(int dx, int dy)
        {
            m_center.X += dx;
            m_center.Y += dy;
        }
        /// <summary>
        /// Method that reacts on moving around cover node i.
        /// </summary>
        /// <param name="i">The interesting node number within the range {0,1, ... , cover.Length-1}.</param>
        /// <param name="dx">The increment as a distance on the x axis.</param>
        /// <param name="dy">The increment as a distance on the y axis.</param>
        /// <param name="ptM">The current mouse position.</param>
        /// <param name="catcher">The pressed mouse button.</param>
        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            bool action = false;

            if (catcher == MouseButtons.Left)
            {
                // The last node, covering the disc itself, moves the whole circle.
                if (i == nNodesOnBorder) {
                    Move(dx, dy); 
                }
                else
                {                
                    // Find out intersection of relevant segment with circle (radius changes)
                    PointF foot, ptInCircle;
                    PointOfSegment pos;

                    Auxi_Geometry.Distance_PointSegment(ptM, ptNearestToCenter, ptFarAway, out foot, out pos, out ptInCircle);
                    // The cursor is kept on the drag segment so the mouse cannot leave the ray.
                    Cursor.Position = form.PointToScreen(Point.Round(ptInCircle));
                    // The radius comes straight from the distance. Border nodes are rebuilt only
                    // in StopResizing.
                    m_radius = Convert.ToSingle(Auxi_Geometry.Distance(m_center, ptInCircle));

                    action = true;
                }
            }
            else if (catcher == MouseButtons.Right)
            {
                double angle = Auxi_Geometry.Line_Angle(m_center, ptM);
                // The grab offset from StartRotation is subtracted so the rotation is relative.
                m_angle = angle - compensation;
                action = true;
            }
            return action;
        }
        /// <summary>Writes all main properties into the registry.</summary>
        /// <param name="regkey">Key in Windows registry.</param>
        /// <param name="strAdd">A string which is appended to the key name.</param>
        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try {
                // The layout is 5 header strings (version, X, Y, radius, angle in degrees), n
                // values, 4n ARGB bytes and 1 direction, so 5n+6 strings. Example: 4 values give
                // 26.
                string[] strs = new string[5 + vals.Length + 4*vals.Length + 1];
                strs[0] = m_version.ToString();
                strs[1] = m_center.X.ToString();
                strs[2] = m_center.Y.ToString();
                strs[3] = m_radius.ToString();
                strs[4] = Auxi_Convert.RadianToDegree(Angle).ToString();
                int i, start;
                for (i = 0; i < vals.Length; i++) {
                    strs[5 + i] = vals[i].ToString();
                }
                start = 5 + vals.Length;
                for (i = 0; i < vals.Length; i++)
                {
                    strs[start + i * 4] = clrs[i].A.ToString(); strs[start + i * 4 + 1] = clrs[i].R.ToString();
                    strs[start + i * 4 + 2] = clrs[i].G.ToString(); strs[start + i * 4 + 3] = clrs[i].B.ToString();
                }
                start += 4 * vals.Length;
                strs[start] = ((int)dirDrawing).ToString();
                // Every exception is swallowed, so a failed write is silent.
                regkey.SetValue(nameMain + strAdd, strs, RegistryValueKind.MultiString);
            }
            catch { }
        }
        
        /// <summary>Reads main properties from the registry.</summary>
        /// <param name="frm">The interesting form.</param>
        /// <param name="mvr">Supervisor for movings and nodes.</param>
        /// <param name="regkey">Key in Windows registry.</param>
        /// <param name="strAdd">A string which is appended to the key name.</param>
        /// <returns>A new circle object.</returns>
        public static Circle FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try {
                string[] strs = (string[])regkey.GetValue(nameMain + strAdd);
                // 11 strings is the layout size for one value (5*1+6). Only version 620 is
                // accepted.
                if (frm == null || mvr == null || strs == null || strs.Length < 11 || Convert.ToInt32(strs[0]) != 620) { 
                    return null; 
                }
                // This inverts the 5n+6 layout. Example: 26 strings give n = 4.
                int n = (strs.Length - 6) / 5;                     // number of entries and colors

                double[] vals = new double[n];                     // Get back Values[] from registry
                List<Color> colors = new List<Color>();       // Get back Colors[] from reg.
                // These are the offsets of the values, the ARGB groups and the direction.
                int start0 = 5, start1 = start0 + n, start2 = start1 + 4 * n;
                for (int i = 0; i < n; i++)
                {
                    vals[i] = Convert.ToDouble(strs[start0 + i]);
                    colors.Add(Auxi_Convert.ToColor(strs, start1 + i * 4));
                }            
                // The constructor re-validates the values and clamps the radius. The angle is
                // stored in degrees.
                Circle gc = new Circle(frm, mvr, Auxi_Convert.ToPointF(strs, 1), Convert.ToSingle(strs[3]), 
                    Convert.ToDouble(strs[4]), vals);
                if (gc != null) 
                { 
                    // The stored colors are applied after construction, because the constructor
                    // installs default colors.
                    gc.SetColors(colors);
                    // Setting the property also recomputes the sweep angles.
                    gc.DrawingDirection = (Rotation)Convert.ToInt32(strs[start2]);
                }
                return gc;
            }
            catch {
                // Any missing or malformed entry yields null rather than a partial circle.
                return null;
            }
        }
    }
}
