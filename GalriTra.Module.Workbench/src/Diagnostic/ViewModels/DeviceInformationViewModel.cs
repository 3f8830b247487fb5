/*
 * Keeps CurrentLiveDataModel in step with live data for this view model's device. While loaded, it
 * listens for LiveDataParameter messages on the publishing thread and replaces the model when the
 * SN matches.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using Prism.Events;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DeviceInformationViewModel : ModuleBaseViewModel
    {
        /// <summary>
        /// Starts as an empty model, so bindings have an object before the first message arrives.
        /// </summary>
        private LiveDataModel currentLiveDataModel = new LiveDataModel();

        public override void OnLoad()
        {
            this.Subscribe<LiveDataParameter>(UpdateLiveData, ThreadOption.PublisherThread);
            base.OnLoad();
        }

        public override void OnClose()
        {
            this.Unsubscribe<LiveDataParameter>(UpdateLiveData);
            base.OnClose();
        }

        public LiveDataModel CurrentLiveDataModel
        {
            get { return currentLiveDataModel; }
            set
            {
                this.SetProperty(ref currentLiveDataModel, value);
            }
        }

        private void UpdateLiveData(LiveDataParameter liveDataParameter)
        {
            if (SN == liveDataParameter.SN)
            {
                // The whole model is replaced, so SetProperty notifies bindings once for each
                // message.
                CurrentLiveDataModel = liveDataParameter.LiveData;
            }
        }
    }
}
