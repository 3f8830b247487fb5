using GalriTra.Module.DAL.DAO;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util.Extension;
using GalriTra.Util.JsonHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The rules of the helper library (GalriTra.Util) that the jobs rest on, through the DAL models and in
    /// the shape the module and workbench callers use them.
    /// </summary>
    public class UtilTests
    {
        /// <summary>
        /// DeviceConfigModel takes the nominal size from field 5 of the model's description row and
        /// the name from field 1, or field 8 in the American variant; the configuration screens
        /// parse fields 2 to 7 as numbers, so every row must hold all eight.
        /// </summary>
        [Fact]
        public void EachMeterModelRowGivesItsSizeNameAndFigures()
        {
            var config = new DeviceConfigModel { DeviceModel = DeviceModelEnum.TUS_6_4 };
            Assert.Equal(("DN100", "TUS-6-4"), (config.DN, config.Model));
            var american = GlobalDataParameter.IsAmerican;
            GlobalDataParameter.IsAmerican = true;
            try
            {
                Assert.Equal("iSonic_6_4", config.Model);
            }
            finally
            {
                GlobalDataParameter.IsAmerican = american;
            }

            foreach (var model in Enum.GetValues<DeviceModelEnum>())
            {
                var fields = model.GetEnumMyDescription().Split(',');
                Assert.Equal(8, fields.Length);
                Assert.All(new[] { 1, 2, 3, 5, 6 }, i => float.Parse(fields[i], CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// InitializationViewModel.IniDeviceParameter sends every field but the excluded ones,
        /// named by their JSON names as GetJsonList gives them (IP is "LANIPAddress").
        /// </summary>
        [Fact]
        public void ExcludedConfigFieldsAreLeftOutByTheirJsonNames()
        {
            var config = new DeviceConfigModel();
            var exclude = new List<string> { "NetMask", config.GetJsonDescription(nameof(DeviceConfigModel.IP)), config.GetJsonDescription(nameof(DeviceConfigModel.PathCount)) };
            var jsetting = new JsonSerializerSettings { ContractResolver = new LimitPropsContractResolver(exclude, false) };

            var data = JObject.Parse(JsonConvert.SerializeObject(config, Formatting.None, jsetting));

            var all = JObject.FromObject(config).Properties().Select(p => p.Name);
            Assert.Equal(all.Except(new[] { "NetMask", "LANIPAddress", "NumberPaths" }), data.Properties().Select(p => p.Name));
        }

        /// <summary>
        /// NodeFactory saves a device as a DeviceItem, which holds the model by name, and builds
        /// the tree's DeviceInfoModel back from it.
        /// </summary>
        [Fact]
        public void ADeviceMappedToItsRowAndBackKeepsItsModel()
        {
            var device = new DeviceInfoModel { SN = "SN001", Name = "Meter 1", Model = DeviceModelEnum.TUS_8_6 };

            var item = device.MapTo<DeviceInfoModel, DeviceItem>();
            Assert.Equal(("SN001", "Meter 1", "TUS_8_6"), (item.SN, item.Name, item.Model));

            var back = item.MapTo<DeviceItem, DeviceInfoModel>();
            Assert.Equal(("SN001", "Meter 1", DeviceModelEnum.TUS_8_6), (back.SN, back.Name, back.Model));
        }

        /// <summary>
        /// ManufacturerViewModel refuses a velocity range block unless it rises strictly.
        /// </summary>
        [Fact]
        public void AVelocityRangeBlockMustRiseStrictly()
        {
            Assert.True(new DeviceConfigModel().VelocityRange.Take(5).ToList().IsSortLarge());
            Assert.False(new List<float> { 0.3f, 1f, 1f, 10f, 30f }.IsSortLarge());
            Assert.False(new List<float> { 0.3f, 2.75f, 1f, 10f, 30f }.IsSortLarge());
        }
    }
}
