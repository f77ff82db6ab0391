using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    /// <summary>
    /// This form is used for changing the colours of a <see cref="Circle_SlidingPartitions"/> of several sectors.
    /// The form appears when the user selects menu item <b>Colors...</b> in Form_Circles_SlidingPartitions.
    /// </summary>
    public class Form_Colors_Circle : System.Windows.Forms.Form
    {
        /// <summary>
        /// Used for drawing, for the click test in OnMouseUp, and for spacing the sample circles,
        /// the OK button and the window bottom, so changing it moves all of these.
        /// </summary>
        private int radiusSmall = 7; //Radi of small auxiliary circles
        private Circle_SlidingPartitions circle;
        private List<PointF> ptSampleColor = new List<PointF>();

        private System.Windows.Forms.Button btnOK;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor called from the class <see cref="Form_Circles_SlidingPartitions"/>; shows a copy of the circle.
        /// </summary>
        public Form_Colors_Circle(double[] values, List<Color> colors, double angleDegree, Rotation direction)
        {
            InitializeComponent();
            float radius = 100.0f;
            // Centre (2r, 2r) = (200, 200) with r = 100 puts the circle in the middle of the 4r =
            // 400 wide client area set below.
            circle = new Circle_SlidingPartitions(this, new Mover(this), new PointF(2.0F * radius, 2.0F * radius), radius, angleDegree, values);
            circle.SetColors(colors);
            circle.DrawingDirection = direction;
            // Sample points are computed once, from the circle's angle and sweeps as they are now;
            // nothing here recomputes them later.
            ConstructSampleCircles();

            // Position "btnOK" under the circle and the size of the window
            btnOK.Location = new Point(Convert.ToInt32(circle.Center.X) - btnOK.Width / 2,
                                       Convert.ToInt32(circle.Center.Y + circle.Radius) + 5 * radiusSmall);
            // Button top is 200 + 100 + 5·7 = 335, and the window ends 2·7 = 14 px below the
            // button.
            ClientSize = new Size(Convert.ToInt32(radius * 4), btnOK.Bottom + 2 * radiusSmall);
        }

        /// <summary>
        /// Constructs the centers of the (small) circles that illustrate the colours, opposite the middle of each sector.
        /// </summary>
        private void ConstructSampleCircles()
        {
            ptSampleColor.Clear();

            PointF ctr = circle.Center;
            double angle = circle.Angle;
            double[] sweeps = circle.GetSweepAngles();
            // Radius + 2·radiusSmall leaves a gap of one small radius between the rim and each
            // sample circle (100 + 14 = 114).
            double dist = circle.Radius + 2 * radiusSmall;

            for (int i = 0; i < sweeps.Length; i++)
            {
                // Adding half the sweep before and half after places the point at the middle of
                // sector i and leaves angle at the start of sector i + 1.
                angle += sweeps[i] / 2;
                ptSampleColor.Add(Auxi_Geometry.PointToPoint(ctr, angle, dist));
                angle += sweeps[i] / 2;
            }
        }

        /// <summary>
        /// Event handler. Draws the circle and the small colour circles.
        /// </summary>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            circle.Draw(g);

            for (int i = 0; i < ptSampleColor.Count; i++)
            {
                // Sample point i shows Colors[i], so Colors needs at least as many entries as
                // there are sweeps.
                Auxi_Drawing.FillEllipse(g, ptSampleColor[i], radiusSmall, circle.Colors[i]);
                Auxi_Drawing.DrawEllipse(g, ptSampleColor[i], radiusSmall, Color.DarkGray);
            }
        }

        /// <summary>
        /// Event handler. A left click on a small circle selects the colour of its sector.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The first small circle that holds the point wins.
                for (int i = 0; i < ptSampleColor.Count; i++)
                    if (Auxi_Geometry.Distance(ptSampleColor[i], e.Location) <= radiusSmall)
                    {
                        SelectColor(i);
                        // Repaints even when the colour dialog was cancelled.
                        Invalidate();
                        return;
                    }
            }
        }

        /// <summary>
        /// Invokes the window for selecting the colour and sets it to the sector i of the circle.
        /// </summary>
        private void SelectColor(int i)
        {
            ColorDialog cd = new ColorDialog();
            cd.Color = circle.Colors[i];
            if (cd.ShowDialog() == DialogResult.OK)
                circle.SetColor(i, cd.Color);
        }

        /// <summary>
        /// Property. Returns the circle with the selected colours.
        /// </summary>
        public Circle_SlidingPartitions Sample
        {
            // This is the form's own circle instance, so colours chosen here are read through it
            // after the dialog closes.
            get { return circle; }
        }

        /// <summary>
        /// This method is invoked by the .NET environment.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(150, 345);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // Form_Colors_Circle
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 390);
            this.Controls.Add(this.btnOK);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Colors_Circle";
            this.ShowIcon = false;
            this.Text = "Colors";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
