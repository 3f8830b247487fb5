// Stand-in for C1.WPF.Docking.C1DockControl (ComponentOne, not served by any registry here).
using System;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;

namespace C1.WPF.Docking
{
    /// <summary>
    /// Holds dock groups and dock tab controls side by side in equal parts. Its layout is saved to
    /// and loaded from XML: a "dockControl" root holding "dockGroup" (Orientation), "dockTabControl"
    /// (DockMode, CanUserFloat) and "dockTabItem" (Header, Tag) elements in the items' order.
    /// </summary>
    public class C1DockControl : ItemsControl
    {
        public C1DockControl()
        {
            ItemsPanel = C1DockGroup.CreatePanel(Orientation.Horizontal);
        }

        /// <summary>
        /// Raised when a tab control in this dock control is hidden or shown again.
        /// </summary>
        public event EventHandler<ItemDockModeChangedEventArgs> ItemDockModeChanged;

        /// <summary>
        /// Builds the items of a saved layout, replacing the present ones when clear is set. Tab items
        /// get their header and tag back; their content is left to the caller.
        /// </summary>
        public void Load(XElement settings, bool clear)
        {
            if (clear)
            {
                Items.Clear();
            }
            foreach (var element in settings.Elements())
            {
                object item = CreateItem(element);
                if (item != null)
                {
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Writes the layout of the items; hidden tab controls are written (DockMode="Hidden") only
        /// when saveHidden is set.
        /// </summary>
        public C1DockSettings Save(bool saveHidden)
        {
            return new C1DockSettings(new XElement("dockControl", Items.Cast<object>().Select(item => SaveItem(item, saveHidden))));
        }

        internal void OnItemDockModeChanged()
        {
            ItemDockModeChanged?.Invoke(this, new ItemDockModeChangedEventArgs());
        }

        private static object CreateItem(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "dockGroup":
                    var group = new C1DockGroup();
                    if (Enum.TryParse((string)element.Attribute("Orientation"), out Orientation orientation))
                    {
                        group.Orientation = orientation;
                    }
                    AddItems(group, element);
                    return group;
                case "dockTabControl":
                    var tabControl = new C1DockTabControl();
                    tabControl.CanUserFloat = (bool?)element.Attribute("CanUserFloat") ?? true;
                    AddItems(tabControl, element);
                    if (Enum.TryParse((string)element.Attribute("DockMode"), out DockMode dockMode))
                    {
                        tabControl.DockMode = dockMode;
                    }
                    return tabControl;
                case "dockTabItem":
                    return new C1DockTabItem { Header = (string)element.Attribute("Header"), Tag = (string)element.Attribute("Tag") };
                default:
                    return null;
            }
        }

        private static void AddItems(ItemsControl parent, XElement element)
        {
            foreach (var child in element.Elements())
            {
                object item = CreateItem(child);
                if (item != null)
                {
                    parent.Items.Add(item);
                }
            }
        }

        private static XElement SaveItem(object item, bool saveHidden)
        {
            switch (item)
            {
                case C1DockGroup group:
                    return new XElement("dockGroup", new XAttribute("Orientation", group.Orientation),
                        group.Items.Cast<object>().Select(child => SaveItem(child, saveHidden)));
                case C1DockTabControl tabControl:
                    if (tabControl.DockMode == DockMode.Hidden && !saveHidden) return null;
                    return new XElement("dockTabControl", new XAttribute("DockMode", tabControl.DockMode), new XAttribute("CanUserFloat", tabControl.CanUserFloat),
                        tabControl.Items.Cast<object>().Select(child => SaveItem(child, saveHidden)));
                case C1DockTabItem tabItem:
                    return new XElement("dockTabItem", new XAttribute("Header", tabItem.Header?.ToString() ?? ""),
                        tabItem.Tag == null ? null : new XAttribute("Tag", tabItem.Tag));
                default:
                    return null;
            }
        }
    }
}
