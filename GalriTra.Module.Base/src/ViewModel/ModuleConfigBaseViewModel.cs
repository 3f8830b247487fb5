/*
 * Provides a base view model for editing a device configuration: the user edits DeviceConfigNew, a
 * JSON round-trip copy of the current DeviceConfig, while live data for the matching serial number
 * flows into CurrentLiveDataModel. Saving runs a chain of checks. Verify then uses ParamList to
 * collect the changed properties into props. SaveConfig sends only those properties over MQTT,
 * reloads the device configuration and refreshes local data. Before each save, DeviceConfigLast
 * keeps a copy of the prior configuration, so RestoreCommand can put it back into the editor.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Util;
using GalriTra.Util.Extension;
using GalriTra.Util.JsonHelper;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalriTra.Resource;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalriTra.Module.Base.ViewModel
{
    public abstract class ModuleConfigBaseViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Copy of DeviceConfig taken just before a save is started; null until the first save,
        /// which keeps RestoreCommand disabled.
        /// </summary>
        private DeviceConfigModel deviceConfigLast;
        /// <summary>
        /// 上一次的配置
        /// </summary>
        public DeviceConfigModel DeviceConfigLast
        {
            get
            {
                return deviceConfigLast;
            }
            set
            {
                SetProperty(ref deviceConfigLast, value);
            }
        }

        /// <summary>
        /// Editable working copy bound to the view; it is compared against DeviceConfig to find
        /// changes.
        /// </summary>
        private DeviceConfigModel deviceConfigNew;
        /// <summary>
        /// 新配置
        /// </summary>
        public DeviceConfigModel DeviceConfigNew
        {
            get
            {
                return deviceConfigNew;
            }

            set
            {
                SetProperty(ref deviceConfigNew, value);
            }
        }
        private bool isError = false;
        public bool IsError
        {
            get { return isError; }
            set { SetProperty(ref isError, value); }
        }
        /// <summary>
        /// 设置默认值
        /// </summary>
        public virtual void SetCongigValue()
        {
            // The JSON round trip builds a separate instance, so edits to DeviceConfigNew do not
            // touch DeviceConfig.
            DeviceConfigNew = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
        }

        /// <summary>
        /// 计量一次值需要传递
        /// </summary>
        private LiveDataModel currentLiveDataModel;
        public LiveDataModel CurrentLiveDataModel
        {
            get { return currentLiveDataModel; }
            set
            {
                SetProperty(ref currentLiveDataModel, value);
            }
        }
        /// <summary>
        /// Names of DeviceConfigModel properties that VerifyIsChanged compares; subclasses fill it,
        /// and an empty list means no change is ever detected.
        /// </summary>
        public List<string> ParamList = new List<string>();
        public override void OnLoad()
        {
            //数据更新
            Subscribe<LiveDataParameter>(UpdateLiveData);
        }

        /// <summary>
        /// Unsubscribes before base cleanup and Dispose, so no live-data callback arrives for a
        /// closed view.
        /// </summary>
        public override void OnClose()
        {
            Unsubscribe<LiveDataParameter>(UpdateLiveData);
            base.OnClose();
            Dispose();
        }




        /// <summary>
        /// 实时数据更新
        /// </summary>      
        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            // Live data is broadcast for all devices, so only updates whose SN matches this view
            // are kept.
            if (SN == liveDataParameter.SN)
            {
                CurrentLiveDataModel = liveDataParameter.LiveData;
            }
        }

        /// <summary>
        /// 检测更改
        /// </summary>
        public virtual bool VerifyIsChanged()
        {
            // Each listed property is compared by its serialized JSON rather than by reference, so
            // equal values in distinct objects count as unchanged, while 20 versus 21 counts as
            // changed.
            bool result = false;

            foreach (var item in this.ParamList)
            {
                PropertyInfo property = this.DeviceConfig.GetType().GetProperty(item);
                // If a listed name has no matching property, the loop stops and returns whatever
                // it found so far.
                if (property.IsNull()) return result;
                object oldValue = property.GetValue(this.DeviceConfig, null);
                object newValue = property.GetValue(this.DeviceConfigNew, null);
                if (JsonConvert.SerializeObject(oldValue) != JsonConvert.SerializeObject(newValue))
                {
                    // The property's JSON description is recorded in props, which later limits
                    // what SaveConfig sends.
                    props.Add(DeviceConfig.GetJsonDescription(item));
                    result = true;
                }
            }

            return result;
        }

     
        /// <summary>
        /// 验证表配置如果为SP35大气压是0，不能保存
        /// </summary>
        public bool VerifyMeterPressSensorAtmosphericPress()
        {
            // Returns false only for a meter-pressure sensor with zero atmospheric pressure; other
            // sensor types pass whatever the pressure.
            if (DeviceConfigNew.PressSensorType == PressureSensorTypeEnum.MeterPressure && DeviceConfigNew.AtmosphericPress == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 基准状态密度验证如果相等提示
        /// </summary>
        public bool VerifyAirDensityIsCorrect()
        {
            // Example: BasePressure edited from 101.325 to 100 while BaseAirDensity stays equal to
            // the saved value gives false; if neither base value changed, density is not checked.
            if (DeviceConfigNew.BasePressure != DeviceConfig.BasePressure||DeviceConfigNew.BaseTemperture != DeviceConfig.BaseTemperture)//气压或者温度修改过water和气体计算，防止误报
            {
                if (DeviceConfigNew.BaseAirDensity == DeviceConfig.BaseAirDensity)
                {
                    return false;
                }
            }
            return true;


        }
        public bool Verify()
        {
            // Saving is refused when there is no config, when the device is offline or
            // cloud-connected, when Isplay is set, or when the config is over time.
            if (DeviceConfig.IsNull() ||
               DeviceInfo.LoginWay == StateEnum.Offline ||
               DeviceInfo.Isplay ||
               DeviceConfig.IsOverTime ||
               DeviceInfo.LoginWay == StateEnum.Cloud)
            {
                return false;
            }
            // props is cleared before VerifyIsChanged refills it, so names from an earlier attempt
            // are not sent again.
            props.Clear();
            return VerifyIsChanged();
        }
        /// <summary>
        /// 保存配置
        /// </summary>
        protected virtual async void Save()
        {
            // Save is async void, so this catch is the only place a SaveConfig failure is handled;
            // it clears the loading flag and warns on the UI thread.
            try
            {
                await SaveConfig();
            }
            catch (Exception)
            {
                IsLoading = false;
                RunOnUIThread(() =>
                {
                    WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
                });
            }
        }
        protected List<string> props = new List<string>();
        /// <summary>
        /// 保存配置
        /// </summary>
        protected virtual async Task SaveConfig()
        {
            IsLoading = true;
            bool result = false;
            // An offline device returns without a message and without reading the config back.
            if (DeviceInfo.State == StateEnum.Offline)
            {
                IsLoading = false;
                return;
            }

            // 保存配置数据
            var jsetting = new JsonSerializerSettings();
            // The resolver is built from props, so the payload is limited to the properties found
            // changed.
            jsetting.ContractResolver =
                     new LimitPropsContractResolver(props, true);
            var data = JObject.Parse(JsonConvert.SerializeObject(DeviceConfigNew, Formatting.None, jsetting));
            // The load step runs only after the change is accepted; the config is read back in
            // either case.
            if (await DeviceMqttDataFactory.ConfigChange(DeviceInfo, data))
            {
                result = true;
                await DeviceMqttDataFactory.ConfigLoad(DeviceInfo,"Load");
            }
          
            //本地数据更新
            DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
            GetConfigData();

            RunOnUIThread(() =>
            {
                if (result)
                {
                    WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully);
                }
                else
                {
                    WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed);
                }
            });
            IsLoading = false;
        }

        //保存
        public virtual ICommand SaveCommand => new GenericCommand()
        {
            CanExecuteCallback = obj =>
            {
                // Each property access creates a new command, and a subclass can block saving
                // through CheckCanExecuteSave.
                return DeviceInfo.IsCanExecute && CheckCanExecuteSave();
            },
            ExecuteCallback = obj =>
            {
                // A zero atmospheric pressure stops the save; a density mismatch below only warns
                // and lets the save continue.
                if (!VerifyMeterPressSensorAtmosphericPress())
                {
                    WinMessageBox.Warnning(Strings.Txt_dlg_AtmosphericPressIsZero);
                    return;
                }
                if (!VerifyAirDensityIsCorrect())
                {
                    RunOnUIThread(() =>
                    {
                        WinMessageBox.Warnning(Strings.Txt_dlg_BaseEnviromentChangeConfim);
                    });
                }

                // Verify runs after the input checks because it clears and rebuilds props, which
                // SaveConfig uses.
                if (!Verify())
                {
                    WinMessageBox.Warnning(Strings.Txt_dlg_NoChange);
                    return;
                }
                // The snapshot is taken only after all checks pass, so a rejected save keeps the
                // earlier restore point.
                DeviceConfigLast = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();
                Save();
            }
        };

        //恢复上一次
        public virtual ICommand RestoreCommand => new GenericCommand()
        {
            CanExecuteCallback = obj =>
            {
                return DeviceInfo.IsCanExecute && !DeviceConfigLast.IsNull();
            },
            ExecuteCallback = obj =>
            {
                // A fresh copy is made, so later edits do not change the stored snapshot.
                DeviceConfigNew = JObject.FromObject(DeviceConfigLast).ToObject<DeviceConfigModel>();
            }
        };

        //刷新配置
        public virtual ICommand BackoutCommand => new GenericCommand()
        {
            CanExecuteCallback = obj =>
            {
                return DeviceInfo.IsCanExecute && !DeviceConfig.IsNull();
            },
            ExecuteCallback = obj =>
            {
                // Discards unsaved edits by copying DeviceConfig into the editor again.
                SetCongigValue();
            }
        };

        public override void AfterGetConfigData()
        {
            // Resets the editor from DeviceConfig whenever fresh configuration data has been
            // fetched.
            SetCongigValue();
        }
    }
}
