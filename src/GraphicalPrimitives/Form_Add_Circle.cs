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
	/// This form is used for the initialization of the graphical object <see cref="Circle_SlidingPartitions"/>.
	/// The form appears when the user clicks the <b>Add</b> button of <see cref="Form_Circles_SlidingPartitions"/>.
	/// <para>
	/// Related objects: <see cref="Circle_SlidingPartitions"/>, <see cref="Form_Main"/>, <see cref="Mover"/>, <see cref="MoveGraphLibrary.CommentedControlLTP"/> and <see cref="SolitaryControl"/>.
	/// </para>
	/// </summary>
	public class Form_Add_Circle : System.Windows.Forms.Form
	{
		private const string strAddRegKey = "Form_Add_Circle";
		private const string nameMain = "MainParams";
		/// <summary>
		/// This is stored as the first saved string. Changing it makes saved size, font and sector
		/// count be ignored.
		/// </summary>
		private int m_version = 620;

		private Mover mover;
		private Point ptMouse_Down;
		private Point ptMouse_Up;

		private CommentedControlLTP ccSectors;
		private SolitaryControl scAdd;

		private int radiusSmall = 7; //Radi of small auxiliary circles
		private Circle_SlidingPartitions circle;
		private List<PointF> ptSampleColor = new List<PointF>();

		private bool bAfterInit;
		private bool bRestore;

		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.NumericUpDown numericUD_Sectors;
		private System.Windows.Forms.ContextMenuStrip menuOnEmpty;
		private System.Windows.Forms.ToolStripMenuItem miFont;
		private System.ComponentModel.IContainer components;

		private Font fntSelected;

		/// <summary>
		/// Constructor called from the class <see cref="Form_Circles_SlidingPartitions"/>.
		/// </summary>
		public Form_Add_Circle()
		{
			InitializeComponent();
			mover = new Mover(this);
		}

		/// <summary>
		/// Event handler. Called by the system when the instance of the class is loaded. Reads the content
		/// of the registry and initializes the view in case the reading from the registry fails.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnLoad(object sender, EventArgs e)
		{
			// The font must be set before restoring or building the default view, because
			// DefaultView measures spaces with it.
			fntSelected = this.Font;
			RestoreFromRegistry();
			if (!bRestore)
				DefaultView();
			numericUD_Sectors.Value = circle.Values.Length;
			RenewMover();
			// This flag must be set last. The assignment just above would otherwise rebuild the
			// freshly restored circle with equal sectors.
			bAfterInit = true;
		}

		/// <summary>
		/// Event handler. Called by the system when the form is being closed. Writes the content of the
		/// form into the registry.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			SaveIntoRegistry();
		}

		/// <summary>
		/// Auxiliary method. Called when the form is initialized and constructs the default view.
		/// This method is called only if the reading from the registry did not succeed.
		/// </summary>
		private void DefaultView()
        {
		    Spaces space = new Spaces(this, fntSelected);

			float radius = 100.0f;
			int n = 6;
			numericUD_Sectors.Value = n;
			double[] values = new double[n];
			for (int i = 0; i < values.Length; i++)
				values[i] = 2.0;
			// The center is at (200, 200) and the client width is 4 * radius = 400, which centers
			// the circle horizontally.
			circle = new Circle_SlidingPartitions(this, mover, new PointF(2.0F * radius, 2.0F * radius), radius, 0.0, values);
			ConstructSampleCircles();

			// Position for "numericUD_Sectores"
			numericUD_Sectors.Location = new Point(space.FormSideSpace, space.FormTopSpace);
			ccSectors = new CommentedControlLTP(this, numericUD_Sectors, "Sectors");

			// Position "btnAdd"
			int r = Convert.ToInt32(circle.Radius + 3*radiusSmall);
			Rectangle square = Rectangle.Round(new RectangleF(circle.Center.X - r, circle.Center.Y - r, 2 * r, 2 * r));
			btnAdd.Location = Point.Round(new PointF(circle.Center.X - btnAdd.Width / 2, square.Bottom + 3*space.Ver_betweenFrames));
			scAdd = new SolitaryControl(btnAdd);

			// Determining the size of the main window.
			ClientSize = new Size(Convert.ToInt32(radius*4), btnAdd.Bottom + space.FormBtmSpace);
		}

		/// <summary>
		/// Auxiliary method. Called by <see cref="DefaultView"/>, on restoring from the registry and
		/// when the number of sectors changes. Constructs the centers of the (small) circles that
		/// illustrate the actual colors. The centers are placed opposite the middle of each sector.
		/// </summary>
		private void ConstructSampleCircles()
		{
			ptSampleColor.Clear();

			PointF ctr = circle.Center;
			double angle = circle.Angle;
			double[] sweeps = circle.GetSweepAngles();
			double dist = circle.Radius + 2 * radiusSmall;

			for (int i = 0; i < sweeps.Length; i++)
			{
				// Half a sweep is added before and after each point, so each point sits opposite
				// the middle of its sector. With six equal sweeps s starting from Angle 0, the
				// points lie at s/2, 3s/2, 5s/2 and so on. The distance is Radius + 14; for a
				// radius of 100 that is 114.
				angle += sweeps[i] / 2;
				ptSampleColor.Add(Auxi_Geometry.PointToPoint(ctr, angle, dist));
				angle += sweeps[i] / 2;
			}
		}

		/// <summary>
		/// Auxiliary method. Like <see cref="ConstructSampleCircles"/> constructs the centers of the 
		/// small (colored) circles, but this time is invoked when the user moves the main circle. 
		/// After the movement the new positions have to be determined.
		/// </summary>
		private void UpdateSampleCircles()
		{
			PointF ctr = circle.Center;
			double angle = circle.Angle;
			double[] sweeps = circle.GetSweepAngles();
			double dist = circle.Radius + 2 * radiusSmall;

			for (int i = 0; i < sweeps.Length; i++)
			{
				angle += sweeps[i] / 2;
				// This requires one existing point per sector. ConstructSampleCircles must have
				// run after the last change in the sector count.
				ptSampleColor[i] = Auxi_Geometry.PointToPoint(ctr, angle, dist);
				angle += sweeps[i] / 2;
			}

		}

		/// <summary>
		/// Auxiliary method. Renews the collection of the graphical objects in the <see cref="Mover"/>.
		/// </summary>
		private void RenewMover()
		{
			// Each insert goes to the head of the list, so the final order is scAdd, ccSectors,
			// circle.
			mover.Clear();
			mover.Insert(0, circle);
			mover.Insert(0, ccSectors);
			mover.Insert(0, scAdd);
		}

		/// <summary>
		/// Event handler. Draws the circle, the small color circles and the commented control.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnPaint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			circle.Draw(g);

			// Drawing the little circles whose colour illustrates the currently selected colour
			for (int i = 0; i < ptSampleColor.Count; i++)
			{
				// Colors is indexed in step with ptSampleColor, one colour per sector.
				Auxi_Drawing.FillEllipse(g, ptSampleColor[i], radiusSmall, circle.Colors[i]);
				Auxi_Drawing.DrawEllipse(g, ptSampleColor[i], radiusSmall, Color.DarkGray);
			}
			ccSectors.Draw(g);
		}

		/// <summary>
		/// Event handler. Called by the system after the user presses the mouse button. Calls the method
		/// <see cref="Mover.Catch"/> to initiate mouse moving operations and, with respect to the pressed
		/// button, starts resectoring, resizing or rotation of the circle.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			ptMouse_Down = e.Location;

			if (mover.Catch(e.Location, e.Button))
			{
				GraphicalObject go = mover.CaughtSource;
				if (go is Circle_SlidingPartitions)
				{
					if (e.Button == MouseButtons.Left)
					{
						// Strip-shaped nodes start resectoring. Node number Values.Length + 1
						// starts resizing. Any other caught node gets no extra start call.
						if (mover.CaughtNodeShape == NodeShape.Strip)
							circle.StartResectoring(mover.CaughtNode);
						else if (mover.CaughtNode == circle.Values.Length + 1)
							circle.StartResizing(e.Location);
					}
					else if (e.Button == MouseButtons.Right)
						circle.StartRotation(e.Location);
				}
			}
			// The menu is cleared on every press. OnMouseUp can then assign it again, and
			// ContextMenuStripChanged only fires when the value actually changes.
			ContextMenuStrip = null;
		}

		/// <summary>
		/// Event handle. Called by the system when the user releases the mouse button. With respect to the 
		/// released button, the method handles the operations that are performed on the (small) illustrating circles,
		/// or calls the method <see cref="Mover.Release"/> to conclude the operations of mouse moving.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			ptMouse_Up = e.Location;
			double distance = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

			if (e.Button == MouseButtons.Left)
			{
				if (!mover.Release())
				{
					for (int i = 0; i < ptSampleColor.Count; i++)
						if (Auxi_Geometry.Distance(ptSampleColor[i], e.Location) <= radiusSmall)
						{
							SelectColor(i);
							Invalidate();
							return;
						}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// The menu opens only when nothing was released and the press and release points
				// are within 3 pixels, so a right-button drag never opens it.
				if (!mover.Release() && distance <= 3.0)
					this.ContextMenuStrip = menuOnEmpty;
			}
		}

		/// <summary>
		/// Event handler. Method is invoked by the system each time the user just moves the mouse across the window.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (mover.Move(e.Location))
			{
				GraphicalObject go = mover.CaughtSource;
				if (go is Circle_SlidingPartitions)
					UpdateSampleCircles();
				Invalidate();
			}
		}

		/// <summary>
		/// Event handler. When a context menu is assigned to the form, shows it at the point
		/// where the mouse button was released.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnContextMenuChanged(object sender, EventArgs e)
		{
			if (this.ContextMenuStrip != null)
				this.ContextMenuStrip.Show(this.PointToScreen(ptMouse_Up));
		}

		/// <summary>
		/// Called by the event-handler <see cref="OnMouseUp"/> if the user clicks upon the small circle that
		/// illustrates a color within the circle object. Invokes the window for the selecting the colors
		/// and sets the corresponding color to the sector of the circle.
		/// </summary>
		/// <param name="i">
		/// Index of the sector whose color has to be changed.
		/// </param>
		private void SelectColor(int i)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = circle.Colors[i];
			// Cancelling the dialog leaves the sector colour unchanged.
			if (cd.ShowDialog() == DialogResult.OK)
				circle.SetColor(i, cd.Color);
		}

		/// <summary>
		/// Event handler. Invoked by the system each time the user sets another value to the control
		/// that determines the number of the sectors of the circle. Constructs a new instance of the
		/// class <see cref="Circle_SlidingPartitions"/> with the corresponding number of the sectors.
		/// Tryies to preserve the colours of the previous circle.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ValueChanged_numericSectors(object sender, EventArgs e)
		{
			// Only after OnLoad finishes does a change in the sector count rebuild the circle.
			// Before that, the designer, DefaultView and RestoreFromRegistry all set this value
			// while the circle may still be null or half-restored.
			if (bAfterInit)
			{
				List<Color> colors = new List<Color>();
				// The colours are copied before the circle is replaced.
				for (int i = 0; i < circle.Colors.Count; i++)
					colors.Add(circle.Colors[i]);

				int n = Convert.ToInt32(numericUD_Sectors.Value);
				// Colours are kept by index. When n is smaller, the entry at index n is removed;
				// when larger, one predefined colour is appended.
				if (n < colors.Count)
					colors.RemoveAt(n);
				else if (n > colors.Count)
					colors.Add(Auxi_Colours.ColorPredefined(n));

				double[] values = new double[n];
				for (int i = 0; i < values.Length; i++)
					values[i] = 2.0;
				// Only the center and radius carry over. The new circle starts with equal values
				// and angle 0.
				circle = new Circle_SlidingPartitions(this, mover, circle.Center, circle.Radius, 0.0, values);
				circle.SetColors(colors);

				ConstructSampleCircles();
				RenewMover();
				Invalidate();
			}
		}

		/// <summary>
		/// Event handler. Invokes the window for selecting the font. After the user selects a new font, sets it into
		/// all the controls, renews the mover and redraws the form.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Click_miFont(object sender, EventArgs e)
		{
			FontDialog fd = new FontDialog();
			fd.Font = fntSelected;
			if (fd.ShowDialog() == DialogResult.OK)
			{
				fntSelected = fd.Font;
				ccSectors.Font = fntSelected;
				scAdd.Font = fntSelected;
				RenewMover();
				Invalidate();
			}
		}

		/// <summary>
		/// Property. Returns the reference to the instance of the class <see cref="Circle_SlidingPartitions"/>
		/// that was constructed in this form.
		/// </summary>
		public Circle_SlidingPartitions Sample
		{
			// Changing the sector count replaces the circle, so this returns the instance current
			// at the time of the call.
			get { return circle; } 
		}

		/// <summary>
		/// Writes the data of the form into the registry.
		/// </summary>
		private void SaveIntoRegistry()
		{
			String appKey = Form_Main.strRegKey + strAddRegKey;
			RegistryKey keyReg = null;
			try
			{
				// Any exception is swallowed, so a failed write never stops the form from closing.
				keyReg = Registry.CurrentUser.CreateSubKey(appKey);
				if (keyReg != null)
				{
					// The order of these seven strings must match the indices read in
					// RestoreFromRegistry: 0 is the version, 1 and 2 the size, 3 to 5 the font,
					// and 6 the sector count.
					keyReg.SetValue(nameMain, new string[] {
						m_version.ToString(),
						ClientSize.Width.ToString(),
						ClientSize.Height.ToString(),
						fntSelected.Name,
						fntSelected.SizeInPoints.ToString(),
						((int)fntSelected.Style).ToString(),
						numericUD_Sectors.Value.ToString()
					}, RegistryValueKind.MultiString);
					circle.IntoRegistry(keyReg, "circle");
					ccSectors.IntoRegistry(keyReg, "ccSectors");
					scAdd.IntoRegistry(keyReg, "scAdd");  
				}
			}
			catch
			{
			}
			finally
			{
				if (keyReg != null)
					keyReg.Close();
			}
		}

		/// <summary>
		/// Reads the content of the registry and tries to construct the form accordingly.
		/// </summary>
		private void RestoreFromRegistry()
		{
			String appKey = Form_Main.strRegKey + strAddRegKey;
			RegistryKey keyReg = null;
			try
			{
				keyReg = Registry.CurrentUser.OpenSubKey(appKey);
				if (keyReg != null)
				{
					string[] strs = (string[])keyReg.GetValue(nameMain);
					// A wrong length or version skips only the size, font and count. The three
					// objects are still read below.
					if (strs != null && strs.Length == 7 && Convert.ToInt32(strs[0]) == m_version)
					{
						ClientSize = Auxi_Convert.ToSize(strs, 1);
						fntSelected = Auxi_Convert.ToFont(strs, 3);
						numericUD_Sectors.Value = Convert.ToDecimal(strs[6]);
					}
					circle = Circle_SlidingPartitions.FromRegistry(this, mover, keyReg, "circle");
					ccSectors = CommentedControlLTP.FromRegistry(this, keyReg, "ccSectors", numericUD_Sectors);
					scAdd = SolitaryControl.FromRegistry(keyReg, "scAdd", btnAdd);
					// bRestore is set only if all three objects came back. Otherwise OnLoad calls
					// DefaultView, which rebuilds all of them.
					if (circle != null && ccSectors != null && scAdd != null)
					{
						ConstructSampleCircles();
						bRestore = true;
					}
				}
			}
			catch
			{
			}
			finally
			{
				if (keyReg != null)
					keyReg.Close();
			}
		}

		/// <summary>
		/// This method is invoked by the .NET environment.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            btnAdd = new System.Windows.Forms.Button();
            numericUD_Sectors = new System.Windows.Forms.NumericUpDown();
            menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(components);
            miFont = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(numericUD_Sectors)).BeginInit();
            this.menuOnEmpty.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnAdd.Location = new System.Drawing.Point(220, 264);
            btnAdd.MaximumSize = new System.Drawing.Size(400, 400);
            btnAdd.MinimumSize = new System.Drawing.Size(20, 20);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(100, 28);
            btnAdd.TabIndex = 16;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            // 
            // numericUD_Sectors
            // 
            numericUD_Sectors.Location = new System.Drawing.Point(116, 78);
            numericUD_Sectors.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            numericUD_Sectors.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            numericUD_Sectors.Name = "numericUD_Sectors";
            numericUD_Sectors.Size = new System.Drawing.Size(46, 22);
            numericUD_Sectors.TabIndex = 15;
            numericUD_Sectors.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            numericUD_Sectors.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            numericUD_Sectors.ValueChanged += new System.EventHandler(this.ValueChanged_numericSectors);
            // 
            // menuOnEmpty
            // 
            this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miFont});
            this.menuOnEmpty.Name = "menuOnEmpty";
            this.menuOnEmpty.ShowImageMargin = false;
            this.menuOnEmpty.Size = new System.Drawing.Size(128, 48);
            // 
            // miFont
            // 
            this.miFont.Name = "miFont";
            this.miFont.Size = new System.Drawing.Size(127, 22);
            this.miFont.Text = "Font...";
            this.miFont.Click += new System.EventHandler(this.Click_miFont);
            // 
            // Form_Add_Circle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(436, 371);
            this.Controls.Add(btnAdd);
            this.Controls.Add(numericUD_Sectors);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_Add_Circle";
            this.ShowIcon = false;
            this.Text = "Add circle";
            this.Load += new System.EventHandler(this.OnLoad);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            ((System.ComponentModel.ISupportInitialize)(numericUD_Sectors)).EndInit();
            this.menuOnEmpty.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
