/*
 * Hosts a docking layout of live-data charts whose arrangement comes from templates chosen in
 * ListBoxTemplate. On a template change, the layout of the previously selected template is saved
 * back to its file before the new template's XML is loaded into DockControl. After every load,
 * each tab item is matched by its header to an entry in ViewModel.ChartItems, which supplies its
 * data context and content. The view model can also push a layout through its DockControlLoad
 * event. Double-clicking a tab control opens a single enlarged copy of its first chart in
 * DockControlLarge.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using GalriTra.BaseModule.Global;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.Views;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using CommonServiceLocator;
using MessageBox = System.Windows.Forms.MessageBox;
using System;
using GalriTra.Util.Extension;
using C1.WPF.Docking;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCLiveData.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(GlobalUIConfig.Workbench_LiveData)]
    public partial class UCLiveData : UserControl
    {
        /// <summary>
        /// Holds the previous and current template names; slot 0 is the template whose layout is
        /// saved on the next selection change.
        /// </summary>
        private string[] TemplatesLast = new string[2];
        public UCLiveData()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                    // The subscription is made after OnLoad returns, so a DockControlLoad raised
                    // inside OnLoad does not reach this control.
                    ViewModel.DockControlLoad += DockControlLoad;
                }

                ListBoxTemplate.SelectedIndex = 0;
            };
            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
                // Saves the current template's layout; without a view model (or a current template)
                // DockControlSave gets null and does nothing.
                DockControlSave(ViewModel?.CurrentDockTemplateItemModel);
            };
        }

        /// <summary>
        /// Filled by MEF import and kept only as the DataContext; the getter returns null whenever
        /// DataContext is not a LiveDataViewModel.
        /// </summary>
        [Import]
        public LiveDataViewModel ViewModel
        {
            get
            {
                return DataContext as LiveDataViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        /// <summary>
        /// 更新DockControl的XML
        /// </summary>
        private void UpdateDockControlXML(XElement root)
        {
            // Strips tab controls saved with DockMode="Hidden"; elements without that attribute
            // are kept.
            root.Descendants("dockTabControl")
                .Where(x =>
                {
                    return !x.Attribute("DockMode").IsNull() ? x.Attribute("DockMode").Value == "Hidden" : false;
                }).Remove();


            // Runs after the first step so groups emptied by it are dropped too; a group holding
            // only empty groups also has no dockTabControl descendants and goes.
            root.Descendants("dockGroup")
                .Where(x => x.Descendants("dockTabControl").Count() == 0).Remove();
        }

        /// <summary>
        /// 更新DockControl内容
        /// </summary>
        private void UpdateDockControlContent()
        {
            // Only top-level items are visited here, and nested groups are walked recursively.
            foreach (var item in DockControl.Items)
            {
                if (item is C1DockGroup)
                {
                    UpdateC1DockGroup((C1DockGroup)item);
                }
                else if (item is C1DockTabControl)
                {
                    UpdateC1DockTabControl((C1DockTabControl)item);
                }
                else if (item is C1DockTabItem)
                {
                    UpdateC1DockTabItem((C1DockTabItem)item);
                }
            }
        }

        private void UpdateC1DockGroup(C1DockGroup c1DockGroup)
        {
            foreach (var item in c1DockGroup.Items)
            {
                if (item is C1DockGroup)
                {
                    UpdateC1DockGroup((C1DockGroup)item);
                }

                if (item is C1DockTabControl)
                {
                    UpdateC1DockTabControl((C1DockTabControl)item);
                }
                else if (item is C1DockTabItem)
                {
                    UpdateC1DockTabItem((C1DockTabItem)item);
                }
            }
        }

        private void UpdateC1DockTabControl(C1DockTabControl c1DockTabControl)
        {
            foreach (var item in c1DockTabControl.Items)
            {
                // Every item in a tab control is cast to C1DockTabItem.
                UpdateC1DockTabItem((C1DockTabItem)item);
            }
            c1DockTabControl.CanUserFloat = false;
        }

        private void UpdateC1DockTabItem(C1DockTabItem c1DockTabItem)
        {
            // Tabs are matched to charts by header text; a header with no matching ChartName
            // leaves the tab unchanged.
            var model = ViewModel.ChartItems.Where(x => x.ChartName == (string)c1DockTabItem.Header).FirstOrDefault();
            if (model.IsNull()) return;
            // Charts of type None bind to the page's own view model, while the others bind to
            // their own chart view model.
            if (model.ChartType == ChartsEnum.None)
            {
                c1DockTabItem.DataContext = ViewModel;
            }
            else
            {
                c1DockTabItem.DataContext = model.ChartViewModel;
            }

            // model.Tag holds a type name, and the service locator resolves an instance of that
            // type as the tab's content.
            var type = System.Type.GetType(model.Tag);
            c1DockTabItem.Content = ServiceLocator.Current.GetInstance(type);
        }

        private void DockControlLoad(XElement xElement)
        {
            DockControl.Load(xElement, true);
            UpdateDockControlContent();
        }

        private void DockControlSave(DockTemplateItemModel dockTemplateItemModel)
        {
            // A null model, as on the first selection when no previous template exists, skips the
            // save.
            if (!dockTemplateItemModel.IsNull())
            {
                var dockControlsettings = DockControl.Save(true);
                UpdateDockControlXML(dockControlsettings.Root);
                dockControlsettings.Root.Save(dockTemplateItemModel.TemplatePath);
            }
        }

        private void C1DockTabControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl c1DockTabControl = sender as C1DockTabControl;
            // Only controls that are direct children of DockControl can be removed this way.
            if (c1DockTabControl.Visibility == Visibility.Hidden)
            {
                DockControl.Items.Remove(c1DockTabControl);
            }
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DockTemplateItemModel model = (sender as ListBox).SelectedItem as DockTemplateItemModel;
            if (model.IsNull() || model.TemplateXElement.IsNull()) return;

            // Shifts the names first; for example, going from template A to B saves A's layout,
            // then loads B.
            TemplatesLast[0] = TemplatesLast[1];
            TemplatesLast[1] = model.Name;
            DockControlSave(ViewModel.TemplateItems.Where(item => item.Name == TemplatesLast[0]).FirstOrDefault());

            // The saved layout is loaded with the same Load call the view model's event uses, and
            // the tab contents are then rebound.
            DockControl.Load(model.TemplateXElement, true);
            UpdateDockControlContent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DockControlSave(ViewModel.CurrentDockTemplateItemModel);
        }

        private void C1DockTabControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Allows only one enlarged view at a time, until DockControlLarge_ItemDockModeChanged
            // closes it.
            if (DockControlLarge.Visibility == Visibility.Visible)
            {
                return;
            }

            C1DockTabControl c1DockTabControl = sender as C1DockTabControl;
            // Only the first tab of the double-clicked control is enlarged.
            C1DockTabItem c1DockTabItem = c1DockTabControl.Items[0] as C1DockTabItem;
            var model = ViewModel.ChartItems.Where(x => x.ChartName == (string)c1DockTabItem.Header).FirstOrDefault();
            if (model.IsNull()) return;

            C1DockTabControl newC1DockTabControl = new C1DockTabControl();
            newC1DockTabControl.CanUserFloat = false;

            C1DockTabItem newC1DockTabItem = new C1DockTabItem();

            // Builds a new content instance rather than moving the existing one, so the docked tab
            // keeps its chart.
            var type = System.Type.GetType(model.Tag);
            newC1DockTabItem.DataContext = model.ChartViewModel;
            newC1DockTabItem.Content = ServiceLocator.Current.GetInstance(type);
            newC1DockTabItem.Header = model.ChartName;

            newC1DockTabControl.Items.Add(newC1DockTabItem);
            DockControlLarge.Items.Add(newC1DockTabControl);
            DockControlLarge.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Any dock mode change in the enlarged panel hides it and discards its tab.
        /// </summary>
        private void DockControlLarge_ItemDockModeChanged(object sender, ItemDockModeChangedEventArgs e)
        {
            DockControlLarge.Visibility = Visibility.Collapsed;
            DockControlLarge.Items.Clear();
        }
    }
}
