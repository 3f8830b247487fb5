/*
 * A card model for one cloud-shown device. It holds the serial number, the device info and three
 * trend charts (SOS, Total and Qm), all built on the device's CloudDeviceConfig. OnLoad starts a
 * background loop that asks the cloud for the latest live data, waits a minute, and asks again;
 * each newer sample goes to all three charts on the UI thread. Unload cancels that loop through
 * the shared token source. RemoveDeviceCommand only publishes the serial number and leaves the
 * removal to the subscribers of RemoveDeviceShowParameter.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.NativeAPI;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;


namespace GalriTra.Module.Workbench.CloudShow.ViewModels
{
    /// <summary>
    /// NonShared makes MEF create a new instance for each import or request, so each card gets its
    /// own loop, lastTime and token source.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    public class DeviceShowViewModel : RegionViewModel
    {
        /// <summary>
        /// Used by MEF. SN, DeviceInfo and the charts stay null until they are set, and the polling
        /// loop reads DeviceInfo.CloudDeviceConfig and all three charts.
        /// </summary>
        public DeviceShowViewModel()
        {

        }

        /// <summary>
        /// Builds a ready card in one step. deviceInfo must not be null, because its
        /// CloudDeviceConfig is read for each chart.
        /// </summary>
        public DeviceShowViewModel(string sn, DeviceInfoModel deviceInfo)
        {
            SN = sn;
            DeviceInfo = deviceInfo;

            SoSTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = deviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.SOS,
                ChartType = Chart.Models.ChartsEnum.Trend
            };
            TotalTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = deviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.Total,
                ChartType = Chart.Models.ChartsEnum.Trend
            };

            FlowTrendChart = new Chart.Models.TrendChartViewModel
            {
                DeviceConfig = deviceInfo.CloudDeviceConfig,
                TrendType = Chart.Models.TrendTypeEnum.Qm,
                ChartType = Chart.Models.ChartsEnum.Trend
            };
        }

        public override void OnLoad()
        {
            base.OnLoad();
            this.GetCloudLiveData();
        }

        public override void Unload()
        {
            base.Unload();

            this.cancellationTokenSource.Cancel();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private string sn;
        public string SN
        {
            get
            {
                return sn;
            }
            set
            {
                SetProperty(ref this.sn, value, "SN");
            }
        }

        private DeviceInfoModel deviceInfo;
        public DeviceInfoModel DeviceInfo
        {
            get
            {
                return this.deviceInfo;
            }
            set
            {
                SetProperty(ref this.deviceInfo, value, "DeviceInfo");
            }
        }

        private TrendChartViewModel totalTrendChart;
        public TrendChartViewModel TotalTrendChart
        {
            get
            {
                return this.totalTrendChart;
            }
            set
            {
                SetProperty(ref this.totalTrendChart, value, "TotalTrendChart");
            }
        }

        private TrendChartViewModel soSTrendChart;
        public TrendChartViewModel SoSTrendChart
        {
            get
            {
                return this.soSTrendChart;
            }
            set
            {
                SetProperty(ref this.soSTrendChart, value, "SoSTrendChart");
            }
        }

        private TrendChartViewModel flowTrendChart;

        public TrendChartViewModel FlowTrendChart
        {
            get
            {
                return this.flowTrendChart;
            }
            set
            {
                SetProperty(ref this.flowTrendChart, value, "FlowTrendChart");
            }
        }

        /// <summary>
        /// Starts at DateTime.MinValue, so the first sample always passes the freshness check. It
        /// is not reset on reload, so a restarted loop only forwards samples newer than any already
        /// forwarded.
        /// </summary>
        private DateTime lastTime = new DateTime();

        /// <summary>
        /// The getter builds a new command on each read, and CanExecute always returns true.
        /// </summary>
        public ICommand RemoveDeviceCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj => { return true; },
                    ExecuteCallback = obj =>
                    {
                        // WindowDevicesShow removes the card with this SN, and
                        // WindowAddDeviceViewModel unmarks the device, when each receives this
                        // event.
                        this.Publish(new RemoveDeviceShowParameter { SN = this.SN });
                    }
                };
            }
        }

        /// <summary>
        /// Replaced by each GetCloudLiveData call; Unload cancels whichever source is current.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// A fresh token source is made on each call so a reload can poll again after an earlier
        /// Unload. Each loop keeps its own source, so the Unload before a reload (as when the
        /// window rebuilds its columns) ends the old loop instead of leaving it beside the new one.
        /// </summary>
        public void GetCloudLiveData()
        {
            var tokenSource = cancellationTokenSource = new CancellationTokenSource();

            Task.Factory.StartNew(async () =>
            {
                while (!tokenSource.IsCancellationRequested)
                {

                    try
                    {
                        // PreventSleep(false) is called on every pass, and ResotreSleep only once,
                        // after the loop ends.
                        SystemSleepManagementHelper.PreventSleep(false);

                        // When ResultBool is false the update is skipped, but the one-minute wait
                        // still runs before the next request.
                        ResultParameter result = await DeviceHttpDataFactory.CloudGetDataLastest(DeviceInfo, HTTPDataType.LiveData);

                        if (result.ResultBool)
                        {
                            #region 处理首页数据
                            try
                            {
                                LiveDataModel LiveData = result.ResultObject as LiveDataModel;

                                // The cloud time is shifted by TimeZone, taken as minutes: 02:00
                                // with a TimeZone of 480 becomes 10:00. This shifted value is what
                                // lastTime compares against.
                                LiveData.Time = LiveData.Time.AddMinutes(DeviceInfo.CloudDeviceConfig.TimeZone);

                                // A sample whose time is equal to or older than the last forwarded
                                // one is dropped, so polling an unchanged reading does not pass it
                                // to the charts again.
                                if (LiveData.Time > lastTime)
                                {
                                    lastTime = LiveData.Time;

                                    // The polling runs off the UI thread, so the chart updates are
                                    // marshalled onto it. All three charts receive the same sample
                                    // object.
                                    RunOnUIThread(() =>
                                    {
                                        this.TotalTrendChart.UpdateLiveData(LiveData);
                                        this.SoSTrendChart.UpdateLiveData(LiveData);
                                        this.FlowTrendChart.UpdateLiveData(LiveData);
                                    });
                                }
                            }
                            catch (Exception)
                            {
                                throw;
                            }


                            #endregion
                        }

                        // Cancelling during this wait throws TaskCanceledException, which the
                        // general catch logs. The while test then sees the request and ends the
                        // loop.
                        await Task.Delay(TimeSpan.FromMinutes(1), tokenSource.Token);
                    }
                    catch (AggregateException ex)
                    {
                        // Errors are only logged, and the loop keeps running until it is
                        // cancelled.
                        Logger.Instance.Error("Updata Cloud Data Error" + ex.Message);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.Error("Updata Cloud Data Error" + ex.Message);
                    }

                }

                // Reached once the loop sees cancellation.
                SystemSleepManagementHelper.ResotreSleep();

            }, TaskCreationOptions.LongRunning);
        }
    }
}
