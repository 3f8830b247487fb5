/*
 * Defines a selection flag for items and a service to select one item, add, remove, clear or
 * select all.
 */
namespace GalriTra.IControl
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
    public interface ISelectionService
    {
        void SelectItem(ISelectable item);
        void AddToSelection(ISelectable item);
        void RemoveFromSelection(ISelectable item);
        void ClearSelection();
        void SelectAll();

    }
}
