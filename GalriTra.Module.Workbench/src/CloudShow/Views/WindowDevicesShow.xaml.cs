/*
 * A popup window that lays out one device card per cloud-shown device in two columns, LeftGroup
 * and RightGroup. Two events reach it over the Prism event aggregator. AddDeviceShowParameter
 * builds a DeviceShowViewModel with three trend charts and appends a card.
 * RemoveDeviceShowParameter drops the card with that SN and rebuilds both columns. UCDeviceShows
 * keeps the cards in the order they were added, and that order decides each card's column.
 */
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.CloudShow.ViewModels;
using GalriTra.Util.Control;
using CommonServiceLocator;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;


namespace GalriTra.Module.Workbench.CloudShow.Views
{
    /// <summary>
    /// WindowDevicesShow.xaml 的交互逻辑
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowDevicesShow : PopupWindow
    {
        public WindowDevicesShow()
        {
            InitializeComponent();

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.Loaded += (sender, e) =>
            {
                // Subscribing before ViewModel.OnLoad matters, because OnLoad publishes
                // AddDeviceShowParameter for devices already marked. The handlers run on the
                // publishing thread, and WindowAddDeviceViewModel publishes on the UI thread,
                // which the column updates need.
                this.Subscribe<AddDeviceShowParameter>(this.AddDeviceShow);
                this.Subscribe<RemoveDeviceShowParameter>(this.RemoveDeviceShow);

                if (ViewModel != null)
                {
                    ViewModel.OnLoad();
                }
            };

            this.Unloaded += (sender, e) =>
            {
                if (ViewModel != null)
                {
                    ViewModel.Unload();
                }
            };

            this.Closed += (sender,e) =>
            {
                this.Unsubscribe<AddDeviceShowParameter>(this.AddDeviceShow);
                this.Unsubscribe<RemoveDeviceShowParameter>(this.RemoveDeviceShow);
            };
        }

        private List<UCDeviceShow> UCDeviceShowList = new List<UCDeviceShow>();
        /// <summary>
        /// Holds the cards in the order they were added. ResetDevices places cards from this list,
        /// so it must match what is on screen.
        /// </summary>
        private List<UCDeviceShow> UCDeviceShows = new List<UCDeviceShow>();

        

        /// <summary>
        /// Lazy delays resolving the aggregator until Subscribe, Unsubscribe or Publish first reads
        /// Value.
        /// </summary>
        [Import]
        protected Lazy<IEventAggregator> EventAggregator { get; set; }


        [Import]
        public WindowAddDeviceViewModel ViewModel
        {
            get { return this.DataContext as WindowAddDeviceViewModel; }
            set { this.DataContext = value; }
        }

        public void Subscribe<T>(Action<T> action, ThreadOption threadOption = ThreadOption.PublisherThread)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Subscribe(action, threadOption);
        }

        public void Unsubscribe<T>(Action<T> action)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Unsubscribe(action);
        }

        public void Publish<T>(T payload)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Publish(payload);
        }

        /// <summary>
        /// This handler does no duplicate check. The add command in WindowAddDeviceViewModel
        /// refuses a marked device whose SN it has already shown.
        /// </summary>
        private void AddDeviceShow(AddDeviceShowParameter addDeviceShowParameter)
        {

            // Each card gets its own model and polling loop. Its properties are set one by one
            // here, instead of through the two-argument constructor.
            var deviceShowViewModel = ServiceLocator.Current.GetInstance<DeviceShowViewModel>();
            deviceShowViewModel.SN = addDeviceShowParameter.SN;
            deviceShowViewModel.DeviceInfo = addDeviceShowParameter.DeviceInfo;

            deviceShowViewModel.SoSTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = addDeviceShowParameter.DeviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.SOS,
                ChartType = Chart.Models.ChartsEnum.Trend
            };
            deviceShowViewModel.TotalTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = addDeviceShowParameter.DeviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.Total,
                ChartType = Chart.Models.ChartsEnum.Trend
            };

            deviceShowViewModel.FlowTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = addDeviceShowParameter.DeviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.Qm,
                ChartType = Chart.Models.ChartsEnum.Trend
            };

            UCDeviceShow ucDeviceShow = new UCDeviceShow();
            ucDeviceShow.ViewModel = deviceShowViewModel;

            this.UCDeviceShows.Add(ucDeviceShow);

            // Count is read after the add, so the 1st, 3rd and 5th cards go left and the 2nd and
            // 4th go right. ResetDevices makes the same split from even and odd indexes.
            if (this.UCDeviceShows.Count % 2 == 1)
            {
                this.LeftGroup.Items.Add(ucDeviceShow);
            }
            else
            {
                this.RightGroup.Items.Add(ucDeviceShow);
            }
        }

        /// <summary>
        /// An SN no shown device has is ignored. IsCloudShow is cleared and the change is passed to
        /// NodeFactory.UpdateDevice. Then both columns are rebuilt so the remaining devices
        /// alternate again.
        /// </summary>
        private void RemoveDeviceShow(RemoveDeviceShowParameter removeDeviceShowParameter)
        {
            UCDeviceShow ucDeviceShow = UCDeviceShows.Where(i => i.ViewModel.SN == removeDeviceShowParameter.SN).FirstOrDefault();
            if (ucDeviceShow == null)
            {
                return;
            }
            DeviceInfoModel deviceInfo = ucDeviceShow.ViewModel.DeviceInfo;
            // The card's own DeviceInfo is the one unmarked and passed to UpdateDevice.
            // WindowAddDeviceViewModel unmarks the tree's devices with this SN in its own handler.
            deviceInfo.IsCloudShow = false;
            this.UCDeviceShows.Remove(ucDeviceShow);

            Base.ViewModel.NodeFactory.UpdateDevice(deviceInfo);

            ResetDevices();
        }

        /// <summary>
        /// Rebuilding from the list, instead of removing one item, keeps the alternation after a
        /// removal: with cards A, B and C, removing A puts B on the left and C on the right.
        /// </summary>
        private void ResetDevices()
        {
            this.LeftGroup.Items.Clear();
            this.RightGroup.Items.Clear();
            for (var index = 0; index < this.UCDeviceShows.Count; index++)
            {
                if (index % 2 == 0)
                {
                    this.LeftGroup.Items.Add(this.UCDeviceShows[index]);
                }
                else
                {
                    this.RightGroup.Items.Add(this.UCDeviceShows[index]);
                }
            }

            // Forces an immediate layout pass so the columns are measured with their new contents.
            DockControl.UpdateLayout();
        }

    }
}
