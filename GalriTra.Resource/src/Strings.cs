/*
 * Exposes UI text as static string properties, each looked up by a fixed key in the running WPF
 * application's resource dictionary at the moment it is read. Every property goes through
 * GetString, which returns the stored string when the key is present and an empty string when it
 * is not. A few title and about-dialog properties also send writes through SetString, which only
 * replaces values for keys that already exist. Nothing is cached, so whatever the dictionary holds
 * at the time of access decides the text, and the properties can be read in any order. None of it
 * works unless Application.Current is set.
 */
using System;
using System.Windows;

namespace GalriTra.Resource
{
    /// <summary>
    /// A static class with no fields of its own: the only shared state is
    /// Application.Current.Resources, which every member reads and a few write. Property names and
    /// keys usually differ only in the case of the first letter (Txt_Dlg_Info reads
    /// "txt_dlg_info"). Only the key string inside each property has to match a resource entry,
    /// because lookups compare keys exactly. Renaming a property leaves lookups unchanged, but
    /// editing its key string needs the same change in the resource entries.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// Looks up one key in the application-level resource dictionary and returns a string for
        /// display. Three traced outcomes: if "app_title" maps to the string "Demo", the result is
        /// "Demo"; if the key is absent, the result is String.Empty; if the key maps to a
        /// non-string object such as a brush, the result is null because of the as-cast. Callers
        /// therefore see empty text for a missing entry but can see null for an entry of the wrong
        /// type.
        /// </summary>
        public static string GetString(string key)
        {
            // Starting from String.Empty is what turns a missing key into empty text rather than
            // null. Bindings and string concatenations built on these properties get "" when a
            // resource entry has not been added yet.
            String resouce = String.Empty;
            // Application.Current is null when no WPF Application object exists, for example in a
            // console or test host, and this line then throws before any lookup. The Contains
            // check runs first so that the indexer below is read only for keys the dictionary
            // reports as present.
            if (Application.Current.Resources.Contains(key))
            {
                // The as-cast replaces the empty default with null, not with "", whenever the
                // stored resource is something other than a string. Only string-typed resources
                // come back as text.
                resouce = Application.Current.Resources[key] as string;
            }
            // Nothing is kept between calls, so two reads of the same property can return
            // different text if the dictionary entry was replaced in between.
            return resouce;
        }

        /// <summary>
        /// Writes a replacement string for a key and is used only by the property setters in the
        /// title and about-dialog regions. It overwrites but never creates: for an absent key the
        /// dictionary stays untouched and the assignment is dropped without any signal. A setter
        /// therefore cannot add text that the resources do not already define. Because this method
        /// is private, code outside the class can reach it only through those setters.
        /// </summary>
        private static void SetString(string key, string newValue)
        {
            // This presence test is what turns writes to unknown keys into no-ops. Without it, a
            // setter would add brand-new entries to the application dictionary.
            if (Application.Current.Resources.Contains(key))
            {
                // The new value goes into the application resource dictionary itself. The next
                // GetString for this key, and any other reader of Application.Current.Resources,
                // sees it. A null newValue is stored as given and then reads back as null through
                // the as-cast.
                Application.Current.Resources[key] = newValue;
            }
        }

        #region 标题栏
        /// <summary>
        /// 标题-窗口
        /// </summary>
        public static string App_Title
        {
            // Reads the window title. The key is all lower case, so a resource entry spelled with
            // different casing would not be found and the title would come back empty.
            get => GetString("app_title");
            // Assigning the title updates only an existing "app_title" entry. The change also
            // shows through App_Title_American, which reads the same key.
            set => SetString("app_title", value);
        }

        /// <summary>
        /// Uses the "app_title" key of App_Title rather than a key of its own, so both properties
        /// always return the same text, and a write through either one changes what the other
        /// reads.
        /// </summary>
        public static string App_Title_American
        {
            // Pointing this getter at a distinct key would need a matching resource entry; without
            // one it would read as an empty string.
            get => GetString("app_title");
            // Writes the same entry as the App_Title setter, so whichever of the two is assigned
            // last decides the title.
            set => SetString("app_title", value);
        }

        /// <summary>
        /// 版权所有-窗口
        /// </summary>
        public static string Txt_Copyright
        {
            get => GetString("txt_copyright");
            set => SetString("txt_copyright", value);
        }
        #endregion

        #region 选项——弹窗-关于
        /// <summary>
        /// Starts the about-dialog group. All six properties here pair a getter with a setter on
        /// the same key, so their values can be changed at run time as long as each key already
        /// exists.
        /// </summary>
        public static string Txt_Setting_About_Compamy_Valtatia
        {
            // The key keeps the property's spelling, including "Compamy", letter for letter.
            // Matching is exact, so the resource entry must use the same spelling.
            get => GetString("txt_Setting_About_Compamy_Valtatia");
            // The setter writes under the same key the getter reads. An assignment followed by a
            // read returns the assigned text, but when the key is absent the read after an
            // assignment still returns "".
            set => SetString("txt_Setting_About_Compamy_Valtatia", value);
        }

        public static string Txt_Setting_About_Website_Valtatia
        {
            get => GetString("txt_Setting_About_Website_Valtatia");
            // As with every setter in this group, assigning null stores null, and the getter then
            // returns null rather than "".
            set => SetString("txt_Setting_About_Website_Valtatia", value);
        }

        public static string Txt_Setting_About_Address_Valtatia
        {
            get => GetString("txt_Setting_About_Address_Valtatia");
            set => SetString("txt_Setting_About_Address_Valtatia", value);
        }

        public static string Txt_Setting_About_TEL_Valtatia
        {
            get => GetString("txt_Setting_About_TEL_Valtatia");
            set => SetString("txt_Setting_About_TEL_Valtatia", value);
        }

        public static string Txt_Setting_About_FAX_Valtatia
        {
            get => GetString("txt_Setting_About_FAX_Valtatia");
            set => SetString("txt_Setting_About_FAX_Valtatia", value);
        }

        public static string Txt_Setting_About_Version_Number
        {
            // The version text can be set like the rest of the group. Writing "" replaces the
            // entry with an empty string, and the getter then returns "", which looks the same as
            // a missing key.
            get => GetString("txt_Setting_About_Version_Number");
            set => SetString("txt_Setting_About_Version_Number", value);
        }

        #endregion

        #region 对话框

        /// <summary>
        /// From here on every property is an expression-bodied getter with no setter. Their text
        /// can change only through the resource dictionary, not by assigning the property.
        /// </summary>
        public static string Txt_win_true => GetString("txt_win_true");
        public static string Txt_win_false => GetString("txt_win_false");

        /// <summary>
        /// The three dialog caption keys (info, warn, error) are all lower case after "txt_dlg_",
        /// unlike most later keys, which keep the mixed case of their property names.
        /// </summary>
        public static string Txt_Dlg_Info => GetString("txt_dlg_info");

        public static string Txt_Dlg_Warn => GetString("txt_dlg_warn");

        public static string Txt_Dlg_Error => GetString("txt_dlg_error");

        /// <summary>
        /// The property name and the key differ here: the property is app_exit_warnning while the
        /// key is "txt_dlg_app_exit_warnning". Searching the resource entries for the property name
        /// alone will not find the entry.
        /// </summary>
        public static string app_exit_warnning => GetString("txt_dlg_app_exit_warnning");

        /// <summary>
        /// The add-failure text is read again on each access. If another dictionary is swapped in
        /// at run time, its text appears on the next read; this class sends no change notification.
        /// </summary>
        public static string Txt_dlg_AddFailed => GetString("txt_dlg_AddFailed");

        public static string Txt_dlg_DataNull => GetString("txt_dlg_DataNull");

        /// <summary>
        /// Export, record and import each have a success key and a failure key, six lookups in all
        /// from here to Txt_dlg_Import_Failed. Each pair falls back to "" independently.
        /// </summary>
        public static string Txt_dlg_Export_Successfully => GetString("txt_dlg_Export_Successfully");

        public static string Txt_dlg_Export_Failed => GetString("txt_dlg_Export_Failed");

        public static string Txt_dlg_Record_Successfully => GetString("txt_dlg_Record_Successfully");

        public static string Txt_dlg_Record_Failed => GetString("txt_dlg_Record_Failed");

        public static string Txt_dlg_Import_Successfully => GetString("txt_dlg_Import_Successfully");

        public static string Txt_dlg_Import_Failed => GetString("txt_dlg_Import_Failed");

        /// <summary>
        /// This calibration-named key sits among the dialog texts. Lookups depend only on the key
        /// string, so the region a property is placed in has no effect on behaviour.
        /// </summary>
        public static string Txt_Function_Config_Calibration_HadCaliWarring => GetString("txt_Function_Config_Calibration_HadCaliWarring");

        public static string Txt_dlg_Import_Warning_Exists => GetString("txt_dlg_Import_Warning_Exists");

        public static string Txt_dlg_Exists_Groups_Warning => GetString("txt_dlg_Exists_Groups_Warning");

        /// <summary>
        /// Two properties read this key: Txt_dlg_UDP_warning here and txt_dlg_UDP_warning further
        /// down, which differ only in the case of the first letter. Both always return identical
        /// text, and callers can use either name.
        /// </summary>
        public static string Txt_dlg_UDP_warning => GetString("txt_dlg_UDP_warning");

        public static string Txt_dlg_SN_Error => GetString("txt_dlg_SN_Error");

        public static string Txt_dlg_Login_warning => GetString("txt_dlg_Login_warning");

        public static string Txt_dlg_Login_version_low_warning => GetString("txt_dlg_Login_version_low_warning");

        public static string Txt_LoginWindow_VerificationCode_Error => GetString("txt_LoginWindow_VerificationCode_Error");

        /// <summary>
        /// The clear-alarms and clear-event confirmations differ only in the last part of their
        /// keys. Swapping the two key strings would swap the dialogs' wording with no compile-time
        /// sign.
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_Warning_ClearAlarms => GetString("txt_Function_Diagnostic_Alarms_Warning_ClearAlarms");
        public static string Txt_Function_Diagnostic_Alarms_Warning_ClearEvent => GetString("txt_Function_Diagnostic_Alarms_Warning_ClearEvent");

        public static string Txt_Function_Config_UserManagement_Warning_Delete => GetString("txt_Function_Config_UserManagement_Warning_Delete");

        public static string Txt_Function_Diagnostic_DataRecorder_Button_Delete_warnning => GetString("txt_Function_Diagnostic_DataRecorder_Button_Delete_warnning");

        public static string Txt_Function_Config_UserManagement_Warning_RepeatUser => GetString("txt_Function_Config_UserManagement_Warning_RepeatUser");

        /// <summary>
        /// Success and failure messages for saving come from separate keys. A dictionary that
        /// defines only one of them shows an empty message for the other.
        /// </summary>
        public static string Txt_Dlg_SaveSuccessfully => GetString("txt_dlg_SaveSuccessfully");
        public static string Txt_Dlg_SaveFailed => GetString("txt_dlg_SaveFailed");

        public static string Txt_dlg_Login_Failed => GetString("txt_dlg_Login_Failed");

        /// <summary>
        /// The messages for a repeated group name and a repeated serial number (here and on the
        /// next property) only supply text; this class does not detect the repetition.
        /// </summary>
        public static string Txt_dlg_Group_Name_Repetitive => GetString("txt_dlg_Group_Name_Repetitive");

        public static string Txt_dlg_SN_Repetitive => GetString("txt_dlg_SN_Repetitive");

        public static string Txt_dlg_DataBase_Error => GetString("txt_dlg_DataBase_Error");

        /// <summary>
        /// A second accessor for the "txt_dlg_UDP_warning" key that Txt_dlg_UDP_warning above also
        /// reads. C# names are case-sensitive, so the two compile as distinct members.
        /// </summary>
        public static string txt_dlg_UDP_warning => GetString("txt_dlg_UDP_warning");
        
        public static string Txt_dlg_Discardchanges => GetString("txt_dlg_Discardchanges");
        public static string Txt_dlg_NoChange => GetString("txt_dlg_NoChange");

        public static string Txt_dlg_AtmosphericPressIsZero => GetString("txt_dlg_AtmosphericPressIsZero");
        public static string Txt_dlg_BaseEnviromentChangeConfim => GetString("txt_dlg_BaseEnviromentChangeConfim");

        /// <summary>
        /// Each user-management outcome has its own key: AddUser and DeleteUser have only a failed
        /// variant, while ChangePassword has both a failed and a successful one.
        /// </summary>
        public static string Txt_dlg_AddUserFailed => GetString("txt_dlg_AddUserFailed");
        public static string Txt_dlg_DeleteUserFailed => GetString("txt_dlg_DeleteUserFailed");

        public static string Txt_dlg_ChangePasswordFailed => GetString("txt_dlg_ChangePasswordFailed");
        public static string Txt_dlg_ChangePasswordSuccessfully => GetString("txt_dlg_ChangePasswordSuccessfully");
        /// <summary>
        /// 不能删除Administrator
        /// </summary>  
        public static string Txt_dlg_AdministratorDeleted_warning => GetString("txt_dlg_AdministratorDeleted_warning");

        /// <summary>
        /// 不能删除本身账户
        /// </summary>
        public static string Txt_dlg_DeleteYourself_warning => GetString("txt_dlg_DeleteYourself_warning");

        public static string Txt_dlg_DeleteDevice_warning => GetString("txt_dlg_DeleteDevice_warning");

        /// <summary>
        /// These properties only fetch the range and mode messages for test output; this class
        /// performs no range or mode check.
        /// </summary>
        public static string Txt_Function_Diagnostic_TestOutput_CurrentRange=>GetString("txt_Function_Diagnostic_TestOutput_CurrentRange");
        public static string Txt_Function_Diagnostic_TestOutput_FrequencyRange =>GetString("txt_Function_Diagnostic_TestOutput_FrequencyRange");
        public static string Txt_Function_Diagnostic_TestOutput_FrequencyModeError => GetString("txt_Function_Diagnostic_TestOutput_FrequencyModeError");

        public static string Txt_Function_Diagnostic_TestOutput_Successfully => GetString("txt_Function_Diagnostic_TestOutput_Successfully");

        /// <summary>
        /// The COM board RF test-mode messages use four keys: a warning and a success text for the
        /// mode, and a warning and a success text for closing it. A missing one blanks only its own
        /// dialog.
        /// </summary>
        public static string Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Warning => GetString("txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Warning");

        public static string Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Successfully => GetString("txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_Successfully");

        public static string Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseWarning => GetString("txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseWarning");

        public static string Txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseSuccessfully => GetString("txt_Function_Diagnostic_TestOutput_COMBoardRFTestMode_CloseSuccessfully");

        public static string Txt_dlg_PasswordIncorrect_warning => GetString("txt_dlg_PasswordIncorrect_warning");

        #endregion

        #region 通信Loading
        /// <summary>
        /// 加载通信中...
        /// </summary>
        public static string Txt_Loading_Msg => GetString("txt_Loading_Msg");
        /// <summary>
        /// 加载配置参数...
        /// </summary>
        public static string Txt_LoadingConfigParas_Msg => GetString("txt_LoadingConfigParas_Msg");
        #endregion

        #region Group区域
        /// <summary>
        /// A general delete confirmation, separate from the group-specific key on the next
        /// property. The caller's choice between the two decides which wording appears.
        /// </summary>
        public static string Txt_dlg_Delete_warnning => GetString("txt_dlg_Delete_warnning");

        public static string Txt_dlg_DeleteGroup_warnning => GetString("txt_dlg_DeleteGroup_warnning");

        public static string Txt_dlg_Time_warnning => GetString("txt_dlg_Time_warnning");

        public static string Txt_win_Open_Repeatedly => GetString("txt_win_Open_Repeatedly");
        #endregion
        #region 云
        /// <summary>
        /// Most keys in the cloud region end in "_warnning" with a doubled n. A resource entry
        /// spelled "_warning" would not match them, and these properties would then return "".
        /// </summary>
        public static string Txt_dlg_CloudConnect_warnning => GetString("txt_dlg_CloudConnect_warnning");

        public static string Txt_dlg_CloudPassword_warnning => GetString("txt_dlg_CloudPassword_warnning");

        public static string Txt_dlg_CloudPassword_error_warnning => GetString("txt_dlg_CloudPassword_error_warnning");

        public static string Txt_dlg_CloudData_warnning => GetString("txt_dlg_CloudData_warnning");

        public static string Txt_dlg_CloudInitialization_warnning => GetString("txt_dlg_CloudInitialization_warnning");

        public static string Txt_dlg_CloudInitialization_use_warnning => GetString("txt_dlg_CloudInitialization_use_warnning");

        /// <summary>
        /// The two string-check messages only supply wording. Whether a value is empty or too long
        /// is decided by whoever shows them, not here.
        /// </summary>
        public static string Txt_dlg_StringIsNullOrEmpty => GetString("txt_dlg_StringIsNullOrEmpty");
        public static string Txt_dlg_StringLength_warnning => GetString("txt_dlg_StringLength_warnning");

        /// <summary>
        /// The MQTT server failure, success, reboot and IP messages each read their own key, so
        /// each can be translated, or left out and read as "", independently of the others.
        /// </summary>
        public static string Txt_dlg_MQTTServer_failed => GetString("txt_dlg_MQTTServer_failed");

        public static string Txt_dlg_MQTTServer_success => GetString("txt_dlg_MQTTServer_success");

        public static string Txt_dlg_MQTTServer_reboot_warnning => GetString("txt_dlg_MQTTServer_reboot_warnning");


        public static string Txt_dlg_MQTTServer_IP_warnning => GetString("txt_dlg_MQTTServer_IP_warnning");

        public static string Txt_dlg_SettingTime_warnning => GetString("txt_dlg_SettingTime_warnning");

        #endregion

        #region 快捷搜索
        public static string Txt_Search_Hint => GetString("txt_search_hint");

        #endregion 

        #region 设置-快捷键
        /// <summary>
        /// The hot-key keys are lower case and carry a "txt_" prefix that the property names lack:
        /// Setting_Quick_Setting_Hot_Key_None reads "txt_setting_quick_setting_hot_key_none".
        /// </summary>
        public static string Setting_Quick_Setting_Hot_Key_None => GetString("txt_setting_quick_setting_hot_key_none");
        public static string Setting_Quick_Setting_Hot_Key_Duplicate_Warnning => GetString("txt_setting_quick_setting_hot_key_duplicate_warnning");
        #endregion

        #region 设备列表
        /// <summary>
        /// The device-list labels are read on each access, so a header bound to them shows whatever
        /// the dictionary holds at the time of the read.
        /// </summary>
        public static string Txt_DeviceList_AllDevices => GetString("txt_DeviceList_AllDevices");
        public static string Txt_DeviceList_RecentlyOpened => GetString("txt_DeviceList_RecentlyOpened");
        #endregion



        #region 说明文档：
        // 以“Txt_”开头的key值，代表界面翻译

        #region 数据日志

        public static string Txt_Function_Diagnostic_DataRecorder_Record_Failed => GetString("txt_Function_Diagnostic_DataRecorder_Record_Failed");

        #region Warning 对话框内容
        /// <summary>
        /// 重复的序列号。
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_Warning_RepeatSerialNumber => GetString("txt_Function_Diagnostic_DataRecorder_Warning_RepeatSerialNumber");
        #endregion

        #endregion

        #region 其他
        #region 标题

        /// Txt_Function_Diagnostic_LiveData_TurbulenceProfile
        public static string Txt_Function_Diagnostic_LiveData_TurbulenceProfile => GetString("txt_Function_Diagnostic_LiveData_TurbulenceProfile");

        #endregion
        #region 按钮

        public static string Txt_Function_Diagnostic_LiveData_Export_GCData => GetString("txt_Function_Diagnostic_LiveData_Export_GCData");

        #endregion

        #region 血缘理解修改

        /// <summary>
        ///  质量
        /// </summary>
        public static string Txt_Mass => GetString("txt_Mass");

        /// <summary>
        ///  能量
        /// </summary>
        public static string Txt_Energys => GetString("txt_Energys");
        #endregion

        #region 弹窗&Toast提示
        #region 标题
        /// <summary>
        ///  Hart温度/压力源
        /// </summary>
        public static string Txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressSource => GetString("txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressSource");

        /// <summary>
        /// Hart温度/压力源默认值
        /// </summary>
        public static string Txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressEqDefauly => GetString("txt_Function_Config_DeviceSelfTest_Name_HartTempOrPressEqDefauly");
        #endregion
        #endregion

        #region 日志
        #region 标题
        /// <summary>
        /// 序号
        /// </summary>
        public static string Txt_Function_Log_Header_Index => GetString("txt_Function_Log_Header_Index");

        /// <summary>
        /// 事件
        /// </summary>
        public static string Txt_Function_Log_Header_Event => GetString("txt_Function_Log_Header_Event");

        /// <summary>
        /// 事件描述
        /// </summary>
        public static string Txt_Function_Log_button_Description => GetString("txt_Function_Log_button_Description");

        /// <summary>
        /// 时间
        /// </summary>
        public static string Txt_Function_Log_Header_Time => GetString("txt_Function_Log_Header_Time");

        /// <summary>
        /// 用户
        /// </summary>
        public static string Txt_Function_Log_Header_User => GetString("txt_Function_Log_Header_User");

        /// <summary>
        /// 日志
        /// </summary>
        public static string Txt_Function_Log_Header_Log => GetString("txt_Function_Log_Header_Log");

        /// <summary>
        /// 状态
        /// </summary>
        public static string Txt_Function_Log_Header_Status => GetString("txt_Function_Log_Header_Status");
        /// <summary>
        /// 序号
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_Index => GetString("txt_Function_Diagnostic_RunningStatus_Header_Index");

        /// <summary>
        /// 类型
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_Type => GetString("txt_Function_Diagnostic_RunningStatus_Header_Type");

        /// <summary>
        /// 警报
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_Alarm => GetString("txt_Function_Diagnostic_RunningStatus_Header_Alarm");

        /// <summary>
        /// 产生时间
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_CreateDate => GetString("txt_Function_Diagnostic_RunningStatus_Header_CreateDate");

        /// <summary>
        /// 解除时间
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_ClearDate => GetString("txt_Function_Diagnostic_RunningStatus_Header_ClearDate");

        /// <summary>
        /// 确认
        /// </summary>
        public static string Txt_Function_Diagnostic_RunningStatus_Header_Ack => GetString("txt_Function_Diagnostic_RunningStatus_Header_Ack");

        /// <summary>
        /// 已报警未解除
        /// </summary>
        public static string Txt_Function_Log_Alarm_AutoClear => GetString("txt_Function_Log_Alarm_AutoClear");

        /// <summary>
        /// 人工解除报警
        /// </summary>
        public static string Txt_Function_Log_Alarm_ManualClear => GetString("txt_Function_Log_Alarm_ManualClear");

        /// <summary>
        /// 已报警
        /// </summary>
        public static string Txt_Function_Log_Alarm_Active => GetString("txt_Function_Log_Alarm_Active");

        /// <summary>
        ///  PathState
        /// </summary>
        public static string Txt_Function_Log_Alarm_PathState => GetString("txt_Function_Log_Alarm_PathState");

        /// <summary>
        ///  PathState：正常
        /// </summary>
        public static string Txt_Function_Log_Alarm_PathState_Items_Normal => GetString("txt_Function_Log_Alarm_PathState_Items_Normal");

        #endregion

        #endregion






        #region 鉴权
        /// <summary>
        /// 鉴权点
        /// </summary>       
        public static string Txt_Identification_Casual => GetString("txt_Identification_Casual");
        /// <summary>
        /// The four role labels read four separate keys. This class only supplies their display
        /// text; it neither defines nor orders the roles.
        /// </summary>
        public static string Txt_Identification_Maintenance => GetString("txt_Identification_Maintenance");
        public static string Txt_Identification_Administrator => GetString("txt_Identification_Administrator");
        public static string Txt_Identification_Manufacturer => GetString("txt_Identification_Manufacturer");
        #endregion


        #region 置零/增益
        #region 警告内容
        /// <summary>
        /// 设置成功
        /// </summary>
        public static string Txt_Setting_Success => GetString("txt_Setting_Success");
        /// <summary>
        /// 设置失败
        /// </summary>
        public static string Txt_Setting_Fail => GetString("txt_Setting_Fail");
        /// <summary>
        /// 提示：打开失败
        /// </summary>
        public static string txt_dlg_Open_Failed => GetString("txt_dlg_Open_Failed");

        /// <summary>
        /// 文件路径不存在
        /// </summary>
        public static string Txt_Setting_Path_Notexist => GetString("txt_Setting_Path_Notexist");

        /// <summary>
        /// IP地址不正确
        /// </summary>
        public static string Txt_Setting_Not_IP => GetString("txt_Setting_Not_IP");
        /// <summary>
        /// 端口不正确
        /// </summary>
        public static string Txt_Setting_Not_Port => GetString("txt_Setting_Not_Port");

        #endregion
        #endregion


        #region 测量单元
        #region 警告内容
        /// <summary>
        /// 测量周期警告
        /// </summary>
        public static string Txt_Function_Config_Initialization_Period_warnning => GetString("txt_Function_Config_Initialization_Period_warnning");
        /// <summary>
        /// 时间警告
        /// </summary>
        public static string Txt_Function_Config_Initialization_ChangeTime_Warning => GetString("txt_Function_Config_Initialization_ChangeTime_Warning");


        #region 单位


        /// <summary>
        /// 流量：立方米/小时
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_FlowUnit_items_cubicmeters => GetString("txt_Function_Config_chooseUnit_FlowUnit_items_cubicmeters");


        /// <summary>
        /// 时间：秒
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_TimeUnit_items_seconds => GetString("txt_Function_Config_chooseUnit_TimeUnit_items_seconds");
        /// <summary>
        /// 时间：分钟
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_TimeUnit_items_minutes => GetString("txt_Function_Config_chooseUnit_TimeUnit_items_minutes");

        /// <summary>
        /// 时间：小时
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_TimeUnit_items_hours => GetString("txt_Function_Config_chooseUnit_TimeUnit_items_hours");

        /// <summary>
        /// 时间：天
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_TimeUnit_items_days => GetString("txt_Function_Config_chooseUnit_TimeUnit_items_days");
        /// <summary>
        /// 公制
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_UnitSystem_Metric => GetString("txt_Function_Config_chooseUnit_UnitSystem_Metric");

        /// <summary>
        /// 英制
        /// </summary>
        public static string Txt_Function_Config_chooseUnit_UnitSystem_Imperial => GetString("txt_Function_Config_chooseUnit_UnitSystem_Imperial");

        #endregion

        #endregion
        #endregion

        #region 功能列表标题名称


        /// <summary>

        /// Modules页：数据记录器
        /// </summary>
        public static string Txt_Modules_Title_Diagnostic_DataRecorder => GetString("txt_Modules_Title_Diagnostic_DataRecorder");


        /// <summary>
        /// Modules页：实时数据
        /// </summary>
        public static string Txt_Modules_Title_Diagnostic_LiveData => GetString("txt_Modules_Title_Diagnostic_LiveData");

        #endregion
        #region 数据记录
        #region 警告
        /// <summary>
        /// 数据记录进行中。你确定要停止记录吗？
        /// </summary>
        public static string txt_Function_Diagnostic_DataRecorder_Record_Warnning => GetString("txt_Function_Diagnostic_DataRecorder_Record_Warnning");
        /// <summary>
        /// 数据回放正在进行中，您要停止回放吗？
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_DeletePlay_warnning => GetString("txt_Function_Diagnostic_DataRecorder_DeletePlay_warnning");
        /// <summary>
        /// “您真的要删除此记录吗？”
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_DeleteRecording_warnning => GetString("txt_Function_Diagnostic_DataRecorder_DeleteRecording_warnning");
        /// <summary>
        /// “您确定要修改当前记录的序列号吗”
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_ReviseRecording_warnning => GetString("txt_Function_Diagnostic_DataRecorder_ReviseRecording_warnning");
        /// <summary>
        /// “您确实要修改此播放的序列号吗？”
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_RevisePlay_warnning => GetString("txt_Function_Diagnostic_DataRecorder_RevisePlay_warnning");
        #endregion


        #endregion
        #region 导航-诊断 
        #region 实时数据
        #region 标题


        /// <summary>
        /// 轨迹趋势图
        /// </summary>
        public static string Txt_Function_Diagnostic_LiveData_TrendChart => GetString("txt_Function_Diagnostic_LiveData_TrendChart");

        /// <summary>
        /// 声音速度
        /// </summary>
        public static string Txt_Function_Diagnostic_LiveData_SOS => GetString("txt_Function_Diagnostic_LiveData_SOS");

        /// <summary>
        /// 新建配置文件
        /// </summary>
        public static string Txt_Function_Diagnostic_LiveData_Profiles_CreateNewProfile => GetString("txt_Function_Diagnostic_LiveData_Profiles_CreateNewProfile");

        /// <summary>
        /// 在此项目输入配置文件名称     
        /// </summary>
        public static string Txt_Function_Diagnostic_LiveData_Profiles_NameofProfile => GetString("txt_Function_Diagnostic_LiveData_Profiles_NameofProfile_");


        /// Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Xtitle
        public static string Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Xtitle => GetString("txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Xtitle");

        /// Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Ytitle
        public static string Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Ytitle => GetString("txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart_Ytitle");

        /// Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Xtitle
        public static string Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Xtitle => GetString("txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Xtitle");

        /// Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Ytitle
        public static string Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Ytitle => GetString("txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart_Ytitle");

        /// Txt_Function_Diagnostic_LiveData_LiveDataSummary
        public static string Txt_Function_Diagnostic_LiveData_LiveDataSummary => GetString("txt_Function_Diagnostic_LiveData_LiveDataSummary");

        /// <summary>
        /// The counter label follows the lower-case-first key rule of its neighbours and, like
        /// them, has no setter.
        /// </summary>
        public static string Txt_Function_Diagnostic_LiveData_Counter => GetString("txt_Function_Diagnostic_LiveData_Counter");

        /// Txt_Function_Diagnostic_LiveData_VelocityProfileChart
        public static string Txt_Function_Diagnostic_LiveData_VelocityProfileChart => GetString("txt_Function_Diagnostic_LiveData_VelocityProfileChart");

        /// Txt_Function_Diagnostic_LiveData_SwirlProfileChart
        public static string Txt_Function_Diagnostic_LiveData_SwirlProfileChart => GetString("txt_Function_Diagnostic_LiveData_SwirlProfileChart");

        /// Txt_Function_Diagnostic_LiveData_VnormProfileChart
        public static string Txt_Function_Diagnostic_LiveData_VnormProfileChart => GetString("txt_Function_Diagnostic_LiveData_VnormProfileChart");

        /// Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart
        public static string Txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart => GetString("txt_Function_Diagnostic_LiveData_SwirlFlatnessRatioChart");

        /// Txt_Function_Diagnostic_HistoricalData_DeviceConfigurationParmeters
        public static string Txt_Function_Diagnostic_HistoricalData_DeviceConfigurationParmeters => GetString("txt_Function_Diagnostic_HistoricalData_DeviceConfigurationParmeters");

        /// Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart
        public static string Txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart => GetString("txt_Function_Diagnostic_LiveData_PBAsymmetryRatioChart");

        /// Txt_Function_Diagnostic_LiveData_SNR
        public static string Txt_Function_Diagnostic_LiveData_SNR => GetString("txt_Function_Diagnostic_LiveData_SNR");

        /// Txt_Function_Diagnostic_LiveData_AGC
        public static string Txt_Function_Diagnostic_LiveData_AGC => GetString("txt_Function_Diagnostic_LiveData_AGC");

        /// Txt_Function_Diagnostic_LiveData_Velocity
        public static string Txt_Function_Diagnostic_LiveData_Velocity => GetString("txt_Function_Diagnostic_LiveData_Velocity");

        /// Txt_Function_Diagnostic_LiveData_Vnorm
        public static string Txt_Function_Diagnostic_LiveData_Vnorm => GetString("txt_Function_Diagnostic_LiveData_Vnorm");
        #endregion
        #endregion
        #region SOS-Calculator
        #region 报告
        #region Chart类型
        /// <summary>
        /// OK
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Chart_Good => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Chart_Good");

        /// <summary>
        /// 声音速度
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Chart_SOS => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Chart_SOS");

        /// <summary>
        /// 速度
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Chart_Velocity => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Chart_Velocity");

        /// <summary>
        /// AGC
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Chart_AGC => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Chart_AGC");

        /// <summary>
        /// SNR
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Chart_SNR => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Chart_SNR");
        /// <summary>
        /// 除ESOS外，报表chart显示文案为："Swirl Flatness Ratio"
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Chart_SwirlFlatnessRatio => GetString("txt_Function_Diagnostic_SOSCalculator_Chart_SwirlFlatnessRatio");
        /// <summary>
        /// 除ESOS外，报表chart显示文案为："Plane Balance"
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_PBAsymmetryRatio => GetString("txt_Function_Diagnostic_SOSCalculator_PBAsymmetryRatio");
        #endregion

        #region 报告内容
        /// <summary>
        /// The SOS-calculator report labels that follow are plain one-to-one key lookups with no
        /// setters. A report built from them gets "" for every entry the active dictionary lacks,
        /// so a partly filled dictionary gives blank labels rather than an exception.
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Name => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Name");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_OK => GetString("txt_Function_Diagnostic_SOSCalculator_Report_OK");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Alarm => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Alarm");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Footer => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Footer");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_DateTime => GetString("txt_Function_Diagnostic_SOSCalculator_Report_DateTime");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_State => GetString("txt_Function_Diagnostic_SOSCalculator_Report_State");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_StatePath => GetString("txt_Function_Diagnostic_SOSCalculator_Report_StatePath");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Pressure => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Pressure");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Temperature => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Temperature");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Flow => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Flow");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_GoodPath => GetString("txt_Function_Diagnostic_SOSCalculator_Report_GoodPath");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_SOS => GetString("txt_Function_Diagnostic_SOSCalculator_Report_SOS");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_SOSPath => GetString("txt_Function_Diagnostic_SOSCalculator_Report_SOSPath");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Velocity => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Velocity");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_VelPath => GetString("txt_Function_Diagnostic_SOSCalculator_Report_VelPath");
        /// <summary>
        /// Up and Dn variants are separate keys for AGC, SNR and T, six in all from here to
        /// TPathDn. Both keys of a pair must exist for both directions to be labelled.
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_AGCPathUp => GetString("txt_Function_Diagnostic_SOSCalculator_Report_AGCPathUp");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_AGCPathDn => GetString("txt_Function_Diagnostic_SOSCalculator_Report_AGCPathDn");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_SNRPathUp => GetString("txt_Function_Diagnostic_SOSCalculator_Report_SNRPathUp");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_SNRPathDn => GetString("txt_Function_Diagnostic_SOSCalculator_Report_SNRPathDn");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_TPathUp => GetString("txt_Function_Diagnostic_SOSCalculator_Report_TPathUp");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_TPathDn => GetString("txt_Function_Diagnostic_SOSCalculator_Report_TPathDn");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_ProfileFactor => GetString("txt_Function_Diagnostic_SOSCalculator_Report_ProfileFactor");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Swirl => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Swirl");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_PlaneBalance => GetString("txt_Function_Diagnostic_SOSCalculator_Report_PlaneBalance");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Asymmetry => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Asymmetry");
        /// <summary>
        /// Each of the four Vm labels (Fwd, EFwd, Rev, ERev) reads one key. Nothing links them, so
        /// a missing entry blanks only its own label.
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_VmFwd => GetString("txt_Function_Diagnostic_SOSCalculator_Report_VmFwd");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_VmEFwd => GetString("txt_Function_Diagnostic_SOSCalculator_Report_VmEFwd");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_VmRev => GetString("txt_Function_Diagnostic_SOSCalculator_Report_VmRev");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_VmERev => GetString("txt_Function_Diagnostic_SOSCalculator_Report_VmERev");
        /// <summary>
        /// WeightedAverage, Minimum, Maximum, WAvgMin and MaxWavg are five independent labels. This
        /// class computes none of these values; it only names them.
        /// </summary>
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_WeightedAverage => GetString("txt_Function_Diagnostic_SOSCalculator_Report_WeightedAverage");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Minimum => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Minimum");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_Maximum => GetString("txt_Function_Diagnostic_SOSCalculator_Report_Maximum");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_WAvgMin => GetString("txt_Function_Diagnostic_SOSCalculator_Report_WAvgMin");
        public static string Txt_Function_Diagnostic_SOSCalculator_Report_MaxWavg => GetString("txt_Function_Diagnostic_SOSCalculator_Report_MaxWavg");
        #endregion
        #endregion
        #endregion
        #region 干燥机仿真计算器
        #region 报告
        /// <summary>
        /// The key keeps a "Modules_Title_" prefix although this region is about a report. The
        /// region a property sits in has no effect on lookups.
        /// </summary>
        public static string Txt_Modules_Title_Diagnostic_DryMeasurement_Report_Demo_Name => GetString("txt_Modules_Title_Diagnostic_DryMeasurement_Report_Demo_Name");
        #endregion
        #endregion
        #region 警报

        #region 报警类型
        /// <summary>
        /// 自定义
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_CustomAlarm => GetString("txt_Function_Diagnostic_Alarms_CustomAlarm");

        /// <summary>
        /// ** 表报警
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_MeterAlarm => GetString("txt_Function_Diagnostic_Alarms_MeterAlarm");

        /// <summary>
        /// MCU 接口警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_MCUAlarm => GetString("txt_Function_Diagnostic_Alarms_MCUAlarm");

        /// <summary>
        /// APU接口报警
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_APUAlarm => GetString("txt_Function_Diagnostic_Alarms_APUAlarm");

        /// <summary>
        /// 云报警
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_CloudAlarm => GetString("txt_Function_Diagnostic_Alarms_CloudAlarm");

        /// <summary>
        /// 主板接口警报      
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_COMBoardAlarm => GetString("txt_Function_Diagnostic_Alarms_COMBoardAlarm");

        /// <summary>
        /// FPGA报警      
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_FPGAAlarm => GetString("txt_Function_Diagnostic_Alarms_FPGAAlarm");

        /// <summary>
        ///  输入1警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_Input1Alarm => GetString("txt_Function_Diagnostic_Alarms_Input1Alarm");

        /// <summary>
        /// 输入2警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_Input2Alarm => GetString("txt_Function_Diagnostic_Alarms_Input2Alarm");

        /// <summary>
        /// RTD输入警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_RTDInputAlarm => GetString("txt_Function_Diagnostic_Alarms_RTDInputAlarm");

        /// <summary>
        /// 输出1警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_Output1Alarm => GetString("txt_Function_Diagnostic_Alarms_Output1Alarm");

        /// <summary>
        /// 输出2警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_Output2Alarm => GetString("txt_Function_Diagnostic_Alarms_Output2Alarm");

        /// <summary>
        /// 路径状态警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_PathStateAlarm => GetString("txt_Function_Diagnostic_Alarms_PathStateAlarm");

        /// <summary>
        /// WiFi警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_WiFiAlarm => GetString("txt_Function_Diagnostic_Alarms_WiFiAlarm");

        /// <summary>
        /// 命令失败
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_100 => GetString("txt_Function_Diagnostic_Alarms_100");

        /// <summary>
        /// 传感器故障
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_200 => GetString("txt_Function_Diagnostic_Alarms_200");

        /// <summary>
        /// 测量警报
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_300 => GetString("txt_Function_Diagnostic_Alarms_300");

        /// <summary>
        /// 路径故障
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_400 => GetString("txt_Function_Diagnostic_Alarms_400");

        /// <summary>
        /// 故障
        /// </summary>
        public static string Txt_Function_Diagnostic_Alarms_500 => GetString("txt_Function_Diagnostic_Alarms_500");

        #endregion

        #endregion
        #region 点指纹图
        #region Warning 对话框内容
        /// <summary>
        /// The only entry in its region and without a summary. Its text comes only from the
        /// resource entry with this exact key.
        /// </summary>
        public static string Txt_Function_Diagnostic_Waveform_Warning => GetString("txt_Function_Diagnostic_Waveform_Warning");
        #endregion

        #endregion

        #region 指纹图
        #region Warning 对话框内容
        /// <summary>
        /// “少于两个点击指纹将被添加到比较。你想继续吗？”
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_Create_warnning => GetString("txt_Function_Diagnostic_Fingerprint_Create_warnning");

        /// <summary>
        /// 指纹图创建成功
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_CreateSuccessfully => GetString("txt_Function_Diagnostic_Fingerprint_CreateSuccessfully");

        /// <summary>
        /// 指纹图创建失败
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_CreateFailed => GetString("txt_Function_Diagnostic_Fingerprint_CreateFailed");

        /// <summary>
        /// 您可以导入最大种类的指纹图：[0]，当前导入：[1]
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_Import_warnning => GetString("txt_Function_Diagnostic_Fingerprint_Import_warnning");

        /// <summary>
        /// “有重复的指纹：”
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_RepeatSerialNumber_warnning => GetString("txt_Function_Diagnostic_Fingerprint_RepeatSerialNumber_warnning");

        /// <summary>
        /// 确定要删除此指纹吗？
        /// </summary>
        public static string Txt_Function_Diagnostic_Fingerprint_Delete_warnning => GetString("txt_Function_Diagnostic_Fingerprint_Delete_warnning");
        #endregion
        #endregion


        #region diagnose
        /// <summary>
        /// Txt_Totalizers reads "txt_Totalizers". Like every read-only property after it, it
        /// returns "" when the active dictionary lacks the key and null when the entry is not a
        /// string.
        /// </summary>
        public static string Txt_Totalizers => GetString("txt_Totalizers");
        #endregion
        #endregion

        #endregion


        #region 初始化
        #region 警告内容
        /// <summary>
        /// 置零警告
        /// </summary>
        public static string Txt_Function_Config_Initialization_ZeroMeter_Warnning => GetString("txt_Function_Config_Initialization_ZeroMeter_Warnning");

        /// <summary>
        /// 清零总计警告
        /// </summary>
        public static string Txt_Function_Config_Initialization_ResetTotalizers_Warnning => GetString("txt_Function_Config_Initialization_ResetTotalizers_Warnning");

        /// <summary>
        /// 清零总计失败
        /// </summary>
        public static string Txt_Function_Config_Initialization_ResetTotalizers_Failed => GetString("txt_Function_Config_Initialization_ResetTotalizers_Failed");


        #endregion
        #endregion
        #region 用户管理
        #region 警告内容



        /// <summary>
        /// 请输入标识与用户名
        /// </summary>
        public static string Txt_Function_Config_UserManagement_ChangePassword => GetString("txt_Function_Config_UserManagement_ChangePassword");

        /// <summary>
        /// “密码不能为空”
        /// </summary>
        public static string Txt_Function_Config_UserManagement_Psaaword_warning => GetString("txt_Function_Config_UserManagement_Psaaword_warning");
        /// <summary>
        /// “用户不能为空。”
        /// </summary>
        public static string Txt_Function_Config_UserManagement_User_warning => GetString("txt_Function_Config_UserManagement_User_warning");

        /// <summary>
        /// “密码不匹配”
        /// </summary>
        public static string Txt_Function_Config_UserManagement_PsaawordMatch_warning => GetString("txt_Function_Config_UserManagement_PsaawordMatch_warning");

        #endregion
        #endregion


        #region 设备&&站点配置
        #region 警告内容
        /// <summary>
        /// <设备标识符不能为空。
        /// </summary>
        public static string Txt_Function_Config_DeviceSiteInformation_Namenotempty => GetString("txt_Function_Config_DeviceSiteInformation_Namenotempty");
        #endregion
        #endregion

        #region 制造商
        #region 警告内容
        /// <summary>
        /// 序列号已存在。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_SNRepetitiveWarnning => GetString("txt_Function_Config_Manufacturer_SNRepetitiveWarnning");
        /// <summary>
        /// 在保存此设置到EZFLO端子盒之前，您是否要先更改序列号
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_SaveSN => GetString("txt_Function_Config_Manufacturer_SaveSN");

        /// <summary>
        /// 请求的Re高范围(N)值在前Re截止(S)范围之外
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_PosMFReyNWarning => GetString("txt_Function_Config_Manufacturer_PosMFReyNWarning");
        /// <summary>
        /// 请求的Re低范围(N)值在前Re截止(S)范围之外
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_NegMFReyNWarning => GetString("txt_Function_Config_Manufacturer_NegMFReyNWarning");

        /// <summary>
        /// 请求的正流量或体积通量F因子值在之前的Re截止（S）范围之外。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_PosMFFWarning => GetString("txt_Function_Config_Manufacturer_PosMFFWarning");
        /// <summary>
        /// 请求的反向流量或体积通量F因子值在之前的Re截止（S）范围之外。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_NegMFWarning => GetString("txt_Function_Config_Manufacturer_NegMFWarning");


        /// <summary>
        /// 请求的Factory Re高范围(N)值在前Re截止(S)范围之外
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_PosFtyMFReyNWarning => GetString("txt_Function_Config_Manufacturer_PosFtyMFReyNWarning");
        /// <summary>
        /// 请求的Factory Re低范围(N)值在前Re截止(S)范围之外
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_NegFtyMFReyNWarning => GetString("txt_Function_Config_Manufacturer_NegFtyMFReyNWarning");

        /// <summary>
        /// 请求的正流量或体积通量Factory F因子值在之前的Re截止（S）范围之外。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_PosFtyMFFWarning => GetString("txt_Function_Config_Manufacturer_PosFtyMFFWarning");
        /// <summary>
        /// 请求的反向流量或体积通量Factory F因子值在之前的Re截止（S）范围之外。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_NegFtyMFWarning => GetString("txt_Function_Config_Manufacturer_NegFtyMFWarning");


        /// <summary>
        /// Velocity Cutoff Limit / Coefficient (7.5.8)的上限比例系数越大，保留的总数越多        
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_vel_upper_limitBeforeWarning => GetString("txt_Function_Config_Manufacturer_vel_upper_limitBeforeWarning");

        /// <summary>
        /// ，下一个值将被记录下来。
        /// </summary>
        public static string Txt_Function_Config_Manufacturer_vel_upper_limitAfterWarning => GetString("txt_Function_Config_Manufacturer_vel_upper_limitAfterWarning");


        #endregion
        #endregion

        #region 校准
        #region 警告内容
        /// <summary>
        /// 固定流溢出计时表请求配置了一个小于同路径报警值的因子。
        /// </summary>
        public static string Txt_Function_Config_Calibration_Factor_Warning => GetString("txt_Function_Config_Calibration_Factor_Warning");

        /// <summary>
        /// 速度系数
        /// </summary>
        public static string Txt_Function_Config_Calibration_VelocityWarning => GetString("txt_Function_Config_Calibration_VelocityWarning");

        /// <summary>
        /// 系数
        /// </summary>
        public static string Txt_Function_Config_Calibration_FactorWarning => GetString("txt_Function_Config_Calibration_FactorWarning");
        /// <summary>
        /// 修正因子
        /// </summary>
        public static string Txt_Function_Config_Calibration_CorrectionFactorWarning => GetString("txt_Function_Config_Calibration_CorrectionFactorWarning");
        #endregion
        #endregion

        #region 诊断
        #region 警告内容
        /// <summary>
        /// 请选择通道
        /// </summary>
        public static string Txt_Function_Config_Initialization_ZeroMeter_PathWarning => GetString("txt_Function_Config_Initialization_ZeroMeter_PathWarning");

        /// <summary>
        /// 请选择增益
        /// </summary>
        public static string Txt_Function_Config_Initialization_Gain_PathWarning => GetString("txt_Function_Config_Initialization_Gain_PathWarning");
        #endregion
        #endregion

        #region I/O配置
        /// <summary>
        /// 提示-Modbus 流量方向值不能相同
        /// </summary>
        public static string Txt_Function_Config_IOConfiguration_Modbus_Warning => GetString("txt_Function_Config_IOConfiguration_Modbus_Warning");

        /// <summary>
        /// 提示-Modbus 气体默认密摩尔或质量百分比（%）之和必须在99.999999%～100.000001%之间。
        /// </summary>
        public static string Txt_Function_Config_IOConfiguration_Modbus_Gas_Default_Warning => GetString("txt_Function_Config_IOConfiguration_Modbus_Gas_Default_Warning");

        /// <summary>
        /// 提示-Modbus 气体未设置密摩尔或质量百分比（%）之和必须在99.999999%～100.000001%之间。
        /// </summary>
        public static string Txt_Function_Config_IOConfiguration_Modbus_Gas_Normalization_Warning => GetString("txt_Function_Config_IOConfiguration_Modbus_Gas_Normalization_Warning");

        /// <summary>
        /// &gt;当地最大允许偏差
        /// </summary>
        public static string Txt_Function_Config_IOConfiguration_AIResulCal_Warning => GetString("txt_Function_Config_IOConfiguration_AIResulCal_Warning");
        #endregion


        #region 历史数据
        #region 导航-诊断
        #region 右侧边目录
        #region 数据记录器
        #region Warning 对话框内容
        /// <summary>
        /// “记录中：100%第一个查看数据报告前的记录完成。”
        /// </summary>
        public static string Txt_Function_Diagnostic_DataRecorder_Record_Text => GetString("txt_Function_Diagnostic_DataRecorder_Record_Text");


        #endregion
        #endregion
        #region 事件报告
        /// <summary>
        /// PathState: 0
        /// </summary>
        public static string Txt_LiveData_Dashboard_PathEvent => GetString("txt_LiveData_Dashboard_PathEvent");

        #endregion
        #endregion
        #endregion
        #endregion

        #endregion

    }

}
