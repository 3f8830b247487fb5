using GalriTra.Base.Controls;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// 模块页面ViewModel基类
    /// </summary>
    public class ModuleBaseViewModel : RegionViewModel
    {
        /// <summary>
        /// SN码
        /// </summary>
        private string sn;
        /// <summary>
        /// 设备信息
        /// </summary>
        private DeviceInfoModel deviceInfo;
        /// <summary>
        /// 配置信息
        /// </summary>
        private DeviceConfigModel deviceConfig = new DeviceConfigModel();
        /// <summary>
        /// 是否变更
        /// </summary>
        private bool isChanged = false;
        /// <summary>
        /// 是否加载中
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// 是否有错误
        /// </summary>
        private DependencyObject currentDependencyObject = new DependencyObject();
        /// <summary>
        /// 加载中文字
        /// </summary>
        private string loadString = GalriTra.Resource.Strings.Txt_Loading_Msg;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ModuleBaseViewModel() : base()
        {
            // Device identity is read from the global state before GetConfigData, which needs
            // DeviceInfo to be set.
            SN = GlobalDataParameter.SN;
            DeviceInfo = GlobalDataParameter.DeviceInfo;
            //获取配置信息
            GetConfigData();
        }
        
        /// <summary>
        /// 页面对应ViewModel加载时执行的方法
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
        }


        /// <summary>
        /// 页面对应ViewModel关闭时执行的方法
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
        }


        #region 属性
        /// <summary>
        /// SN码
        /// </summary>
        public string SN
        {
            get { return sn; }
            set { SetProperty<string>(ref sn, value); }
        }

        /// <summary>
        /// 设备信息
        /// </summary>
        public DeviceInfoModel DeviceInfo
        {
            get { return deviceInfo; }
            set { SetProperty(ref deviceInfo, value); }
        }

        /// <summary>
        /// 配置信息
        /// </summary>
        public DeviceConfigModel DeviceConfig
        {
            get { return deviceConfig; }
            set { SetProperty(ref deviceConfig, value); }
        }

        /// <summary>
        /// 是否变更
        /// </summary>
        public bool IsChanged
        {
            get { return isChanged; }
            set { SetProperty(ref isChanged, value); }
        }


        /// <summary>
        /// 是否加载中
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
            // Setting the flag in either direction resets the message to the default text, so any
            // custom text must be assigned after IsLoading.
            set { SetProperty(ref isLoading, value); LoadString = GalriTra.Resource.Strings.Txt_Loading_Msg; }
        }


        /// <summary>
        /// 是否有错误
        /// </summary>
        public DependencyObject CurrentDependencyObject
        {
            get { return currentDependencyObject; }
            set { SetProperty(ref currentDependencyObject, value); }
        }


        /// <summary>
        /// 加载中文字
        /// </summary>
        public string LoadString
        {
            get { return loadString; }
            set { SetProperty(ref loadString, value); }
        }
        #endregion


        /// <summary>
        /// 获取页面需要的配置
        /// </summary>
        public void GetConfigData()
        {
            // The constructor blocks here: task.Result waits until one of the three branches below
            // sets the result, so DeviceConfig is filled before AfterGetConfigData runs. If any
            // step inside the Task.Run throws, the exception is passed to the completion source
            // and task.Result rethrows it.
            TaskCompletionSource<DeviceConfigModel> taskCompletionSource = new TaskCompletionSource<DeviceConfigModel>();
            Task<DeviceConfigModel> task = taskCompletionSource.Task;
            Task.Run(async () =>
            {
              try
              {
                // A stale config is refreshed from the live device only when it is online and not
                // in playback. The refreshed value is written back onto DeviceInfo so the
                // monitoring branch below picks it up.
                if (DeviceInfo.DeviceConfig.IsOverTime && DeviceInfo.State == StateEnum.Online && !DeviceInfo.Isplay)
                {
                    DeviceInfo.DeviceConfig = (await DeviceMqttDataFactory.ReadConfig(DeviceInfo));
                }
                // Playback wins over the cloud and monitoring sources: a record replays the
                // configuration stored with it, even if DataFromCloud is also set.
                if (DeviceInfo.Isplay)
                {
                    //查询播放
                    RecordModel recordItemModel = DataFactory.GetRecordItem(DeviceInfo.PlayRecordID);
                    // The record keeps the configuration as a JSON string. A null or malformed
                    // string throws here, and the exception reaches the constructor.
                    taskCompletionSource.SetResult(JObject.Parse(recordItemModel.DeviceConfig).ToObject<DeviceConfigModel>());
                }
                else if (DeviceInfo.DataFromCloud)
                {
                    //云端
                    taskCompletionSource.SetResult(DeviceInfo.CloudDeviceConfig);
                }
                else
                {
                    //监控
                    DeviceConfigModel DeviceConfig = DeviceInfo.DeviceConfig;
                    // In the conflict state the config's model and name are overwritten with those
                    // of the selected device. This changes the shared DeviceInfo.DeviceConfig
                    // object itself, not a copy.
                    if (DeviceInfo.State == StateEnum.Conflict)
                    {
                        DeviceConfig.DeviceModel = deviceInfo.Model;
                        DeviceConfig.DeviceName = deviceInfo.Name;
                    }
                    taskCompletionSource.SetResult(DeviceConfig);
                }
              }
              catch (Exception ex)
              {
                  taskCompletionSource.TrySetException(ex);
              }
            });
            DeviceConfig = task.Result;
            AfterGetConfigData();
        }


        /// <summary>
        /// 获取配置后执行的方法
        /// </summary>
        public virtual void AfterGetConfigData()
        {

        }


        /// <summary>
        /// 检查当前页面是否满足保存条件
        /// </summary>
        protected virtual bool CheckCanExecuteSave()
        {
            // Saving is allowed only when no TextBox, UCTextBlockAndBox or UCTextBlockAndBoxArray
            // under CurrentDependencyObject shows a validation error. Pages must assign their root
            // element, because the default empty object has no children to check.
            return !CurrentDependencyObject.GetChildIsError(typeof(TextBox)) && !CurrentDependencyObject.GetChildIsError(typeof(UCTextBlockAndBox)) && !CurrentDependencyObject.GetChildIsError(typeof(UCTextBlockAndBoxArray));
        }


    }

}
