namespace GalriTra.Util.DragDrop
{
    /// <summary>
    /// What a drop target (DragDrop.IsDropTarget) asks while something is dragged over it and
    /// when it is dropped.
    /// </summary>
    public interface IDropHandler
    {
        /// <summary>
        /// Sets dropInfo.Effects (None refuses the drop) and the adorner to show on the target.
        /// </summary>
        void OnDragOver(DropInfo dropInfo);

        void OnDrop(DropInfo dropInfo);
    }
}
