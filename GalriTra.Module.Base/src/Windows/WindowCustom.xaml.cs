/*
 * Settings popup with tabs for settings, help, about and network connection, created anew for each
 * request through MEF with its view model injected as the DataContext. ShowWithType picks the
 * starting tab and then shows the window modally. On load the view model is initialised and then
 * given this window as its current dependency object; on unload it is told to release. When the
 * user edits the IP box, the last connection result is cleared.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Resource;
using Microsoft.Win32;
using Prism.Events;
using System.Diagnostics;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.ComponentModel.Composition;
using GalriTra.Util;

namespace GalriTra.Module.Base.Windows
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowCustom : GalriTra.Util.Control.PopupWindow
    {
        public WindowCustom()
        {
            InitializeComponent();
            this.btnCancel.Click += (object sender, RoutedEventArgs e) =>
            {
                this.Close();
            };
            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
                    // The window is handed over only after OnLoad has run, so work done in OnLoad
                    // cannot yet reach this window through the view model.
                    this.ViewModel.CurrentDependencyObject = this;
                }
            };
            this.Unloaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.Unload();
                }
            };
        }
        /// <summary>
        /// MEF sets this import after construction; the getter yields null whenever DataContext is
        /// not a WinCustomViewModel, which is why each lifecycle handler checks for null.
        /// </summary>
        [Import]
        public WinCustomViewModel ViewModel
        {
            get { return this.DataContext as WinCustomViewModel; }
            set { this.DataContext = value; }
        }

        public void ShowWithType(string type)
        {
            // Matching is exact and case-sensitive; any other value, including null, leaves
            // whatever tab is already selected.
            if (type == "Setting")
            {
                this.tabSetting.IsSelected = true;
            }
            else if (type == "Help")
            {
                this.tabHelp.IsSelected = true;
            }
            else if (type == "About")
            {
                this.tabAbout.IsSelected = true;
            }
            else if (type == "NetworkConnection")
            {
                this.tabNetworkConnection.IsSelected = true;
            }
           
            // Blocks until the window closes, so the caller resumes only after the user leaves the
            // dialog.
            this.ShowDialog();
        }


        private void hyperLink_Click(object sender, RoutedEventArgs e)
        {
            // UseShellExecute lets the operating system open the resource text with its registered
            // default handler instead of starting it as an executable.
            Process.Start(new ProcessStartInfo(Strings.Txt_Setting_About_Website_Valtatia) { UseShellExecute = true });
        }

        private void textBoxIP_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Only edits made while the box has focus clear the result, so text set through a
            // binding leaves it in place.
            if (tb.IsFocused)
            {
                this.ViewModel.ConnectionResult = null;
            }
        }
    }
}
