using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Base of every object that a Mover catches by its cover and moves, resizes or turns by the mouse.
    /// </summary>
    public abstract class GraphicalObject
    {
        private static long idLast = 0;

        private long m_id = ++idLast;       // One number for each object
        private bool m_movable = true;      // False: the left button does not move the object
        /// <summary>The nodes by which the object is caught; defined by DefineCover().</summary>
        protected internal Cover cover;

        /// <summary>Number of the object, different for each object.</summary>
        public long ID
        {
            get { return m_id; }
        }
        /// <summary>Whether the object can be moved by the left button.</summary>
        public bool Movable
        {
            get { return m_movable; }
            set { m_movable = value; }
        }
        /// <summary>Number of nodes in the cover.</summary>
        public int NodesCount
        {
            get { return cover.NodesCount; }
        }
        /// <summary>The object itself, as a Mover's element gives it.</summary>
        public GraphicalObject Source
        {
            get { return this; }
        }
        /// <summary>Draws the nodes of the cover.</summary>
        /// <param name="grfx">The interesting graphics.</param>
        public void DrawCover(Graphics grfx)
        {
            if (cover != null) {
                cover.Draw(grfx);
            }
        }

        /// <summary>Defines the cover: the nodes and their order (the first node that holds a point is caught).</summary>
        public abstract void DefineCover();
        /// <summary>Moves the whole object by dx and dy.</summary>
        public abstract void Move(int dx, int dy);
        /// <summary>Reacts on moving node i by dx and dy, the mouse being at ptM with the catcher button pressed.</summary>
        public abstract bool MoveNode(int i, int dx, int dy, Point ptM, MouseButtons catcher);
    }

    /// <summary>How a node reacts on the mouse.</summary>
    public enum Behaviour { Normal, NO, Rotation, frame_dummy }
    /// <summary>Shape of a node.</summary>
    public enum NodeShape { Circle, Strip, Polygon }
    /// <summary>Which borders of a rectangle resize it.</summary>
    public enum Resizing { Any }
    /// <summary>Direction of drawing or turning.</summary>
    public enum Rotation { Clockwise, CounterClockwise }
    /// <summary>Where the foot of a perpendicular lies on a segment.</summary>
    public enum PointOfSegment { Start, Inside, End }
    /// <summary>The point of a text by which it is placed.</summary>
    public enum TextBasis { middle }
    /// <summary>Method that draws something.</summary>
    public delegate void Delegate_Draw(Graphics grfx);
}
