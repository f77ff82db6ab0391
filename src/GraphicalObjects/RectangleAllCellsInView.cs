using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using MoveGraphLibrary;

namespace GraphicalPrimitives
{
    /// <summary>
    /// Class for a specific closed rectangular area and a part of this closed rectangular area, 
    /// which is subdivided into an arbitrary number of equal square cells (rows and columns).
    /// But the closed rectangular area is bigger, all cells are visible in this area.
    /// The size and the location of the closed rectangular area may be changed by dragging associated nodes
    /// in the cover for this rectangle frame.
    /// The size of the cover frame depends on the geometrical size of the closed rectangle.
    /// </summary>
    internal class RectangleAllCellsInView : GraphicalObject
    {
        /// <summary>
        /// Cell widths and heights are never smaller than this.
        /// </summary>
        private static int minCellSize = 16;
        private int m_version = 618;          // 618

        private Cursor cursorArea = Cursors.SizeAll;
        private int radius = 5;                 // Nodes ellipse at/in rectangle
        private int halfstrip = 3;            // Nodes strip at/in rectangle

        /// <summary> Number of minimum cells. </summary>
        private int nCells;                         // Minimum for Rows * Columns
        /// <summary> Width of a single cell in rectangle view. </summary>
        private int cellWidth;                  // Single cell in rectangle view
        /// <summary> Height of a single cell in rectangle view. </summary>
        private int cellHeight;                 // Single cell in rectangle view
        /// <summary> Closed rectangle. </summary>
        private Rectangle rc;
        /// <summary> Number of rows of cells. </summary>
        private int nRows;
        /// <summary> Number of columns of cells. </summary>
        private int nCols;
        /// <summary>
        /// Delegate for drawing something for each cell in Area.
        /// </summary>
        private Delegate_Draw m_draw;         // General (delegate!) way of drawing

        /// <summary>
        /// Initializes a new collection of graphical objects that can all be visible in rectangle view,
        /// with a given number of minimum cells (i.e. rows multiply columns) and each cell with a given 
        /// width and a height.
        /// The size of a single cell should not be too small.
        /// </summary>
        /// <param name="rect">The rectangle view.</param>
        /// <param name="cells">The number of cells.</param>
        /// <param name="singleWidth">The width of a single square cell.</param>
        /// <param name="singleHeight">The height of a single square cell.</param>
        public RectangleAllCellsInView(Rectangle rect, int cells, int singleWidth, int singleHeight)
        {
            // Negative counts are mirrored, and zero becomes 1.
            nCells = System.Math.Max(1, System.Math.Abs(cells));
            // Negative sizes are mirrored, then raised to minCellSize.
            cellWidth = System.Math.Max(System.Math.Abs(singleWidth), minCellSize);
            cellHeight = System.Math.Max(System.Math.Abs(singleHeight), minCellSize);
            // This counts whole cells only. Example: 100x50 with 16-pixel cells gives 6 columns
            // and 3 rows, 18 cells.
            nCols = rect.Width / cellWidth;
            nRows = rect.Height / cellHeight;
            if (nRows * nCols >= nCells) {
                // The given rectangle is kept even if it is larger than the cell grid.
                rc = rect;
            }
            else {
                nRows = 2;
                // Otherwise there are two rows and ceil(nCells/2) columns, and the rectangle is
                // sized to fit them exactly from the same top-left. Example: 7 cells of 16 give
                // 4x2 cells and 64x32 pixels.
                nCols = (nCells + 1) / 2;
                rc = new Rectangle(rect.Left, rect.Top, nCols * cellWidth, nRows * cellHeight);
            }
        }

        /// <summary>
        /// Initializes a new collection of graphical objects that can all be visible in rectangle view,
        /// with a given number of minimum cells and a given size of each of the cells.
        /// </summary>
        /// <param name="rect">The rectangle view.</param>
        /// <param name="cells">The number of cells.</param>
        /// <param name="cellSize">The side of a single square cell.</param>
        public RectangleAllCellsInView(Rectangle rect, int cells, int cellSize)
            : this(rect, cells, cellSize, cellSize)
        { }

        /// <summary>
        /// Initializes a new collection of graphical objects that can all be visible in rectangle view,
        /// with a given number of minimum cells and a given size of each of the cells.
        /// </summary>
        /// <param name="rect">The rectangle view.</param>
        /// <param name="cells">The number of cells.</param>
        /// <param name="singleWidth">The width of a single square cell.</param>
        /// <param name="singleHeight">The height of a single square cell.</param>
        /// <param name="delegate_draw">Delegate method for drawing something for each visible cell.</param>
        public RectangleAllCellsInView(Rectangle rect, int cells, int singleWidth, int singleHeight, Delegate_Draw delegate_draw)
            : this(rect, cells, singleWidth, singleHeight)
        {
             // The delegate is set after the chained constructor has fixed the geometry.
             m_draw = delegate_draw;
        }
        
        /// <summary>
        /// Initializes a new collection of graphical objects that can all be visible in rectangle view,
        /// with a given number of minimum cells and a given size of each of the cells.
        /// </summary>
        /// <param name="rect">The rectangle view.</param>
        /// <param name="cells">The number of cells.</param>
        /// <param name="cellSize">The side of a single square cell.</param>
        /// <param name="delegate_draw">Delegate method for drawing something for each visible cell.</param>
        public RectangleAllCellsInView(Rectangle rect, int cells, int cellSize, Delegate_Draw delegate_draw)
            : this(rect, cells, cellSize, cellSize, delegate_draw)
        { }

        /// <summary>The minimum value of a cell size.</summary>
        public static int MinimumCellSize
        {
            get { return minCellSize; }
        }
        /// <summary>Number of minimum cells.</summary>
        public int MinimumCells 
        {
            get { return nCells; }
        }
        /// <summary>Number of rows of cells.</summary>
        public int Rows 
        {
            get { return nRows; }
        }
        /// <summary>Number of columns of cells.</summary>
        public int Columns 
        {
            get { return nCols; }
        }
        /// <summary>Width of a single cell in rectangle view.</summary>
        public int CellWidth
        {
            get { return cellWidth; }
        }
        /// <summary>Height of a single cell in rectangle view.</summary>
        public int CellHeight
        {
            get { return cellHeight; }
        }
        /// <summary>Closed rectangle.</summary>
        public Rectangle Area 
        {
            get { return rc; }
        }
        /// <summary>Rectangle around the object: the closed rectangle.</summary>
        public Rectangle RectAround
        {
            get { return rc; }
        }
        /// <summary>The rectangle area of a single square cell which is indexable as an entry in a two-dimensional matrix or in a one-dimensional array.</summary>
        /// <param name="iCell">
        /// An integer that may vary in the range {0, 1, ..., (rows*columns - 1)}.
        /// Assume that all cells are indexed in a one-dimensional array, row by row. 
        /// Then the proper array index will be iCell == (row * columns) + column.
        /// </param>
        public Rectangle CellArea(int iCell)
        {
            if (0 <= iCell && iCell < nCells) {
                // Cells fill row by row. Example: with 6 columns, cell 8 is column 2, row 1.
                return new Rectangle(rc.Left + cellWidth * (iCell % nCols), rc.Top + cellHeight * (iCell / nCols), cellWidth, cellHeight);
            }
            // Indices at or beyond nCells get Rectangle.Empty, even when the grid holds more
            // cells.
            return Rectangle.Empty;
        }

        /// <summary>The number of a cell at a point.</summary>
        /// <param name="pt">A point.</param>
        /// <param name="iRow">The number of the associated row in cell matrix, -1 if there is no such cell.</param>
        /// <param name="jCol">The number of the associated column in cell matrix, -1 if there is no such cell.</param>
        public int CellOrderByPoint(Point pt, out int iRow, out int jCol)
        {
            // Only whole cells are hit-tested; the leftover strip at the right and bottom of rc
            // returns -1.
            Rectangle rcView = new Rectangle(rc.Left, rc.Top, nCols * cellWidth, nRows * cellHeight);
            if (rcView.Contains(pt)) {
                jCol = (pt.X - rcView.Left) / cellWidth;
                iRow = (pt.Y - rcView.Top) / cellHeight;
                int cell = -1;
                if (jCol < nCols && iRow < nRows) { cell = iRow * nCols + jCol; }
                // Grid cells past nCells return -1 while iRow and jCol keep their computed values.
                if (0 <= cell && cell < nCells) { return cell; }
                return -1;
            }
            iRow = -1;
            jCol = -1;
            return -1;
        }

        /// <summary>Delegate for drawing something for each visible cell in an area.</summary>
        public Delegate_Draw DrawMethod { set { m_draw = value; } }
        /// <summary>Draws the graphical object for each cell.</summary>
        /// <param name="grfx">A graphics.</param>
        public void Draw(Graphics grfx)
        {
            // Without a delegate nothing is drawn.
            if (m_draw != null) { m_draw(grfx); }
        }

        /// <summary>The cursor while mouse pointer is inside the rectangle.</summary>
        public Cursor AreaCursor
        {
            // The new cursor takes effect at the next DefineCover.
            set { this.cursorArea = value; }
        }

        /// <summary>
        /// Defines the cover as a close frame around the closed rectangle Area.
        /// </summary>
        public override void DefineCover()
        {
            cover = new Cover(rc, Resizing.Any, radius, halfstrip);
            // The last node is the area node and gets the area cursor. MoveNode expects 0-3 to be
            // the corners, 4-7 the sides and 8 the area.
            cover[cover.NodesCount - 1].Cursor = cursorArea;
        }

        /// <summary>
        /// Moves the rectangle area and all cells by the distances cx and cy.
        /// </summary>
        /// <param name="cx">The increment as a distance on the x axis.</param>
        /// <param name="cy">The increment as a distance on the y axis.</param>
        public override void Move(int cx, int cy)
        {
            rc.X += cx;
            rc.Y += cy;
        }

        /// <summary>
        /// Moves the node i in the cover by distances cx and cy, dragged by the mouse curser 
        /// to the position ptM, with mouse button mb pressed (left, middle, right).
        /// The intention is, that before the method ended with success (true returned),
        /// the object should be drawn again in position ptM with current size, form, orientation, ...
        /// </summary>
        /// <param name="i">The interesting node number within the range {0,1, ... , cover.Length-1}.</param>
        /// <param name="cx">The increment as a distance on the x axis.</param>
        /// <param name="cy">The increment as a distance on the y axis.</param>
        /// <param name="ptM">The current mouse position.</param>
        /// <param name="mb">The pressed mouse button.</param>
        public override bool MoveNode(int i, int cx, int cy, Point ptM, MouseButtons mb)
        {
            bool ok = false;
            if (mb == MouseButtons.Left) {
                if (i == 8) {
                    // Node 8 moves the rectangle without resizing.
                    Move(cx, cy);
                }
                else {
                    int width, height, rows, cols;
                    // Each branch checks the prospective size first and applies it only if at
                    // least nCells still fit. Example: 16-pixel cells, nCells 6, 50x40 gives 3x2 =
                    // 6; narrowing to 47 gives 2x2 = 4 and is refused.
                    if (i == 0) {               // Left Top 
                        width = rc.Width - cx;
                        height = rc.Height - cy; 
                        rows = height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            // Top and left moves shift the origin as well as the size, while
                            // bottom and right only change the size.
                            MoveBorder_Top(cy);
                            MoveBorder_Left(cx);
                            ok = true;
                        }
                    }
                    else if (i == 1) {    // Right Top
                        width = rc.Width + cx;
                        height = rc.Height - cy;
                        rows = height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Top(cy);
                            MoveBorder_Right(cx);
                            ok = true;
                        }
                    }
                    else if (i == 2) {    // Right Bottom
                        width = rc.Width + cx;
                        height = rc.Height + cy;
                        rows = height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Right(cx);
                            MoveBorder_Bottom(cy);
                            ok = true;
                        }
                    }
                    else if (i == 3) {    // Left Bottom
                        width = rc.Width - cx;
                        height = rc.Height + cy;
                        rows = height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Bottom(cy);
                            MoveBorder_Left(cx);
                            ok = true;
                        }
                    }
                    else if (i == 4) {    // Left in middle
                        width = rc.Width - cx;
                        rows = rc.Height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Left(cx);
                            ok = true;
                        }
                    }
                    else if (i == 5) {    // Right in middle
                        width = rc.Width + cx;
                        rows = rc.Height / cellHeight; cols = width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Right(cx);
                            ok = true;
                        }
                    }
                    else if (i == 6) {    // Top in middle
                        height = rc.Height - cy;
                        rows = height / cellHeight; cols = rc.Width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Top(cy);
                            ok = true;
                        }
                    }
                    else if (i == 7) {    // Bottom in middle
                        height = rc.Height + cy;
                        rows = height / cellHeight; cols = rc.Width / cellWidth;
                        if (rows * cols >= nCells) {
                            MoveBorder_Bottom(cy);
                            ok = true;
                        }
                    }
                }
            }
            // A refused resize returns false and leaves the rectangle unchanged.
            return ok;
        }

        /// <summary>Moves the top border.</summary>
        /// <param name="cy">The y shift.</param>
        private void MoveBorder_Top(int cy)
        {
            // The top edge moves while the bottom stays fixed, so the height changes by the
            // opposite amount.
            rc.Y += cy;                 // Move top border
            rc.Height -= cy;            // Increase/decrease height
            nCols = rc.Width / cellWidth;
            // Rows and columns are recomputed from the new size after every border move.
            nRows = rc.Height / cellHeight;
        }
        /// <summary>Moves the bottom border.</summary>
        /// <param name="cy">The y shift.</param>
        private void MoveBorder_Bottom(int cy)
        {
            rc.Height += cy;            // Move bottom border
            nCols = rc.Width / cellWidth;
            nRows = rc.Height / cellHeight;
        }
        /// <summary>Moves the left border.</summary>
        /// <param name="cx">The x shift.</param>
        private void MoveBorder_Left(int cx)
        {
            // The left edge moves while the right stays fixed.
            rc.X += cx;                 // Move left border
            rc.Width -= cx;             // Increase/decrease width
            nCols = rc.Width / cellWidth;
            nRows = rc.Height / cellHeight;
        }
        /// <summary>Moves the right border.</summary>
        /// <param name="cx">The x shift.</param>
        private void MoveBorder_Right(int cx)
        {
            rc.Width += cx;             // Move right border
            nCols = rc.Width / cellWidth;
            nRows = rc.Height / cellHeight;
        }

        /// <summary>Writes all main properties into the Windows registry.</summary>
        /// <param name="regkey">Name of the main key.</param>
        /// <param name="name">Name of the value.</param>
        public void IntoRegistry(RegistryKey regkey, string name)
        {
            try {
                // The 8 strings are version, left, top, width, height, nCells, cellWidth and
                // cellHeight.
                regkey.SetValue(name, new string[] { 
                    m_version.ToString(), 
                    rc.Left.ToString(), rc.Top.ToString(), rc.Width.ToString(), rc.Height.ToString(), 
                    nCells.ToString(), cellWidth.ToString(), cellHeight.ToString()
                }, RegistryValueKind.MultiString);
            } catch { }
        }

        /// <summary>Reads all main properties from the Windows registry.</summary>
        /// <param name="regkey">Main key.</param>
        /// <param name="name">Name of the value.</param>
        /// <param name="drawmethod">Delegate for drawing in external defined way.</param>
        public static RectangleAllCellsInView FromRegistry(RegistryKey regkey, string name, Delegate_Draw drawmethod)
        {
            try {
                string[] strs = (string[])regkey.GetValue(name);
                // Exactly 8 strings and version 618 or newer are required.
                if (strs != null && strs.Length == 8 && Convert.ToInt32(strs[0]) >= 618) {
                    // Rebuilding through the constructor re-applies the limits and refits a
                    // rectangle too small for nCells.
                    RectangleAllCellsInView rr = new RectangleAllCellsInView(Auxi_Convert.ToRectangle(strs, 1),
                        Convert.ToInt32(strs[5]), Convert.ToInt32(strs[6]), Convert.ToInt32(strs[7]));   
                    // The drawing delegate is not stored, so the caller must pass it again.
                    if (rr != null) { rr.DrawMethod = drawmethod; }
                    return rr;
                }
                return null;
            } catch {
                // Any malformed entry yields null.
                return null;
            }
        }
    }         
}
