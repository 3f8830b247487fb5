/*
 * Backs a settings window. OnLoad reads the stored system setting into SystemSettingModel, records
 * its language in OldLanguageEnum and fills the help-document list; the view edits that model
 * through option dictionaries and folder pickers. SaveCommand and ApplyCommand send the model
 * through SaveConfiguration, which on success reloads the global setting, swaps language resources
 * and cultures when the language changed, refreshes the help list and rebuilds the cloud HTTP
 * client. ConnectionCommand tests the cloud address first, and ApplyCommand stays disabled unless
 * that test left ConnectionResult true. ApplyMQTTIPCommand moves the local MQTT broker and client
 * to another local IPv4 address. IsLoading, ConnectionResult, IsWarning and Warning are written
 * both from the UI thread and from Task.Run work.
 */
using GalriTra.Base.Util;
using GalriTra.Base.ViewModel;
using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace GalriTra.Module.Base.ViewModel
{
    /// <summary>
    /// Exported through MEF so the container can supply it. State set during one use stays on the
    /// instance until OnLoad resets it.
    /// </summary>
    [Export]
    public class WinCustomViewModel : ValidationViewModel
    {
        public WinCustomViewModel()
        {
        }

        /// <summary>
        /// Filled only by GetDocPath, which clears and refills this same instance, so a view bound
        /// to it sees each change without a property notification.
        /// </summary>
        private ObservableCollection<FileInfo> helpDocItems = new ObservableCollection<FileInfo>();

        public ObservableCollection<FileInfo> HelpDocItems
        {
            get { return helpDocItems; }
            set { helpDocItems = value; }
        }

        /// <summary>
        /// 读数据初始化
        /// </summary>
        public override void OnLoad()
        {
            base.OnLoad();
            // SystemSettingModel must be loaded before the next two steps, because both
            // OldLanguageEnum and GetDocPath read its Language.
            IsLoading = false;
            SystemSettingModel = DAL.Model.DataFactory.GetSystemSetting();
            OldLanguageEnum = SystemSettingModel.Language;
            GetDocPath();
            // The view model is shared by every opening: an earlier test result or warning is not
            // this one's.
            ConnectionResult = true;
            IsWarning = false;
            Warning = "";
        }

        /// <summary>
        /// 语言选项
        /// </summary>
        public Dictionary<DAL.Enum.LanguageEnum, string> LanguageItems
        {
            get
            {
                // Built anew on every get. Labels are fixed native names rather than resource
                // strings, so they stay the same whatever the UI language is. An enum value not
                // named in the switch gets no entry.
                Dictionary<DAL.Enum.LanguageEnum, string> dic = new Dictionary<DAL.Enum.LanguageEnum, string>();
                foreach (DAL.Enum.LanguageEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.LanguageEnum)))
                {
                    switch (itemEnum)
                    {
                        case DAL.Enum.LanguageEnum.Chinese:
                            dic.Add(itemEnum, "中文");
                            break;
                        case DAL.Enum.LanguageEnum.English:
                            dic.Add(itemEnum, "English");
                            break;
                        case DAL.Enum.LanguageEnum.Russian:
                            dic.Add(itemEnum, "Русский");
                            break;
                        case DAL.Enum.LanguageEnum.Uzbekistan:
                            dic.Add(itemEnum, "Узбекистан");
                            break;
                        default:
                            break;
                    }
                }
                return dic;
            }
        }

        private DAL.Model.SystemSettingModel systemSettingModel = new DAL.Model.SystemSettingModel();

        public DAL.Model.SystemSettingModel SystemSettingModel
        {
            get
            {
                return systemSettingModel;
            }
            set
            {
                this.SetProperty(ref systemSettingModel, value);
            }
        }

        /// <summary>
        /// The language whose resource dictionary is currently merged. SaveConfiguration compares
        /// the saved language with it to decide whether to swap dictionaries, then moves it
        /// forward.
        /// </summary>
        private DAL.Enum.LanguageEnum OldLanguageEnum { get; set; }

        /// <summary>
        /// Nullable, starting as true. ConnectionCommand sets it from the connection test.
        /// ApplyCommand is enabled only when it is exactly true, so both false and null disable
        /// Apply. SaveCommand does not look at it.
        /// </summary>
        private bool? connectionResult = true;

        /// <summary>
        /// 连接结果
        /// </summary>
        public bool? ConnectionResult
        {
            get
            {
                return connectionResult;
            }
            set
            {
                this.SetProperty(ref connectionResult, value);
            }
        }

        private bool isLoading = false;

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                this.SetProperty(ref isLoading, value);
            }
        }

        public List<IPAddress> IPAddresses
        {
            get
            {
                // Resolves the host name on every get and keeps only IPv4 addresses. These are the
                // choices offered for the MQTT server address.
                return Dns.GetHostAddresses(Dns.GetHostName()).Where(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToList();
            }
        }

        /// <summary>
        /// Parsed once, when the instance is built, from the current MQTT server IP.
        /// IPAddress.Parse throws if that string is not a valid address.
        /// </summary>
        IPAddress iPAddress = IPAddress.Parse(GlobalDataParameter.MqttServerIP);

        public IPAddress IPAddress
        {
            get
            {
                return iPAddress;
            }
            set
            {
                this.SetProperty(ref iPAddress, value);
                // Compares the value just stored with the current server IP. Picking the address
                // already in use shows a warning, and in that same case ApplyMQTTIPCommand stays
                // disabled.
                IsWarning = IPAddress.ToString() == GlobalDataParameter.MqttServerIP;
                if (IsWarning)
                {
                    Warning = Strings.Txt_dlg_MQTTServer_IP_warnning;
                }
                else
                {
                    Warning = "";
                }
            }
        }

        private bool isWarning;

        public bool IsWarning
        {
            get
            {
                return isWarning;
            }
            set
            {
                this.SetProperty(ref isWarning, value);
            }
        }

        /// <summary>
        /// 公司网站
        /// </summary>
        public Uri CompanyWebsite
        {
            get
            {
                // A new Uri is built on every get. Uri throws if the resource string is not an
                // absolute URI.
                return new Uri(Strings.Txt_Setting_About_Website_Valtatia);
            }
        }

        private string warning;

        public string Warning
        {
            get
            {
                return warning;
            }
            set
            {
                this.SetProperty(ref warning, value);
            }
        }

        public Visibility ManufacturerVisibilityD
        {
            get
            {
                // Read from a global flag on each get and never raised as changed, so the result
                // is fixed for the lifetime of a binding.
                if (GlobalDataParameter.IsManufacturerVersion)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns an empty string when the dialog is not confirmed with OK, and the selected
        /// folder otherwise.
        /// </summary>
        private string GetPath()
        {
            string result = "";
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                result = folderBrowserDialog.SelectedPath;
            }
            return result;
        }

        /// <summary>
        /// 获取pdf操作文档的路径
        /// </summary>
        private void GetDocPath()
        {
            string docPathFolder = "";
            // Chinese uses ChineseDoc. Every other language, Russian and Uzbekistan included, uses
            // EnglishDoc.
            if (SystemSettingModel.Language == DAL.Enum.LanguageEnum.Chinese)
            {
                docPathFolder = Path.Combine(AppFolderUtil.AppFolder, "Doc/ChineseDoc");
            }
            else if (SystemSettingModel.Language == DAL.Enum.LanguageEnum.English)
            {
                docPathFolder = Path.Combine(AppFolderUtil.AppFolder, "Doc/EnglishDoc");
            }
            else
            {
                docPathFolder = Path.Combine(AppFolderUtil.AppFolder, "Doc/EnglishDoc");
            }
            DirectoryInfo docPath = new DirectoryInfo(docPathFolder);
            // Cleared before the existence check, so a missing folder leaves an empty list rather
            // than the previous language's files.
            HelpDocItems.Clear();
            if (docPath.Exists)
            {
                // Adds every file at the top level of the folder, with no extension filter.
                // Subfolders are not searched.
                foreach (var itemfile in docPath.GetFiles())
                {
                    HelpDocItems.Add(itemfile);
                }
            }
        }


        public ICommand SelectExportPathCommand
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
                        var dialog = new System.Windows.Forms.FolderBrowserDialog();

                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            // Writes the choice to the app config and then reads it back, so the
                            // model holds the value as the config stored it. A cancelled dialog
                            // changes nothing.
                            AppConfigUtil.UpdateAppConfig("exportPath", dialog.SelectedPath);
                            SystemSettingModel.ExportPath = AppConfigUtil.GetValue("exportPath");
                        }
                    }
                };
            }
        }

        public ICommand SelectDataBasePathCommand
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
                        // GetPath returns an empty string when the dialog is cancelled, which
                        // keeps the DataBasePath already set.
                        var path = GetPath();
                        if (!path.IsNullOrEmpty())
                        {
                            SystemSettingModel.DataBasePath = path;
                        }
                    }
                };
            }
        }

        public ICommand ConnectionCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // Enabled only while no control under the element named GridCloud in the
                        // current view reports a validation error for ControlType. When the
                        // current object is not a FrameworkElement, the test is always enabled.
                        if (this.CurrentDependencyObject is FrameworkElement)
                        {
                            FrameworkElement frameworkElement = (this.CurrentDependencyObject as FrameworkElement);
                            DependencyObject gridCloud = frameworkElement.FindName("GridCloud") as DependencyObject;
                            return !gridCloud.GetChildIsError(this.ControlType);
                        }
                        return true;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        //IP有效性
                        Task.Run(() =>
                        {
                            // Runs on the thread pool so the connection test does not block the
                            // window; IsLoading brackets the wait.
                            IsLoading = true;
                            ConnectionResult = DeviceHttpDataFactory.IsCanConnect(SystemSettingModel.CloudIP, SystemSettingModel.CloudPort);
                            // Raises change notifications for SystemSettingModel and Warning, so
                            // bindings on them read their values again once the test finishes.
                            this.OnPropertyChanged(new string[] { "SystemSettingModel", "Warning" });
                            IsLoading = false;
                        });
                    }
                };
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return CheckCanExecute();
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // Closes the window after SaveConfiguration returns whether the save
                        // succeeded or not. On failure, the warning box is shown first.
                        SaveConfiguration();
                        (this.CurrentDependencyObject as Window).Close();
                    }
                };
            }
        }

        public ICommand ApplyCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        // For example, a failed test sets ConnectionResult to false, and Apply
                        // stays disabled until a later test succeeds or OnLoad resets the value to
                        // true.
                        if (ConnectionResult == true)
                        {
                            return CheckCanExecute();
                        }
                        return false;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        SaveConfiguration();
                    }
                };
            }
        }

        public ICommand ApplyMQTTIPCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = (obj) =>
                    {
                        return IPAddress.ToString() != GlobalDataParameter.MqttServerIP;
                    },
                    ExecuteCallback = (obj) =>
                    {
                        // If any device has already reported over MQTT, the change is refused with
                        // a reboot warning and nothing is altered.
                        if (DeviceMqttDataFactory.LastReceiveTimeList.Count() > 0)
                        {
                            IsWarning = true;
                            Warning = Strings.Txt_dlg_MQTTServer_reboot_warnning;
                            return;
                        }
                        // Set synchronously, before the background restart, because the client's
                        // ServerUrl below is taken from this global value.
                        GlobalDataParameter.MqttServerIP = IPAddress.ToString();

                        Task.Run(async () =>
                        {
                            // Order used: the broker is stopped and restarted, the device user is
                            // added again, then the client is pointed at the new address and port
                            // and restarted. IsConnected after Start chooses between the failure
                            // and success messages.
                            await DAL.Protocol.MqttSLServer.Stop();
                            await DAL.Protocol.MqttSLServer.StartMQTTServer();
                            DAL.Protocol.MqttSLServer.AddUser(GlobalDataParameter.SmartLinkMqttUser, GlobalDataParameter.SmartLinkMqttPassword);
                            DeviceMqttDataFactory.mqttSLClient.ServerUrl = GlobalDataParameter.MqttServerIP;
                            DeviceMqttDataFactory.mqttSLClient.Port = GlobalDataParameter.MqttServerPort;
                            await DeviceMqttDataFactory.mqttSLClient.Stop();
                            await DeviceMqttDataFactory.mqttSLClient.Start();
                            IsWarning = !DeviceMqttDataFactory.mqttSLClient.IsConnected;
                            if (IsWarning)
                            {
                                Warning = Strings.Txt_dlg_MQTTServer_failed;
                            }
                            else
                            {
                                Warning = Strings.Txt_dlg_MQTTServer_success;
                            }
                        });

                    }
                };
            }
        }

        public ICommand OpenHelpDocCommand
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
                        // The command parameter must be a FileInfo, normally an item of
                        // HelpDocItems. Any other parameter is ignored.
                        if (obj is FileInfo)
                        {
                            FileInfo fileInfo = (FileInfo)obj;

                            Task.Run(() =>
                            {
                                // IsLoading is cleared by OpenCHM once ShowHelp returns.
                                IsLoading = true;
                                OpenCHM(fileInfo.FullName);
                            });
                        }
                    }
                };
            }
        }

        private void OpenCHM(string path)
        {
            // Every help file is opened at the topic index.htm through the WinForms HTML Help
            // call, with no parent control.
            var topic = "index.htm";
            System.Windows.Forms.Help.ShowHelp(null, path, System.Windows.Forms.HelpNavigator.Topic, topic);
            IsLoading = false;
        }

        public Dictionary<DAL.Enum.FlowUnitEnum, string> FlowUnitItems
        {
            get
            {
                // Keys are the enum values and the text comes from each value's description. Like
                // the other unit lists below, it is rebuilt on every get.
                Dictionary<DAL.Enum.FlowUnitEnum, string> dic = new Dictionary<DAL.Enum.FlowUnitEnum, string>();
                foreach (DAL.Enum.FlowUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.FlowUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.PressureUnitEnum, string> PressureUnitItems
        {
            get
            {
                Dictionary<DAL.Enum.PressureUnitEnum, string> dic = new Dictionary<DAL.Enum.PressureUnitEnum, string>();
                foreach (DAL.Enum.PressureUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.PressureUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.VelosityUnitEnum, string> VelosityUnitItems
        {
            get
            {
                Dictionary<DAL.Enum.VelosityUnitEnum, string> dic = new Dictionary<DAL.Enum.VelosityUnitEnum, string>();
                foreach (DAL.Enum.VelosityUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.VelosityUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.EnergyUnitEnum, string> EnergyUnitEnumItems
        {
            get
            {
                Dictionary<DAL.Enum.EnergyUnitEnum, string> dic = new Dictionary<DAL.Enum.EnergyUnitEnum, string>();
                foreach (DAL.Enum.EnergyUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.EnergyUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.MassUnitEnum, string> MassUnitEnumItems
        {
            get
            {
                Dictionary<DAL.Enum.MassUnitEnum, string> dic = new Dictionary<DAL.Enum.MassUnitEnum, string>();
                foreach (DAL.Enum.MassUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.MassUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.TemperatureUnitEnum, string> TemperatureUnitEnumItems
        {
            get
            {
                Dictionary<DAL.Enum.TemperatureUnitEnum, string> dic = new Dictionary<DAL.Enum.TemperatureUnitEnum, string>();
                foreach (DAL.Enum.TemperatureUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.TemperatureUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        public Dictionary<DAL.Enum.CalorificValuesUnitEnum, string> CalorificValuesUnitEnumItems
        {
            get
            {
                Dictionary<DAL.Enum.CalorificValuesUnitEnum, string> dic = new Dictionary<DAL.Enum.CalorificValuesUnitEnum, string>();
                foreach (DAL.Enum.CalorificValuesUnitEnum itemEnum in Enum.GetValues(typeof(DAL.Enum.CalorificValuesUnitEnum)))
                {
                    dic.Add(itemEnum, EnumHelper.GetEnumDescription(itemEnum));
                }
                return dic;
            }
        }

        private void SaveConfiguration()
        {
            // When storage rejects the save, only the warning box at the end runs: no global
            // state, language or client is changed.
            if (DAL.Model.DataFactory.SaveSystemSetting(SystemSettingModel))
            {
                // Reloaded from storage rather than copied from the edited model, so the rest of
                // the program sees what was actually saved.
                GlobalDataParameter.SystemSetting = DAL.Model.DataFactory.GetSystemSetting();
                if (OldLanguageEnum != SystemSettingModel.Language)
                {
                    ResourceDictionary resourceDictionary = new ResourceDictionary();
                    // The language enum's description serves as the URI of its resource
                    // dictionary. The new dictionary is loaded before the old one is removed.
                    resourceDictionary.Source = new Uri(SystemSettingModel.Language.GetDescription());

                    // The dictionary to replace is found by matching its Source string to the old
                    // language's description.
                    var currentLanguageResource = Application.Current.Resources.MergedDictionaries.Where(i => i.Source.OriginalString == OldLanguageEnum.GetDescription()).FirstOrDefault();
                    Application.Current.Resources.MergedDictionaries.Remove(currentLanguageResource);
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                    // Moved forward so that a second Apply with the same language skips the
                    // resource swap.
                    OldLanguageEnum = SystemSettingModel.Language;
                    // The culture comes from the model's IETF tag. It is set for the current
                    // thread and as the default for threads created later.
                    CultureInfo ci = new CultureInfo(SystemSettingModel.IetfLanguageTag);
                    Thread.CurrentThread.CurrentCulture = ci;
                    Thread.CurrentThread.CurrentUICulture = ci;
                    CultureInfo.DefaultThreadCurrentCulture = ci;
                    CultureInfo.DefaultThreadCurrentUICulture = ci;
                    // Uses the tag from the freshly reloaded global setting, so WPF formatting in
                    // the main window follows the new language.
                    Application.Current.MainWindow.Language = XmlLanguage.GetLanguage(GlobalDataParameter.SystemSetting.IetfLanguageTag);
                    // American-version styles are applied again after the dictionary swap.
                    if (GlobalDataParameter.IsAmerican)
                    {
                        Resource.Styles.AmericanVersion();
                    }
                    // Published so that subscribers can react to the language change.
                    this.Publish(new ChangeLanguageParameter());
                }

                // Runs after any language change, so the help list follows the saved language.
                GetDocPath();
                // The HTTP client is rebuilt with the saved cloud address and port, so later
                // requests use them; with no address it keeps the one it has, as at start.
                if (!SystemSettingModel.CloudIP.IsNullOrEmpty())
                {
                    DeviceHttpDataFactory.UpdateRestClient(SystemSettingModel.CloudIP, SystemSettingModel.CloudPort);
                }
            }
            else
            {
                // The current view is passed as the owner of the warning box.
                WinMessageBox.Warnning(GalriTra.Resource.Strings.Txt_Setting_Fail, WinMessageBoxButtons.OK, this.CurrentDependencyObject as Window);
            }
        }

        public ICommand OpenCHMCommand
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
                        Task.Run(() =>
                        {
                            IsLoading = true;
                            // Joins the Doc folder, a trailing separator and index.chm into one
                            // full path, opened at the topic index.htm.
                            var path = Path.Combine(AppFolderUtil.AppFolder, "Doc") + Path.DirectorySeparatorChar;
                            var file = "index.chm";
                            var topic = "index.htm";
                            System.Windows.Forms.Help.ShowHelp(null, path + file, System.Windows.Forms.HelpNavigator.Topic, topic);
                            IsLoading = false;
                        });
                    }
                };
            }
        }
    }
}
