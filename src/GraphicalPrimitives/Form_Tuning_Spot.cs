using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;
namespace GraphicalPrimitives
{
	public class Form_Tuning_Spot : System.Windows.Forms.Form
	{
		private const string strAddRegKey = "Form_Tuning_Spot";
		private const string nameMain = "Main";
		/// <summary>
		/// Saved settings are restored only when the version stored in the registry is at least
		/// this value, so raising it makes older saved layouts be ignored.
		/// </summary>
		private int m_version = 620;					
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnColor;
		//
		private Point ptMouseInit;							//инициировавший форму
		private Mover mover;
		private Point ptMouse_Down;
		private Point ptMouse_Up;
		/// <summary>
		/// Set on mouse down and read on mouse up, so a radius is chosen only when press and
		/// release happen together on the samples.
		/// </summary>
		private int iPressedCell = -1;							//ячейка нажата,-1=ни одна
		private RectangleAllCellsInView rrSamples;
		private SpotCC m_spot;									//моделируемый спот
		private SolitaryControl scColor;
		private SolitaryControl scOK;
		private Pen penAuxi;
		/// <summary>
		/// Index of the highlighted sample; cell index plus SpotCC.MinRadius gives the radius it
		/// shows.
		/// </summary>
		private int iSelectedCell;								//0 или указана ячейка
		private bool bRestore;									//восстановлено из реестра,true|false
		/// <summary>
		/// penAuxi is created in the constructor, so it is disposed here along with the designer
		/// components.
		/// </summary>
		protected override void Dispose( bool disposing )
			{
			if( disposing && components != null )
				{
				components.Dispose();
				}
			if( disposing)
				{
				penAuxi.Dispose();
				}
			base.Dispose( disposing );
			}
		private void InitializeComponent()
			{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnColor = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(132, 129);
			this.btnOK.MaximumSize = new System.Drawing.Size(200, 200);
			this.btnOK.MinimumSize = new System.Drawing.Size(16, 16);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(100, 28);
			this.btnOK.TabIndex = 9;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnColor
			// 
			this.btnColor.Image = global::GraphicalPrimitives.Properties.Resources.palette_;
			this.btnColor.Location = new System.Drawing.Point(60, 103);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(28, 28);
			this.btnColor.TabIndex = 8;
			this.btnColor.UseVisualStyleBackColor = true;
			this.btnColor.Click += new System.EventHandler(this.Click_btnColor);
			// 
			// Form_Tuning_Spot
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 260);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnColor);
			this.DoubleBuffered = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = Form_Tuning_Spot.strAddRegKey;
			this.ShowIcon = false;
			this.Text = "Tuning spot";
			this.Load += new System.EventHandler(this.OnLoad);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.ResumeLayout(false);
			}

		public Form_Tuning_Spot(Point ptMouseScreen,string title,int rad,Color clr)
			{
			InitializeComponent();
			ptMouseInit = ptMouseScreen;
			this.Text = title;
			// The requested radius is clamped into the SpotCC range; a value below MinRadius
			// becomes MinRadius and one above MaxRadius becomes MaxRadius.
			m_spot = new SpotCC(this,mover,new Point(20,20)
				,Math.Min(Math.Max(SpotCC.MinRadius,rad),SpotCC.MaxRadius),clr);
			this.mover = new Mover(this);
			penAuxi = new Pen( Auxi_Colours.IntermediateClr( 0.3,BackColor,Color.Black));
			// Keeps the highlighted cell in step with the clamped radius.
			iSelectedCell = m_spot.Radius - SpotCC.MinRadius;
			}
		private void OnLoad(object sender, System.EventArgs e)
			{
			RestoreFromRegistry();
			// Layout is computed here only when the registry did not supply all three movable
			// objects, so a partly failed restore still ends with usable objects.
			if( !bRestore)
				{
				Spaces sp = new Spaces(this);
				btnColor.Location = new Point( sp.FormSideSpace
					,Convert.ToInt32(m_spot.Center.Y + m_spot.Radius + 2 * sp.Ver_betweenFrames));
				this.scColor = new SolitaryControl(btnColor);
				//
				int rrSamplesRight = Convert.ToInt32(Math.Max(m_spot.Center.X + m_spot.Radius,btnColor.Right)) 
					+ 2 * sp.Hor_betweenFrames;
				// One cell for each allowed radius, each cell wide enough for the largest spot
				// plus a margin of 8 pixels.
				int cols = SpotCC.MaxRadius-SpotCC.MinRadius + 1;
				int wCell = SpotCC.MaxRadius * 2 + 8;
				// The cells are laid out in two rows, so the width takes half the cells rounded
				// up; with 7 cells the width is 4 cells.
				this.rrSamples = new RectangleAllCellsInView( new Rectangle(rrSamplesRight
					,sp.FormTopSpace,(cols+1)/2 * wCell,wCell * 2 ),cols,wCell,wCell,DrawSamples);
				//2 rows
				int clientWidth = rrSamples.Area.Right + sp.FormSideSpace;
				// OK is centred in the new client width and placed below whichever is lower, the
				// samples or the color button.
				btnOK.Location = new Point( (clientWidth-btnOK.Width)/2
					,Math.Max(rrSamples.RectAround.Bottom,btnColor.Bottom) + 2 * sp.Ver_betweenFrames);
				this.scOK = new SolitaryControl(this.btnOK);
				//
				ClientSize = new Size(clientWidth,btnOK.Bottom + sp.FormBtmSpace);
				}
			//позиционирование
			this.Location = Auxi_Common.FormPosition(this,ptMouseInit,m_spot.Radius);
			//mover
			mover.Add(m_spot);
			// Each Insert at position 0 pushes the earlier ones back, so the final order is scOK,
			// scColor, rrSamples, then the spot.
			mover.Insert(0,this.rrSamples);
			mover.Insert(0,this.scColor);
			mover.Insert(0,this.scOK);
			}
		private void OnFormClosing(object sender,System.Windows.Forms.FormClosingEventArgs e)
			{
			SaveIntoRegistry();
			}
		private void DrawSamples(System.Drawing.Graphics grfx)
			{
			Rectangle area = rrSamples.Area;
			int xLine,yLine,x,y;
			// Lines are drawn after each column and each row, at multiples of the cell size from
			// the area's top-left corner.
			for( x=1; x<=rrSamples.Columns; ++x)
				{
				xLine = area.Left + x * rrSamples.CellWidth;
				grfx.DrawLine(penAuxi,xLine,area.Top,xLine,area.Bottom);
				}
			for( y=1; y<=rrSamples.Rows; ++y)
				{
				yLine = area.Top + y * rrSamples.CellHeight;
				grfx.DrawLine(penAuxi,area.Left,yLine,area.Right,yLine);
				}

			int nCells = SpotCC.MaxRadius-SpotCC.MinRadius + 1;

			ControlPaint.DrawBorder3D(grfx,area,System.Windows.Forms.Border3DStyle.Sunken);
			Rectangle rr;
			for( int iCell = 0; iCell < nCells; ++iCell)
				{
				rr = rrSamples.CellArea(iCell);
				// The selected cell gets a white fill inset by 2 pixels so the grid lines stay
				// visible.
				if( iCell == iSelectedCell)
					{
					//выбранная клетка
					rr.Inflate(-2,-2);
					grfx.FillRectangle(Brushes.White,rr);
					}
				// Each cell shows a black spot of radius iCell + MinRadius at its centre.
				Auxi_Drawing.FillEllipse(grfx,Auxi_Geometry.Middle(rr),iCell + SpotCC.MinRadius,Color.Black);
				}
			}
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
			iPressedCell = -1;
			ptMouse_Down = e.Location;
			// A sample cell is recorded only for the left button and only when the caught node is
			// the last node of rrSamples.
			if( mover.Catch( e.Location, e.Button))
				{
				GraphicalObject go = mover.CaughtSource;
				//определить ячейку образца
				if( go is RectangleAllCellsInView && e.Button == MouseButtons.Left 
					&& mover.CaughtNode == rrSamples.NodesCount-1 )
					{
					int iRow,jCol;
					iPressedCell = rrSamples.CellOrderByPoint(e.Location,out iRow,out jCol);
					}
				}
			}
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
			{
			ptMouse_Up = e.Location;
			// Distance between press and release, used to tell a click from a drag.
			double r = Auxi_Geometry.Distance(ptMouse_Down,ptMouse_Up);
			if( mover.Release())
				{
				GraphicalObject go = mover.WasCaughtSource;
				//образец
				if( go is RectangleAllCellsInView && r <= 3 && e.Button == MouseButtons.Left)
					{
					if( iPressedCell >= 0)
						{
						iSelectedCell = iPressedCell;
						m_spot.Radius = iSelectedCell + SpotCC.MinRadius;
						this.Invalidate();
						}
					}
				}
			}
		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
			{
			if( mover.Move( e.Location))
				{
				this.Invalidate();
				}
			}
		private void OnPaint(object sender,PaintEventArgs e)
			{
			System.Drawing.Graphics grfx = e.Graphics;
			m_spot.Draw(grfx);
			rrSamples.Draw(grfx);
			}
		private void Click_btnColor(object sender, System.EventArgs e)
			{
			ColorDialog colordlg = new ColorDialog();
			colordlg.Color = m_spot.Color;
			if( colordlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
				m_spot.Color = colordlg.Color;
				this.Invalidate();
				}
			colordlg.Dispose();
			}
		//свойства
		public int Radius			{get{return m_spot.Radius;}}
		public Color Color			{get{return m_spot.Color;}}
		//realize
		private void SaveIntoRegistry()
			{
			string keyRegistry = Form_Main.strRegKey + strAddRegKey;
			RegistryKey regKey = null;
			try
				{
				regKey = Registry.CurrentUser.CreateSubKey( keyRegistry);
				if( regKey != null)
					{
					// The main value holds five strings: version, client width, client height,
					// spot centre X and spot centre Y.
					string[] strs =  { m_version.ToString()											//version
										,this.ClientSize.Width.ToString(),this.ClientSize.Height.ToString()
										,this.m_spot.Center.X.ToString(),this.m_spot.Center.Y.ToString()
										};
					// Any failure while writing is swallowed by the empty catch, and the key is
					// still closed in finally.
					regKey.SetValue( nameMain,strs,RegistryValueKind.MultiString);
					//into
					rrSamples.IntoRegistry(regKey,"rrSamples");
					scColor.IntoRegistry(regKey,"scColor");
					scOK.IntoRegistry(regKey,"scOK");
					}
				}
			catch
				{}
			finally
				{
				if( regKey != null)
					{
					regKey.Close();
					}
				}
			}
		private void RestoreFromRegistry()
			{
			string keyRegistry = Form_Main.strRegKey + strAddRegKey;
			RegistryKey regKey = null;
			try
				{
				regKey = Registry.CurrentUser.OpenSubKey( keyRegistry);
				if( regKey != null)
					{
					string[] strs = (string[])regKey.GetValue(nameMain);
					//check valid data
					if( strs != null && strs.Length == 5 && Convert.ToInt32(strs[0]) >= m_version)
						{
						ClientSize = Auxi_Convert.ToSize(strs,1);
						// The spot is shifted by the difference between the saved centre and its
						// current one, converted to whole pixels.
						m_spot.Move( Convert.ToInt32( Convert.ToSingle(strs[3]) - m_spot.Center.X)
							,Convert.ToInt32( Convert.ToSingle(strs[4]) - m_spot.Center.Y));
						//from
						rrSamples = RectangleAllCellsInView.FromRegistry(regKey,"rrSamples",DrawSamples);
						scColor = SolitaryControl.FromRegistry(regKey,"scColor",btnColor);
						scOK = SolitaryControl.FromRegistry(regKey,"scOK",btnOK);
						// bRestore becomes true only when all three objects were read back; client
						// size and spot position are applied even when it stays false.
						if( rrSamples != null && scColor != null && scOK != null)
							{
							bRestore = true;
							}
						}
					}
				}
			catch
				{}
			finally
				{
				if( regKey != null)
					{
					regKey.Close();
					}
				}
			}
		}
	}
