// Stand-in for Microsoft.VisualBasic.PowerPacks (the Visual Basic Power Packs shapes), which no
// package source serves. Only what the designer code uses: a container control that draws its line
// shapes, and the line shape with its two end points.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    /// <summary>A control that draws the shapes it holds, in its parent's colours.</summary>
    public class ShapeContainer : Control
    {
        public ShapeContainer()
        {
            Shapes = new ShapeCollection(this);
        }

        public ShapeCollection Shapes { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes)
                shape.Draw(e.Graphics);
        }
    }

    public class ShapeCollection : List<Shape>
    {
        private readonly ShapeContainer owner;

        internal ShapeCollection(ShapeContainer owner)
        {
            this.owner = owner;
        }

        public new void AddRange(IEnumerable<Shape> shapes)
        {
            foreach (Shape shape in shapes)
            {
                shape.Parent = owner;
                Add(shape);
            }
            owner.Invalidate();
        }
    }

    public abstract class Shape : Component
    {
        protected Shape()
        {
            BorderColor = SystemColors.WindowText;
            BorderWidth = 1;
        }

        public string Name { get; set; }
        public ShapeContainer Parent { get; set; }
        public Color BorderColor { get; set; }
        public int BorderWidth { get; set; }

        internal abstract void Draw(Graphics graphics);
    }

    /// <summary>A straight line from (X1, Y1) to (X2, Y2) in its container's coordinates.</summary>
    public class LineShape : Shape
    {
        public int X1 { get; set; }
        public int Y1 { get; set; }
        public int X2 { get; set; }
        public int Y2 { get; set; }

        internal override void Draw(Graphics graphics)
        {
            using (Pen pen = new Pen(BorderColor, BorderWidth))
                graphics.DrawLine(pen, X1, Y1, X2, Y2);
        }
    }
}
