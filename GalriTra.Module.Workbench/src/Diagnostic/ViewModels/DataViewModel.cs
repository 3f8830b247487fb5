/*
 * Manages the chart panes of a diagnostic data page and the layout template files behind them.
 * Derived classes fill ChartItems. An entry opens as a new pane in a dock control when it is
 * dropped there or double-clicked. Template files live in TemplatePath, and each new template is a
 * copy of the file named "Template" in TemplateExamplePath. Restoring or saving a template raises
 * DockControlLoad with the template's XElement, so a subscriber can lay out the panes. While the
 * page is loaded, fingerprint messages for this page's SN are passed to every chart view model.
 */
using C1.WPF.Docking;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Module.Workbench.Chart.Views;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.DragDrop;
using GalriTra.Util.Extension;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Linq;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public abstract class DataViewModel : ModuleBaseViewModel, IDropHandler
    {
        #region 属性/事件
        /// <summary>
        /// Derived classes fill this list through AddChartItem and AddTrendItems. Its entries are
        /// the sources for drag and drop and for double-click opening.
        /// </summary>
        private ObservableCollection<DockControlItemModel> chartItems = new ObservableCollection<DockControlItemModel>();

        public ObservableCollection<DockControlItemModel> ChartItems
        {
            get { return chartItems; }
            set { chartItems = value; }
        }

        /// <summary>
        /// GetTemplateItems rebuilds this list from the files in TemplatePath, while
        /// AddTemplateCommand only appends one entry without rescanning the directory.
        /// </summary>
        private ObservableCollection<DockTemplateItemModel> templateItems = new ObservableCollection<DockTemplateItemModel>();

        public ObservableCollection<DockTemplateItemModel> TemplateItems
        {
            get { return templateItems; }
            set { templateItems = value; }
        }

        /// <summary>
        /// TemplatePath is the directory of saved templates, and TemplateExamplePath is the
        /// directory that holds the example file named "Template" that every new template copies.
        /// </summary>
        public abstract string TemplatePath { get; }
        public abstract string TemplateExamplePath { get; }

        /// <summary>
        /// Restore and Save raise this with CurrentDockTemplateItemModel.TemplateXElement, and they
        /// check first that a handler is attached.
        /// </summary>
        public event Action<XElement> DockControlLoad;
        private DockTemplateItemModel currentDockTemplateItemModel;
        private DockControlItemModel currentDockControlItemModel;

        public DockTemplateItemModel CurrentDockTemplateItemModel
        {
            get { return currentDockTemplateItemModel; }
            set
            {
                this.SetProperty(ref currentDockTemplateItemModel, value);
            }
        }
        public DockControlItemModel CurrentDockControlItemModel
        {
            get { return currentDockControlItemModel; }
            set { this.SetProperty(ref currentDockControlItemModel, value); }
        }

        /// <summary>
        /// 添加资料子窗口模板
        /// </summary>
        public ICommand AddTemplateCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // The name entered in the dialog is used both as the list name and as the
                        // file name inside TemplatePath.
                        var win = new WinCreate(Strings.Txt_Function_Diagnostic_LiveData_Profiles_CreateNewProfile, Strings.Txt_Function_Diagnostic_LiveData_Profiles_NameofProfile);
                        if (win.ShowDialog() == true)
                        {
                            string fileName = Path.Combine(TemplatePath, win.ReturnValue);
                            // Names are compared with ==, so the check is exact and
                            // case-sensitive: entering "Engine" twice gives the warning and adds
                            // nothing.
                            if (this.templateItems.Where(item => item.Name == win.ReturnValue).Count() > 0)
                            {
                                WinMessageBox.Warnning(Strings.Txt_dlg_AddFailed, WinMessageBoxButtons.OK);
                            }
                            else
                            {
                                TemplateItems.Add(new DockTemplateItemModel() { Name = win.ReturnValue, TemplatePath = fileName });
                                // The new file is a copy of the example template; if the example
                                // file is missing, nothing is written but the entry stays listed.
                                AddNewDockXElement(fileName);
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 删除资料子窗口模板
        /// </summary>
        public ICommand DeleteTemplateCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // The entry named "Template" is the seeded default, so it cannot be
                        // deleted.
                        return !CurrentDockTemplateItemModel.IsNull() && CurrentDockTemplateItemModel.Name != "Template";
                    },
                    ExecuteCallback = (obj) =>
                    {
                        if (WinMessageBox.Warnning(Strings.Txt_dlg_Delete_warnning, WinMessageBoxButtons.OK) == true)
                        {
                            File.Delete(CurrentDockTemplateItemModel.TemplatePath);
                            // The list is rebuilt from disk, and if the delete left the directory
                            // empty, GetTemplateItems seeds a new "Template" file.
                            GetTemplateItems();
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 恢复资料子窗口模板
        /// </summary>
        public ICommand RestoreTemplateCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return !CurrentDockTemplateItemModel.IsNull();
                    },
                    ExecuteCallback = (obj) =>
                    {
                        if (!DockControlLoad.IsNull())
                        {
                            DockControlLoad(CurrentDockTemplateItemModel.TemplateXElement);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 保存资料子窗口模板
        /// </summary>
        public ICommand SaveTemplateCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return !CurrentDockTemplateItemModel.IsNull();
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // The delete comes first because FileInfo.CopyTo without overwrite throws
                        // when the target exists. Saving therefore resets the file to a fresh copy
                        // of the example before the layout is reloaded.
                        File.Delete(CurrentDockTemplateItemModel.TemplatePath);
                        AddNewDockXElement(CurrentDockTemplateItemModel.TemplatePath);
                        if (!DockControlLoad.IsNull())
                        {
                            DockControlLoad(CurrentDockTemplateItemModel.TemplateXElement);
                        }
                    }
                };
            }
        }

        /// <summary>
        /// 资料子窗口双击打开新资料子窗口
        /// </summary>
        public ICommand MouseDoubleChartCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return !CurrentDockTemplateItemModel.IsNull();
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // The command parameter is expected to be the target C1DockControl, and a
                        // chart entry must be selected before anything opens.
                        if (!obj.IsNull() && !CurrentDockControlItemModel.IsNull())
                        {
                            var c1DockControl = obj as C1DockControl;
                            var itemModel = CurrentDockControlItemModel;
                            OpenChart(c1DockControl, itemModel);
                        }
                    }
                };
            }
        }

        public event MouseButtonEventHandler C1DockTabControlMouseButtonEvent;
        #endregion

        #region 方法
        public DataViewModel()
        {
            // Templates are listed as soon as the part is created, and an empty template directory
            // is seeded at that point.
            GetTemplateItems();
        }

        public override void OnLoad()
        {
            base.OnLoad();
            // Handlers run on the publishing thread; OnClose removes the same subscription.
            this.Subscribe<FingerprintParameter>(UpdateFingerprint, Prism.Events.ThreadOption.PublisherThread);
        }

        public override void OnClose()
        {
            base.OnClose();
            this.Unsubscribe<FingerprintParameter>(UpdateFingerprint);
        }
        private void GetTemplateItems()
        {
            var path = TemplatePath;
            DirectoryInfo d = new DirectoryInfo(path);
            var templateFiles = d.GetFiles();
            // For example, if the directory is empty, the example is copied to
            // TemplatePath\Template and the directory is read again. If the example file is
            // missing, the list ends up empty.
            if (templateFiles.Count() == 0)
            {
                AddNewDockXElement(Path.Combine(path, "Template"));
                templateFiles = d.GetFiles();
            }
            // Clearing before adding keeps the list in step with the directory; each Name is the
            // file name, extension included.
            TemplateItems.Clear();
            foreach (var file in templateFiles)
            {
                TemplateItems.Add(new DockTemplateItemModel() { Name = file.Name, TemplatePath = file.FullName });
            }
        }

        private void AddNewDockXElement(string path)
        {
            // Every template is seeded from this single example file. The copy throws if the
            // target path already exists.
            string exampleFile = Path.Combine(TemplateExamplePath, "Template");
            if (File.Exists(exampleFile))
            {
                var fileInfo = new FileInfo(exampleFile);
                fileInfo.CopyTo(path);
            }
        }

        /// <summary>
        /// Each call adds a new non-floating tab control holding one tab to the dock control. It is
        /// used by both double-click and drop, so opening the same chart twice gives two panes.
        /// </summary>
        private void OpenChart(C1DockControl c1DockControl, DockControlItemModel itemModel)
        {
            var tabControl = new C1DockTabControl();
            tabControl.CanUserFloat = false;
            var tab = new C1DockTabItem();
            // Charts of type None have no view model bound, so the view keeps whatever
            // DataContext it inherits.
            if (itemModel.ChartType != ChartsEnum.None)
            {
                tab.DataContext = itemModel.ChartViewModel;
            }
            // Tag holds the assembly-qualified type name set in AddChartItem, so Type.GetType can
            // resolve the view type, and the view instance is then taken from the service locator.
            var type = Type.GetType(itemModel.Tag);
            tab.Content = ServiceLocator.Current.GetInstance(type);
            tab.Header = itemModel.ChartName;
            tab.Tag = itemModel.Tag;
            tabControl.Items.Add(tab);
            c1DockControl.Items.Add(tabControl);
        }

        /// <summary>
        /// Offers one chart on the page. Its view model, if any, is set up for this device's
        /// configuration and the chart type; the view is built again from Tag whenever a pane
        /// shows it.
        /// </summary>
        protected void AddChartItem(string chartName, string chartDisplayName, ChartsEnum chartType, ChartViewModelBase chartViewModel, Type viewType)
        {
            // A null view model is allowed; such an entry is still listed but gets no
            // configuration and no fingerprint updates.
            if (!chartViewModel.IsNull())
            {
                chartViewModel.DeviceConfig = DeviceConfig;
                chartViewModel.ChartType = chartType;
            }
            // Storing AssemblyQualifiedName rather than the Type keeps the entry to plain data
            // while still letting OpenChart resolve the view from any assembly.
            ChartItems.Add(new DockControlItemModel() { ChartName = chartName, ChartDisplayName = chartDisplayName, ChartType = chartType, ChartViewModel = chartViewModel, Tag = viewType.AssemblyQualifiedName });
        }

        /// <summary>
        /// Offers one trend chart per trend type; the type is set after the configuration, because
        /// the trend builds one series per configured path.
        /// </summary>
        protected void AddTrendItems()
        {
            // For each TrendTypeEnum value X, the entry name is "TrendX", and the display name is
            // the trend chart text, a space, then the localized description of X.
            foreach (TrendTypeEnum trendType in Enum.GetValues(typeof(TrendTypeEnum)))
            {
                var trendChart = new TrendChartViewModel();
                AddChartItem("Trend" + trendType, Strings.Txt_Function_Diagnostic_LiveData_TrendChart + " " + Strings.GetString(trendType.GetEnumDescription()), ChartsEnum.Trend, trendChart, typeof(UCTrendChart));
                trendChart.TrendType = trendType;
            }
        }

        private void C1DockTabControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Passes the tab control's double-click on to whoever subscribed to
            // C1DockTabControlMouseButtonEvent.
            C1DockTabControlMouseButtonEvent(sender, e);
        }

        private void UpdateFingerprint(FingerprintParameter fingerprintParameter)
        {
            // Messages for other devices are ignored.
            if (SN == fingerprintParameter.SN)
            {
                foreach (var dockTabItem in ChartItems)
                {
                    // This applies the same None rule as OpenChart and also skips entries with
                    // no chart view model.
                    if (dockTabItem.ChartType != ChartsEnum.None && !dockTabItem.ChartViewModel.IsNull())
                    {
                        dockTabItem.ChartViewModel.UpdateFingerprint(fingerprintParameter.Fingerprint);
                    }
                }
            }
        }
        #endregion

        public void OnDragOver(DropInfo dropInfo)
        {
            // Any drag with a non-null payload is accepted here; the payload type is only checked
            // when it is dropped.
            if (!dropInfo.IsNull() && !dropInfo.Data.IsNull())
            {
                dropInfo.Effects = DragDropEffects.Move;
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            }
        }

        public void OnDrop(DropInfo dropInfo)
        {
            if (!dropInfo.IsNull() && !dropInfo.Data.IsNull())
            {
                // The drop target is expected to be a Border whose Child is the C1DockControl, and
                // the dragged data a DockControlItemModel taken from ChartItems.
                var c1DockControl = ((dropInfo.VisualTarget as Border).Child as C1DockControl);
                var itemModel = dropInfo.Data as DockControlItemModel;
                OpenChart(c1DockControl, itemModel);
            }
        }
    }
}
