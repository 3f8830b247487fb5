using GalriTra.Base.ViewModel;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Model;
using CommonServiceLocator;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.CloudShow.ViewModels
{
    /// <summary>
    /// Holds Items for the window's bindings. Its lifecycle overrides only forward to the base.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]

    public class WindowAddDeviceViewModel : RegionViewModel
    {
        public override void OnLoad()
        {
            base.OnLoad();
        }

        public override void Unload()
        {
            base.Unload();
        }

        public override void OnClose()
        {
            base.OnClose();
        }

        private ObservableCollection<DeviceShowViewModel> items = new ObservableCollection<DeviceShowViewModel>();

        /// <summary>
        /// Assigning Items raises no change notification, so bound views keep the old collection.
        /// Change its contents instead.
        /// </summary>
        public ObservableCollection<DeviceShowViewModel> Items
        {
            get { return items; }
            set
            {
                items = value;
            }

        }
    }
}
