/*
 * Login popup that MEF creates anew for each request, with its view model as DataContext. The view
 * model closes the window by raising CloseEvent, which is subscribed on load. Cancel closes the
 * window itself with a false dialog result. Load, unload and close are each forwarded to the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Prism.Events;
using System.ComponentModel.Composition;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Util;

namespace GalriTra.Module.Base.Windows
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class WindowLogin : GalriTra.Util.Control.PopupWindow
    {
        public WindowLogin()
        {
            InitializeComponent();
            this.btnCancel.Click += (object sender, RoutedEventArgs e) =>
            {
                // A false DialogResult tells the caller of ShowDialog that login was cancelled;
                // WPF accepts it only while the window is shown as a dialog.
                this.DialogResult = false;
                this.Close();
            };
            this.Loaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnLoad();
                    this.ViewModel.CloseEvent += new Action(ViewModel_CloseEvent);
                }
            };
            this.Unloaded += (object sender, RoutedEventArgs e) =>
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.Unload();
                }
            };
            // Closed is raised however the window was closed, so OnClose runs for Cancel, for
            // CloseEvent and for any other way out.
            this.Closed += (object sender, EventArgs e) => {
                if (this.ViewModel != null)
                {
                    this.ViewModel.OnClose();
                }
            };
        }

        void ViewModel_CloseEvent()
        {
            this.Close();
        }

        [Import]
        public WinLoginViewModel ViewModel
        {
            get { return this.DataContext as WinLoginViewModel; }
            set { this.DataContext = value; }
        }
    }
}
