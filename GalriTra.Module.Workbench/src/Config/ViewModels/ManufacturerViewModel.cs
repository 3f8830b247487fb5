/*
 * Lets a meter's configuration be viewed, edited, imported, exported and written back to the
 * device, and drives cloud account set-up for it. DeviceConfig holds the config as last read from
 * the device and DeviceConfigNew holds an editable copy, made by SetCongigValue or replaced by an
 * import. VerifyIsChanged compares the two property by property through VerifyString and fills the
 * shared props list with what differs. SaveConfig then uses props to check value ranges, set the
 * device clock, serialize only the listed fields, send them through DeviceMqttDataFactory and read
 * the config back. The cloud commands fetch credentials through DeviceHttpDataFactory, fill the
 * cloud fields of DeviceConfigNew, set props by hand and call Save.
 */
using GalriTra.Base.Windows;
using GalriTra.Resource;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalriTra.Module.DAL.PublicParameter;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    /// <summary>
    /// With the MEF NonShared policy each import gets its own instance, so props and both config
    /// objects belong to one view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ManufacturerViewModel : ModuleConfigBaseViewModel
    {
        /// <summary>
        /// Names of DeviceConfigModel properties that VerifyString compares by reflection. A name
        /// with no matching property is skipped, so a wrong entry is ignored rather than failing.
        /// Three names here also appear in CustomList, so those properties are compared twice in
        /// one VerifyIsChanged pass.
        /// </summary>
        public List<string> GlobalDAQList = new List<string> { "FireTime" , "ExternalTrigger", "PathCount", "FrequencyMode"
            , "EnableFirmwareUpgrade", "ParaLockDis", "McuEvcEnable"};
        /// <summary>
        /// Property names compared by VerifyString. The four lists are only split for reading:
        /// VerifyIsChanged walks each of them in turn the same way.
        /// </summary>
        public List<string> PathDAQList = new List<string> { "Pulsewidth", "Npulses", "Samplerate","RGE", "RGWindow", "Gain"
            , "Stack", "MaxGain", "GainSplit", "HiAmp", "LowAmp", "Noise"
            , "CoarseThresh"
        };

        /// <summary>
        /// Property names compared by VerifyString. Several of these (PosMFReyN, PosMF,
        /// VelocityRange and the like) also get range checks in SaveConfig when they appear in
        /// props.
        /// </summary>
        public List<string> GlobalDataList = new List<string> { "RequiredWorkingPaths", "PreSamp", "PostSamp","VelocityRange","PosMFUser","PosMFFactory"
            ,"NegMFUser","NegMFFactory","PosMFReyN","PosMF","PosFtyMFReyN","PosFtyMF","NegMFReyN","NegMF","NegFtyMFReyN","NegFtyMF"
            , "Area", "Diameter", "CTE", "FlowScale", "TimeScale", "FreqScale", "Wrap", "FlowOffset", "MinFlow", "LowFlowLimit", "CPE", "LowFlowTC"
            , "TimeTC", "FlowTC", "FWTC", "UpdateTime", "VnormTC","SOSLim","PFMax","PFMin","SwirlMax","SwirlMin"
            ,"ARMax","ARMin","PBMax","PBMin"
        };
        /// <summary>
        /// Property names compared by VerifyString. Array-typed entries are compared element by
        /// element.
        /// </summary>
        public List<string> PathDataList = new List<string> { "Xcorr_pre", "Xcorr_post"
            ,"Offset","Thresh1", "Thresh2","Thresh3","PercentGoodMin","SNRTest","MaxDT","MinDT","TupDev","TdownDev","MinDTDev"
            , "MaxDTDev" ,"StdDevMult", "Lff", "Zero", "PathChordPosition", "Theta", "PathWeight", "Tau", "Vnorm0", "Vnorm1", "Vnorm2"
            , "Vnorm3", "Vnorm4", "Vnorm5", "Vnorm6", "Vnorm7", "Vnorm8", "Vnorm9"
        };

        /// <summary>
        /// Compared last in VerifyIsChanged. SerialNumber and DeviceModel here feed the extra steps
        /// that SaveConfig takes after a successful save.
        /// </summary>
        public List<string> CustomList = new List<string> { "SerialNumber", "DeviceModel", "EnableFirmwareUpgrade", "ParaLockDis", "McuEvcEnable" };

        public ManufacturerViewModel()
        {
        }
        /// <summary>
        /// Builds a new dictionary on every read, mapping each FrequencyOutputEnum member to the
        /// localized text found by using its description as a resource key.
        /// </summary>
        public Dictionary<FrequencyOutputEnum, string> FrequencyOutputEnumItems
        {
            get
            {
                Dictionary<FrequencyOutputEnum, string> collection = new Dictionary<FrequencyOutputEnum, string>();
                foreach (FrequencyOutputEnum item in Enum.GetValues(typeof(FrequencyOutputEnum)))
                {
                    // The description is used as a key into the string resources, not shown
                    // directly.
                    string name = Resource.Strings.GetString(item.GetDescription());
                    collection.Add(item, name);
                }
                return collection;
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read. Each member's description is a comma-separated
        /// list, and the display name is one field of it, chosen by GlobalDataParameter.IsAmerican.
        /// </summary>
        public Dictionary<DeviceModelEnum, string> DeviceModelEnumItems
        {
            get
            {
                Dictionary<DeviceModelEnum, string> collection = new Dictionary<DeviceModelEnum, string>();
                foreach (DeviceModelEnum item in Enum.GetValues(typeof(DeviceModelEnum)))
                {
                    string name;
                    if (GlobalDataParameter.IsAmerican)
                    {
                         // Index 7 is the eighth field: for a description "a,b,c,d,e,f,g,h" this
                         // yields "h".
                         name = item.GetEnumMyDescription().Split(',')[7];
                    }
                    else
                    {
                         // Index 0 is the first field: for "a,b,c,d,e,f,g,h" this yields "a".
                         name = item.GetEnumMyDescription().Split(',')[0];
                    }
                    collection.Add(item, name);
                }
                return collection;

            }
        }

        /// <summary>
        /// Every read of this property returns a new command object, as with every command below.
        /// </summary>
        public ICommand ZeroMeterCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // The meter is zeroed only when the user confirms: Cancel or closing the
                        // box gives false or null, and nothing is sent.
                        bool? result = WinMessageBox.Warnning(Strings.Txt_Function_Config_Initialization_ZeroMeter_Warnning, WinMessageBoxButtons.OKCancel);
                        if (result == true)
                        {
                            ZeroMeter();
                        }
                    }
                };
            }
        }

        public ICommand CloudManufacturerLoginCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        
                    }
                };
            }
        }
        /// <summary>
        /// Creates the meter in the cloud, then writes the returned credentials into the device
        /// config and the local device record.
        /// </summary>
        public ICommand CreateAndInitializeCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {

                        // SN is the serial number of the device this view is bound to.
                        ResultParameter result = DeviceHttpDataFactory.CloudDeviceInitialize(SN);
                        if (result.ResultBool)
                        {
                            DeviceCloudInitialModel deviceCloudInitialModel = result.ResultObject as DeviceCloudInitialModel;
                            // props is replaced rather than filled by VerifyIsChanged, so
                            // SaveConfig sends these cloud fields. DeviceTime is in the list so
                            // that SaveConfig sets the device clock before sending; it is removed
                            // again before serialization.
                            this.props = new List<string> { nameof(DeviceConfigModel.IV), nameof(DeviceConfigModel.CloudDomainName), nameof(DeviceConfigModel.CloudPort), nameof(DeviceConfigModel.CloudUserName), nameof(DeviceConfigModel.CloudPubTopic), nameof(DeviceConfigModel.DeviceTime) };
                            this.DeviceConfigNew.IV = deviceCloudInitialModel.iv;
                            this.DeviceConfigNew.CloudDomainName = GlobalDataParameter.MqttDomain;
                            this.DeviceConfigNew.CloudPort = GlobalDataParameter.MqttPort;
                            this.DeviceConfigNew.CloudUserName = deviceCloudInitialModel.mqttAccount;
                            this.DeviceConfigNew.CloudPubTopic = GlobalDataParameter.MqttPortTopic;
                            // The password goes into the local device record, not the device
                            // config, and is stored through NodeFactory.UpdateDevice before the
                            // save starts.
                            this.DeviceInfo.CloudPassword = deviceCloudInitialModel.customerPassword;
                            NodeFactory.UpdateDevice(this.DeviceInfo);
                            this.Save();
                        }
                        else
                        {
                            // An error text holding "400 Bad Request" gets its own warning. Any
                            // other failure gets the general cloud-data warning.
                            if (result.Error.Contains("400 Bad Request"))
                            {
                                WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_dlg_CloudInitialization_warnning, WinMessageBoxButtons.OKCancel);
                            }
                            else
                            {

                                WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_dlg_CloudData_warnning, WinMessageBoxButtons.OKCancel);
                            }
                        }
                    }
                };
            }
        }

        public ICommand InitializeCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Same steps as CreateAndInitializeCommand, for a meter the cloud already
                        // holds: a dynamic password is fetched instead of creating the device.
                        ResultParameter result =  DeviceHttpDataFactory.CloudGetDynamicPassword(SN);
                        if (result.ResultBool)
                        {
                            DeviceCloudInitialModel deviceCloudInitialModel = result.ResultObject as DeviceCloudInitialModel;
                            this.props = new List<string> { nameof(DeviceConfigModel.IV), nameof(DeviceConfigModel.CloudDomainName), nameof(DeviceConfigModel.CloudPort), nameof(DeviceConfigModel.CloudUserName), nameof(DeviceConfigModel.CloudPubTopic), nameof(DeviceConfigModel.DeviceTime) };
                            this.DeviceConfigNew.IV = deviceCloudInitialModel.iv;
                            this.DeviceConfigNew.CloudDomainName = GlobalDataParameter.MqttDomain;
                            this.DeviceConfigNew.CloudPort = GlobalDataParameter.MqttPort;
                            this.DeviceConfigNew.CloudUserName = deviceCloudInitialModel.mqttAccount;
                            this.DeviceConfigNew.CloudPubTopic = GlobalDataParameter.MqttPortTopic;
                            this.DeviceInfo.CloudPassword = deviceCloudInitialModel.customerPassword;
                            NodeFactory.UpdateDevice(this.DeviceInfo);
                            this.Save();
                        }
                        else
                        {
                            // Unlike the create command, every failure here gets the same
                            // cloud-data warning.
                            WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_dlg_CloudData_warnning, WinMessageBoxButtons.OKCancel);
                        }
                    }

                };
            }
        }

        public ICommand CloudUserDisableCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Only the result of the cloud call is reported. Neither the device config
                        // nor the local record is changed.
                        ResultParameter result = DeviceHttpDataFactory.CloudUserDisable(SN);
                        if (result.ResultBool)
                        {
                            // Success and failure reuse the general save-succeeded and save-failed
                            // texts.
                            WinMessageBox.Info(GalriTra.Resource.Strings.Txt_Dlg_SaveSuccessfully, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_Dlg_SaveFailed, WinMessageBoxButtons.OKCancel);
                        }
                    }

                };
            }
        }
        public ICommand CloudUserEnableCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Mirrors the disable command: the cloud call's result is shown, and
                        // nothing local changes.
                        ResultParameter result = DeviceHttpDataFactory.CloudUserEnable(SN);
                        if (result.ResultBool)
                        {
                            WinMessageBox.Info(GalriTra.Resource.Strings.Txt_Dlg_SaveSuccessfully, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_Dlg_SaveFailed, WinMessageBoxButtons.OKCancel);
                        }
                    }

                };
            }
        }
        public ICommand GetDynamicPasswordCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // Refreshes only the stored cloud password. props and the device config
                        // are left alone, and nothing is sent to the meter.
                        ResultParameter result = DeviceHttpDataFactory.CloudGetDynamicPassword(SN);
                        if (result.ResultBool)
                        {
                            this.DeviceInfo.CloudPassword = (result.ResultObject as DeviceCloudInitialModel).customerPassword;
                            NodeFactory.UpdateDevice(this.DeviceInfo);
                            // ResultString from the call is shown to the user as returned.
                            WinMessageBox.Info(result.ResultString, WinMessageBoxButtons.OK);
                        }
                        else
                        {
                            WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_dlg_CloudData_warnning, WinMessageBoxButtons.OKCancel);
                        }
                    }

                };
            }
        }
        public ICommand UserLoginCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                    }

                };
            }
        }
        public ICommand CloudGetCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                    }

                };
            }
        }

        /// <summary>
        /// Exports DeviceConfig, the config as last read from the device, not the edited copy. It
        /// is enabled by the device record's IsCanExecute flag.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => this.DeviceInfo.IsCanExecute,
                    ExecuteCallback = (obj) =>
                    {
                        ExportConfig(DeviceConfig);
                    }
                };
            }
        }

        /// <summary>
        /// Exports DeviceConfigNew, the edited copy with any unsaved changes, and is enabled only
        /// when a save would be allowed.
        /// </summary>
        public ICommand ExportCurrentCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => this.CheckCanExecuteSave(),
                    ExecuteCallback = (obj) =>
                    {
                        ExportConfig(DeviceConfigNew);
                    }
                };
            }
        }
        public ICommand ImportCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) => true,
                    ExecuteCallback = (obj) =>
                    {
                        // The dialog starts in the configured export folder, the same folder that
                        // ExportConfig writes to.
                        OpenFileDialog openFileDialog = new OpenFileDialog();
                        openFileDialog.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
                        bool? result = openFileDialog.ShowDialog();
                        if (result == true)
                        {
                            try
                            {
                                using (Stream stream = openFileDialog.OpenFile())
                                {
                                    // The whole file is read into one string before parsing.
                                    StreamReader reader = new StreamReader(stream);
                                    string json = reader.ReadToEnd();
                                    reader.Close();
                                    // JObject.Parse throws unless the text is a single JSON
                                    // object, and the catch below turns that into the
                                    // import-failed message. Missing fields keep the model's
                                    // default values.
                                    DeviceConfigModel importDevicConfig = JObject.Parse(json).ToObject<DeviceConfigModel>();
                                    // The serial number from the file is replaced with this
                                    // meter's SN, so a file exported from another meter does not
                                    // show up as a serial number change in VerifyIsChanged.
                                    importDevicConfig.SerialNumber = SN;
                                    // Only the edited copy is replaced; DeviceConfig stays as read
                                    // from the device, so the import appears as changes and
                                    // nothing reaches the meter until a save.
                                    this.DeviceConfigNew = importDevicConfig;
                                }
                                WinMessageBox.Info(Strings.Txt_dlg_Import_Successfully, WinMessageBoxButtons.OKCancel);
                            }
                            catch (Exception ex)
                            {
                                WinMessageBox.Warnning(Strings.Txt_dlg_Import_Failed, WinMessageBoxButtons.OKCancel);
                                Logger.Instance.Error("Import APU_Configuration Failed", ex);
                            }
                        }
                    }
                };
            }
        }

        public override void SetCongigValue()
        {
            // The JSON round trip builds a new object graph, so later edits to DeviceConfigNew,
            // including its arrays, do not reach DeviceConfig. Properties that Json.NET does not
            // serialize are not carried over.
            this.DeviceConfigNew =JObject.FromObject(this.DeviceConfig).ToObject<DeviceConfigModel>();
        }
        /// <summary>
        /// Rebuilds props from scratch on every call. The result is always false, with props empty,
        /// when there is no device config, the device is offline, or Isplay is set.
        /// </summary>
        public override bool VerifyIsChanged()
        {
            bool result = false;
            props.Clear();
            if (DeviceConfig.IsNull() || this.DeviceInfo.State == StateEnum.Offline || DeviceInfo.Isplay == true)
            {
                return result;
            }

            // FrequencyMode and DeviceModel are compared here with != instead of through the
            // lists.
            if (DeviceConfig.FrequencyMode != DeviceConfigNew.FrequencyMode)
            {
                result = true;
                props.Add(DeviceConfig.GetJsonDescription(nameof(DeviceConfig.FrequencyMode)));
            }
            if (DeviceConfig.DeviceModel != DeviceConfigNew.DeviceModel)
            {
                result = true;
                props.Add(DeviceConfig.GetJsonDescription(nameof(DeviceConfig.DeviceModel)));
            }
            // result is passed through each VerifyString call, which can only set it to true, so
            // one difference anywhere makes the method return true.
            foreach (string item in GlobalDAQList)
            {
                result = VerifyString(item, result);
            }
            foreach (string item in PathDAQList)
            {
                result = VerifyString(item, result);
            }
            foreach (string item in GlobalDataList)
            {
                result = VerifyString(item, result);
            }
            foreach (string item in PathDataList)
            {
                result = VerifyString(item, result);
            }

            foreach (string item in CustomList)
            {
                result = VerifyString(item, result);
            }

            return result;
        }
        /// <summary>
        /// Starts SaveConfig through the base Save, which reports a failed save, so callers return
        /// before the device has answered.
        /// </summary>
        protected override void Save()
        {
            base.Save();
        }

        /// <summary>
        /// Runs on every save path, including the early returns, because the finally block clears
        /// IsLoading. Nothing is sent while the device is offline.
        /// </summary>
        protected override async Task SaveConfig()
        {
            this.IsLoading = true;
            try
            {
                // An offline device gets no validation and no message; the finally block still
                // clears IsLoading.
                if (DeviceInfo.State == StateEnum.Offline)
                {
                    return;
                }
                #region 修改数据验证
                if (props.Contains(nameof(DeviceConfig.PosMFReyN)))
                {
                    // Only the first 15 values are checked; a shorter array is checked as far as
                    // it goes. Any value below -100 or above 100 rejects the whole save with a
                    // warning. For example, 150 among the first 15 stops the save here.
                    if (DeviceConfigNew.PosMFReyN.Take(15).Where(i => i < -100 || i > 100).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_PosMFReyNWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.NegMFReyN)))
                {
                    if (DeviceConfigNew.NegMFReyN.Take(15).Where(i => i < -100 || i > 100).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_NegMFReyNWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.PosMF)))
                {
                    // Allowed range is 0.0000001 to 10 inclusive, so a zero stops the save: 0 <
                    // 0.0000001.
                    if (DeviceConfigNew.PosMF.Take(15).Where(i => i < 0.0000001 || i > 10).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_PosMFFWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.NegMF)))
                {
                    if (DeviceConfigNew.NegMF.Take(15).Where(i => i < 0.0000001 || i > 10).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_NegMFWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.PosFtyMFReyN)))
                {
                    // The factory ReyN arrays must lie between 0 and 100, so negative values are
                    // rejected here even though the user arrays above allow down to -100.
                    if (DeviceConfigNew.PosFtyMFReyN.Take(15).Where(i => i < 0 || i > 100).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_PosFtyMFReyNWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.NegFtyMFReyN)))
                {
                    if (DeviceConfigNew.NegFtyMFReyN.Take(15).Where(i => i < 0 || i > 100).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_NegFtyMFReyNWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.PosFtyMF)))
                {
                    if (DeviceConfigNew.PosFtyMF.Take(15).Where(i => i < 0.0000001 || i > 10).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_PosFtyMFFWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.NegFtyMF)))
                {
                    if (DeviceConfigNew.NegFtyMF.Take(15).Where(i => i < 0.0000001 || i > 10).Count() > 0)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_NegFtyMFWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                if (props.Contains(nameof(DeviceConfig.VelocityRange)))
                {
                    // The first five values and the next five are checked as two separate groups
                    // of five by IsSortLarge. Each group that fails has its own warning, and the
                    // first failure ends the save.
                    if (DeviceConfigNew.VelocityRange.Take(5).ToList().IsSortLarge() == false)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_vel_upper_limitBeforeWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                    if (DeviceConfigNew.VelocityRange.Skip(5).Take(5).ToList().IsSortLarge() == false)
                    {
                        WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Manufacturer_vel_upper_limitAfterWarning, WinMessageBoxButtons.OK);
                        return;
                    }
                }
                #endregion

                if (props.Contains("SerialNumber"))
                {
                }
                if (props.Contains("DeviceTime"))
                {
                    // The device clock is set to this PC's local time. The name is then removed,
                    // so it is not part of the config JSON below.
                    await DeviceMqttDataFactory.SetTime(DeviceInfo, DateTime.Now);
                    props.Remove("DeviceTime");
                }
                // Nothing left to send, for example when DeviceTime was the only entry, so the
                // save ends without any message.
                if (props.Count == 0)
                {
                    return;
                }

                JsonSerializerSettings jsetting = new JsonSerializerSettings();
                // The contract resolver is built from props, so the fields written to the JSON are
                // limited by that list rather than the whole model.
                jsetting.ContractResolver = new GalriTra.Util.JsonHelper.LimitPropsContractResolver(props);
                JObject data = JObject.Parse(
                 JsonConvert.SerializeObject(DeviceConfigNew,
                     Newtonsoft.Json.Formatting.None, jsetting));
                bool result = false;
                // ConfigLoad with "Load" is sent only after ConfigChange reports success; result
                // records that for the messages below.
                if (await DeviceMqttDataFactory.ConfigChange(this.DeviceInfo, data))
                {
                    result = true;
                    await DeviceMqttDataFactory.ConfigLoad(this.DeviceInfo, "Load");
                }
                // Waits TimeSpan.TicksPerSecond ticks, which is one second. The config is
                // then read back whether or not the change succeeded, so the screen always shows
                // what the device holds rather than what was typed.
                await System.Threading.Tasks.Task.Delay(
                  new TimeSpan(TimeSpan.TicksPerSecond)/*等待一秒*/);
                // The fresh read replaces the device record's config, and GetConfigData then
                // rebuilds the view's data from it.
                this.DeviceInfo.DeviceConfig = await DeviceMqttDataFactory.ReadConfig(DeviceInfo);
                GetConfigData();
                if (result)
                {
                    // After a successful save that included DeviceModel, the model is also copied
                    // into the local device record and stored.
                    if (props.Contains("DeviceModel"))
                    {
                        this.DeviceInfo.Model = this.DeviceConfigNew.DeviceModel;
                        NodeFactory.UpdateDevice(this.DeviceInfo);
                    }
                    if (props.Contains("SerialNumber"))
                    {
                        WinMessageBox.Info(Strings.Txt_Function_Config_Manufacturer_SaveSN, WinMessageBoxButtons.OK);
                        // The old SN and the new serial number are published so that others
                        // holding this device under its old serial number can follow the change.
                        this.Publish(new ChangeSNParameter() { OldSN = SN, NewSN = DeviceConfigNew.SerialNumber });
                        IsLoading = false;
                    }
                    else
                    {
                        WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully, WinMessageBoxButtons.OK);
                    }
                }
                else
                {
                    // Shown when ConfigChange reported failure. The read-back above has already
                    // run, so the screen shows what the device holds.
                    WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed, WinMessageBoxButtons.OKCancel);
                }

            }
            finally
            {
                this.IsLoading = false;
            }
        }

        /// <summary>
        /// async void: the command that calls this returns at once, and the message appears once
        /// the device answers.
        /// </summary>
        private async void ZeroMeter()
        {

            if (await DeviceMqttDataFactory.ZeroMeter(this.DeviceInfo))
            {
                WinMessageBox.Info(Strings.Txt_Dlg_SaveSuccessfully, WinMessageBoxButtons.OKCancel);
            }
            else
            {
                WinMessageBox.Warnning(Strings.Txt_Dlg_SaveFailed, WinMessageBoxButtons.OKCancel);
            }
        }

        /// <summary>
        /// Adds to props, under the property's JSON description, each property of the given name
        /// whose values differ between DeviceConfig and DeviceConfigNew, and returns true if it
        /// found a difference or result was already true.
        /// </summary>
        private bool VerifyString(string item, bool result)
        {
            // The lookup uses the runtime type of DeviceConfig and the exact, case-sensitive name
            // from the lists.
            PropertyInfo info = this.DeviceConfig.GetType().GetProperty(item);
            if(info.IsNull())
            {
                return result;
            }
            string name = DeviceConfig.GetJsonDescription(item);
            object obj1 = info.GetValue(DeviceConfig);
            object obj2 = info.GetValue(DeviceConfigNew);
            // If either side is null, the property is treated as unchanged.
            if (obj1.IsNull()|| obj2.IsNull())
            {
                return result;
            }
            // Scalars are compared by their text form. For a float, 1.5 and 1.50 are both "1.5"
            // and count as equal. Types other than int, float, string, byte, int[] and float[]
            // fall through every branch and are never reported.
            if (info.PropertyType == typeof(int)|| info.PropertyType == typeof(float) || info.PropertyType == typeof(string) || info.PropertyType == typeof(byte))
            {
                if (obj1.ToString() != obj2.ToString())
                {
                    result = true;
                    props.Add(name);

                }
            }  
            else if(info.PropertyType == typeof(int[]))
            {
                int[] array1 = obj1 as int[];
                int[] array2 = obj2 as int[];
                // Arrays of another length (such as from a file of a meter with another path count)
                // count as changed; otherwise they are walked element by element. The name is added
                // once for every difference, so props can hold the same name several times.
                // Contains checks are not affected by this.
                if (array1.Length != array2.Length)
                {
                    result = true;
                    props.Add(name);
                }
                // Only the overlapping part is walked. For {1,2} against {1,2,3} the name is added
                // once for the length and the loop finds no further difference. For {1,2,3}
                // against {1,5,3} it is added once, at index 1.
                for(int i =0;i< Math.Min(array1.Length, array2.Length);i++)
                {
                    if (array1[i] != array2[i])
                    {
                        result = true;
                        props.Add(name);
                    }
                }
            }
            else if(info.PropertyType == typeof(float[]))
            {
                float[] array1 = obj1 as float[];
                float[] array2 = obj2 as float[];
                // Same rules as the int[] branch. Elements are compared with exact float equality.
                if (array1.Length != array2.Length)
                {
                    result = true;
                    props.Add(name);
                }
                for (int i = 0; i < Math.Min(array1.Length, array2.Length); i++)
                {
                    if (array1[i] != array2[i])
                    {
                        result = true;
                        props.Add(name);
                    }
                }
            }
           
            return result;
        }
        private void GetConfigValue(string item)
        {
            PropertyInfo info = this.DeviceConfig.GetType().GetProperty(item);
            object obj1 = info.GetValue(DeviceConfig);
            
        }

        private void ExportConfig(DeviceConfigModel deviceConfig)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // The default file name and extension come from here and GlobalDataParameter, and the
            // dialog starts in the configured export folder, the same folder that the import
            // dialog opens in.
            saveFileDialog.FileName = "APU_Configuration";
            saveFileDialog.DefaultExt = GlobalDataParameter.ConfigDefaultExt;
            saveFileDialog.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
            // ShowDialog returns a nullable bool; Cancel gives false, and nothing is written.
            if (saveFileDialog.ShowDialog().Value)
            {
                try
                {
                    using (Stream stream = saveFileDialog.OpenFile())
                    {
                        StreamWriter writer = new StreamWriter(stream);
                        // The whole model is written with default serializer settings, not just
                        // the fields in props, so the file can later be read back by the import
                        // command.
                        writer.Write(JsonConvert.SerializeObject(deviceConfig));
                        writer.Close();
                    }
                    WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully, WinMessageBoxButtons.Yes);
                }

                catch (Exception ex)
                {
                    // A failed write shows the export-failed text and logs the exception. The file
                    // may already have been created by OpenFile.
                    WinMessageBox.Info(Strings.Txt_dlg_Export_Failed, WinMessageBoxButtons.Yes);
                    Logger.Instance.Error("Export APU_Configuration Failed", ex);
                }
            }
        }
    }
}
