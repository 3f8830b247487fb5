namespace GalriTra.Base.Model
{
    /// <summary>
    /// An item of the device tree: a device or a group.
    /// </summary>
    public interface ITreeNode
    {
        /// <summary>
        /// The group that holds this item; set when it is added to one.
        /// </summary>
        ITreeGroup Parent { get; set; }
    }
}
