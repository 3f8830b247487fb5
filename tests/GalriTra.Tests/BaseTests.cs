using GalriTra.Module.DAL.Model;
using Newtonsoft.Json.Linq;
using System.IO;
using Xunit;

namespace GalriTra.Tests
{
    /// <summary>
    /// The validation of ViewModelBase (GalriTra.Base) and its attributes, through the DAL models that carry
    /// them, as a view bound with ValidatesOnDataErrors reads them. Without WPF a message is its
    /// resource key.
    /// </summary>
    public class BaseTests
    {
        [Fact]
        public void SystemSettingFieldsReportTheRuleTheyBreak()
        {
            var setting = new SystemSettingModel { LiveDataRefreshInterval = 0 };
            Assert.Equal("1--30", setting[nameof(SystemSettingModel.LiveDataRefreshInterval)]);
            setting.LiveDataRefreshInterval = 30;
            Assert.Equal("", setting[nameof(SystemSettingModel.LiveDataRefreshInterval)]);

            // An IP address or a domain name.
            foreach (var (address, error) in new[] { ("a b", "txt_Setting_Not_IP"), ("300.1.1.1", "txt_Setting_Not_IP"), ("localhost", ""), ("127.0.0.1", "") })
            {
                setting.CloudIP = address;
                Assert.Equal(error, setting[nameof(SystemSettingModel.CloudIP)]);
            }

            // A folder that exists; an empty box falls back to the export folder.
            setting.ExportPath = Path.Combine(Path.GetTempPath(), "GalriTra.Tests.NoSuchFolder");
            Assert.Equal("txt_Setting_Path_Notexist", setting[nameof(SystemSettingModel.ExportPath)]);
            setting.ExportPath = Path.GetTempPath();
            Assert.Equal("", setting[nameof(SystemSettingModel.ExportPath)]);
            setting.ExportPath = "";
            Assert.Equal("", setting[nameof(SystemSettingModel.ExportPath)]);
        }

        /// <summary>
        /// A min/max pair reports a reversed pair on both sides; equal sides are allowed
        /// (1 ≤ RequiredWorkingPaths ≤ PathCount).
        /// </summary>
        [Fact]
        public void AReversedPairIsReportedOnBothSides()
        {
            var config = new DeviceConfigModel { PathCount = 4, RequiredWorkingPaths = 4 };
            Assert.Equal("", config[nameof(DeviceConfigModel.PathCount)]);
            Assert.Equal("", config[nameof(DeviceConfigModel.RequiredWorkingPaths)]);
            config.RequiredWorkingPaths = 5;
            Assert.Equal("txt_Function_Config_Manufacturer_PathCountWarning", config[nameof(DeviceConfigModel.PathCount)]);
            Assert.Equal("txt_Function_Config_Manufacturer_PathCountWarning", config[nameof(DeviceConfigModel.RequiredWorkingPaths)]);
        }

        /// <summary>
        /// A configuration needs a serial number and a device name of 1 to 100 characters; Error
        /// lists every broken rule and is not sent with the configuration.
        /// </summary>
        [Fact]
        public void ErrorListsEveryBrokenRuleAndStaysOutOfTheJson()
        {
            var config = new DeviceConfigModel { SerialNumber = "SN001" };
            Assert.Equal("", config.Error);

            config.SerialNumber = "";
            config.DeviceName = new string('x', 101);
            Assert.Equal("txt_dlg_StringIsNullOrEmpty", config[nameof(DeviceConfigModel.SerialNumber)]);
            Assert.Equal("txt_dlg_StringLength_warnning 1--100", config[nameof(DeviceConfigModel.DeviceName)]);
            config.DeviceName = "";
            Assert.Equal("txt_dlg_StringLength_warnning 1--100", config[nameof(DeviceConfigModel.DeviceName)]);
            Assert.Equal(new[] { "txt_dlg_StringIsNullOrEmpty", "txt_dlg_StringLength_warnning 1--100" }, config.Error.Split('\n'));

            Assert.Null(JObject.FromObject(config)["Error"]);
        }
    }
}
