using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MoveGraphLibrary
{
    /// <summary>
    /// Supervisor of the movable objects of a form: catches an object by a node of its cover,
    /// hands the mouse's movement to the object and releases it. Index 0 is on top.
    /// </summary>
    public class Mover
    {
        private Form form;
        private List<GraphicalObject> objects = new List<GraphicalObject>();
        private GraphicalObject m_caught;           // Object moved now, null if none
        private GraphicalObject m_wasCaught;        // Object released last
        private int m_node = -1;
        private MouseButtons m_catcher;
        private Point m_ptLast;

        /// <summary>A mover for the objects of a form.</summary>
        public Mover(Form frm)
        {
            form = frm;
        }

        /// <summary>Adds an object at the bottom.</summary>
        public void Add(GraphicalObject go)
        {
            Insert(objects.Count, go);
        }
        /// <summary>Inserts an object at position i (0 is on top).</summary>
        public void Insert(int i, GraphicalObject go)
        {
            go.DefineCover();
            objects.Insert(i, go);
        }
        /// <summary>Removes all objects.</summary>
        public void Clear()
        {
            objects.Clear();
            m_caught = null;
        }
        /// <summary>Number of objects.</summary>
        public int Count
        {
            get { return objects.Count; }
        }
        /// <summary>Object i (0 is on top).</summary>
        public GraphicalObject this[int i]
        {
            get { return objects[i]; }
        }

        /// <summary>
        /// Catches the upper object that has a node at the point. A node with Behaviour.NO lets the point
        /// through to the objects below; Behaviour.Rotation and frame_dummy do so for all but the right button.
        /// </summary>
        public bool Catch(Point pt, MouseButtons catcher)
        {
            m_caught = null;
            foreach (GraphicalObject go in objects) {
                go.DefineCover();           // Covers follow any change made since the last catch
                int i = go.cover.NodeAt(pt);
                if (i < 0) { continue; }
                Behaviour behaviour = go.cover[i].Behaviour;
                if (behaviour == Behaviour.NO || (behaviour != Behaviour.Normal && catcher != MouseButtons.Right)) { continue; }
                m_caught = go;
                m_node = i;
                m_catcher = catcher;
                m_ptLast = pt;
                return true;
            }
            return false;
        }
        /// <summary>The caught object, null if none.</summary>
        public GraphicalObject CaughtSource
        {
            get { return m_caught; }
        }
        /// <summary>Number of the caught node.</summary>
        public int CaughtNode
        {
            get { return m_node; }
        }
        /// <summary>Shape of the caught node.</summary>
        public NodeShape CaughtNodeShape
        {
            get { return m_caught.cover[m_node].Shape; }
        }

        /// <summary>
        /// Hands the mouse's shift to the caught object and renews its cover; true while an object is caught.
        /// A move without shift is not handed on.
        /// With nothing caught, shows the cursor of the node under the mouse.
        /// </summary>
        public bool Move(Point pt)
        {
            if (m_caught == null) {
                Cursor cursor = Cursors.Default;
                foreach (GraphicalObject go in objects) {
                    int i = go.cover.NodeAt(pt);
                    if (i >= 0 && go.cover[i].Behaviour != Behaviour.NO) { cursor = go.cover[i].Cursor; break; }
                }
                form.Cursor = cursor;
                return false;
            }
            int dx = pt.X - m_ptLast.X, dy = pt.Y - m_ptLast.Y;
            if (dx == 0 && dy == 0) {
                return true;                // No shift (as after the object puts the cursor where it is): nothing to hand on
            }
            m_ptLast = pt;
            m_caught.MoveNode(m_node, dx, dy, pt, m_catcher);
            m_caught.DefineCover();
            return true;
        }
        /// <summary>Releases the caught object; true if there was one.</summary>
        public bool Release()
        {
            if (m_caught == null) {
                return false;
            }
            m_wasCaught = m_caught;
            m_caught = null;
            return true;
        }
        /// <summary>The object released last.</summary>
        public GraphicalObject WasCaughtSource
        {
            get { return m_wasCaught; }
        }
    }
}
