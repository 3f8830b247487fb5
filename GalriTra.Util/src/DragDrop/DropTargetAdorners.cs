using System;

namespace GalriTra.Util.DragDrop
{
    /// <summary>
    /// The adorners a drop handler can ask for in DropInfo.DropTargetAdorner.
    /// </summary>
    public static class DropTargetAdorners
    {
        /// <summary>
        /// Frames the target: the dragged item will be put into it.
        /// </summary>
        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }
}
