using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using GalriTra.Util.JsonHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static GalriTra.Module.DAL.Factory.DeviceMqttDataFactory;

namespace GalriTra.Tests
{
    /// <summary>
    /// The configuration screens of GalriTra.Module.Workbench against the meter stand-in. Their view models cannot be
    /// created here (ModuleBaseViewModel holds a WPF DependencyObject), so each test takes the
    /// steps the view model takes, in its order, through the same DAL calls. The broker is
    /// process-wide, so no other test runs meanwhile: they run in the collection of
    /// DataFactoryTests.
    /// </summary>
    [Collection(nameof(DataFactoryTests))]
    public class WorkbenchConfigTests : IClassFixture<MeterFixture>
    {
        /// <summary>
        /// The ParamList of DeviceSiteInfoViewModel.
        /// </summary>
        private static readonly string[] SiteInfoParams = { "DeviceName", "Latitude", "Longitude", "Company", "Address", "Comment", "TimeZone", "TimeZoneName", "TimeFormat" };

        private readonly MeterFixture fixture;

        public WorkbenchConfigTests(MeterFixture fixture)
        {
            this.fixture = fixture;
        }

        private DeviceInfoModel Device => fixture.Device;

        /// <summary>
        /// ModuleConfigBaseViewModel: SetCongigValue copies the config, VerifyIsChanged puts the
        /// JSON names of the changed ParamList fields in props, and SaveConfig sends only those
        /// (ConfigChange), loads them (ConfigLoad) and reads the config back (ReadConfig).
        /// </summary>
        [Fact]
        public async Task SiteInfoSaveSendsOnlyTheChangedFieldsAndReadsThemBack()
        {
            var deviceConfig = await ReadConfig(Device);
            Assert.Equal(("SIM0001", DeviceModelEnum.TUS_6_4, 4), (deviceConfig.SerialNumber, deviceConfig.DeviceModel, deviceConfig.PathCount));
            var deviceConfigNew = JObject.FromObject(deviceConfig).ToObject<DeviceConfigModel>();
            deviceConfigNew.DeviceName = "Station 4";
            deviceConfigNew.Company = "Gas works";

            var props = new List<string>();
            foreach (var item in SiteInfoParams)
            {
                var property = typeof(DeviceConfigModel).GetProperty(item);
                if (JsonConvert.SerializeObject(property.GetValue(deviceConfig)) != JsonConvert.SerializeObject(property.GetValue(deviceConfigNew)))
                {
                    props.Add(deviceConfig.GetJsonDescription(item));
                }
            }
            var jsetting = new JsonSerializerSettings { ContractResolver = new LimitPropsContractResolver(props, true) };
            var data = JObject.Parse(JsonConvert.SerializeObject(deviceConfigNew, Formatting.None, jsetting));
            Assert.Equal(new[] { "DeviceName", "Company" }, data.Properties().Select(p => p.Name));

            Assert.True(await ConfigChange(Device, data));
            Assert.Equal(deviceConfig.DeviceName, (await ReadConfig(Device)).DeviceName);
            Assert.True(await ConfigLoad(Device, "Load"));
            var back = await ReadConfig(Device);
            Assert.Equal(("Station 4", "Gas works", deviceConfig.SerialNumber, deviceConfig.DeviceModel), (back.DeviceName, back.Company, back.SerialNumber, back.DeviceModel));
        }

        /// <summary>
        /// SetCongigValue (and Undo, Restore) copies the config through JSON: a base temperature
        /// with a fraction comes through whole, not cut by BaseTempertureSource sharing its storage.
        /// </summary>
        [Fact]
        public void ConfigCopyKeepsTheBaseTemperature()
        {
            var deviceConfig = new DeviceConfigModel { BaseTemperture = 15.5f };
            Assert.Equal(15.5f, JObject.FromObject(deviceConfig).ToObject<DeviceConfigModel>().BaseTemperture);
        }

        /// <summary>
        /// UserManagementViewModel: AddUserCommand sends the user the add dialog returns, and
        /// ClearMultipleCommand deletes every checked row in one request.
        /// </summary>
        [Fact]
        public async Task UsersAddedAreDeletedTogetherWhenChecked()
        {
            var added = new List<UserModel>
            {
                new UserModel { User = "Shift A", PassWord = "a-1", Identification = IdentificationEnum.Casual, IsChecked = true },
                new UserModel { User = "Shift B", PassWord = "b-1", Identification = IdentificationEnum.Maintenance, IsChecked = true },
            };
            Assert.Equal(new[] { "Admin", "Service" }, (await UserList(Device)).Select(u => u.User));
            foreach (var user in added)
            {
                Assert.True(await AddUser(Device, user));
            }
            Assert.Equal(IdentificationEnum.Maintenance, (await UserList(Device)).Single(u => u.User == "Shift B").Identification);

            Assert.True(await DeleteUser(Device, added.Where(u => u.IsChecked).ToList()));
            Assert.Equal(new[] { "Admin", "Service" }, (await UserList(Device)).Select(u => u.User));
        }

        /// <summary>
        /// DeviceSelfTestViewModel.Test: every item but the two judged from live data is asked of
        /// the meter, and an item the user must watch is stopped afterwards with its stop field.
        /// </summary>
        [Fact]
        public async Task SelfCheckAsksTheMeterForEachItemAndStopsTheWatchedOnes()
        {
            var stopped = new List<string>();
            foreach (DeviceSelfTestEnum item in Enum.GetValues(typeof(DeviceSelfTestEnum)))
            {
                if (item == DeviceSelfTestEnum.Transducer || item == DeviceSelfTestEnum.Hart)
                {
                    continue;
                }
                var row = new DeviceSelfTestModel { TestItem = item };
                var result = await DeviceSelfCheck(Device, item);
                Assert.True(result.ResultBool, $"{item}: {result.Error}");
                if (row.IsWarning)
                {
                    StopDeviceSelfCheck(Device, row.StopFiled);
                    stopped.Add(row.StopFiled);
                }
            }

            Assert.Equal(new[] { "TurnOffOLEDCheck", "TurnOffPulseIOCheck", "TurnOffDIgitalIOCheck" }, stopped);
            var hart = await DeviceSelfCheck(Device, DeviceSelfTestEnum.Hart);
            Assert.Equal((false, "NotFitted"), (hart.ResultBool, hart.Error));
        }
    }
}
