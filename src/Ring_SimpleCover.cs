/*
 * Draws a ring split into coloured sectors whose angular sizes are proportional to a list of
 * values, and lets the user move, resize and rotate it with the mouse. The constructors clamp the
 * radii, clean the values, assign colours and turn the values into signed sweep angles, which
 * DrawSectors then lays out around the centre starting at the ring's angle. DefineCover builds
 * four circular nodes; the mouse-driven calls expect StartResizing or StartRotation to be called
 * first, because they store the limit segment or the angle offset that MoveNode then reads.
 * IntoRegistry and FromRegistry save and restore the full state as one multi-string value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

using MoveGraphLibrary;
using Microsoft.Win32;

namespace GraphicalPrimitives
{
    public class Ring_SimpleCover : GraphicalObject
    {
        /// <summary>
        /// Assignment order matters: vals must exist before DefaultColors uses its length, and
        /// sweep must be allocated before SweepAngles fills it. Radii are clamped so the inner
        /// radius is at least minInner and the band at least minWidth wide, e.g. rIn 5 and rOut 20
        /// give rInner 10 and rOuter 25.
        /// </summary>
        public Ring_SimpleCover(Form frm, Mover mvr, PointF ptC, float rOut, float rIn,
                                         double angleDegree, double[] fVals)
        {
            form = frm;
            supervisor = mvr;

            m_center = ptC;
            rInner = Math.Max(rIn, minInner);
            rOuter = Math.Max(rOut, rInner + minWidth);

            vals     = CheckedValues(fVals);
            DefaultColors();

            clrBorder = Color.DarkGray;
            dirDrawing = Rotation.Clockwise;
            m_angle = Auxi_Convert.DegreeToRadian(angleDegree);
            sweep = new double[vals.Length];
            SweepAngles();
        }

        /// <summary>
        /// A single value of 5.0 gives one sector covering the whole ring, painted in the given
        /// colour.
        /// </summary>
        public Ring_SimpleCover(Form frm, Mover mvr, PointF ptC, float rOut, float rIn, Color clr)
                           : this(frm, mvr, ptC, rOut, rIn, 0.0, new double[] { 5.0 })
        {
            clrs[0] = clr;
        }

        public Ring_SimpleCover(Form frm, Mover mvr, PointF ptC, float rOut, float rIn, double[] fVals,
                     Color clr_0, Color clr_1) : this(frm, mvr, ptC, rOut, rIn, 0.0, fVals)
        {
            // SmoothColorsList is asked for vals.Length colours, so each sector gets one step
            // between the two given colours.
            SetColors(Auxi_Colours.SmoothColorsList(vals.Length, clr_0, clr_1));
        }  // constructor

            // Verfications
        private double[] CheckedValues(double[] fVals)
        {
            if (fVals == null || fVals.Length < 1 || Auxi_Common.SumArray(fVals, true) == 0.0)
            {
                return new double[] { 1.0, 2.0, 3.0, 4.0 };
            }

            double[] vals = new double[fVals.Length];
            for (int i = 0; i < vals.Length; i++)
                vals[i] = Math.Abs(fVals[i]);

            return vals;
        }

        /// <summary>
        /// Gives sector i the predefined colour numbered i + 1, keeping clrs exactly as long as
        /// vals.
        /// </summary>
        public void DefaultColors()
        {
            clrs.Clear();
            for (int i = 0; i < vals.Length; i++)
                clrs.Add(Auxi_Colours.ColorPredefined(i + 1)); 
        } // DefaultColors

        /// <summary>
        /// Each sector gets its share of a full turn, e.g. values 1 and 3 (sum 4) give π/2 and
        /// 3π/2; clockwise drawing stores the sweeps as negative numbers.
        /// </summary>
        private void SweepAngles()
        {
            double sum = Auxi_Common.SumArray(vals, false);
            for (int i = 0; i < vals.Length; i++)
                sweep[i] = 2 * Math.PI * vals[i] / sum;

            if (dirDrawing == Rotation.Clockwise)
            {
                for (int i = 0; i < vals.Length; i++)
                    sweep[i] *= (-1);
            }
        } // SweepAngles

        /// <summary>
        /// Builds a ring at the new centre with the same radii, angle, values, colours and drawing
        /// direction; the values are copied into a new array so the two rings do not share it.
        /// </summary>
        public Ring_SimpleCover Copy(PointF pt)
        {
            double[] vals = new double[this.vals.Length];
            for(int i = 0; i < this.vals.Length; i++)
                vals[i] = this.vals[i];
            Ring_SimpleCover other = new Ring_SimpleCover(form, supervisor, pt, rOuter, rInner, Auxi_Convert.RadianToDegree(m_angle), vals);
            for (int i = 0; i < vals.Length; i++)
                other.SetColor(i, clrs[i]);
            other.DrawingDirection = DrawingDirection;
            return other;
        } // Copy

        // === properties ===

        public PointF Center
        {
            get { return m_center; }
            // Every change of centre rebuilds the cover so the nodes follow the ring.
            set
            {
                m_center = value;
                DefineCover();
            }
        }

        public float InnerRadius
        {
            get { return rInner; }
            // Values outside the range from minInner to rOuter minus minWidth are silently
            // ignored, e.g. with rOuter 100 only 10 to 85 is accepted.
            set
            {
                if ((minInner <= value) && (value + minWidth <= rOuter))
                {
                    rInner = value;
                    DefineCover();
                }
            }
        }
        static public int MinimumInnerRadius { get { return minInner; } }

        public float OuterRadius
        {
            get { return rOuter; }
            // Only a lower limit applies: the outer radius must leave at least minWidth beyond the
            // inner radius.
            set
            {
                if (rInner + minWidth <= value)
                {
                    rOuter = value;
                    DefineCover();
                }
            }
        }
        static public int MinimumWidth { get { return minWidth; } }

        public RectangleF RectAround
        {
            get { return new RectangleF(m_center.X - rOuter, m_center.Y - rOuter, 2*rOuter, 2*rOuter); }
        }

        public double[] Values { get { return vals; } }

        public double Angle
        {
            get { return m_angle; }
            // Only stores the normalised angle; nothing is recomputed because DrawSectors reads
            // m_angle on each call.
            set { m_angle = Auxi_Common.LimitedRadian(value); }
        }

        public Color Color
        {
            get { return clrs[0]; }
            set { clrs[0] = value; }
        }

        /// <summary>
        /// Returns the list itself, so changes made through it affect the ring directly.
        /// </summary>
        public List<Color> Colors { get { return clrs; } }

        /// <summary>
        /// Repeats the given colours cyclically over the sectors, e.g. four sectors and two colours
        /// give c0, c1, c0, c1; an empty list changes nothing.
        /// </summary>
        public void SetColors(List<Color> colors)
        {
            if (colors.Count == 0)
                return;
            for (int i = 0; i < clrs.Count; i++)
                clrs[i] = colors[i % colors.Count];
        } // SetColors

        /// <summary>
        /// The array replaces all colours only when its length equals the number of sectors; any
        /// other length is ignored.
        /// </summary>
        public void SetColors(Color[] clrsNew)
        {
            if (clrs.Count == clrsNew.Length)
                for (int i = 0; i < clrs.Count; i++)
                    clrs[i] = clrsNew[i];
        } // SetColors

        /// <summary>
        /// An out-of-range index is ignored.
        /// </summary>
        public void SetColor(int i, Color clr)
        {
            if (0 <= i && i < clrs.Count) 
                clrs[i] = clr;
        }

        public Rotation DrawingDirection 
        {
            get { return dirDrawing; }
            // The sweep signs depend on the direction, so they are recomputed on every change.
            set
            {
                dirDrawing = value;
                SweepAngles();
            }
        }

        public void ChangeDrawingDirection()
        {
            dirDrawing = (dirDrawing == Rotation.Clockwise ? Rotation.CounterClockwise : Rotation.Clockwise);
            SweepAngles();
        }

        // === drawing ===

        public void Draw(Graphics grfx)
        {
            DrawSectors(grfx);
        } // Draw

        public void DrawSectors(Graphics grfx)
        {
            Rectangle rInside = new Rectangle(Convert.ToInt32(m_center.X - rInner), Convert.ToInt32(m_center.Y - rInner),
                                   Convert.ToInt32(2*rInner), Convert.ToInt32(2*rInner));
            Rectangle rOutside = new Rectangle(Convert.ToInt32(m_center.X - rOuter), Convert.ToInt32(m_center.Y - rOuter),
                                   Convert.ToInt32(2*rOuter), Convert.ToInt32(2*rOuter));
            Pen penBord = new Pen(clrBorder);
            PointF ptIn, ptOut;
            SolidBrush brush;
            
            // One path is reused for every sector and reset after each fill.
            GraphicsPath gp = new GraphicsPath();
            // initial angle where starting joint is
            float  angle = (float)-Auxi_Convert.RadianToDegree(m_angle);
            for (int i = 0; i < vals.Length; i++)
            {
                brush = new SolidBrush(clrs[i]);
                float sweepDegree = (float) - Auxi_Convert.RadianToDegree(sweep[i]);
                
                // Inner arc forward, then outer arc backward from the sector's end, so the two
                // arcs join into a closed band segment.
                gp.AddArc(rInside, angle, sweepDegree);
                gp.AddArc(rOutside, angle + sweepDegree, -sweepDegree);
                grfx.FillPath(brush, gp);
                brush.Dispose();
                gp.Reset();

                grfx.DrawArc(penBord, rInside, angle, sweepDegree);
                grfx.DrawArc(penBord, rOutside, angle, sweepDegree);
                // The radial border at the sector's starting angle joins points on both circles,
                // passing the angle with its sign flipped back.
                ptIn  = Auxi_Geometry.EllipsePoint(rInside, -angle, 1);
                ptOut = Auxi_Geometry.EllipsePoint(rOutside, -angle, 1);
                grfx.DrawLine(penBord, ptIn, ptOut);
                angle += sweepDegree;
            } // for
            penBord.Dispose();
            gp.Dispose();
        } // DrawSectors

        // === changing ===

        public void StartResizing(Point ptMouse, int iNode)
        {
            double ang = Auxi_Geometry.Line_Angle(Center, ptMouse);
            float rLimit;
            if (iNode == 1)
            {
                rLimit = InnerRadius;
                ptInnerLimit = Auxi_Geometry.PointToPoint(Center, ang, MinimumInnerRadius);
                ptOuterLimit = Auxi_Geometry.PointToPoint(Center, ang, OuterRadius - MinimumWidth);
            }
            else
            {
                rLimit = OuterRadius;
                ptInnerLimit = Auxi_Geometry.PointToPoint(Center, ang, InnerRadius + MinimumWidth);
                ptOuterLimit = Auxi_Geometry.PointToPoint(Center, ang, 4000);
            }
            Cursor.Position = form.PointToScreen(Point.Round(Auxi_Geometry.PointToPoint(Center, ang, rLimit)));
        } // StartResizing

        public void StartRotation(Point ptMouse)
        {
            double ang = Auxi_Geometry.Line_Angle(m_center, ptMouse);
            // Keeps the offset between the mouse direction and the ring's angle, so MoveNode can
            // rotate the ring without a jump at the first move.
            compensation = Auxi_Common.LimitedRadian(ang - m_angle);
        } // StartRotation

        public override void DefineCover() 
        {
            // Node order matters because MoveNode tells the nodes apart by index; each circle sits
            // delta pixels inside or outside a border.
            CoverNode[] nodes = { new CoverNode(0, Center, InnerRadius - delta, Behaviour.Rotation),
                                  new CoverNode(1, Center, InnerRadius + delta),
                                  new CoverNode(2, Center, OuterRadius - delta, Cursors.SizeAll),
                                  new CoverNode(3, Center, OuterRadius + delta), };
            cover = new Cover(nodes);
            cover.SetClearance(false);
        } // DefineCover

        public override void Move(int dx, int dy)
        {
            // Goes through the Center property so the cover is rebuilt.
            Center += new Size(dx, dy);
        } // Move

        public override bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher)
        {
            bool bRedraw = false;
            if (catcher == MouseButtons.Left)
            {
                if (i == 2)
                {
                    Move(dx, dy);
                }
                else
                {
                    PointF ptNear, ptClosest;
                    PointOfSegment place;
                    // The mouse point is projected onto the segment saved by StartResizing, so the
                    // new radius can never leave the allowed range; the cursor is then moved to
                    // the projected point.
                    Auxi_Geometry.Distance_PointSegment(ptM, ptInnerLimit, ptOuterLimit, out ptNear, out place, out ptClosest);
                    if (i == 1)
                        InnerRadius = Convert.ToSingle(Auxi_Geometry.Distance(Center, ptClosest));
                    else
                        OuterRadius = Convert.ToSingle(Auxi_Geometry.Distance(Center, ptClosest));
                    Cursor.Position = form.PointToScreen(Point.Round(ptClosest));
                    bRedraw = true;
                }
            } 
            else if (catcher == MouseButtons.Right)
            {
                double ang = Auxi_Geometry.Line_Angle(Center, ptM);
                // Subtracting the saved offset keeps the grabbed point of the ring under the mouse
                // while it turns.
                Angle = ang - compensation;
                bRedraw = true;
            }
            return bRedraw;
        } // MoveNode

        // === registry exchange ===

        public void IntoRegistry(RegistryKey regkey, string strAdd)
        {
            try
            {
                // Layout: version, centre X and Y, outer and inner radius, angle in degrees, then
                // one string per value, four per colour (A, R, G, B) and the direction last, 7 +
                // 5n strings in total, e.g. 27 for four sectors. Any exception is swallowed,
                // leaving the key unchanged.
                string[] strs = new string[1 + 5 + vals.Length + 4 * vals.Length + 1];
                strs[0] = m_version.ToString();
                
                strs[1] = m_center.X.ToString();
                strs[2] = m_center.Y.ToString();
                strs[3] = rOuter.ToString();
                strs[4] = rInner.ToString();
                strs[5] = Auxi_Convert.RadianToDegree(Angle).ToString();

                for (int i = 0; i < vals.Length; i++)
                    strs[6 + i] = vals[i].ToString();
                int k = 6 + vals.Length;

                for (int i = 0; i < vals.Length; i++)
                {
                    strs[k + 4 * i + 0] = clrs[i].A.ToString();
                    strs[k + 4 * i + 1] = clrs[i].R.ToString();
                    strs[k + 4 * i + 2] = clrs[i].G.ToString();
                    strs[k + 4 * i + 3] = clrs[i].B.ToString();
                }

                k += 4 * vals.Length;
                strs[k] = ((int)dirDrawing).ToString();

                regkey.SetValue(nameMain + strAdd, strs, RegistryValueKind.MultiString);
            }
            catch { }
        } // IntoRegistry

        static public Ring_SimpleCover FromRegistry(Form frm, Mover mvr, RegistryKey regkey, string strAdd)
        {
            try
            {
                String[] strs = (String[])regkey.GetValue(nameMain + strAdd);
                // A length of 12 is the smallest layout with one sector (7 + 5), and the version
                // must match the one IntoRegistry writes.
                if (frm == null || mvr == null || strs == null || strs.Length < 12 || Convert.ToInt32(strs[0]) != 620)
                    return null;
                // Inverts the length formula, e.g. 27 strings give (27 - 7) / 5 = 4 values.
                int cVals = (strs.Length-7)/5;

                double[] vals = new double[cVals];
                List<Color> clrs = new List<Color>();

                PointF ptC = Auxi_Convert.ToPointF(strs, 1);
                float rOut = Convert.ToSingle(strs[3]);
                float rIn = Convert.ToSingle(strs[4]);
                double fAngleDegree = Convert.ToDouble(strs[5]);
                int k = 6;
                for (int i = 0; i < cVals; i++)
                {
                    vals[i] = Convert.ToDouble(strs[k + i]);
                    // Colours start after all the values, four strings each.
                    clrs.Add(Auxi_Convert.ToColor(strs, k + cVals + i * 4));
                }
                Ring_SimpleCover piePart = new Ring_SimpleCover(frm, mvr, ptC, rOut, rIn, fAngleDegree, vals);
                if (piePart != null)
                {
                    piePart.SetColors(clrs);
                    // The direction sits at index 6 + 5n; setting it through the property
                    // recomputes the sweeps.
                    piePart.DrawingDirection = (Rotation)Convert.ToInt32(strs[k + cVals * 5]);
                }
                return piePart;
            }
            catch { return null; }
        } //FromRegistry

        private const string nameMain = "RingSimple_";
        /// <summary>
        /// Lower limits used by the constructor, the radius setters and StartResizing.
        /// </summary>
        static int minInner = 10;
        static int minWidth = 15;

        private Form form;
        private Mover supervisor;

        private PointF m_center;
        private float rOuter, rInner;
        private double m_angle;
        private double[] vals;
        Rotation dirDrawing;
        double[] sweep;
        /// <summary>
        /// Angle offset set by StartRotation and used by MoveNode during right-button rotation.
        /// </summary>
        private double compensation;

        /// <summary>
        /// Ends of the segment that bounds the radius drag; set by StartResizing, read by MoveNode.
        /// </summary>
        private PointF ptInnerLimit;
        private PointF ptOuterLimit;
        private Color clrBorder;
        /// <summary>
        /// Written first by IntoRegistry; FromRegistry rejects any record with a different number.
        /// </summary>
        private int m_version = 620;
        /// <summary>
        /// Distance in pixels between each border and the two cover circles placed around it.
        /// </summary>
        int delta = 4;

        private List<Color> clrs = new List<Color>();
    } // Ring_SimpleCover
} // GraphicalPrimitives
