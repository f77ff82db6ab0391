/*
 * Main window that keeps several movable objects registered in one Mover and passes them mouse
 * input. On mouse down, the caught object and node decide which Start method runs for the left or
 * right button. The mover then moves the object while the mouse moves, and release finishes the
 * action. A click without movement on the spot opens its tuning dialog. Painting walks the mover's
 * list from the end, so objects registered earlier are drawn later and appear on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    public class Form_Main : Form
    {
        /// <summary>Registry path (under HKEY_CURRENT_USER) below which each form keeps its view.</summary>
        public static string strRegKey = "Software\\GraphicalPrimitives\\";

        Mover mover;
        /// <summary>
        /// Kept so that mouse up can tell a click (within 3 pixels) from a drag.
        /// </summary>
        Point ptMouse_Down;

        Circle circle;
        Ring_SimpleCover ringSimple;
        MoveableText text;
        SpotCC spot;
        /// <summary>
        /// Newest ring first, since added rings are inserted at index 0.
        /// </summary>
        List<Ring_SlidingPartitions> rings = new List<Ring_SlidingPartitions>();

        MenuStrip menuMain;
        ToolStripMenuItem miAddRing;
        ToolStripMenuItem miCircles;

        public Form_Main()
        {
            InitializeComponent();
            mover = new Mover(this);
        }

        void OnLoad(Object sender, EventArgs e)
        {
            circle = new Circle(this, mover, new PointF(160, 200), 100, 30, new double[] { 1, 2, 3, 4, 5 });
            ringSimple = new Ring_SimpleCover(this, mover, new PointF(450, 200), 110, 50, 0, new double[] { 3, 1, 2, 4 });
            text = new MoveableText(this, new Point(220, 430), "Move me by the left button, turn me by the right one");
            spot = new SpotCC(this, mover, new Point(560, 430), 8, Color.Red);
            RenewMover();
        }

        /// <summary>
        /// Rebuilt from scratch whenever the set of objects changes. The order here is also the
        /// reverse of the drawing order.
        /// </summary>
        void RenewMover()
        {
            mover.Clear();
            mover.Add(spot);
            mover.Add(text);
            for (int i = 0; i < rings.Count; i++)
                mover.Add(rings[i]);
            mover.Add(ringSimple);
            mover.Add(circle);
        }

        void OnPaint(Object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            GraphicalObject go;
            // Drawing in reverse makes the first registered object, the spot, appear over the
            // others.
            for (int i = mover.Count - 1; i >= 0; i--)
            {
                go = mover[i].Source;
                if (go is Circle)
                    (go as Circle).Draw(gr);
                else if (go is Ring_SimpleCover)
                    (go as Ring_SimpleCover).Draw(gr);
                else if (go is Ring_SlidingPartitions)
                    (go as Ring_SlidingPartitions).Draw(gr);
                else if (go is MoveableText)
                    (go as MoveableText).Draw(gr);
                else if (go is SpotCC)
                    (go as SpotCC).Draw(gr);
            }
        }

        void OnMouseDown(Object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;

            // Nothing else happens unless some object is caught.
            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject go = mover.CaughtSource;
                int iNode = mover.CaughtNode;

                if (e.Button == MouseButtons.Left)
                {
                    // For the circle, every node except the last starts a resize.
                    if (go is Circle && iNode < go.NodesCount - 1)
                        circle.StartResizing(e.Location, iNode);
                    else if (go is Ring_SimpleCover && (iNode == 1 || iNode == 3))
                        ringSimple.StartResizing(e.Location, iNode);
                    else if (go is Ring_SlidingPartitions)
                    {
                        // Strip nodes are the partitions of a ring, so they start resectoring; its
                        // other nodes start a resize.
                        if (mover.CaughtNodeShape == NodeShape.Strip)
                            (go as Ring_SlidingPartitions).StartResectoring(iNode);
                        else
                            (go as Ring_SlidingPartitions).StartResizing(e.Location, iNode);
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    if (go is Circle)
                        circle.StartRotation(e.Location);
                    else if (go is Ring_SimpleCover)
                        ringSimple.StartRotation(e.Location);
                    else if (go is Ring_SlidingPartitions)
                        (go as Ring_SlidingPartitions).StartRotation(e.Location);
                    else if (go is MoveableText)
                    {
                        text.StartRotation(e.Location);
                        // Shows the angle label during the right-button rotation of the text; the
                        // label is removed by Release on mouse up.
                        text.AngleLabel(true);
                    }
                }
            }
        }

        void OnMouseUp(Object sender, MouseEventArgs e)
        {
            if (mover.Release())
            {
                GraphicalObject go = mover.WasCaughtSource;
                if (go is Circle && e.Button == MouseButtons.Left)
                    circle.StopResizing();
                else if (go is MoveableText)
                    text.Release();
                else if (go is SpotCC && e.Button == MouseButtons.Left && Auxi_Geometry.Distance(ptMouse_Down, e.Location) <= 3)
                {
                    Form_Tuning_Spot form = new Form_Tuning_Spot(PointToScreen(e.Location), "Spot", spot.Radius, spot.Color);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        spot.Radius = form.Radius;
                        spot.Color = form.Color;
                    }
                    // A form shown with ShowDialog is not disposed automatically on closing.
                    form.Dispose();
                }
                Invalidate();
            }
        }

        void OnMouseMove(Object sender, MouseEventArgs e)
        {
            // Repaints only when the mover reports that something moved.
            if (mover.Move(e.Location))
                Invalidate();
        }

        void Click_miAddRing(Object sender, EventArgs e)
        {
            Form_Add_Ring form = new Form_Add_Ring();
            if (form.ShowDialog() == DialogResult.OK)
            {
                Ring_SlidingPartitions sample = form.Sample;
                // The new ring is centred in the client area and copies the radii, angle and
                // values of the sample from the dialog.
                Ring_SlidingPartitions ringNew = new Ring_SlidingPartitions(this, mover, Auxi_Geometry.Middle(ClientRectangle),
                    sample.OuterRadius, sample.InnerRadius, Auxi_Convert.RadianToDegree(sample.Angle), sample.Values);
                ringNew.SetColors(sample.Colors);

                // Putting the ring at index 0 places it ahead of older rings in RenewMover, so it
                // is drawn over them.
                rings.Insert(0, ringNew);
                RenewMover();
                Invalidate();
            }
            form.Dispose();
        }

        void Click_miCircles(Object sender, EventArgs e)
        {
            // Each click opens a new, non-modal window.
            new Form_Circles_SlidingPartitions().Show();
        }

        void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.miAddRing = new System.Windows.Forms.ToolStripMenuItem();
            this.miCircles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddRing,
            this.miCircles});
            this.menuMain.Name = "menuMain";
            // 
            // miAddRing
            // 
            this.miAddRing.Name = "miAddRing";
            this.miAddRing.Text = "Add ring...";
            this.miAddRing.Click += new System.EventHandler(this.Click_miAddRing);
            // 
            // miCircles
            // 
            this.miCircles.Name = "miCircles";
            this.miCircles.Text = "Circles with sliding partitions";
            this.miCircles.Click += new System.EventHandler(this.Click_miCircles);
            // 
            // Form_Main
            // 
            this.ClientSize = new System.Drawing.Size(760, 540);
            this.Controls.Add(this.menuMain);
            this.MainMenuStrip = this.menuMain;
            this.DoubleBuffered = true;
            this.Name = "Form_Main";
            this.Text = "Graphical primitives";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
