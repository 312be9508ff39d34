using System.Collections;
using System.Collections.Generic;

namespace Lib3D
{
    /// <summary>
    /// A node of the scene tree: materials holding its geometry, plus an ordered list of children.
    /// </summary>
    public class SceneNode : IEnumerable<SceneNode>
    {
        private SceneNode _Parent;
        private List<SceneNode> _Children;

        public SceneNode(GraphicsSystem graphicsSystem)
        {
            GraphicsSystem = graphicsSystem;
            Name = "";
            Materials = new List<Material>();
            Materials.Add(new Material(graphicsSystem));
            Bounds = AABBox.CreateEmpty();
            _Children = new List<SceneNode>();
        }

        /// <summary>
        /// Copies the node's materials and a clone of every child, in order.
        /// </summary>
        public SceneNode(SceneNode node)
        {
            GraphicsSystem = node.GraphicsSystem;
            Name = node.Name;
            Materials = node.Materials.ConvertAll(m => new Material(m));
            DrawBounds = node.DrawBounds;
            Bounds = node.Bounds;
            _Children = new List<SceneNode>();

            foreach (SceneNode child in node)
                AddChild(child.Clone());
        }

        public GraphicsSystem GraphicsSystem { get; private set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public List<Material> Materials { get; private set; }
        public bool DrawBounds { get; set; }
        public AABBox Bounds { get; set; }

        /// <summary>
        /// The transform from this node's coordinates to its parent's.
        /// </summary>
        public virtual Matrix Transform
        {
            get { return Matrix.CreateIdentity(); }
        }

        public SceneNode First
        {
            get { return _Children.Count == 0 ? null : _Children[0]; }
        }

        public SceneNode Last
        {
            get { return _Children.Count == 0 ? null : _Children[_Children.Count - 1]; }
        }

        public SceneNode Next
        {
            get { return Sibling(1); }
        }

        public SceneNode Previous
        {
            get { return Sibling(-1); }
        }

        /// <summary>
        /// A copy of the node's own runtime type, made through that type's copy constructor.
        /// </summary>
        public SceneNode Clone()
        {
            return (SceneNode)GetType().GetConstructor(new[] { GetType() }).Invoke(new object[] { this });
        }

        public void AddChild(SceneNode child)
        {
            child.Detach();
            child._Parent = this;
            _Children.Add(child);
        }

        public void ClearChildren()
        {
            foreach (SceneNode child in _Children)
                child._Parent = null;

            _Children.Clear();
        }

        public void Detach()
        {
            if (_Parent != null)
                _Parent._Children.Remove(this);

            _Parent = null;
        }

        /// <summary>
        /// Sets Bounds to the box of this node's geometry and its children's, in its own coordinates.
        /// </summary>
        public void CalcBounds()
        {
            AABBox bounds = AABBox.CreateEmpty();

            foreach (Material material in Materials)
                foreach (Vertex vertex in material.GeometryBuffer.Vertices)
                    bounds += vertex.Position;

            foreach (SceneNode child in _Children)
            {
                child.CalcBounds();
                bounds += child.Transform * child.Bounds;
            }

            Bounds = bounds;
        }

        public IEnumerator<SceneNode> GetEnumerator()
        {
            return _Children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private SceneNode Sibling(int offset)
        {
            if (_Parent == null) return null;

            int index = _Parent._Children.IndexOf(this) + offset;
            return index < 0 || index >= _Parent._Children.Count ? null : _Parent._Children[index];
        }
    }
}
