/*
 * Holds process-wide settings that other code reads directly: local broker endpoint and account,
 * UDP and client ports, default file extensions, timeouts, and the Velsadex server values. The
 * static constructor runs before any member is first used and picks official or test server values
 * from app configuration, replacing the Velsadex field initializers. SystemSetting is loaded on
 * demand through DataFactory and then cached, and LiveDataInterval reads through it.
 * IsManufacturerVersion is the only member that raises StaticPropertyChanged on assignment, so
 * code watching that event follows it; every other member is a plain static with no locking or
 * notification.
 */
using GalriTra.Base.Util;
using GalriTra.Module.DAL.Model;
using System;
using System.ComponentModel;
using System.Text;

namespace GalriTra.Module.DAL.Factory
{
    /// <summary>
    /// Process-wide mutable settings; every field is static and shared by all callers.
    /// </summary>
    public class GlobalDataParameter
    {
        /// <summary>
        /// Local broker address and port that devices are told to connect to in the login message.
        /// </summary>
        public static string MqttServerIP = "127.0.0.1";
        public static int MqttServerPort = 1884;
        public static string SmartLinkMqttUser = "SmartLink";
        public static string SmartLinkMqttPassword = "<mqtt-password>";
        /// <summary>
        /// The trailing "#" is the MQTT multi-level wildcard, so used as a subscription filter this
        /// matches every topic below "FromUFM", at any depth.
        /// </summary>
        public static string SmartLinkMqttPublic = "FromUFM/#";

        /// <summary>
        /// Same number as the MQTT port; the two share a value but use different transports.
        /// </summary>
        public static int UDPServerPort = 1884;
        /// <summary>
        /// Listed beside UDPServerPort but a separate number; changing one does not change the
        /// other.
        /// </summary>
        public static int ClientPort = 9527;

        /// <summary>
        /// Defaults to UTF-8 and can be reassigned at runtime, so any code that reads it afterwards
        /// picks up the new encoding.
        /// </summary>
        public static Encoding Encoding { get; set; } = Encoding.UTF8;
        /// <summary>
        /// The extensions are stored without a leading dot, so callers building file names or
        /// filters must add it.
        /// </summary>
        public static string RecordDefaultExt = "slr";
        public static string FingerprintDefaultExt = "slf";
        public static string DeviceDefaultExt = "sld";
        public static string ConfigDefaultExt = "slc";

        /// <summary>
        /// A fixed value, separate from LiveDataInterval below, which comes from the cached system
        /// setting instead.
        /// </summary>
        public static int LiveDataIntervalWindow = 60;
        /// <summary>
        /// Seconds; the Outtime values below are milliseconds.
        /// </summary>
        public static double ReceivDataOuttimeSeconds = 30;
        public static double PollingDataOuttimeSeconds = 5;
        /// <summary>
        /// Starts as an empty model rather than null, so reads are non-null until something assigns
        /// null.
        /// </summary>
        public static AppConfigModel AppConfig { get; set; } = new AppConfigModel();
        /// <summary>
        /// Milliseconds, unlike the two seconds-based timeouts above.
        /// </summary>
        public static int MQTTSeriveOuttimeSeconds = 5000;
        /// <summary>
        /// 6000 means six seconds despite the "Seconds" suffix, one second longer than the MQTT
        /// value of 5000.
        /// </summary>
        public static int UDPSeriveOuttimeSeconds = 6000;

        /// <summary>
        /// Writing this field directly skips the change notification raised by the property setter.
        /// </summary>
        private static bool isManufacturerVersion = false;

        /// <summary>
        /// The static-event pattern that lets WPF bindings observe a static property; the sender is
        /// always null because there is no instance.
        /// </summary>
        public static event System.EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        /// <summary>
        /// Raises StaticPropertyChanged with a null sender on every set, even when the value is
        /// unchanged.
        /// </summary>
        public static bool IsManufacturerVersion
        {
            get
            {
                return isManufacturerVersion;
            }
            set
            {
                isManufacturerVersion = value;
                // With no subscribers the null-conditional call does nothing; nameof keeps the
                // reported name matching the property if it is renamed.
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(IsManufacturerVersion)));
            }
        }

        public static bool IsAmerican { get; set; }
        public static string SN { get; set; }
        /// <summary>
        /// Null until assigned; nothing in this class sets it.
        /// </summary>
        public static DeviceInfoModel DeviceInfo { get; set; }
        /// <summary>
        /// Reading this loads the system setting from the database on first access.
        /// </summary>
        public static int LiveDataInterval
        {
            get
            {
                // Returns the interval from the cached settings object, so changes made to that
                // object show on the next read without reloading.
                return SystemSetting.LiveDataRefreshInterval;
            }
        }
        private static SystemSettingModel systemSetting;
        /// <summary>
        /// Lazily loaded once and then cached; assigning null makes the next read load again.
        /// </summary>
        public static SystemSettingModel SystemSetting
        {
            get
            {
                // Only a null cache triggers loading, so if DataFactory.GetSystemSetting returns
                // null, every later read calls it again.
                if (systemSetting == null)
                    systemSetting = DataFactory.GetSystemSetting();
                return systemSetting;
            }
            set
            {
                systemSetting = value;
            }
        }
        /// <summary>
        /// Created eagerly with a new instance, unlike SystemSetting, so it holds default values
        /// until something replaces it.
        /// </summary>
        public static UnitSettingModel UnitSetting = new UnitSettingModel();

        #region Velsadex
        /// <summary>
        /// Static field initializers run before the static constructor body, which then assigns
        /// TbId, HttpUrl, MqttDomain and MqttPort in both branches, so only those later values are
        /// seen after initialisation.
        /// </summary>
        public static string TbId = "<tb-test-id>";
        public static string HttpUrl = "https://manage.iot.example";
        public static string MqttDomain = "telemetry.iot-test.example";
        public static int MqttPort = 1883;
        /// <summary>
        /// The static constructor never touches this topic, so official and test servers use the
        /// same value.
        /// </summary>
        public static string MqttPortTopic = "Dolphin/PushData";

        /// <summary>
        /// Chooses official or test server values from the "isOfficialServer" app setting; a
        /// missing or non-boolean value makes Convert.ToBoolean throw and the type fails to
        /// initialise.
        /// </summary>
        static GlobalDataParameter()
        {
            // An exception thrown here surfaces as a TypeInitializationException, and every later
            // access to any member of the class throws again for the life of the process.
            if (Convert.ToBoolean(AppConfigUtil.GetValue("isOfficialServer")))
            {
                TbId = "<tb-id>";
                // The official server URL and MQTT host and port come from configuration (the host
                // and port fall back to these values); the test values are fixed here.
                HttpUrl = AppConfigUtil.GetValue("VelsadexHttpUrl");
                // The fallback covers only a null result; an empty configured string is kept as
                // the domain.
                MqttDomain = AppConfigUtil.GetValue("VelsadexMqttDomain") ?? "telemetry.iot.example";
                // The text is parsed as an integer, e.g. "8883" gives 8883; a non-numeric value
                // throws a FormatException, which also fails type initialisation.
                MqttPort = Convert.ToInt32(AppConfigUtil.GetValue("VelsadexMqttPort") ?? "1883");
            }
            else
            {
                TbId = "<tb-test-id>";
                // Unlike the field initializer, this test URL names port 443 explicitly, and it is
                // the value in effect after initialisation.
                HttpUrl = "https://manage.iot-test.example:443";
                MqttDomain = "telemetry.iot-test.example";
                MqttPort = 1883;
            }
        }
        /// <summary>
        /// PEM-encoded certificate text stored as bytes.
        /// </summary>
        public static byte[] CerBytes = new byte[] {
45, 45, 45, 45, 45, 66, 69, 71, 73, 78, 32, 67, 69, 82, 84, 73, 70, 73, 67, 65, 84, 69, 45, 45, 45, 45, 45, 10, 77, 73, 73, 68, 90, 122, 67, 67, 65, 107, 43, 103, 65, 119, 73, 66, 65, 103, 73, 69, 69, 113, 53, 80, 121, 68, 65, 78, 66, 103, 107, 113, 104, 107, 105, 71, 57, 119, 48, 66, 65, 81, 115, 70, 65, 68, 66, 107, 77, 81, 115, 119, 67, 81, 89, 68, 86, 81, 81, 71, 69, 119, 74, 86, 10, 85, 122, 69, 76, 77, 65, 107, 71, 65, 49, 85, 69, 67, 66, 77, 67, 81, 48, 69, 120, 67, 122, 65, 74, 66, 103, 78, 86, 66, 65, 99, 84, 65, 108, 78, 71, 77, 82, 81, 119, 69, 103, 89, 68, 86, 81, 81, 75, 69, 119, 116, 85, 97, 71, 108, 117, 90, 51, 78, 105, 98, 50, 70, 121, 10, 90, 68, 69, 85, 77, 66, 73, 71, 65, 49, 85, 69, 67, 120, 77, 76, 86, 71, 104, 112, 98, 109, 100, 122, 89, 109, 57, 104, 99, 109, 81, 120, 68, 122, 65, 78, 66, 103, 78, 86, 66, 65, 77, 84, 66, 109, 49, 104, 99, 51, 82, 108, 99, 106, 65, 101, 70, 119, 48, 121, 77, 68, 65, 52, 10, 77, 84, 103, 119, 79, 68, 77, 50, 77, 84, 70, 97, 70, 119, 48, 48, 79, 68, 65, 120, 77, 68, 77, 119, 79, 68, 77, 50, 77, 84, 70, 97, 77, 71, 81, 120, 67, 122, 65, 74, 66, 103, 78, 86, 66, 65, 89, 84, 65, 108, 86, 84, 77, 81, 115, 119, 67, 81, 89, 68, 86, 81, 81, 73, 10, 69, 119, 74, 68, 81, 84, 69, 76, 77, 65, 107, 71, 65, 49, 85, 69, 66, 120, 77, 67, 85, 48, 89, 120, 70, 68, 65, 83, 66, 103, 78, 86, 66, 65, 111, 84, 67, 49, 82, 111, 97, 87, 53, 110, 99, 50, 74, 118, 89, 88, 74, 107, 77, 82, 81, 119, 69, 103, 89, 68, 86, 81, 81, 76, 10, 69, 119, 116, 85, 97, 71, 108, 117, 90, 51, 78, 105, 98, 50, 70, 121, 90, 68, 69, 80, 77, 65, 48, 71, 65, 49, 85, 69, 65, 120, 77, 71, 98, 87, 70, 122, 100, 71, 86, 121, 77, 73, 73, 66, 73, 106, 65, 78, 66, 103, 107, 113, 104, 107, 105, 71, 57, 119, 48, 66, 65, 81, 69, 70, 10, 65, 65, 79, 67, 65, 81, 56, 65, 77, 73, 73, 66, 67, 103, 75, 67, 65, 81, 69, 65, 106, 108, 78, 112, 49, 57, 66, 116, 49, 114, 84, 57, 115, 80, 102, 68, 72, 56, 70, 100, 74, 116, 76, 70, 102, 99, 106, 101, 103, 67, 122, 66, 86, 101, 49, 119, 79, 76, 56, 100, 89, 89, 108, 66, 10, 68, 98, 72, 88, 87, 50, 86, 77, 97, 68, 49, 78, 117, 70, 74, 81, 81, 108, 48, 115, 122, 114, 52, 105, 72, 120, 118, 99, 49, 110, 90, 74, 111, 68, 47, 107, 89, 74, 75, 78, 114, 103, 108, 107, 119, 98, 120, 104, 114, 98, 70, 113, 77, 47, 47, 79, 109, 117, 112, 73, 65, 82, 122, 75, 10, 67, 67, 89, 50, 118, 122, 72, 50, 119, 118, 100, 78, 77, 66, 68, 98, 86, 97, 49, 107, 106, 74, 111, 101, 69, 54, 106, 99, 47, 74, 99, 52, 49, 79, 118, 115, 52, 56, 74, 47, 102, 53, 101, 88, 53, 79, 87, 89, 65, 71, 105, 89, 53, 56, 72, 53, 47, 101, 83, 67, 99, 81, 84, 114, 10, 48, 121, 107, 110, 99, 104, 113, 57, 88, 98, 77, 103, 48, 102, 86, 89, 76, 54, 110, 87, 48, 84, 111, 49, 88, 109, 76, 47, 74, 78, 76, 50, 88, 112, 66, 87, 67, 99, 100, 78, 56, 115, 54, 120, 82, 73, 50, 48, 57, 112, 85, 100, 72, 79, 122, 117, 67, 117, 112, 100, 71, 88, 69, 43, 10, 68, 104, 70, 121, 121, 103, 48, 85, 71, 81, 86, 69, 105, 74, 112, 56, 81, 54, 81, 89, 119, 80, 118, 113, 102, 113, 79, 115, 115, 84, 122, 114, 102, 85, 120, 53, 108, 103, 84, 99, 51, 106, 81, 106, 99, 82, 109, 107, 53, 78, 48, 50, 86, 112, 114, 88, 115, 47, 109, 111, 108, 90, 90, 52, 10, 102, 79, 89, 118, 85, 116, 107, 114, 100, 76, 108, 81, 86, 75, 48, 109, 84, 105, 101, 89, 122, 72, 51, 56, 83, 78, 80, 66, 114, 118, 111, 88, 88, 106, 109, 116, 106, 122, 98, 87, 108, 119, 73, 68, 65, 81, 65, 66, 111, 121, 69, 119, 72, 122, 65, 100, 66, 103, 78, 86, 72, 81, 52, 69, 10, 70, 103, 81, 85, 105, 97, 103, 77, 53, 66, 108, 114, 105, 47, 104, 78, 88, 99, 83, 50, 74, 69, 74, 68, 106, 88, 114, 55, 72, 72, 89, 119, 68, 81, 89, 74, 75, 111, 90, 73, 104, 118, 99, 78, 65, 81, 69, 76, 66, 81, 65, 68, 103, 103, 69, 66, 65, 65, 78, 98, 82, 97, 85, 87, 10, 99, 113, 114, 97, 89, 122, 98, 65, 121, 116, 47, 115, 48, 88, 99, 97, 47, 67, 49, 99, 57, 119, 88, 83, 115, 113, 102, 122, 88, 99, 113, 113, 87, 103, 112, 97, 74, 115, 68, 97, 86, 57, 50, 109, 117, 48, 68, 104, 66, 56, 72, 98, 69, 66, 102, 102, 76, 88, 99, 78, 85, 67, 81, 53, 10, 53, 76, 47, 100, 67, 66, 53, 49, 57, 69, 75, 117, 104, 82, 78, 122, 78, 103, 98, 79, 111, 103, 117, 113, 114, 51, 51, 67, 84, 114, 106, 52, 104, 69, 104, 73, 112, 49, 109, 84, 73, 90, 65, 101, 68, 50, 112, 68, 72, 118, 56, 117, 108, 65, 118, 83, 98, 98, 105, 84, 56, 50, 50, 110, 10, 110, 72, 43, 118, 68, 80, 82, 120, 43, 103, 116, 73, 53, 110, 114, 117, 65, 51, 50, 88, 65, 101, 77, 68, 83, 67, 47, 78, 73, 56, 122, 54, 101, 122, 105, 117, 56, 50, 107, 90, 54, 73, 83, 70, 110, 89, 77, 115, 116, 106, 76, 65, 78, 87, 122, 97, 52, 52, 67, 77, 55, 83, 115, 75, 10, 65, 50, 108, 70, 56, 57, 86, 83, 106, 80, 79, 118, 82, 81, 118, 69, 110, 80, 101, 70, 56, 80, 56, 112, 70, 115, 114, 103, 97, 112, 115, 66, 71, 77, 87, 114, 97, 83, 86, 112, 110, 121, 90, 80, 90, 52, 105, 107, 47, 104, 102, 115, 85, 114, 49, 72, 85, 85, 70, 79, 97, 54, 78, 73, 10, 90, 78, 100, 110, 54, 101, 55, 71, 50, 110, 101, 74, 102, 120, 106, 112, 90, 68, 118, 69, 90, 98, 81, 104, 53, 102, 48, 48, 51, 71, 111, 79, 102, 72, 52, 89, 70, 122, 86, 121, 77, 73, 111, 118, 102, 81, 66, 74, 113, 99, 71, 98, 77, 81, 55, 86, 75, 67, 65, 43, 86, 116, 117, 104, 10, 101, 85, 120, 84, 98, 80, 52, 112, 48, 71, 50, 52, 78, 114, 52, 61, 10, 45, 45, 45, 45, 45, 69, 78, 68, 32, 67, 69, 82, 84, 73, 70, 73, 67, 65, 84, 69, 45, 45, 45, 45, 45
    };
        #endregion
    }
}
