/*
 * Hosts an editable scene of sectored circles, two movable buttons and a movable information text,
 * all registered with one Mover that catches and drags them by mouse. Mouse down starts a
 * partition move, resize or rotation on the caught circle, mouse move passes the cursor to the
 * Mover, and mouse up ends the action. A right click with almost no travel picks a context menu,
 * which then shows itself through the ContextMenuStripChanged event. The circles list sets the
 * drawing order, and each change to it is followed, directly or by the caller, by RenewMover so
 * the Mover holds the same objects. State is loaded from the registry on Load, with DefaultView as
 * the fallback, and saved on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    /// <summary>
    /// Form whose circles list is the single source of stacking order: index 0 is painted last, so
    /// it is on top.
    /// </summary>
    public class Form_Circles_SlidingPartitions : Form
    {
        /// <summary>
        /// Written as the first registry entry; a stored value lower than this makes
        /// RestoreFromRegistry ignore the saved data.
        /// </summary>
        int m_version = 620;
        /// <summary>
        /// Appended to Form_Main.strRegKey to build this form's registry subkey path.
        /// </summary>
        const string strAddRegKey = "Form_Circles_SlidingPartitions";
        List<Circle_SlidingPartitions> circles = new List<Circle_SlidingPartitions>();
        /// <summary>
        /// Registry value name under which the five-item header array is stored.
        /// </summary>
        const string name = "Main";

        Mover mover;
        /// <summary>
        /// Kept with ptMouse_Up to measure how far the mouse moved between press and release.
        /// </summary>
        Point ptMouse_Down;
        Point ptMouse_Up;

        /// <summary>
        /// Wraps btnCovers so the Mover can drag the button like any graphical object; scAdd does
        /// the same for btnAdd.
        /// </summary>
        SolitaryControl scCovers;
        SolitaryControl scAdd;

        /// <summary>
        /// Set in OnMouseUp before menuOnCircles opens; every menuOnCircles handler acts on this
        /// circle and its index.
        /// </summary>
        Circle_SlidingPartitions circlePressed;
        int iCirclePressed;

        MoveableText info;
        string infotext = "Resizing can be started at any border point (left button).\nBorders between the neighbouring sectors are movable.\nBy any inner point a circle can be moved (left button) or rotated (right button).\nThe order of circles can be changed via the context menu.\nCircles can be added and deleted.";
        bool bShowCovers;

        System.Random rand;
        /// <summary>
        /// Set only by RestoreFromRegistry, and only when the header and every saved object were
        /// read back.
        /// </summary>
        bool bRestore;

        IContainer components;
        Button btnCovers;
        Button btnAdd;
        ContextMenuStrip menuOnCircles;
        ToolStripMenuItem miPutOnTop;
        ToolStripMenuItem miOneLevelUp;
        ToolStripMenuItem miOneLevelDown;
        ToolStripMenuItem miPutUnderneath;
        ToolStripSeparator toolStripSeparator8;
        ToolStripMenuItem miDuplicate;
        ToolStripMenuItem miDelete;
        ToolStripMenuItem miChangeDrawingDirection;
        ContextMenuStrip menuOnInfo;
        ToolStripMenuItem miInfoFont;
        ToolStripMenuItem miInfoTextColor;
        ToolStripMenuItem miInfoBackColor;
        ContextMenuStrip menuOnEmpty;
        ToolStripMenuItem miDefaultView;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem miColors;

        public Form_Circles_SlidingPartitions()
        {
            // Controls must exist before the Mover is built and before DefaultView or
            // RestoreFromRegistry place them.
            InitializeComponent();
            mover = new Mover(this);

            int seed;
            // rand must be ready before OnLoad, because DefaultView fills new circles through
            // RandomValues.
            rand = Auxi_Common.RandomByCurTime(out seed);
        }

        void OnLoad(Object sender, System.EventArgs e)
        {
            RestoreFromRegistry();
            if (!bRestore)
                DefaultView();
            
            // Runs after either path, because both restore and DefaultView replace the objects the
            // Mover has to hold.
            RenewMover();
        }

        void OnFormClosing(Object sender, FormClosingEventArgs e)
        {
            SaveIntoRegistry();
        }

        /// <summary>
        /// Rebuilds the scene from scratch without touching the Mover, so callers must call
        /// RenewMover afterwards. Clearing the list first also discards circles left over from a
        /// partial registry restore.
        /// </summary>
        public void DefaultView()
        {
            ClientSize = new Size(740, 560);
            btnCovers.Location = new Point(20, 20);
            btnAdd.Location = new Point(60, 20);

            circles.Clear();

            circles.Add(new Circle_SlidingPartitions(this, mover,
                new PointF(160, 160), 90, 0, RandomValues(7)));

            circles.Add(new Circle_SlidingPartitions(this, mover,
                new PointF(500,260), 70, 30, RandomValues(4)));

            Circle_SlidingPartitions cir =  new Circle_SlidingPartitions(this, mover,
                new PointF(220, 410), 130, -45, RandomValues(17));

            // The third circle gets a smooth cyan-to-blue gradient with one colour per value, so
            // its colour count matches its 17 values.
            cir.SetColors(Auxi_Colours.SmoothColorsList(cir.Values.Length, Color.Cyan, Color.Blue));
            cir.DrawingDirection = Rotation.CounterClockwise;
            circles.Add(cir);

            // A circle with a single value; Click_miColors treats circles with one colour through
            // a plain ColorDialog.
            circles.Add(new Circle_SlidingPartitions(this, mover,
                new PointF(480, 430), 4, 130, RandomValues(1)));

            scCovers = new SolitaryControl(btnCovers); 
            scAdd = new SolitaryControl(btnAdd); 
            
            info = new MoveableText(
                this, new Point(260, 480), infotext);
            info.BackColor = Color.LightCyan;
            info.ShowBackground = true;
        }

        /// <summary>
        /// Returns at least one value, each from NextDouble and so in [0, 1); for example,
        /// RandomValues(0) or RandomValues(-3) yields an array of length 1.
        /// </summary>
        double[] RandomValues (int nVals)
        {
            nVals = System.Math.Max(nVals, 1);
            double[] vals = new double[nVals];
            for (int i = 0; i < vals.Length; i++)
                vals[i] = rand.NextDouble();
            return vals;
        }

        /// <summary>
        /// Re-registers everything in a fixed order: the two buttons, then the text, then the
        /// circles in list order. OnPaint walks this order backwards, so circles[0] is painted last
        /// among the circles.
        /// </summary>
        public void RenewMover()
        {
            mover.Clear();
            mover.Add(scCovers);
            mover.Add(scAdd);
            mover.Add(info);
            for (int i = 0; i < circles.Count; i++)
                mover.Add(circles[i]);
        }

        void OnPaint(Object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;

            GraphicalObject go;
            // Walks from the end so objects registered earlier are painted over later ones; with
            // circles A, B, C in the list, C is painted first and A last.
            for (int i = mover.Count-1; i >= 0; i--)
            {
                go = mover[i].Source;
                if (go is Circle_SlidingPartitions)
                {
                    (go as Circle_SlidingPartitions).Draw(gr);
                    if (bShowCovers)
                        mover[i].DrawCover(gr);
                }
            }


            // The information text is painted after every circle, so it stays above them.
            info.Draw(gr);
        }

        void OnMouseDown(Object sender, MouseEventArgs e)
        {
            ptMouse_Down = e.Location;

            if (mover.Catch(e.Location, e.Button))
            {
                GraphicalObject go = mover.CaughtSource;

                if (go is Circle_SlidingPartitions)
                {
                    Circle_SlidingPartitions sect = go as Circle_SlidingPartitions;

                    if (e.Button == MouseButtons.Left)
                    {
                        // The node test decides the action: a strip-shaped node starts a partition
                        // move for that node number, while node number Values.Length + 1 starts a
                        // resize. For a circle with 4 values, that is node 5. Other nodes get no
                        // start call here.
                        if (mover.CaughtNodeShape == NodeShape.Strip)
                            sect.StartResectoring(mover.CaughtNode);
                        else if (mover.CaughtNode == sect.Values.Length + 1)
                            sect.StartResizing(e.Location);
                    }
                    else if (e.Button == MouseButtons.Right)
                        sect.StartRotation(e.Location);
                }
                else if (go is MoveableText && e.Button == MouseButtons.Right)
                    info.StartRotation(e.Location);
            }

            // Reset on every press, so that assigning a menu in OnMouseUp always changes the
            // property and fires OnContextMenuChanged, even when the same menu is chosen twice in
            // a row.
            ContextMenuStrip = null;
        }

        void OnMouseUp(Object sender, MouseEventArgs e)
        {
            ptMouse_Up = e.Location;
            double diff = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

            if (mover.Release())
            {
                GraphicalObject go = mover.WasCaughtSource;
                // A right release counts as a click only when the cursor travelled at most 3
                // pixels; a longer right drag is a rotation and opens no menu.
                if (e.Button == MouseButtons.Right && diff <= 3)
                {
                    if (go is Circle_SlidingPartitions)
                    {
                        long id = mover.WasCaughtSource.ID;

                        // Finds the list position of the caught circle by ID, so that the reorder
                        // and delete handlers know which index to use.
                        for (int i = circles.Count - 1; i >= 0; i--)
                        {
                            if (id == circles[i].ID)
                            {
                                iCirclePressed = i;
                                circlePressed = circles[i];
                                break;
                            }
                        }
                        ContextMenuStrip = menuOnCircles;
                    }
                    else if (go is MoveableText)
                    {
                        ContextMenuStrip = menuOnInfo;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right && diff <= 3)
            {
                ContextMenuStrip = menuOnEmpty;
            }
        }

        void OnMouseMove(Object sender, MouseEventArgs e)
        {
            if (mover.Move(e.Location))
                Invalidate();
        }

        
        /// <summary>
        /// Shows whichever menu OnMouseUp just assigned, at the release point converted to screen
        /// coordinates; the null set in OnMouseDown also fires this handler but shows nothing.
        /// </summary>
        void OnContextMenuChanged(Object sender, System.EventArgs e)
        {
            if (ContextMenuStrip != null)
                ContextMenuStrip.Show(PointToScreen(ptMouse_Up));
        }


        /// <summary>
        /// Items are looked up by their Name strings set in InitializeComponent. With 4 circles and
        /// iCirclePressed = 0, the up items are disabled; with iCirclePressed = 3, the down items
        /// are disabled.
        /// </summary>
        void OnOpening_menuOnCircles(Object sender, CancelEventArgs e)
        {
            ToolStripItemCollection items = menuOnCircles.Items;
            items["miPutOnTop"].Enabled     = iCirclePressed > 0;
            items["miOneLevelUp"].Enabled   = iCirclePressed > 0;
            items["miOneLevelDown"].Enabled = iCirclePressed < circles.Count - 1;
            items["miPutUnderneath"].Enabled= iCirclePressed < circles.Count - 1;
        }

        void Click_miPutOnTop(Object sender, System.EventArgs e)
        {
            // Removing by index and reinserting the kept reference at 0 puts the circle on top
            // while the others keep their relative order.
            circles.RemoveAt(iCirclePressed);
            circles.Insert(0, circlePressed);

            RenewMover();
            Invalidate();
        }

        void Click_miOneLevelUp(Object sender, System.EventArgs e)
        {
            // Reversing a two-element range swaps the circle with the one just above it; for index
            // 2, elements 1 and 2 trade places. The menu disables this item at index 0, so the
            // range never starts at -1.
            circles.Reverse(iCirclePressed - 1, 2);

            RenewMover();
            Invalidate();
        }

        void Click_miOneLevelDown(Object sender, System.EventArgs e)
        {
            // Swaps the circle with the one just below it; the menu disables this item for the
            // last index, so the range stays inside the list.
            circles.Reverse(iCirclePressed, 2);

            RenewMover();
            Invalidate();
        }

        void Click_miPutUnderneath(Object sender, System.EventArgs e)
        {
            circles.RemoveAt(iCirclePressed);
            circles.Add(circlePressed);

            RenewMover();
            Invalidate();
        }

        /// <summary>
        /// Builds a copy shifted 50 pixels right and 50 pixels down, and inserts it at index 0 so
        /// it appears on top of the original.
        /// </summary>
        void Click_miDuplicate(Object sender, System.EventArgs e)
        {
            int shift = 50;
            int shiftUp   = 50;

            int n = circlePressed.Values.Length;

            // Values and colours are copied into fresh arrays, so the new circle does not receive
            // the original's Values array.
            double[] vals = new double[n];
            Color[] colors = new Color[n];

            for (int i = 0; i < n; i++)
            {
                vals[i] = circlePressed.Values[i];
                colors[i] = circlePressed.Colors[i];
            }

            Circle_SlidingPartitions circNew = new Circle_SlidingPartitions(this, mover,
                new PointF(circlePressed.Center.X + shift, circlePressed.Center.Y + shiftUp),
                circlePressed.Radius, Auxi_Convert.RadianToDegree(circlePressed.Angle), vals);
            circNew.SetColors(colors);
            circNew.DrawingDirection = circlePressed.DrawingDirection;

            circles.Insert(0, circNew);

            RenewMover();
            Invalidate();
        }


        void Click_miDelete(Object sender, System.EventArgs e)
        {
            circles.RemoveAt(iCirclePressed);

            RenewMover();
            Invalidate();
        }

        void Click_miColors(Object sender, System.EventArgs e)
        {
            // A circle with one colour gets a plain colour picker; otherwise the whole colour set,
            // together with values, angle and direction, is edited in Form_Colors_Circle.
            if (circlePressed.Colors.Count == 1)
            {
                ColorDialog cd = new ColorDialog();
                cd.Color = circlePressed.Color;
                if (cd.ShowDialog() == DialogResult.OK)
                {
                    circlePressed.Color = cd.Color;
                    Invalidate();
                }
            }
            else
            {
                Form_Colors_Circle fc = new Form_Colors_Circle(
                    circlePressed.Values,
                    circlePressed.Colors,
                    Auxi_Convert.RadianToDegree(circlePressed.Angle),
                    circlePressed.DrawingDirection);

                if (fc.ShowDialog() == DialogResult.OK)
                {
                    Circle_SlidingPartitions sample = fc.Sample;
                    // Replaces the circle instead of editing it: the new one keeps the old centre,
                    // radius and direction but takes angle, values and colours from the dialog's
                    // sample.
                    Circle_SlidingPartitions circNew = new Circle_SlidingPartitions(this, mover, circlePressed.Center,
                        circlePressed.Radius, Auxi_Convert.RadianToDegree(sample.Angle), sample.Values);
                
                    circNew.SetColors(sample.Colors);
                    circNew.DrawingDirection = circlePressed.DrawingDirection;
                    circles.RemoveAt(iCirclePressed);
                    // Reinserting at the same index keeps the circle's stacking position;
                    // RenewMover then drops the old object from the Mover.
                    circles.Insert(iCirclePressed, circNew);
                    RenewMover();
                    Invalidate();
                }
            }
        }

        void Click_miChangeDrawingDirection(Object sender, System.EventArgs e)
        {
            circlePressed.ChangeDrawingDirection();
            Invalidate();
        }

        void Click_miInfoFont(Object sender, System.EventArgs e)
        {
            FontDialogWithTitle fd = new FontDialogWithTitle();

            fd.Font = info.Font;
            fd.Title = "Information font";

            if (fd.ShowDialog() == DialogResult.OK)
            {
                info.Font = fd.Font;
                Invalidate();
            }
        }

        void Click_miInfoTextColor(Object sender, System.EventArgs e)
        {
            ColorDialogWithTitle cd = new ColorDialogWithTitle();
            cd.Color = info.Color;
            cd.Title = "Information color";

            if (cd.ShowDialog() == DialogResult.OK)
            {
                info.Color = cd.Color;
                Invalidate();
            }
        }

        void Click_miInfoBackColor(Object sender, System.EventArgs e)
        {
            ColorDialogWithTitle cd = new ColorDialogWithTitle();
            cd.Color = info.BackColor;
            cd.Title = "Information background";

            if (cd.ShowDialog() == DialogResult.OK)
            {
                info.BackColor = cd.Color;
                Invalidate();
            }
        }

        void Click_miDefaultView(Object sender, System.EventArgs e)
        {
            // DefaultView does not refresh the Mover itself, hence the RenewMover call that
            // follows.
            DefaultView();
            RenewMover();
            Invalidate();
        }


        void Click_btnCovers(Object sender, System.EventArgs e)
        {
            bShowCovers = !bShowCovers;
            Invalidate();
        }

        void Click_btnAdd(Object sender, System.EventArgs e)
        {
            Form_Add_Circle form_Add_Circle = new Form_Add_Circle();

            if (form_Add_Circle.ShowDialog() == DialogResult.OK)
            {
                Circle_SlidingPartitions sample = form_Add_Circle.Sample;
                // The added circle is centred in the client area with angle 0, and is inserted at
                // index 0 so it starts on top.
                Circle_SlidingPartitions circNew = new Circle_SlidingPartitions (this, mover, 
                    Auxi_Geometry.Middle(ClientRectangle), 
                    sample.Radius, 0, sample.Values);

                circNew.SetColors(sample.Colors);

                circles.Insert(0, circNew);
                RenewMover();
                Invalidate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Registry

        /// <summary>
        /// Writes a five-string header (version, client width, client height, covers flag, circle
        /// count), then each object under its own name, with circles named "0", "1" and so on. Any
        /// exception is swallowed, so a failed save leaves the registry unchanged or partly written
        /// without telling the user.
        /// </summary>
        void SaveIntoRegistry()
        {
            string path = Form_Main.strRegKey + strAddRegKey;
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.CreateSubKey(path);
                if (key != null)
                {
                    string[] multiString = new string[5];

                    multiString[0] = m_version.ToString();
                    multiString[1] = ClientSize.Width.ToString();
                    multiString[2] = ClientSize.Height.ToString();
                    multiString[3] = bShowCovers.ToString();
                    multiString[4] = circles.Count.ToString();

                    key.SetValue(name, multiString, RegistryValueKind.MultiString);

                    scCovers.IntoRegistry(key, "scCovers");
                    scAdd.IntoRegistry(key, "scAdd");
                    info.IntoRegistry(key, "Info");

                    for (int i = 0; i < circles.Count; i++)
                        circles[i].IntoRegistry(key, i.ToString());
                }
            }
            catch { }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }

        /// <summary>
        /// Accepts saved data only if the header has exactly five items and a version of at least
        /// m_version. bRestore is set only when the buttons, the text and at least as many circles
        /// as the saved count come back; otherwise OnLoad falls back to DefaultView. Any exception
        /// is swallowed and leaves bRestore false.
        /// </summary>
        void RestoreFromRegistry()
        {
            string path = Form_Main.strRegKey + strAddRegKey;
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(path);
                if (key != null)
                {
                    string[] multiString = (String[])(key.GetValue(name));

                    if (multiString != null)
                        if (multiString.Length == 5)
                            if (System.Convert.ToInt32(multiString[0]) >= m_version)
                            {
                                // Reads the size from the entries starting at index 1, where
                                // SaveIntoRegistry put width and height.
                                ClientSize = Auxi_Convert.ToSize(multiString, 1);
                                bShowCovers = System.Convert.ToBoolean(multiString[3]);

                                int countCircles = System.Convert.ToInt32(multiString[4]);

                                scCovers  = SolitaryControl.FromRegistry(key, "scCovers", btnCovers);
                                scAdd = SolitaryControl.FromRegistry(key, "scAdd", btnAdd);

                                info = MoveableText.FromRegistry(this, key, "Info");

                                circles.Clear();
                                for (int i = 0; i < countCircles; i++)
                                {
                                    Circle_SlidingPartitions graphObj = Circle_SlidingPartitions.FromRegistry(this, mover, key, i.ToString());
                                    // Circles that fail to load are skipped; the count check below
                                    // then keeps bRestore false.
                                    if (graphObj != null)
                                        circles.Add(graphObj);
                                }

                                if (scCovers != null && scAdd != null && info != null)
                                    if (circles.Count >= countCircles)
                                        bRestore = true;
                            }
                    key.Close();
                }
            }
            catch { }
            finally
            {
                if (key != null)
                    key.Close();
            }
        }
        #endregion Registry

        /// <summary>
        /// Besides layout, this wires every event handler; the Name strings of the circle menu
        /// items must match the keys used in OnOpening_menuOnCircles.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btnCovers = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.menuOnCircles = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miPutOnTop = new System.Windows.Forms.ToolStripMenuItem();
            this.miOneLevelUp = new System.Windows.Forms.ToolStripMenuItem();
            this.miOneLevelDown = new System.Windows.Forms.ToolStripMenuItem();
            this.miPutUnderneath = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.miDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miChangeDrawingDirection = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miInfoFont = new System.Windows.Forms.ToolStripMenuItem();
            this.miInfoTextColor = new System.Windows.Forms.ToolStripMenuItem();
            this.miInfoBackColor = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDefaultView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miColors = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOnCircles.SuspendLayout();
            this.menuOnInfo.SuspendLayout();
            this.menuOnEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCovers
            // 
            this.btnCovers.Image = global::GraphicalPrimitives.Properties.Resources.Covers;
            this.btnCovers.Location = new System.Drawing.Point(12, 12);
            this.btnCovers.Name = "btnCovers";
            this.btnCovers.Size = new System.Drawing.Size(28, 28);
            this.btnCovers.TabIndex = 18;
            this.btnCovers.UseVisualStyleBackColor = true;
            this.btnCovers.Click += new System.EventHandler(this.Click_btnCovers);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::GraphicalPrimitives.Properties.Resources.Plus;
            this.btnAdd.Location = new System.Drawing.Point(60, 12);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(28, 28);
            this.btnAdd.TabIndex = 19;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.Click_btnAdd);
            // 
            // menuOnCircles
            // 
            this.menuOnCircles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miPutOnTop,
            this.miOneLevelUp,
            this.miOneLevelDown,
            this.miPutUnderneath,
            this.toolStripSeparator8,
            this.miDuplicate,
            this.miDelete,
            this.toolStripSeparator1,
            this.miColors,
            this.miChangeDrawingDirection});
            this.menuOnCircles.Name = "menuOnCircles";
            this.menuOnCircles.ShowImageMargin = false;
            this.menuOnCircles.Size = new System.Drawing.Size(228, 214);
            this.menuOnCircles.Opening += new System.ComponentModel.CancelEventHandler(this.OnOpening_menuOnCircles);
            // 
            // miPutOnTop
            // 
            this.miPutOnTop.Name = "miPutOnTop";
            this.miPutOnTop.Size = new System.Drawing.Size(227, 22);
            this.miPutOnTop.Text = "Put on top";
            this.miPutOnTop.Click += new System.EventHandler(this.Click_miPutOnTop);
            // 
            // miOneLevelUp
            // 
            this.miOneLevelUp.Name = "miOneLevelUp";
            this.miOneLevelUp.Size = new System.Drawing.Size(227, 22);
            this.miOneLevelUp.Text = "Move one level up";
            this.miOneLevelUp.Click += new System.EventHandler(this.Click_miOneLevelUp);
            // 
            // miOneLevelDown
            // 
            this.miOneLevelDown.Name = "miOneLevelDown";
            this.miOneLevelDown.Size = new System.Drawing.Size(227, 22);
            this.miOneLevelDown.Text = "Move one level down";
            this.miOneLevelDown.Click += new System.EventHandler(this.Click_miOneLevelDown);
            // 
            // miPutUnderneath
            // 
            this.miPutUnderneath.Name = "miPutUnderneath";
            this.miPutUnderneath.Size = new System.Drawing.Size(227, 22);
            this.miPutUnderneath.Text = "Put underneath";
            this.miPutUnderneath.Click += new System.EventHandler(this.Click_miPutUnderneath);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(224, 6);
            // 
            // miDuplicate
            // 
            this.miDuplicate.Name = "miDuplicate";
            this.miDuplicate.Size = new System.Drawing.Size(227, 22);
            this.miDuplicate.Text = "Duplicate";
            this.miDuplicate.Click += new System.EventHandler(this.Click_miDuplicate);
            // 
            // miDelete
            // 
            this.miDelete.Name = "miDelete";
            this.miDelete.Size = new System.Drawing.Size(227, 22);
            this.miDelete.Text = "Delete";
            this.miDelete.Click += new System.EventHandler(this.Click_miDelete);
            // 
            // miChangeDrawingDirection
            // 
            this.miChangeDrawingDirection.Name = "miChangeDrawingDirection";
            this.miChangeDrawingDirection.Size = new System.Drawing.Size(227, 22);
            this.miChangeDrawingDirection.Text = "Change drawing direction";
            this.miChangeDrawingDirection.Click += new System.EventHandler(this.Click_miChangeDrawingDirection);
            // 
            // menuOnInfo
            // 
            this.menuOnInfo.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miInfoFont,
            this.miInfoTextColor,
            this.miInfoBackColor});
            this.menuOnInfo.Name = "menuOnInfo";
            this.menuOnInfo.ShowImageMargin = false;
            this.menuOnInfo.Size = new System.Drawing.Size(148, 70);
            // 
            // miInfoFont
            // 
            this.miInfoFont.Name = "miInfoFont";
            this.miInfoFont.Size = new System.Drawing.Size(147, 22);
            this.miInfoFont.Text = "Font...";
            this.miInfoFont.Click += new System.EventHandler(this.Click_miInfoFont);
            // 
            // miInfoTextColor
            // 
            this.miInfoTextColor.Name = "miInfoTextColor";
            this.miInfoTextColor.Size = new System.Drawing.Size(147, 22);
            this.miInfoTextColor.Text = "Text color...";
            this.miInfoTextColor.Click += new System.EventHandler(this.Click_miInfoTextColor);
            // 
            // miInfoBackColor
            // 
            this.miInfoBackColor.Name = "miInfoBackColor";
            this.miInfoBackColor.Size = new System.Drawing.Size(147, 22);
            this.miInfoBackColor.Text = "Back color...";
            this.miInfoBackColor.Click += new System.EventHandler(this.Click_miInfoBackColor);
            // 
            // menuOnEmpty
            // 
            this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDefaultView});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(146, 26);
            // 
            // miDefaultView
            // 
            this.miDefaultView.Name = "miDefaultView";
            this.miDefaultView.Size = new System.Drawing.Size(145, 22);
            this.miDefaultView.Text = "Default view";
            this.miDefaultView.Click += new System.EventHandler(this.Click_miDefaultView);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(224, 6);
            // 
            // miColors
            // 
            this.miColors.Name = "miColors";
            this.miColors.Size = new System.Drawing.Size(227, 22);
            this.miColors.Text = "Colors...";
            this.miColors.Click += new System.EventHandler(this.Click_miColors);
            // 
            // Form_Circles_SlidingPartitions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(712, 535);
            this.Controls.Add(this.btnCovers);
            this.Controls.Add(this.btnAdd);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Circles_SlidingPartitions";
            this.ShowIcon = false;
            this.Text = "Circles with sliding partitions";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.menuOnCircles.ResumeLayout(false);
            this.menuOnInfo.ResumeLayout(false);
            this.menuOnEmpty.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
