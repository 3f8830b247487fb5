using CommonServiceLocator;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL;
using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The parts of GalriTra.Module.Base that run without WPF: finding meters in the scan dialog (against the meter
    /// stand-in) and opening a meter offline from the login dialog (on a temporary program
    /// database). The UDP endpoint and the program database are process-wide, so no other test
    /// runs meanwhile: they run in the collection of DataFactoryTests.
    /// </summary>
    [Collection(nameof(DataFactoryTests))]
    public class ModuleBaseTests : IClassFixture<MeterFixture>, IDisposable
    {
        private readonly MeterFixture fixture;

        private readonly string folder = Path.Combine(Path.GetTempPath(), "GalriTra.Tests." + Guid.NewGuid().ToString("N"));

        public ModuleBaseTests(MeterFixture fixture)
        {
            this.fixture = fixture;
            Directory.CreateDirectory(folder);
            SqliteDBContext.DataBaseFile = Path.Combine(folder, "DB.db");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Hands out one event aggregator for every request, as the program's container does.
        /// </summary>
        private class Locator : ServiceLocatorImplBase
        {
            public EventAggregator Events { get; } = new EventAggregator();

            protected override object DoGetInstance(Type serviceType, string key)
            {
                return Events;
            }

            protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
            {
                return new object[] { Events };
            }
        }

        [Fact]
        public async Task ScanAtAnAddressListsTheMeterThatAnswers()
        {
            var scan = new WinScanViewModel { IsIP = true, IP = "127.0.0.1", IsPort = true, Port = fixture.UdpPort };

            await scan.Scan();
            for (int wait = 0; wait < 50 && scan.Devices.Count == 0; wait++)
            {
                await Task.Delay(100);
            }

            var device = Assert.Single(scan.Devices);
            Assert.Equal(("SIM0001", DeviceModelEnum.TUS_6_4, "127.0.0.1", fixture.UdpPort), (device.SN, device.Model, device.IP, device.Port));
            Assert.Equal(fixture.Device.Random, device.Random);
        }

        /// <summary>
        /// A meter from the device list has no Random: the login dialog finds it again at its IP and
        /// port, and the meter then accepts the login.
        /// </summary>
        [Fact]
        public async Task LoginFindsTheRandomOfAMeterFromTheDeviceList()
        {
            var login = new WinLoginViewModel { DeviceInfo = new DeviceInfoModel { SN = "SIM0001", User = "Admin", IP = "127.0.0.1", Port = fixture.UdpPort } };

            Assert.True(await login.FindRandom());
            Assert.Equal(StateEnum.Online, (await MeterFixture.LoginAsync(login.DeviceInfo)).State);
        }

        [Fact]
        public void OpeningOfflinePublishesTheMeterForItsTabAndClosesTheDialog()
        {
            Assert.True(DataFactory.SaveDevice(new DeviceItem { SN = "SIM0001", Name = "Meter 1", Model = "TUS_6_4", OpenTime = DateTime.Now, CloudPassword = "" }, ""));
            // The tree the program builds from the device list at start.
            var allDevices = new GroupViewModel();
            var listed = new DeviceInfoModel { SN = "SIM0001" };
            allDevices.AddNode(new DeviceViewModel(listed));
            typeof(NodeFactory).GetProperty(nameof(NodeFactory.Root)).SetValue(null, new GroupViewModel());
            NodeFactory.Root.AddNode(allDevices);
            var locator = new Locator();
            ServiceLocator.SetLocatorProvider(() => locator);
            var opened = new List<DeviceInfoModel>();
            locator.Events.GetEvent<PubSubEvent<LoginDeviceParameter>>().Subscribe(parameter => opened.Add(parameter.DeviceInfo));
            // The meter as the scan found it: it opens as the tree's instance, at the scan's address.
            var login = new WinLoginViewModel { DeviceInfo = new DeviceInfoModel { SN = "SIM0001", IP = "127.0.0.1" }, Identification = IdentificationEnum.Maintenance };
            bool closed = false;
            login.CloseEvent += () => closed = true;

            login.OfflineCommand.Execute(null);

            var device = Assert.Single(opened);
            Assert.Same(listed, device);
            Assert.Equal((StateEnum.Offline, StateEnum.Offline, IdentificationEnum.Maintenance, "127.0.0.1"), (device.LoginWay, device.State, device.Identification, device.IP));
            Assert.True(closed);
        }
    }
}
