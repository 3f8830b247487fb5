// Stand-in for C1.WPF.Docking.DockMode (ComponentOne, not served by any registry here).
namespace C1.WPF.Docking
{
    /// <summary>
    /// Whether a dock tab control shows in its dock control or is hidden.
    /// </summary>
    public enum DockMode
    {
        Docked,
        Hidden,
    }
}
