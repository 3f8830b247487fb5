/*
 * Lists, adds, deletes and changes passwords for the user accounts of the device in DeviceInfo,
 * sending each change through DeviceMqttDataFactory. OnLoad reloads UserItems from the device. The
 * commands require DeviceInfo.State to be Online and gather confirmation or input through message
 * boxes and WinAddUser dialogs. They then call private async helpers, which change UserItems only
 * after the device call reports success, so the local list follows what the device accepted.
 * Failures show a warning instead.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Config.Windows;
using GalriTra.Resource;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class UserManagementViewModel : ModuleBaseViewModel
    {

        /// <summary>
        /// Backing field for the select-all box, which is not updated when single rows are checked
        /// or unchecked.
        /// </summary>
        private bool isAllChecked;

        public override void OnLoad()
        {
            base.OnLoad();
            UpdateData();
        }


        public bool IsAllChecked
        {
            get { return isAllChecked; }
            set
            {
                this.SetProperty(ref isAllChecked, value);
                // Pushes the new state onto every loaded user, so turning it on selects each row
                // for ClearMultipleCommand.
                SetAllIsChecked(value);
            }
        }
        private ObservableCollection<UserModel> userItems = new ObservableCollection<UserModel>();
        public ObservableCollection<UserModel> UserItems {
            get { return userItems; }
            set { userItems = value; }
        }
        /// <summary>
        /// Enabled only while online and with at least one checked row, and each read creates a new
        /// command object. After confirmation, the checked users are copied into their own list,
        /// because DeleteUser removes them from UserItems while walking that list.
        /// </summary>
        public ICommand ClearMultipleCommand { get { return new GalriTra.Util.GenericCommand { CanExecuteCallback = (obj) => DeviceInfo.State == Module.DAL.Enum.StateEnum.Online && UserItems.Where(i => i.IsChecked).Count() > 0, ExecuteCallback = (obj) => { var result = WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_UserManagement_Warning_Delete, WinMessageBoxButtons.OK); if (result == true) { var deleteItems = new List<UserModel>(); foreach (var m in UserItems) { if (m.IsChecked) { deleteItems.Add(m); } } DeleteUser(deleteItems); } } }; } }
        /// <summary>
        /// The row's UserModel arrives as the parameter, and any other parameter makes the
        /// confirmed action do nothing.
        /// </summary>
        public ICommand ClearOneCommand { get { return new GalriTra.Util.GenericCommand { CanExecuteCallback = (obj) => DeviceInfo.State == Module.DAL.Enum.StateEnum.Online, ExecuteCallback = (obj) => { var result = WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_UserManagement_Warning_Delete, WinMessageBoxButtons.OK); if (result == true) { if (obj is UserModel) { var deleteItems = new List<UserModel>(); var deleteItem = obj as UserModel; deleteItems.Add(deleteItem); DeleteUser(deleteItems); } } } }; } }
        /// <summary>
        /// A dialog result whose User matches an existing row only triggers a warning, and the
        /// check runs against the loaded list, not the device.
        /// </summary>
        public ICommand AddUserCommand { get { return new GalriTra.Util.GenericCommand { CanExecuteCallback = (obj) => DeviceInfo.State == Module.DAL.Enum.StateEnum.Online, ExecuteCallback = (obj) => { var dialog = new WinAddUser(WindowType.Add); var result = dialog.ShowDialog(); if (result == true) { if (UserItems.Where(item => item.User == dialog.ReturnValue.User).Count() > 0) { WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_UserManagement_Warning_RepeatUser, WinMessageBoxButtons.OK); } else AddUser(dialog.ReturnValue); } } }; } }
        /// <summary>
        /// Manufacturer accounts never get this command, and a non-UserModel parameter also disables
        /// it.
        /// </summary>
        public ICommand ChangePasswordCommand { get { return new GalriTra.Util.GenericCommand { CanExecuteCallback = (obj) => DeviceInfo.State == Module.DAL.Enum.StateEnum.Online && (obj is UserModel && ((UserModel)(obj)).Identification != Module.DAL.Enum.IdentificationEnum.Manufacturer), ExecuteCallback = (obj) => { var userModel = obj as UserModel; var dialog = new WinAddUser(WindowType.Modification, userModel); var result = dialog.ShowDialog(); if (result == true) { ChangeUserPassword(dialog.ReturnValue); } } }; } }

        private void SetAllIsChecked(bool isChecked)
        {
            foreach (var m in UserItems)
            {
                m.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// As async void, this runs without OnLoad waiting for it, and its exceptions never reach a
        /// caller. The list is cleared before the await, so it stays empty until the device
        /// answers.
        /// </summary>
        private async void UpdateData()
        {
            UserItems.Clear();
            var datas = await DeviceMqttDataFactory.UserList(DeviceInfo);
            foreach (var m in datas)
            {
                UserItems.Add(m);
            }
        }

        private async void DeleteUser(List<UserModel> userModels)
        {
            // If any selected account is the logged-in DeviceInfo.User, the whole batch is refused
            // and nothing is sent.
            var items1 = userModels.Where(i => i.User == DeviceInfo.User);
            if (items1.Count() > 0)
            {
                WinMessageBox.Warnning(Resource.Strings.Txt_dlg_DeleteYourself_warning, WinMessageBoxButtons.OK);
                return;
            }
            // Rows are removed from UserItems only after the device confirms the delete.
            if (await DeviceMqttDataFactory.DeleteUser(DeviceInfo, userModels))
            {
                foreach (var m in userModels)
                {
                    UserItems.Remove(m);
                }
            }
            else
            {
                WinMessageBox.Warnning(Resource.Strings.Txt_dlg_DeleteUserFailed, WinMessageBoxButtons.OK);
            }
        }
        private async void AddUser(UserModel userModel)
        {
            // The row is added locally without a reload, so it shows the model returned by the
            // dialog.
            if (await DeviceMqttDataFactory.AddUser(DeviceInfo, userModel))
            {
                UserItems.Add(userModel);
            }
            else
            {
                WinMessageBox.Warnning(Resource.Strings.Txt_dlg_AddUserFailed, WinMessageBoxButtons.OK);
            }
        }
        private async void ChangeUserPassword(UserModel userModel)
        {
            // Only the outcome is reported, and UserItems is left as it is.
            if (await DeviceMqttDataFactory.ChangeUserPassword(DeviceInfo, userModel))
            {
                WinMessageBox.Info(Resource.Strings.Txt_dlg_ChangePasswordSuccessfully, WinMessageBoxButtons.OK);
            }
            else
            {
                WinMessageBox.Warnning(Resource.Strings.Txt_dlg_ChangePasswordFailed, WinMessageBoxButtons.OK);
            }
        }
    }
}
