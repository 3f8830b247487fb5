using System;
using System.Windows;

namespace GalriTra.Util.DragDrop
{
    /// <summary>
    /// One drag-over or drop on a target: the dragged item and the element it is over, and what
    /// the handler answers.
    /// </summary>
    public class DropInfo
    {
        public DropInfo(object data, UIElement visualTarget)
        {
            Data = data;
            VisualTarget = visualTarget;
        }

        /// <summary>
        /// The item dragged from a DragDrop.IsDragSource list, or null for anything else.
        /// </summary>
        public object Data { get; }

        /// <summary>
        /// The element that DragDrop.IsDropTarget is set on.
        /// </summary>
        public UIElement VisualTarget { get; }

        public DragDropEffects Effects { get; set; } = DragDropEffects.None;

        /// <summary>
        /// Adorner type (one of DropTargetAdorners) shown on VisualTarget while the drop is
        /// accepted; null shows none.
        /// </summary>
        public Type DropTargetAdorner { get; set; }
    }
}
