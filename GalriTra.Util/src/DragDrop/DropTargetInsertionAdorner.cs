using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalriTra.Util.DragDrop
{
    /// <summary>
    /// A frame in the highlight colour drawn over a drop target that accepts the dragged item.
    /// </summary>
    public class DropTargetInsertionAdorner : Adorner
    {
        public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var pen = new Pen(SystemColors.HighlightBrush, 2);
            var size = AdornedElement.RenderSize;
            drawingContext.DrawRectangle(null, pen, new Rect(1, 1, Math.Max(0, size.Width - 2), Math.Max(0, size.Height - 2)));
        }
    }
}
