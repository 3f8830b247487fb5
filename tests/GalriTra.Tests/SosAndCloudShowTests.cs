using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Helper;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.Protocol;
using GalriTra.Module.Workbench.Config.ViewModels;
using GalriTra.Module.Workbench.Diagnostic.ViewModels;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The SOS calculator's speed of sound (AGA10Helper on a SOSCompositionModel set up as the
    /// calculator screens set it: pressure in absolute kPa, temperature in °C), and the cloud
    /// show's trends (total, SOS, flow) and the configuration it adds a meter with, against the cloud
    /// API stand-in. The view models of these screens derive from WPF types or build WPF chart
    /// series and cannot be created here, so the tests go through the code they call.
    /// </summary>
    [Collection(nameof(CloudFixture))]
    public class SosAndCloudShowTests
    {
        private readonly CloudFixture fixture;

        public SosAndCloudShowTests(CloudFixture fixture)
        {
            this.fixture = fixture;
            // The gas model takes its default units, and the live samples their display units,
            // from the system setting, which would otherwise be read from the program database.
            GlobalDataParameter.SystemSetting = new SystemSettingModel();
        }

        /// <summary>
        /// Gulf Coast gas (AGA 8 / AGA 10 reference composition, mole %) against the AGA 10 speeds
        /// of sound J. P. Smith and J. Clancy publish for it in "Calculating the speed of sound in
        /// natural gas – AGA Report No. 10", Table 2, in ft/s rounded to 0.1 (gauge pressures on an
        /// atmosphere of 14.73 psia). The tolerance is that rounding, 0.05 ft/s (under 0.004 %).
        /// </summary>
        [Theory]
        [InlineData(200, 60, 1394.4)]
        [InlineData(500, 60, 1372.4)]
        [InlineData(200, 30, 1351.1)]
        [InlineData(500, 120, 1461.9)]
        public void GulfCoastGasGivesThePublishedAga10SpeedOfSound(double psig, double fahrenheit, double publishedFeetPerSecond)
        {
            var gas = new SOSCompositionModel
            {
                Methane = 96.5222,
                Nitrogen = 0.2595,
                CO2 = 0.5956,
                Ethane = 1.8186,
                Propane = 0.4596,
                IButane = 0.0977,
                NButane = 0.1007,
                IPentane = 0.0473,
                NPentane = 0.0324,
                NHexane = 0.0664,
                PfPressureUnit = PressureUnitEnum.kPa,
                TfTemperatureUnit = TemperatureUnitEnum.C,
                Pf = (psig + 14.73) * 6.894757,
                Tf = (fahrenheit - 32) * 5 / 9
            };

            double feetPerSecond = AGA10Helper.AGA10Execute(gas).DSOS / 0.3048;

            Assert.InRange(feetPerSecond, publishedFeetPerSecond - 0.05, publishedFeetPerSecond + 0.05);
        }

        /// <summary>
        /// The add path's cloud login (IniCloudConfiData) sets the device's token, cloud id and
        /// latest cloud configuration, with the time zone the poller shifts the time by; the
        /// poller's CloudGetDataLastest gives each trend its value: the totalizer, one SOS per
        /// configured path, and the flow.
        /// </summary>
        [Fact]
        public async Task AShownDeviceGetsItsCloudConfigAndALatestSampleForEachTrend()
        {
            var device = new DeviceInfoModel { SN = "01621030000001", CloudPassword = "Device#0001" };
            Assert.True(DeviceHttpDataFactory.IniCloudConfiData(device));
            Assert.StartsWith("Bearer ", device.XAuthorization);
            Assert.NotEmpty(device.DeviceID);
            Assert.Equal(("Station A (inlet)", DeviceModelEnum.TUS_6_4, 480), (device.CloudDeviceConfig.DeviceName, device.CloudDeviceConfig.DeviceModel, device.CloudDeviceConfig.TimeZone));

            var result = await DeviceHttpDataFactory.CloudGetDataLastest(device, HTTPDataType.LiveData);

            Assert.True(result.ResultBool, result.Error);
            var sample = (LiveDataModel)result.ResultObject;
            Assert.Equal(device.CloudDeviceConfig.PathCount, sample.SOSWithUnit.Length);
            Assert.True(sample.Totalizers[0] > 0);
            Assert.InRange(sample.FlowWithUnit[0], 80, 160);
            Assert.InRange(sample.Time.ToLocalTime(), DateTime.Now.AddMinutes(-2), DateTime.Now);
        }

        /// <summary>
        /// The initialization wizard registers a new meter, sends it the cloud settings and pushes
        /// the meter's configuration to the cloud over MQTT (TLS) as the registered account; until
        /// then the cloud show cannot add the meter, afterwards its add reads that configuration.
        /// </summary>
        [Fact]
        public async Task AMeterTheWizardPushedIsAddedToTheCloudShowWithItsConfiguration()
        {
            GlobalDataParameter.MqttDomain = "localhost";
            GlobalDataParameter.MqttPort = fixture.MqttPort;
            Assert.True((await fixture.LoginManufacturerAsync()).ResultBool);
            string sn = "01621030002001";
            var initial = (DeviceCloudInitialModel)DeviceHttpDataFactory.CloudDeviceInitialize(sn).ResultObject;
            var device = new DeviceInfoModel { SN = sn, CloudPassword = initial.customerPassword };
            var config = new DeviceConfigModel
            {
                SerialNumber = sn, DeviceName = "Station C", TimeZone = 60, IV = initial.iv, CloudDomainName = GlobalDataParameter.MqttDomain,
                CloudPort = GlobalDataParameter.MqttPort, CloudUserName = initial.mqttAccount, CloudPubTopic = GlobalDataParameter.MqttPortTopic
            };
            Assert.False(DeviceHttpDataFactory.IniCloudConfiData(device));

            var client = new MqttSLClient(GlobalDataParameter.MqttDomain, GlobalDataParameter.MqttPort, config.CloudUserName, "", new X509Certificate(GlobalDataParameter.CerBytes));
            await client.Start();
            Assert.True(client.IsConnected);
            await client.PublishAsync(GlobalDataParameter.MqttPortTopic, MQTTHelper.BuildPayload(new ConfigurationJson { Configuration = config }, "4G"));
            await client.Stop();

            // The cloud keeps the push as it arrives, a moment after the client has sent it.
            bool added = false;
            for (int i = 0; i < 100 && !(added = DeviceHttpDataFactory.IniCloudConfiData(device)); i++)
            {
                await Task.Delay(100);
            }
            Assert.True(added);
            Assert.Equal(("Station C", 60, sn), (device.CloudDeviceConfig.DeviceName, device.CloudDeviceConfig.TimeZone, device.CloudDeviceConfig.CloudUserName));
        }

        /// <summary>
        /// A test point passes while the meter's SOS lies within the meter's own limit
        /// (MeterVsAgaSosDiff, 50 m/s by default) of the AGA 10 SOS, the limit included, and
        /// fails beyond it.
        /// </summary>
        [Fact]
        public void ATestPointPassesOnlyWithinTheMeterLimitOfTheAga10SpeedOfSound()
        {
            double calculated = AGA10Helper.AGA10Execute(new SOSCompositionModel { Methane = 100, PfPressureUnit = PressureUnitEnum.kPa, Pf = 101.325, TfTemperatureUnit = TemperatureUnitEnum.C, Tf = 15 }).DSOS;
            double limit = new DeviceConfigModel().MeterVsAgaSosDiff;

            Assert.True(new SOSTestPointModel { MeasuredSOS = calculated + limit, CalculatedSOS = calculated, Limit = limit }.IsOK);
            Assert.True(new SOSTestPointModel { MeasuredSOS = calculated - limit, CalculatedSOS = calculated, Limit = limit }.IsOK);
            Assert.False(new SOSTestPointModel { MeasuredSOS = calculated - limit - 0.01, CalculatedSOS = calculated, Limit = limit }.IsOK);
        }
    }
}
