/*
 * Manufacturer login dialog guarded by an image verification code. On load, after each failed
 * login and on a click on the image, it fetches a fresh code, decodes its base64 image into
 * imgCode and keeps the code key. Confirm needs user, password, typed code and a fetched code. It
 * shows a loading overlay and runs CloudManufacturerLogin on a worker thread, then returns to the
 * UI thread to either close with Result OK or show an error and fetch a new code.
 */
using GalriTra.Base.Controls;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Control;
using GalriTra.Util.Extension;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace GalriTra.Module.Base.Windows
{
    /// <summary>
    /// WindowLoginManufacturer.xaml 的交互逻辑
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowLoginManufacturer : PopupWindow
    {
        /// <summary>
        /// Callers read this rather than DialogResult: a successful login sets OK without setting
        /// DialogResult, Cancel sets Cancel, and closing any other way leaves No.
        /// </summary>
        public MessageBoxResult Result = MessageBoxResult.No;
        /// <summary>
        /// Null until a fetch succeeds; a failed refresh keeps the previous code.
        /// </summary>
        VerificationCode verificationCode;
        public WindowLoginManufacturer()
        {
            InitializeComponent();

            Loaded += WindowLoginManufacturer_Loaded;
            btnCancel.Click += (sender, e) =>
             {
                 this.DialogResult = false;
                 this.Result = MessageBoxResult.Cancel;
                 this.Close();
             };
        }

        private void WindowLoginManufacturer_Loaded(object sender, RoutedEventArgs e)
        {
            GetVerificationCode();
        }
        public ICommand ConfirmCommand
        {
            get
            {
                return new GenericCommand()
                {
                    CanExecuteCallback = obj =>
                    {
                        return !string.IsNullOrEmpty(txtUser.Text) && !string.IsNullOrEmpty(txtPassword.Password) && !string.IsNullOrEmpty(txtCode.Text) && !verificationCode.IsNull();
                    },
                    ExecuteCallback = obj =>
                    {
                        this.ucLoading.Visibility = Visibility.Visible;
                        //投线程执行，保证，进度条能正常显示
                        var user = txtUser.Text;
                        var password = txtPassword.Password;
                        var code = txtCode.Text;
                        var codeKey = verificationCode.codeKey;
                        Task.Run(() =>
                        {
                            var value = DeviceHttpDataFactory.CloudManufacturerLogin(user, password, code, codeKey);
                            // Dispatcher.Invoke moves back to the UI thread, which owns the
                            // controls updated below.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (value.ResultBool)
                                {
                                    this.Result = MessageBoxResult.OK;
                                    this.Close();
                                }
                                else
                                {
                                    txtError.Visibility = Visibility.Visible;
                                    // Code "10100" gets the verification-code error text, and
                                    // every other failure gets the generic login warning.
                                    if (value.Code == "10100")
                                    {
                                        txtError.Text = Strings.Txt_LoginWindow_VerificationCode_Error;
                                    }
                                    else
                                        txtError.Text = Strings.Txt_dlg_Login_warning;

                                    // A new code is fetched after every failure, so the user must
                                    // type the new one.
                                    GetVerificationCode();
                                }
                                this.ucLoading.Visibility = Visibility.Collapsed;
                            });
                        });
                    },
                };
            }
        }
        /// <summary>
        /// Calls CloudVerificationCode synchronously on the calling thread, which here is always
        /// the UI thread.
        /// </summary>
        private void GetVerificationCode()
        {
            var temp = DeviceHttpDataFactory.CloudVerificationCode();
            if (temp.ResultBool)
            {
                verificationCode = temp.ResultObject as VerificationCode;
                var img = verificationCode.codeImage;
                // Keeps only the text after the first comma, so a prefix such as
                // "data:image/png;base64," is dropped; with no comma, IndexOf gives -1 and the
                // whole string is decoded.
                var str = img.Substring(img.IndexOf(",") + 1);

                byte[] arr = System.Convert.FromBase64String(str);
                // BeginInit and EndInit around StreamSource make the bitmap decode the image from
                // the byte stream.
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(arr);
                image.EndInit();
                this.imgCode.Source = image;
                this.imgCode.Visibility = Visibility.Visible;
            }
            else
            {
                this.txtError.Visibility = Visibility.Visible;
                this.txtError.Text = Strings.Txt_dlg_CloudData_warnning;
                this.imgCode.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Closes with Result OK without calling the login service.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            this.Close();
        }

        private void imgCode_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            GetVerificationCode();
        }
    }
}
