/*
 * Historical-data page: a C1 docking layout whose panes are chart views, plus a list of saved
 * layout templates. Choosing a template first writes the previously chosen template's layout back
 * to its file and then loads the new one. The view model can also push a layout through its
 * DockControlLoad event, and the button or unloading saves the current template. After each load,
 * every tab item's header is matched by ChartName to a ChartItems entry, which supplies its data
 * context and content. Double-clicking a pane copies its chart into a second dock control, which
 * is emptied and hidden again when one of its items changes dock mode.
 */
using C1.WPF.Chart;
using C1.WPF.Docking;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.ViewModels;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using GalriTra.Util.Extension;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace GalriTra.Module.Workbench.Diagnostic.Views
{
    /// <summary>
    /// UCHistoricalData.xaml 的交互逻辑
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("workbench_historicaldata_contract")]
    public partial class UCHistoricalData :UserControl
    {
        public UCHistoricalData()
        {
            InitializeComponent();
            Loaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                    // Lets the view model push a layout XElement into DockControlLoad; this
                    // subscription is added each time Loaded fires.
                    ViewModel.DockControlLoad += DockControlLoad;
                    
                }
                // When the index changes, this raises SelectionChanged, which saves the previous
                // layout and loads the first template.
                ListBoxTemplate.SelectedIndex = 0;
            };
            Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
                // Saves the current template's layout on unload; without a view model DockControlSave
                // gets null and does nothing.
                DockControlSave(ViewModel?.CurrentDockTemplateItemModel);
            };
        }
        /// <summary>
        /// 历史数据视图模型
        /// </summary>
        [Import]
        public HistoricalDataViewModel ViewModel
        {
            get { return this.DataContext as HistoricalDataViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// 将历史数据界面DockControl中每个Dock删除属性为隐藏的Dock和其对应组合的Group和子节点属性模式为隐藏的临时Dock
        /// </summary>
        /// <param name="root"></param>
        private void UpdateDockControlXML(XElement root)
        {
            //将属性模式为 隐藏的Dock删除
            root.Descendants("dockTabControl").Where(x => x.Attribute("DockMode").IsNull() != true && x.Attribute("DockMode").Value == "Hidden").Remove();
            //根据Dock删除组合Group里面为空的Group节点
            root.Descendants("dockGroup").Where(x => x.Descendants("dockTabControl").Count() == 0).Remove();

        }
        /// <summary>
        /// Walks DockControl's top-level items and rebinds every tab item reached through groups
        /// and tab controls; it runs after each Load so the loaded panes get a data context and
        /// content.
        /// </summary>
        private void UpdateDockControlContent()
        {
            foreach (object item in DockControl.Items)
            {
                if (item is C1DockGroup item_C1DockGroup)
                {
                    UpdateC1DockGroup(item_C1DockGroup);
                }
                else if (item is C1DockTabControl item_C1DockTabControl)
                {
                    UpdateC1DockTabControl(item_C1DockTabControl);
                }
                else if (item is C1DockTabItem item_C1DockTabItem)
                {
                    UpdateC1DockTabItem(item_C1DockTabItem);
                }
            }
        }
        /// <summary>
        /// 刷新C1DockGroup里面的数据
        /// </summary>
        /// <param name="c1DockGroup"></param>
        private void UpdateC1DockGroup(C1DockGroup c1DockGroup)
        {
            // Recurses into nested groups, so a layout of any depth is reached.
            foreach (object item in c1DockGroup.Items)
            {
                if (item is C1DockGroup item_C1DockGroup)
                {
                    UpdateC1DockGroup(item_C1DockGroup);
                }
                if (item is C1DockTabControl item_C1DockTabControl)
                {
                    UpdateC1DockTabControl(item_C1DockTabControl);
                }
                else if (item is C1DockTabItem item_C1DockTabItem)
                {
                    UpdateC1DockTabItem(item_C1DockTabItem);
                }
            }
        }
        private void UpdateC1DockTabControl(C1DockTabControl c1DockTabControl)
        {
            // Each item is cast to C1DockTabItem, so any other item type throws
            // InvalidCastException; floating is switched off for every tab control reached.
            foreach (object item in c1DockTabControl.Items)
            {
                UpdateC1DockTabItem((C1DockTabItem)item);
            }
            c1DockTabControl.CanUserFloat = false;
        }

        private void UpdateC1DockTabItem(C1DockTabItem c1DockTabItem)
        {
            // 根据C1DockTabItem里面的Header控件得到集合里面的数据
            DockControlItemModel dockControlItemModel = ViewModel.ChartItems.Where(x => x.ChartName == c1DockTabItem.Header as string).FirstOrDefault();

            // A header with no matching ChartName leaves the tab item exactly as loaded.
            if (dockControlItemModel == null) return;
            // Entries of type None bind to the page view model; every other entry binds to its own
            // chart view model.
            if (dockControlItemModel.ChartType == ChartsEnum.None)
            {
                c1DockTabItem.DataContext = ViewModel;
            }
            else
            {
                c1DockTabItem.DataContext = dockControlItemModel.ChartViewModel;
            }
            // Tag holds a type name resolved with Type.GetType, and the content is the instance
            // the service locator returns for that type, bound to the DataContext set above.
            var t = Type.GetType(dockControlItemModel.Tag);
            c1DockTabItem.Content = ServiceLocator.Current.GetInstance(t);

        }


        /// <summary>
        /// 加载布局
        /// </summary>
        private void DockControlLoad(XElement xElement)
        {
            DockControl.Load(xElement, true);

            // 加载布局之后刷新控件重新加载数据
            UpdateDockControlContent();

        }

        /// <summary>
        /// 保存布局
        /// </summary>
        /// <param name="dockTemplateItemModel">需要保存模块的数据</param>
        private void DockControlSave(DockTemplateItemModel dockTemplateItemModel)
        {
            // A null model, as on the first selection with no previous template, saves nothing.
            if (dockTemplateItemModel.IsNull() == false)
            {
                // 保存布局，默认保存的方式将C1TabControl的Dock模式变成Hidden
                C1DockSettings dockSettings = DockControl.Save(true);
                // Hidden tab controls, and groups left with none, are pruned so they do not return
                // on the next load; the file at TemplatePath is then overwritten.
                UpdateDockControlXML(dockSettings.Root);
                dockSettings.Root.Save(dockTemplateItemModel.TemplatePath);
            }

        }




        /// <summary>
        /// 当控件停靠完成触发事件
        /// 当Hidden模式的时候，将对应的C1DockTabControl从DockControl里面删除
        /// </summary>
        private void C1DockTabControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            C1DockTabControl c1DockTabControlSelf = sender as C1DockTabControl;
            // Only the Hidden state removes the control, and the removal is made from
            // DockControl's direct items.
            if (c1DockTabControlSelf.Visibility == Visibility.Hidden)
            {
                DockControl.Items.Remove(c1DockTabControlSelf);
            }
        }



        /// <summary>
        /// Two-slot selection history: index 0 is the previously chosen template name, index 1 the
        /// current one.
        /// </summary>
        private string[] TemplatesLast = new string[2];
        /// <summary>
        /// 当选择模板改变触发
        /// </summary>
        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            var model = listBox.SelectedItem as DockTemplateItemModel;
            // Entries without a template XElement are ignored and do not shift the history.
            if (model.IsNull() || model.TemplateXElement.IsNull())
            {
                return;
            }
            //缓存当前模板数据
            TemplatesLast[0] = TemplatesLast[1];
            // Example: choosing A and then B leaves {A, B}; on the first choice slot 0 is null, no
            // template name matches it, and nothing is saved.
            TemplatesLast[1] = model.Name;

            // This must come before Load, while DockControl still shows the old layout, so that
            // layout is written to the old template's own path.
            DockControlSave(ViewModel.TemplateItems.Where(item => item.Name == TemplatesLast[0]).FirstOrDefault());

            DockControl.Load(model.TemplateXElement, true);

            // 加载布局之后刷新控件重新加载数据
            UpdateDockControlContent();
        }




        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Writes the current layout to the current template's file on demand.
            DockControlSave(ViewModel.CurrentDockTemplateItemModel);
        }

        private void C1DockTabControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // 如果DockControlLarge显示状态为false
            if (DockControlLarge.Visibility != Visibility.Visible)
            {
                C1DockTabControl cDockTabControl = sender as C1DockTabControl;
                // Only the first tab item of the double-clicked control is enlarged.
                C1DockTabItem c1DockTabItem = cDockTabControl.Items[0] as C1DockTabItem;
                // 根据C1DockTabItem里面的Header控件得到集合里面的数据
                DockControlItemModel dockControlItemModel = ViewModel.ChartItems.Where(x => x.ChartName == c1DockTabItem.Header as string).FirstOrDefault();
                // A header with no chart entry leaves the enlarged view hidden.
                if (dockControlItemModel.IsNull())
                {
                    return;
                }
                // A new tab control and tab item are built rather than moving the original, so the
                // main layout is left as it was; the copy gets the chart view model and a
                // service-locator instance of the Tag type.
                C1DockTabControl c1DockTabControl = new C1DockTabControl();
                c1DockTabControl.CanUserFloat = false;

                C1DockTabItem c1DockTabItemNew = new C1DockTabItem();
                var t = Type.GetType(dockControlItemModel.Tag);
                c1DockTabItemNew.DataContext = dockControlItemModel.ChartViewModel;
                c1DockTabItemNew.Content = ServiceLocator.Current.GetInstance(t);
                c1DockTabItemNew.Header = dockControlItemModel.ChartName;

                c1DockTabControl.Items.Add(c1DockTabItemNew);

                DockControlLarge.Items.Add(c1DockTabControl);

                // 放大
                DockControlLarge.Visibility = Visibility.Visible;

            }
        }

        private void DockControlLarge_ItemDockModeChanged(object sender, C1.WPF.Docking.ItemDockModeChangedEventArgs e)
        {
            // Any dock-mode change in the enlarged control hides and empties it, so the next
            // double-click builds a fresh copy.
            DockControlLarge.Visibility = Visibility.Hidden;
            DockControlLarge.Items.Clear();
        }
    }
}
