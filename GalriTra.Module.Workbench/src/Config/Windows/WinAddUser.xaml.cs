using GalriTra.Base.Windows;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Resource;
using GalriTra.Util.Control;
using GalriTra.Util.Extension;
using System;
using System.Linq;
using System.Windows;

namespace GalriTra.Module.Workbench.Config.Windows
{
    /// <summary>
    /// Asks for a meter user: name, identification and the password twice. For a modification the
    /// name and identification of the given user are shown and fixed, so only the password changes.
    /// After OK, ReturnValue holds the user.
    /// </summary>
    public partial class WinAddUser : PopupWindow
    {
        /// <summary>
        /// The user entered; null until OK is pressed with valid entries.
        /// </summary>
        public UserModel ReturnValue { get; private set; }

        public WinAddUser(WindowType windowType, UserModel userModel = null)
        {
            InitializeComponent();
            cmbIdentification.ItemsSource = Enum.GetValues(typeof(IdentificationEnum)).Cast<IdentificationEnum>()
                .ToDictionary(i => i, i => Strings.GetString(i.GetEnumDescription()));
            cmbIdentification.SelectedValue = IdentificationEnum.Casual;
            if (windowType == WindowType.Modification && userModel != null)
            {
                txtUser.Text = userModel.User;
                txtUser.IsEnabled = false;
                cmbIdentification.SelectedValue = userModel.Identification;
                cmbIdentification.IsEnabled = false;
            }
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtUser.Text))
            {
                WinMessageBox.Warnning(Strings.Txt_Function_Config_UserManagement_User_warning, WinMessageBoxButtons.OK);
                return;
            }
            if (string.IsNullOrEmpty(pwdPassword.Password))
            {
                WinMessageBox.Warnning(Strings.Txt_Function_Config_UserManagement_Psaaword_warning, WinMessageBoxButtons.OK);
                return;
            }
            if (pwdPassword.Password != pwdConfirm.Password)
            {
                WinMessageBox.Warnning(Strings.Txt_Function_Config_UserManagement_PsaawordMatch_warning, WinMessageBoxButtons.OK);
                return;
            }
            ReturnValue = new UserModel
            {
                User = txtUser.Text.Trim(),
                PassWord = pwdPassword.Password,
                Identification = (IdentificationEnum)cmbIdentification.SelectedValue,
                Time = DateTime.Now,
            };
            DialogResult = true;
        }
    }
}
