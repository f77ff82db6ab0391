/*
 * Dialog form for preparing a ring sample: the user chooses the number of sectors with a numeric
 * control, recolours sectors by clicking small circles set just outside each sector, and moves,
 * resizes, re-sectors or rotates the ring by mouse through a Mover. On load, the form restores its
 * size, font, sector count, ring and control positions from the registry, or builds a default
 * layout, and it saves them all back when closing. The Add button carries DialogResult OK, and the
 * prepared ring is exposed through Sample. A flag set at the end of loading keeps sector-count
 * changes made during setup from rebuilding the ring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MoveGraphLibrary;
using Microsoft.Win32;

namespace GraphicalPrimitives
{
  public class Form_Add_Ring : Form
  {
    #region ========  DATA  ==============================================
    
    /// <summary>
    /// Saved as the first main-parameters string; restore applies those parameters only when it
    /// matches.
    /// </summary>
    private int m_version = 620;
    private const string strAddRegKey = "Form_Add_Ring";
    private const string nameMain = "MainParams";

    Mover mover;
    /// <summary>
    /// ptMouse_Down and ptMouse_Up give the click distance used to tell a right click from a drag,
    /// and ptMouse_Up also places the context menu.
    /// </summary>
    Point ptMouse_Down, ptMouse_Up;
    CommentedControlLTP ccSectors;
    SolitaryControl scAdd;
    Ring_SlidingPartitions ring;
    Font fntSelected;
    /// <summary>
    /// Centres of the colour sample circles, index-aligned with the ring's sectors and ring.Colors.
    /// </summary>
    List<PointF> ptSampleColor = new List<PointF>();
    int radiusSmall = 7;

    private IContainer components = null;
    private Button btnAdd;
    private NumericUpDown numericUD_Sectors;
    private ContextMenuStrip menuOnEmpty;
    private ToolStripMenuItem miFont;
    #endregion ***  DATA  ***************************************************
    #region ========  INITIALIZATION  ====================================

    public Form_Add_Ring()
    {
      InitializeComponent();

      mover = new Mover(this);
    }

    /// <summary>
    /// Order matters: restore first, then defaults only if restore failed, then sync the numeric
    /// control to the ring's sector count, fill the mover, and only at the end enable ValueChanged
    /// handling, so none of the earlier value assignments rebuild the ring.
    /// </summary>
    private void OnLoad(object sender, EventArgs e)
    {
      fntSelected = this.Font;

      RestoreFromRegistry();

      if (!bRestore) DefaultView();

      numericUD_Sectors.Value = ring.Values.Length;

      RenewMover();

      bAfterInit = true;
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      SaveIntoRegistry();
    }

    #endregion   -----------------------------------------------------------
    #region  --- Default view ---

    private void DefaultView()
    {
      // To be used by methods with argument Form:
      Spaces sp = new Spaces(this, fntSelected);

      // Initial size of pie diagram:
      float radius = 100;
      // Centre at (200, 200) with outer radius 100 and inner radius 40; the client width is set
      // later to 4 × radius = 400.
      float innerRadius = 40;

      int sectors = 6;
      numericUD_Sectors.Value = sectors;

      // Initial pie partitions:
      double[] values = new double[sectors];
      // Equal values give six equal sectors.
      for (int i = 0; i < values.Length; i++) values[i] = 2;

      // Initial pie diagram:
      ring = new Ring_SlidingPartitions(this, mover, new PointF(2 * radius, 2 * radius), 
        radius, innerRadius, 0, values);
      ConstructSampleCircles();

      // Number of sectors control:
      numericUD_Sectors.Location = new Point(sp.FormSideSpace, sp.FormTopSpace);
      ccSectors = new CommentedControlLTP(this, numericUD_Sectors, "Sectors");

      // Button "Create" location:
      int diameter = Convert.ToInt32(ring.OuterRadius + 3 * radiusSmall);
      Rectangle rect_pie = Rectangle.Round(new RectangleF(ring.Center.X - diameter,
        ring.Center.Y - diameter, 2 * diameter, 2 * diameter));
      btnAdd.Location = Point.Round(new PointF(ring.Center.X - btnAdd.Width / 2, 
        rect_pie.Bottom + 3 * sp.Ver_betweenFrames));
      scAdd = new SolitaryControl(btnAdd);

      // Client size of form:
      this.ClientSize = new Size(Convert.ToInt32(radius * 4), btnAdd.Bottom + sp.FormBtmSpace);
    }

    #endregion
    #region  --- Construction of the ring ---

    /// <summary>
    /// Places one circle per sector at the sector's mid-angle, at outer radius + 2 × radiusSmall.
    /// Example: start angle 0 and six sweeps of π/3 give circles at π/6, π/2, 5π/6 and so on, each
    /// 114 pixels from the centre. The list is rebuilt, so it also fits a changed sector count.
    /// </summary>
    private void ConstructSampleCircles()
    {
      ptSampleColor.Clear();

      // Center of ring:
      PointF centerRing = ring.Center;
      // Start angle:
      double angle = ring.Angle;
      // Succesive partitions:
      double[] swpAngle = ring.GetSweepAngles();
      // Middle radius for partition marker:
      double middleRadius = ring.OuterRadius + 2 * radiusSmall;

      for (int i = 0; i < swpAngle.Length; i++)
      {
        angle += swpAngle[i] / 2.0;
        ptSampleColor.Add(Auxi_Geometry.PointToPoint(centerRing, angle, middleRadius));
        angle += swpAngle[i] / 2.0;
      }
    }

    /// <summary>
    /// Same placement as ConstructSampleCircles but overwrites existing entries, so it needs the
    /// list length to already equal the sector count.
    /// </summary>
    private void UpdateSampleCircles()
    {
      // Center of ring:
      PointF centerRing = ring.Center;
      // Start angle:
      double angle = ring.Angle;
      // Succesive partitions:
      double[] swpAngle = ring.GetSweepAngles();
      // Middle radius for partition marker:
      double middleRadius = ring.OuterRadius + 2 * radiusSmall;

      for (int i = 0; i < swpAngle.Length; i++)
      {
        angle += swpAngle[i] / 2.0;
        ptSampleColor[i] = Auxi_Geometry.PointToPoint(centerRing, angle, middleRadius);
        angle += swpAngle[i] / 2.0;
      }
    }

    #endregion
    #region  --- Referrence to graphical elements ---

    /// <summary>
    /// Each Insert at 0 goes in front, so the final order is scAdd, ccSectors, ring.
    /// </summary>
    private void RenewMover()
    {
      mover.Clear();
      mover.Insert(0, ring);
      mover.Insert(0, ccSectors);
      mover.Insert(0, scAdd);
    }

    #endregion
    #region  --- Drawing ---

    private void OnPaint(object sender, PaintEventArgs e)
    {
      Graphics grfx = e.Graphics;
      ring.Draw(grfx);
      for (int i = 0; i < ptSampleColor.Count; i++)
      {
        // Each circle is filled with its sector's colour and outlined in dark gray.
        Auxi_Drawing.FillEllipse(grfx, ptSampleColor[i], radiusSmall, ring.Colors[i]);
        Auxi_Drawing.DrawEllipse(grfx, ptSampleColor[i], radiusSmall, Color.DarkGray);
      }
      ccSectors.Draw(grfx);
    }

    #endregion   -----------------------------------------------------------
    #region ========  MOUSE HANDLING  ====================================

    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      this.ptMouse_Down = e.Location;

      if (mover.Catch(e.Location, e.Button))
      {
        GraphicalObject go = mover.CaughtSource;
        if (go is Ring_SlidingPartitions)
        {
          if (e.Button == MouseButtons.Left)
          {
            // A left press on a strip node starts moving a sector border; a left press on any
            // other ring node starts resizing; a right press starts rotation.
            if (mover.CaughtNodeShape == NodeShape.Strip)
              ring.StartResectoring(mover.CaughtNode);
            else
              ring.StartResizing(e.Location, mover.CaughtNode);
          }
          else if (e.Button == MouseButtons.Right)
          {
            ring.StartRotation(e.Location);
          }
        }
      }

      // Cleared on every press, so the menu can only appear after a right click that is released
      // on an empty place.
      this.ContextMenuStrip = null;
    }

    private void OnMouseUp(object sender, MouseEventArgs e)
    {
      this.ptMouse_Up = e.Location;
      double dist = Auxi_Geometry.Distance(ptMouse_Down, ptMouse_Up);

      if (e.Button == MouseButtons.Left)
      {
        // Colour circles are tested only when no object was released, so a drag ending on a circle
        // does not open the colour dialog.
        if (!mover.Release())
        {
          // Color check:
          for (int i = 0; i < ptSampleColor.Count; i++)
          {
            if (Auxi_Geometry.Distance(ptSampleColor[i], e.Location) <= radiusSmall)
            {
              SelectColor(i);
              this.Invalidate();
              return;
            }
          }
        }
      }
      else if (e.Button == MouseButtons.Right)
      {
        // A right release that caught nothing and moved at most 3 pixels assigns the menu, which
        // makes OnContextMenuChanged show it.
        if (!mover.Release() && dist <= 3)
        {
          this.ContextMenuStrip = this.menuOnEmpty;
        }
      }
    }

    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      // Circles are recomputed only when the ring moved, since other objects do not affect them.
      if (mover.Move(e.Location))
      {
        GraphicalObject go = mover.CaughtSource;
        if (go is Ring_SlidingPartitions)
        {
          UpdateSampleCircles();
        }

        this.Invalidate();
      }
    }

    #endregion   -----------------------------------------------------------
    #region ========  CONTEXT MENU HANDLING  =============================

    // This method performs after Close() MouseUp with right button Click:
    private void OnContextMenuChanged(object sender, EventArgs e)
    {
      // Runs whenever the property changes, including when it is cleared on mouse down; only a
      // non-null menu is shown, at the last release point.
      if (this.ContextMenuStrip != null) ContextMenuStrip.Show(this.PointToScreen(this.ptMouse_Up));
    }

    #endregion   -----------------------------------------------------------
    #region ========  COLOR SELECT  ======================================

    private void SelectColor(int i)
    {
      ColorDialog dlg = new ColorDialog();
      dlg.Color = ring.Colors[i];
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        ring.SetColor(i, dlg.Color);
      }
    }

    #endregion   -----------------------------------------------------------
    #region ========  CONTROLS EVENT HANDLING  ===========================

    /// <summary>
    /// False until OnLoad finishes; ValueChanged_numericSectors does nothing while false.
    /// </summary>
    bool bAfterInit = false;
    /// <summary>
    /// Set only when ring, ccSectors and scAdd were all restored, which makes OnLoad skip
    /// DefaultView.
    /// </summary>
    bool bRestore = false;

    private void ValueChanged_numericSectors(object sender, EventArgs e)
    {
      if (bAfterInit)
      {
        // Transfer color list:
        List<Color> clr = new List<Color>();
        for (int i = 0; i < this.ring.Colors.Count; i++)
          clr.Add(this.ring.Colors[i]);

        // Adjusts the colour list by one entry: a lower count removes the colour at index sectors
        // (6 → 5 removes index 5), and a higher count appends a predefined colour. The ring is
        // then rebuilt with equal values at the same centre and radii, at angle 0, and the kept
        // colours are put back.
        int sectors = Convert.ToInt32(numericUD_Sectors.Value);
        if (sectors < clr.Count)
          clr.RemoveAt(sectors);
        else if (sectors > clr.Count)
          clr.Add(Auxi_Colours.ColorPredefined(sectors));

        double[] values = new double[sectors];
        for (int i = 0; i < values.Length; i++) values[i] = 2;

        this.ring = new Ring_SlidingPartitions(this, this.mover, this.ring.Center, this.ring.OuterRadius,
          this.ring.InnerRadius, 0, values);

        this.ring.SetColors(clr); // Return colors list back

        // The new ring replaces the old object, so the circles and the mover's list must be
        // rebuilt, or the mover would keep handling the old ring.
        this.ConstructSampleCircles(); // Reconstruct sample circles
        this.RenewMover(); // Renew Mover

        this.Invalidate();
      }
    }

    #endregion
    #region ========  CONTEXT MENU HANDLING  ===========================

    private void Click_miFont(object sender, EventArgs e)
    {
      FontDialog dlg = new FontDialog();
      dlg.Font = fntSelected;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        fntSelected = dlg.Font;
        // The new font goes to the commented control and the button; the mover is refilled
        // afterwards.
        ccSectors.Font = fntSelected;
        scAdd.Font = fntSelected;

        RenewMover();
        this.Invalidate();
      }
    }

    #endregion   -----------------------------------------------------------
    #region ========  Communication ======================================

    public Ring_SlidingPartitions Sample
    {
      get { return ring; }
    }

    #endregion   -----------------------------------------------------------
    #region ========  Registry  ==========================================

    private void SaveIntoRegistry()
    {
      // The subkey is the main form's registry path plus this form's name; restore reads the same
      // path.
      string subkey = Form_Main.strRegKey + strAddRegKey;
      RegistryKey regkey = null;
      try
      {
        regkey = Registry.CurrentUser.CreateSubKey(subkey);
        if (regkey != null)
        {
          // Seven strings: version, client width and height, font name, size and style, sector
          // count. RestoreFromRegistry checks this count and the version.
          regkey.SetValue(nameMain, new string[7] {m_version.ToString(),
            this.ClientSize.Width.ToString(), this.ClientSize.Height.ToString(), 
            fntSelected.Name, fntSelected.SizeInPoints.ToString(),
            ((int)fntSelected.Style).ToString(), numericUD_Sectors.Value.ToString()}, 
            RegistryValueKind.MultiString);

          // The ring and both controls store their own values in the same key. Exceptions are
          // swallowed, and the key is closed in finally either way.
          ring.IntoRegistry(regkey, "sample");
          ccSectors.IntoRegistry(regkey, "ccSectors");
          scAdd.IntoRegistry(regkey, "scAdd");
        }
      }
      catch {}
      finally
      {
        if (regkey != null) regkey.Close();
      }
    }

    private void RestoreFromRegistry()
    {
      string subkey = Form_Main.strRegKey + strAddRegKey;
      RegistryKey regkey = null;
      try
      {
        regkey = Registry.CurrentUser.OpenSubKey(subkey);
        if (regkey != null)
        {
          string[] str = (string[])regkey.GetValue(nameMain);
          // Size, font and sector count apply only for a matching version, but the ring and
          // controls are still read below. Setting the numeric value here happens before
          // bAfterInit, so it does not rebuild the ring.
          if (str != null && str.Length == 7 && Convert.ToInt32(str[0]) == m_version)
          {
            this.ClientSize = str.ToSize(1);
            this.fntSelected = str.ToFont(3);
            this.numericUD_Sectors.Value = Convert.ToDecimal(str[6]);
          }

          ring = Ring_SlidingPartitions.FromRegistry(this, mover, regkey, "sample");
          ccSectors = CommentedControlLTP.FromRegistry(this, regkey, "ccSectors", numericUD_Sectors);
          scAdd = SolitaryControl.FromRegistry(regkey, "scAdd", btnAdd);

          // Any of the three missing leaves bRestore false, and DefaultView then replaces all
          // three.
          if (ring != null && ccSectors != null && scAdd != null)
          {
            this.ConstructSampleCircles();
            bRestore = true;
          }
        }
      }
      catch {}
      finally
      {
        if (regkey != null) regkey.Close();
      }
    }

    #endregion
    #region ========  Windows Form Designer generated code  ==============

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: the sector control is limited to 2–15, the Add button closes the dialog
    /// with OK, and the mouse, paint, load, closing and context-menu events are wired to this
    /// form's handlers.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.btnAdd = new System.Windows.Forms.Button();
      this.numericUD_Sectors = new System.Windows.Forms.NumericUpDown();
      this.menuOnEmpty = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.miFont = new System.Windows.Forms.ToolStripMenuItem();
      ((System.ComponentModel.ISupportInitialize)(this.numericUD_Sectors)).BeginInit();
      this.menuOnEmpty.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnAdd
      // 
      this.btnAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnAdd.Location = new System.Drawing.Point(266, 322);
      this.btnAdd.MaximumSize = new System.Drawing.Size(400, 400);
      this.btnAdd.MinimumSize = new System.Drawing.Size(20, 20);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new System.Drawing.Size(100, 28);
      this.btnAdd.TabIndex = 18;
      this.btnAdd.Text = "Add";
      this.btnAdd.UseVisualStyleBackColor = true;
      // 
      // numericUD_Sectors
      // 
      this.numericUD_Sectors.Location = new System.Drawing.Point(162, 136);
      this.numericUD_Sectors.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
      this.numericUD_Sectors.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
      this.numericUD_Sectors.Name = "numericUD_Sectors";
      this.numericUD_Sectors.Size = new System.Drawing.Size(46, 22);
      this.numericUD_Sectors.TabIndex = 17;
      this.numericUD_Sectors.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numericUD_Sectors.Value = new decimal(new int[] { 3, 0, 0, 0 });
      this.numericUD_Sectors.ValueChanged += new System.EventHandler(this.ValueChanged_numericSectors);
      // 
      // menuOnEmpty
      // 
      this.menuOnEmpty.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.miFont });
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
      // Form_Add_Ring
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(455, 397);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.numericUD_Sectors);
      this.DoubleBuffered = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Form_Add_Ring";
      this.ShowIcon = false;
      this.Text = "Add ring";
      this.Load += new System.EventHandler(this.OnLoad);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
      this.ContextMenuStripChanged += new System.EventHandler(this.OnContextMenuChanged);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
      this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
      ((System.ComponentModel.ISupportInitialize)(this.numericUD_Sectors)).EndInit();
      this.menuOnEmpty.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
