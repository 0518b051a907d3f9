using System.Collections;
using System.Collections.Generic;

namespace PeltaVik.ExecutionPlan.UI
{
    /// <summary>
    /// The children of a group shape, in layout order. Adding a shape links it to the group and tells
    /// the group, which then resizes and arranges again. The same shape may stand
    /// more than once, as a padding shape does between several children.
    /// </summary>
    internal class ShapeCollection : IEnumerable
    {
        private readonly List<Shape> shapes = new List<Shape>();
        private GroupShape parent;

        public int Count
        {
            get
            {
                return this.shapes.Count;
            }
        }

        public void Add(Shape shape)
        {
            this.shapes.Add(shape);
            shape.SetParent(this.parent);
            if (null != this.parent)
            {
                this.parent.OnShapeAdded(shape);
            }
        }

        /// <summary>
        /// The first direct child with the given key, or null.
        /// </summary>
        public Shape GetByKey(string key)
        {
            return this.shapes.Find(shape => shape.Key == key);
        }

        public IEnumerator GetEnumerator()
        {
            return this.shapes.GetEnumerator();
        }

        protected internal void SetParent(GroupShape parent)
        {
            this.parent = parent;
            foreach (Shape shape in this.shapes)
            {
                shape.SetParent(parent);
            }
        }
    }
}
