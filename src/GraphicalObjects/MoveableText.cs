/*
 * Keeps a piece of text that can be dragged and turned by mouse on a form, and draws it,
 * optionally over a filled background polygon. Construction measures the text against the parent
 * form, and every change to text, font, angle or location rebuilds the single-node cover that the
 * mouse interaction relies on. Rotation is a fixed sequence: StartRotation records an offset, then
 * MoveNode with the right button applies it, and AngleLabel and Release show and remove a label
 * with the current angle. State can be written to and read from a registry value or a binary
 * stream, with a version number checked on the way back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using MoveGraphLibrary;
using Microsoft.Win32;

namespace GraphicalPrimitives
{
  public class MoveableText : GraphicalObject
  {
    #region       Private data

    /// <summary>
    /// Written first by both IntoRegistry and IntoFile; FromRegistry accepts only this exact value,
    /// while FromFile also accepts 608.
    /// </summary>
    private const int version = 610;
    private Form formParent; // Parent form
    private Point ptMiddle; // Middle point
    private string text; // Text
    private Font font; // Font
    private double angle; // Text angle in clockwize direction 
    private Color color; // Text color
    private bool bBackground; // Show background if True
    private Color clrBack; // Color for background if shown
    private bool bRotatable; // Rotatable if True
    /// <summary>
    /// nW and nH are the text size measured against the parent form, rounded to integers; they are
    /// refreshed whenever text or font changes and feed the cover, frame and background geometry.
    /// </summary>
    private int nW; // Text width
    private int nH; // Text height
    /// <summary>
    /// Difference between the mouse direction and the text angle at the moment rotation starts; it
    /// is set by StartRotation and read by MoveNode.
    /// </summary>
    private double compensation; // Compensation during Rotation
    /// <summary>
    /// Non-null only between AngleLabel(true) and Release; UpdateLabelAngle checks it before
    /// writing.
    /// </summary>
    private Label labelAngle; // Displays angle of rotation during Rotation

    #endregion   -----------------------------------------------------------
    #region       Constructors

    /// <summary>
    /// The angle arrives in degrees and is stored in limited radians. Size is measured before the
    /// font field is assigned, so it uses the argument directly. Rotatable starts true; Movable is
    /// not set here and keeps the base class value.
    /// </summary>
    public MoveableText(Form form, Point ptAnch, string txt, Font fnt, double ang_Deg, Color clr, bool show_background, Color back)
    {
      this.formParent = form;
      this.ptMiddle = ptAnch;
      this.text = CheckedText(txt);
      SizeF size = Auxi_Geometry.MeasureString(form, text, fnt);
      this.nW = Convert.ToInt32(size.Width);
      this.nH = Convert.ToInt32(size.Height);
      this.font = fnt;
      this.angle = Auxi_Common.LimitedRadian(Auxi_Convert.DegreeToRadian(ang_Deg));
      this.color = clr;
      this.bRotatable = true;
      this.bBackground = show_background;
      this.clrBack = back;
    }

    public MoveableText(Form form, Point ptAnch, string txt, Font fnt, double ang_Deg, Color clr)
      : this(form, ptAnch, txt, fnt, ang_Deg, clr, false, SystemColors.Control) { }

    public MoveableText(Form form, Point ptAnch, string txt, Font fnt, double ang_Deg)
      : this(form, ptAnch, txt, fnt, ang_Deg, form.ForeColor) { }

    public MoveableText(Form form, Point ptAnch, string txt, Font fnt, Color clr)
      : this(form, ptAnch, txt, fnt, 0, clr) { }

    public MoveableText(Form form, Point ptAnch, string txt, double ang_Deg, Color clr)
      : this(form, ptAnch, txt, form.Font, ang_Deg, clr) { }

    public MoveableText(Form form, Point ptAnch, string txt, Font fnt)
      : this(form, ptAnch, txt, fnt, 0, form.ForeColor) { }

    public MoveableText(Form form, Point ptAnch, string txt, double ang_Deg)
      : this(form, ptAnch, txt, form.Font, ang_Deg, form.ForeColor) { }

    public MoveableText(Form form, Point ptAnch, string txt, Color clr)
      : this(form, ptAnch, txt, form.Font, 0, clr) { }

    public MoveableText(Form form, Point ptAnch, string txt)
      : this(form, ptAnch, txt, form.Font, 0, form.ForeColor) { }

    #endregion   -----------------------------------------------------------
    #region       Copy

    /// <summary>
    /// Null or empty input gives a visible placeholder, so a text item never measures as empty.
    /// </summary>
    private static string CheckedText(string txt) // If text is empty replace it by "Undefined"
    {
      if (string.IsNullOrEmpty(txt)) return "Undefined";

      return txt;
    }

    /// <summary>
    /// Builds through the full constructor and then copies the four flags, so the copy matches src
    /// in look and behaviour but sits at ptAnch on the given form.
    /// </summary>
    public static MoveableText Copy(Form form, Point ptAnch, MoveableText src)
    {
      MoveableText text = new MoveableText(form, ptAnch, string.Copy(src.Text), src.Font, 
        src.Angle_Degree, src.Color);

      text.ShowBackground = src.ShowBackground;
      text.BackColor = src.BackColor;
      text.Movable = src.Movable;
      text.Rotatable = src.Rotatable;

      return text;
    }

    /// <summary>
    /// Copies appearance only: the text and location stay. Font goes through its property, so the
    /// size is remeasured; the angle is copied raw, and DefineCover at the end refreshes the cover
    /// for the new angle and size.
    /// </summary>
    public void CopyView(MoveableText src)
    {
      this.Font = src.Font;
      this.angle = src.Angle;
      this.color = src.Color;
      this.bBackground = src.ShowBackground;
      this.clrBack = src.BackColor;

      DefineCover();
    }

    /// <summary>
    /// Compares content, location, angle and colours field by field; Movable and Rotatable are left
    /// out of the comparison.
    /// </summary>
    public bool IsEqual(MoveableText textCompare)
    {
      if (this.text == textCompare.Text &&
        this.ptMiddle == textCompare.Location &&
        this.angle == textCompare.Angle &&
        this.color == textCompare.Color &&
        this.font == textCompare.Font &&
        this.bBackground == textCompare.ShowBackground &&
        this.clrBack == textCompare.BackColor)
        return true;

      return false;
    }

    #endregion   -----------------------------------------------------------
    #region       Keeping and Serving Properties of the Class

    // Parent form:
    public Form ParentForm
    {
      get { return formParent; }
      // A null form is ignored, so measuring and label placement always have a form to work with.
      set { if (value != null) formParent = value; }
    }

    // Middle point:
    public Point Location
    {
      get { return ptMiddle; }
      // Moving through this property rebuilds the cover, unlike Move, which only shifts the middle
      // point.
      set { ptMiddle = value; DefineCover(); }
    }

    // Text:
    public string Text
    {
      get { return text; }
      set // Update: text, size
        {
        // Null or empty values are ignored and the previous text stays, whereas the constructor
        // substitutes a placeholder.
        if (!string.IsNullOrEmpty(value))
        {
          text = value;
          SizeF size = Auxi_Geometry.MeasureString(formParent, text, font);
          nW = Convert.ToInt32(size.Width);
          nH = Convert.ToInt32(size.Height);
          DefineCover();
        }
      }
    }

    // Text size
    public SizeF SizeF
    {
      get { return new SizeF(nW, nH); }
    }

    // Text width
    public int Width
    {
      get { return nW; }
    }

    // Text height
    public int Height
    {
      get { return nH; }
    }

    // Font:
    public Font Font
    {
      get { return font; }
      set // Update: font, text size
      {
        font = value;
        SizeF size = Auxi_Geometry.MeasureString(formParent, text, font);
        nW = Convert.ToInt32(size.Width);
        nH = Convert.ToInt32(size.Height);
        DefineCover();
      }
    }

    // Angle:
    public double Angle
    {
      get { return angle; }
      // Stored as given, without limiting, unlike Angle_Degree; MoveNode sets rotation through
      // this setter, so the label follows the mouse.
      set // Update: angle
      {
        angle = value;
        DefineCover();
        UpdateLabelAngle();
      }
    }

    public double Angle_Degree
    {
      get { return Auxi_Convert.RadianToDegree(angle); }
      set
      {
        angle = Auxi_Common.LimitedRadian(Auxi_Convert.DegreeToRadian(value));
        DefineCover();
        UpdateLabelAngle();
      }
    }

    void UpdateLabelAngle()
    {
      if (labelAngle != null)
      {
        // Shows whole degrees after limiting, so the label never shows a fractional value.
        labelAngle.Text = Convert.ToInt32(Auxi_Common.LimitedDegree(this.Angle_Degree)).ToString();
        labelAngle.Update();
      }
    }

    // Text color:
    public Color Color
    {
      get { return color; }
      set { color = value; }
    }

    // Whether the text background shown or not::
    public bool ShowBackground
    {
      get { return bBackground; }
      set { bBackground = value; }
    }

    // Background color::
    public Color BackColor
    {
      get { return clrBack; }
      set { clrBack = value; }
    }

    // Possibility to rotate by mouse:
    public bool Rotatable
    {
      get { return bRotatable; }
      set { bRotatable = value; }
    }

    #endregion   -----------------------------------------------------------
    #region       Service methods

    /// <summary>
    /// This method must be called before rotation.
    /// It calculates one rotational parameter.
    /// Call this method even if you rotate one figure only.
    /// </summary>
    /// <param name="ptMouse">Start mouse location</param>
    public void StartRotation(Point ptMouse)
    {
      // Negating Atan2 turns the screen-down Y axis into an angle that grows as the mouse goes up
      // around the middle point. Example: text at 0.5 rad, mouse directly right of the middle
      // gives beta 0 and compensation −0.5 (limited). Moving the mouse straight up then gives beta
      // π/2 in MoveNode, and the angle becomes π/2 + 0.5, up to a whole turn, so the text keeps
      // its offset from the mouse.
      double beta = -Math.Atan2(ptMouse.Y - this.Location.Y, ptMouse.X - this.Location.X);
      compensation = Auxi_Common.LimitedRadian(beta - this.angle);
    }

    /// <summary>
    /// Shows the angle during rotation.
    /// </summary>
    /// <param name="bShowLabel">True - to show</param>
    public void AngleLabel(bool bShowLabel)
    {
      if (bShowLabel)
      {
        // The label is sized by measuring a sample string in the form's font, plus 10 pixels of
        // width and 4 of height padding.
        SizeF size = Auxi_Geometry.MeasureString(this.formParent, "-289", this.formParent.Font);
        int nW = Convert.ToInt32(size.Width) + 10; 
        int nH = Convert.ToInt32(size.Height) + 4;

        int x, y;
        // Preferable location of the info label:
        if (this.Location.X < this.formParent.ClientSize.Width / 2)
          x = this.Location.X + this.Width / 2 + 6; // The right
        else
          x = this.Location.X - (this.Width / 2 + 6 + nW); // The left

        // Placed vertically on the side of the middle point that is nearer the form centre.
        if (this.Location.Y < this.formParent.ClientSize.Height / 2)
          y = this.Location.Y; // The bottom
        else
          y = this.Location.Y - nH; // The top

        this.labelAngle = Auxi_Common.CreateInfoLabel(
            new Point(x, y), nW, nH, 
            Convert.ToInt32(Auxi_Common.LimitedDegree(this.Angle_Degree)).ToString());
        this.formParent.Controls.Add(this.labelAngle);
        this.labelAngle.BringToFront();
      }
    }

    /// <summary>
    /// Clears InfoLable on release
    /// </summary>
    public void Release()
    {
      if (this.labelAngle != null)
      {
        // Detaches the label from the form's controls so it disappears after the mouse is
        // released; clearing the field stops further angle updates.
        this.formParent.Controls.Remove(labelAngle);
        this.labelAngle = null;
      }
    }

    #endregion   -----------------------------------------------------------
    #region       Calculated properties of the object
    /// <summary>
    /// Corners of text polygon in right-handed screen coordinates
    /// </summary>
    public Point[] Frame
    {
      get
      {
        // The four frame corners are elements 0, 2, 8 and 6 of the returned point array, taken in
        // that order.
        Point[] points = Auxi_Geometry.TextGeometry(nW, nH,
          angle,
          ptMiddle, TextBasis.middle);
        Point[] frm = new Point[4] { points[0], points[2], points[8], points[6] };
        return frm;
      }
    }

    /// <summary>
    /// Minimum rectangle covering the text polygon
    /// </summary>
    public Rectangle RectAround
    {
      get
      {
        Point[] points = Auxi_Geometry.TextGeometry(nW, nH,
          angle,
          ptMiddle, TextBasis.middle);
        return Auxi_Geometry.RectAroundPoints(points);
      }
    }

    #endregion   -----------------------------------------------------------
    #region       Painter

    /// <summary>
    /// The background polygon is filled before the text is drawn, so the text stays on top; both
    /// use the same size, angle and middle point.
    /// </summary>
    public void Draw(Graphics grfx)
    {
      // Draw background:
      if (bBackground)
      {
        Point[] points = Auxi_Geometry.TextCorners(nW, nH,
          angle,
          ptMiddle, TextBasis.middle);
        using (SolidBrush brush = new SolidBrush(clrBack))
          grfx.FillPolygon(brush, points);
      }

      // Draw text:
      Auxi_Drawing.DrawText(grfx, text, font, angle, color, ptMiddle, TextBasis.middle);
    }

    #endregion   -----------------------------------------------------------
    #region       Construction of the Cover

    // Construct the Cover:
    public override void DefineCover()
    {
      // The cover is one node spanning the rotated text corners. When Movable is false, the node
      // gets frame_dummy behaviour and the default cursor instead of the default movable node.
      Point[] corners = Auxi_Geometry.TextCorners(nW, nH,
        angle,
        this.ptMiddle, TextBasis.middle);

      // The whole text plate is just one node (just that node can be moved):
      CoverNode[] node = new CoverNode[1];

      if (this.Movable) // Can be moved by mouse 
        node[0] = new CoverNode(0, corners);
      else
        node[0] = new CoverNode(0, corners, Behaviour.frame_dummy, Cursors.Default);

      cover = new Cover(node);
    }
    #endregion   -----------------------------------------------------------
    #region       Move

    // Move object by mouse by a displacement (dx, dy):
    public override void Move(int dx, int dy)
    {
      // Shifts only the middle point; the cover is not rebuilt here.
      ptMiddle = ptMiddle + new Size(dx, dy);
    }

    // Change object by mouse by a displacement (dx, dy) in a node i:
    public override bool MoveNode(int i, int dx, int dy, Point ptMouse, MouseButtons catcher)
    {
      bool bChanged = false;
      // The left button drags; the right button rotates only when Rotatable, and it needs a
      // StartRotation call beforehand for compensation to hold the right offset. Any other button
      // leaves the object unchanged and returns false.
      if (catcher == MouseButtons.Left) // Move figure
      {
        Move(dx, dy);
        bChanged = true;
      }
      else if (catcher == MouseButtons.Right && this.bRotatable) // Rotate Figure
      {
        double beta = -Math.Atan2(ptMouse.Y - ptMiddle.Y, ptMouse.X - ptMiddle.X);

        this.Angle = beta - compensation;
        bChanged = true;
      }
      return bChanged;
    }

    #endregion   -----------------------------------------------------------
    #region  --- Registration in Registry ---

    public void IntoRegistry(RegistryKey regkey, string name)
    {
      try
      {
        // Nineteen strings in a fixed order: version, X, Y, text, font name, size and style, angle
        // in degrees, four ARGB parts of the text colour, background flag, four ARGB parts of the
        // background colour, Movable and Rotatable. FromRegistry reads them back from the same
        // positions. Any exception is swallowed and nothing is written.
        regkey.SetValue(name, new string[19] {version.ToString(),
          this.ptMiddle.X.ToString(), this.ptMiddle.Y.ToString(),
          this.text,
          this.font.Name, this.font.SizeInPoints.ToString(), ((int)this.font.Style).ToString(),
          this.Angle_Degree.ToString(),
          this.color.A.ToString(), this.color.R.ToString(), this.color.G.ToString(), this.color.B.ToString(),
          this.bBackground.ToString(), 
          this.clrBack.A.ToString(), this.clrBack.R.ToString(), this.clrBack.G.ToString(), this.clrBack.B.ToString(),
          this.Movable.ToString(), this.bRotatable.ToString()
           }, RegistryValueKind.MultiString);
      }
      catch
      { }
    }

    public static MoveableText FromRegistry(Form form, RegistryKey regkey, string name)
    {
      try
      {
        string[] str = (string[])regkey.GetValue(name);
        // Rejects a missing form, a missing value, a wrong element count or another version by
        // returning null; any parse exception also ends in null.
        if (form == null || str == null || str.Length != 19 || Convert.ToInt32(str[0]) != version) return null;

        MoveableText txt = new MoveableText(form, str.ToPoint(1),
          str[3], str.ToFont(4), Convert.ToDouble(str[7]), str.ToColor(8),
          Convert.ToBoolean(str[12]), str.ToColor(13));
        if (txt != null)
        {
          txt.Movable = Convert.ToBoolean(str[17]);
          txt.Rotatable = Convert.ToBoolean(str[18]);
        }
        
        return txt;
      }
      catch
      { return null; }
    }
    #endregion     ---------------------------------------------------------

    #region  --- Registration in File ---

    public void IntoFile(BinaryWriter bw)
    {
      try
      {
        // Stream layout: version, point, text, font, angle in degrees, colour, background flag,
        // background colour, Movable. Rotatable is not written, so FromFile leaves it true.
        bw.Write(version);
        bw.Write_Point(this.ptMiddle);
        bw.Write(this.text);
        bw.Write_Font(this.font);
        bw.Write(this.Angle_Degree);
        bw.Write_Color(this.color);
        bw.Write(this.bBackground);
        bw.Write_Color(this.clrBack);
        bw.Write(this.Movable);
      }
      catch { }
    }

    public static MoveableText FromFile(Form form, BinaryReader br)
    {
      try
      {
        int ver = br.ReadInt32();

        // Versions 608 and 610 are read with the same layout; any other version returns null
        // without reading further.
        if (ver == 608 || ver == version)
        {
          MoveableText txt = new MoveableText(form, br.Read_Point(),
            br.ReadString(), br.Read_Font(), br.ReadDouble(), br.Read_Color(),
            br.ReadBoolean(), br.Read_Color());

          if (txt != null)
          {
            txt.Movable = br.ReadBoolean();
          }

          return txt;
        }
        return null;
      }
      catch { return null; }
    }

    #endregion -----------------------------------------------------------
  }
}
