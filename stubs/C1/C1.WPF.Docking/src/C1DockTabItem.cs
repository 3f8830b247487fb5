// Stand-in for C1.WPF.Docking.C1DockTabItem (ComponentOne, not served by any registry here).
using System.Windows.Controls;

namespace C1.WPF.Docking
{
    /// <summary>
    /// A tab of a dock tab control. Its header's context menu hides the tab control it sits in.
    /// </summary>
    public class C1DockTabItem : TabItem
    {
        public C1DockTabItem()
        {
            var hide = new MenuItem { Header = "Hide" };
            hide.Click += (sender, e) =>
            {
                if (ItemsControl.ItemsControlFromItemContainer(this) is C1DockTabControl tabControl)
                {
                    tabControl.DockMode = DockMode.Hidden;
                }
            };
            ContextMenu = new ContextMenu();
            ContextMenu.Items.Add(hide);
        }
    }
}
