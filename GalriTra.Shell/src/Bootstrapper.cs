using CommonServiceLocator;
using GalriTra.Base.ViewModel;
using GalriTra.Module.Base;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Protocol;
using GalriTra.Module.Workbench;
using GalriTra.Shell.ViewModel;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading.Tasks;

namespace GalriTra.Shell
{
    /// <summary>
    /// Builds the MEF container over the parts' assemblies, makes it the service locator,
    /// initialises the modules and starts the database, the broker, the MQTT client, the UDP
    /// server and the device tree. Run it on the UI thread: the event aggregator takes that
    /// thread's context for its UIThread subscribers.
    /// </summary>
    public class Bootstrapper
    {
        public async Task Run()
        {
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(ShowJsonViewModel).Assembly),
                new AssemblyCatalog(typeof(ModuleBaseModule).Assembly),
                new AssemblyCatalog(typeof(WorkbenchModule).Assembly),
                new AssemblyCatalog(typeof(MainViewModel).Assembly));
            // Thread-safe: parts are also taken from worker threads (a tab's recorder).
            var container = new CompositionContainer(catalog, true);
            var batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionManager>(new RegionManager());
            container.Compose(batch);
            var serviceLocator = new MefServiceLocator(container);
            ServiceLocator.SetLocatorProvider(() => serviceLocator);

            foreach (var module in container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }

            new SqliteDBContext().Dispose();
            MqttSLServer.AddUser(GlobalDataParameter.SmartLinkMqttUser, GlobalDataParameter.SmartLinkMqttPassword);
            await MqttSLServer.StartMQTTServer();
            await DeviceMqttDataFactory.Start();
            DeviceUDPDataFactory.StartUDP();
            NodeFactory.Get();
        }
    }
}
