using System.Collections.ObjectModel;

namespace GalriTra.Base.Model
{
    /// <summary>
    /// A group of the device tree.
    /// </summary>
    public interface ITreeGroup : ITreeNode
    {
        /// <summary>
        /// The group's key in the database.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// The groups among the children.
        /// </summary>
        ObservableCollection<ITreeGroup> Groups { get; }

        /// <summary>
        /// All children, groups and devices.
        /// </summary>
        ObservableCollection<ITreeNode> Nodes { get; }

        /// <summary>
        /// Adds a child and makes this group its parent.
        /// </summary>
        void AddNode(ITreeNode treeNode);

        void RemoveNode(ITreeNode treeNode);
    }
}
