/*
 * Runs a device self-test over one row per DeviceSelfTestEnum value and shows a result and error
 * text on each row. TestCommand toggles a run: it clears every row's Result and starts Test on a
 * background task with a fresh CancellationTokenSource. Test walks the rows in order and skips
 * unchecked ones. Most items are answered by one DeviceSelfCheck call, or by a timed dialog for
 * warning rows. Transducer and Hart are judged from the next live-data frame for this SN: a
 * handler is subscribed, Test polls until the handler clears a flag, and the handler writes the
 * result into the second-to-last or last row.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using GalriTra.Base.ViewModel;
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceSelfTestViewModel : ModuleBaseViewModel
    {

        #region 构造函数
        /// <summary>
        /// The rows are built before PathCount is copied from DeviceConfig. PathCount is read only
        /// here, so the transducer check uses this value unless it is changed later through the
        /// binding.
        /// </summary>
        public DeviceSelfTestViewModel()
        {          
            IniTestItems();
            PathCount = DeviceConfig.PathCount;
        }
        #endregion

        #region 生命周期事件

        public override void OnClose()
        {
            base.OnClose();
            // Cancelling makes Test stop at its next row or its next 100 ms poll. A
            // DeviceSelfCheck call that is already awaited still runs to its end.
            CancelTokenSource.Cancel();
        }

        #endregion

        #region Binding属性
        /// <summary>
        /// Each started run replaces this source, so OnClose and the stop branch of TestCommand
        /// cancel only the latest run.
        /// </summary>
        public CancellationTokenSource CancelTokenSource { get; protected set; } = new CancellationTokenSource();

        private ObservableCollection<DeviceSelfTestModel> deviceSelfTestItems = new ObservableCollection<DeviceSelfTestModel>();
        public ObservableCollection<DeviceSelfTestModel> DeviceSelfTestItems
        {
            get { return deviceSelfTestItems; }
            set { deviceSelfTestItems = value; }
        }

        private bool isAllChecked = true;
        public bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                SetProperty(ref isAllChecked, value);
                // The value is pushed to every row even when it did not change, so this one
                // checkbox overrides any per-row choices.
                SetAllIsChecked(value);
            }
        }

        private bool isTesting;
        public bool IsTesting
        {
            get { return isTesting; }
            set { SetProperty(ref isTesting, value); }
        }


        private int pathCount;
        /// <summary>
        /// The attribute validates the bound value as 1 to 8. In the transducer check it is the
        /// number of leading entries taken from each per-path live-data array.
        /// </summary>
        [Range(1, 8, ErrorMessage = "1--8")]
        public int PathCount
        {
            get { return pathCount; }
            set { SetProperty(ref pathCount, value); }
        }

        #endregion

        #region Binding命令

        public ICommand TestCommand
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj =>
                    {
                        // && binds tighter than ||, so this reads as (save allowed, device ready
                        // and at least one row checked) or IsTesting. While a run is active the
                        // command stays enabled so that it can be used to stop the run.
                        return CheckCanExecuteSave() && DeviceInfo.IsCanExecute && DeviceSelfTestItems.Where(i => i.IsChecked).Count() > 0||IsTesting;
                    },
                   ExecuteCallback = obj =>
                   {
                      
               
                       // The branch depends on IsTesting at execute time: true starts a run and
                       // false cancels the current one. Results are cleared to null so that every
                       // row, including unchecked ones, shows as untested.
                       if (IsTesting)
                       {
                           //自检
                           foreach (var item in DeviceSelfTestItems)
                           {
                               item.Result = null;
                           }
                           // A cancelled source stays cancelled, so reusing the old one would end
                           // the new run on its first check.
                           CancelTokenSource= new CancellationTokenSource();
                           // The run is on the thread pool so that device calls and the 100 ms
                           // polling do not block the UI. The token is read from the property
                           // inside the task.
                           Task.Run(async () =>
                           {
                               await Test(CancelTokenSource.Token);

                           });

                       }
                       else
                       {
                           CancelTokenSource.Cancel();
                       }
                   }

               };
            }
        }

        public ICommand Test111Command
        {
            get
            {
                return new GenericCommand
                {
                    CanExecuteCallback = obj =>
                    {
                        return true;
                    },
                    ExecuteCallback = obj =>
                    {
                       
                    }

                };
            }
        }

        #endregion

        #region 自制属性

        private void IniTestItems()
        {
            DeviceSelfTestItems.Clear();
            int index = 1;
            // One row is added per enum value, in the order GetValues returns. Index counts from 1
            // (five values give indexes 1 to 5) and Result null means not yet tested. The
            // live-data handlers rely on this order, because they write to the last two rows.
            Array arr = Enum.GetValues(typeof(DeviceSelfTestEnum));//获取一个枚举类型数组，然后遍历它
            foreach (DeviceSelfTestEnum test in arr)
            {
                DeviceSelfTestModel dv = new DeviceSelfTestModel();
                dv.Index = index;
                dv.TestItem = test;
                dv.Result = null;
                DeviceSelfTestItems.Add(dv);
                index++;
            }      
        }

        private void SetAllIsChecked(bool isChecked)
        {
            foreach (var item in DeviceSelfTestItems)
            {
                item.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// 自检测试
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        private async Task Test(CancellationToken cancellationToken)
        {
            // Rows are run one at a time; each check is awaited before the next row starts.
            foreach (var item in DeviceSelfTestItems)
            {   if (cancellationToken.IsCancellationRequested)
                {
                   
                    // Cancellation is seen here and in the live-data waits, so a device check that is
                    // already running finishes first.
                    IsTesting = false;
                    break;
                }
                // A skipped row keeps the null Result set when the run started.
                if (!item.IsChecked)
                {
                    continue;
                }
                //特殊情况
                if (item.TestItem != DeviceSelfTestEnum.Transducer && item.TestItem != DeviceSelfTestEnum.Hart)
                {
                  
                    // Every item other than Transducer and Hart goes through DeviceSelfCheck. The
                    // reply is used only when the row is not a warning row.
                    ResultParameter resultParameter = await DeviceMqttDataFactory.DeviceSelfCheck(DeviceInfo, item.TestItem);
                    if (item.IsWarning)
                    {
                        RunOnUIThread(() =>
                        {
                          // A warning row takes its Result from the auto-closing dialog's return
                          // value instead of from the device reply. The check is then stopped
                          // using the row's StopFiled.
                          item.Result = WinMessageWithGifBox.AutoCloseInfo(item.Warning, item.WarningGif, item.TimeOut);
                        });
                        DeviceMqttDataFactory.StopDeviceSelfCheck(DeviceInfo, item.StopFiled);
                    }
                    else
                    {
                        // The row is updated from the background task, not through RunOnUIThread.
                        item.Result = resultParameter.ResultBool;
                        item.ErrorReason = resultParameter.Error;
                    }




                }
                else
                {
                    if (item.TestItem == DeviceSelfTestEnum.Transducer)
                    {

                        TestTransducer = true;
                        // The handler is subscribed before the wait loop starts, so any frame that
                        // arrives during the wait is handled.
                        Subscribe<LiveDataParameter>(UpdateLiveDataTestTransducer);
                        // This polls every 100 ms until a matching live-data frame clears
                        // TestTransducer or the run is cancelled. The loop has no timeout, so it
                        // waits as long as no frame for this SN arrives and no stop is requested.
                        while (TestTransducer && !cancellationToken.IsCancellationRequested)
                        {
                            await Task.Delay(TimeSpan.FromMilliseconds(100));
                        }
                    }
                    else if (item.TestItem == DeviceSelfTestEnum.Hart)
                    {
                        TestHart = true;
                        Subscribe<LiveDataParameter>(UpdateLiveDataTestHart);//接收数据函数
                        // This waits the same way for UpdateLiveDataTestHart to clear TestHart. The
                        // handler unsubscribes and clears the flag on the first frame for this SN,
                        // whatever the sources are.
                        while (TestHart && !cancellationToken.IsCancellationRequested)
                        {
                            await Task.Delay(TimeSpan.FromMilliseconds(100));
                        }

                    }

                }
            }
            // This is reached both after the last row and after a cancellation break, so IsTesting
            // ends false either way.
            IsTesting = false;//测试完成 自检停止
        }
        #region 测试点1 Transducer Data
        private bool TestTransducer { get; set; }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="liveDataParameter"></param>
        private void UpdateLiveDataTestTransducer(LiveDataParameter liveDataParameter)
        {
            // Frames from other devices are ignored. Unsubscribing on the first matching frame
            // means that one frame decides the result.
            if (liveDataParameter.SN == SN)
            {
                Unsubscribe<LiveDataParameter>(UpdateLiveDataTestTransducer);
                LiveDataModel liveData = liveDataParameter.LiveData;
                bool result = true;
                string error = "";
                // Each AGC value of the first PathCount paths must lie strictly between 0 and 80.
                // For example, PathCount 2 and AGCDn [10, 85, 0] take [10, 85]; 85 fails and the
                // text gets "AGCDn:" followed by those two values. Failures accumulate, each
                // ending with a space, and an empty text means a pass.
                if (liveData.AGCDn.Take(PathCount).Where(i => i <= 0 || i >= 80).Count() > 0)
                {
                    result = false;
                    error += "AGCDn:" + liveData.AGCDn.Take(PathCount).ToArrayString() + " ";
                }
                if (liveData.AGCUp.Take(PathCount).Where(i => i <= 0 || i >= 80).Count() > 0)
                {
                    result = false;
                    error += "AGCUp:" + liveData.AGCUp.Take(PathCount).ToArrayString() + " ";
                }
                // The SNR and PercentGood checks test the raw values, but the messages list the
                // rounded arrays.
                if (liveData.SNRDn.Take(PathCount).Where(i => i < 50).Count() > 0)
                {
                    result = false;
                    error += "SNRDn:" + liveData.SNRDnRound.Take(PathCount).ToArrayString() + " ";
                }
                if (liveData.SNRUp.Take(PathCount).Where(i => i < 50).Count() > 0)
                {
                    result = false;
                    error += "SNRUp:" + liveData.SNRUpRound.Take(PathCount).ToArrayString() + " ";
                }

                // A path with PercentGood below 70 fails; 70 itself passes.
                if (liveData.PercentGood.Take(PathCount).Where(i => i < 70).Count() > 0)
                {
                    result = false;
                    error += "PercentGood:" + liveData.PercentGoodRound.Take(PathCount).ToArrayString() + " ";
                }
                // The transducer result is written to the second-to-last item, so this relies on
                // Transducer being the second-to-last value of DeviceSelfTestEnum. Reordering
                // the enum would put the result on the wrong row.
                DeviceSelfTestItems[DeviceSelfTestItems.Count() - 2].Result = result;
                DeviceSelfTestItems[DeviceSelfTestItems.Count() - 2].ErrorReason = error;
                TestTransducer = false;//数据更新成功
            }

        }

        #endregion

        #region 测试点18 HartTemp Press 
        private bool TestHart { get; set; }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="liveDataParameter"></param>
        private void UpdateLiveDataTestHart(LiveDataParameter liveDataParameter)
        {

            // As with the transducer, only the first frame for this SN is used, and then the
            // handler unsubscribes.
            if (liveDataParameter.SN == SN)
            {
                Unsubscribe<LiveDataParameter>(UpdateLiveDataTestHart);
                bool result = true;
                string error = "";
                //判断是否是模拟源
                if (!((DeviceConfig.ProcessTempSource == TemperatureSourceEnum.Analog1 || DeviceConfig.ProcessTempSource == TemperatureSourceEnum.Analog2) && (DeviceConfig.PressureSource == PressureSourceEnum.Analog1 || DeviceConfig.PressureSource == PressureSourceEnum.Analog2)))
                {
                    // Both the temperature and the pressure source must be Analog1 or Analog2. For
                    // example, a temperature on Analog1 with a non-analog pressure source fails
                    // and reports both source names.
                    result = false;
                    string tempSource = Strings.GetString(DeviceConfig.ProcessTempSource.GetEnumDescription());
                    string pressureSource = Strings.GetString(DeviceConfig.PressureSource.GetEnumDescription());
                    error = Strings.Txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressSource + ",Temp Source:" + tempSource + ",Press Source:" + pressureSource;
                }
                else
                {
                    // Only the analog-source path reads the values. The non-analog path fails
                    // without reading them.
                    LiveDataModel liveData = liveDataParameter.LiveData;//Hart 数据
                    //判断是否等于默认值
                    if (liveData.Temperature == DeviceConfig.FluidDefTemperature || liveData.Pressure == DeviceConfig.PressureDefault)
                    {
                        // Values are compared for exact equality with the configured defaults, and
                        // either one matching fails the check.
                        result = false;
                        error += Strings.Txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressEqDefauly + "Temperature:" + liveData.Temperature + " Pressure:" + liveData.Pressure;
                    }

                }
                // The HART result is written to the last item, so Hart must remain
                // the last value of DeviceSelfTestEnum.
                DeviceSelfTestItems[DeviceSelfTestItems.Count() - 1].Result = result;
                DeviceSelfTestItems[DeviceSelfTestItems.Count() - 1].ErrorReason = error;
                TestHart = false;//数据更新成功
            }



        }
        #endregion

        #endregion

    }
}
