// Stand-in for C1.WPF.Docking.ItemDockModeChangedEventArgs (ComponentOne, not served by any registry here).
using System;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Raised by a dock control when the dock mode of one of its tab controls changes.
    /// </summary>
    public class ItemDockModeChangedEventArgs : EventArgs
    {
    }
}
