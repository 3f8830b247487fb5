/*
 * Login message under the "LogIn" JSON key, carrying user, serial number, encrypted passwords and
 * an MQTT endpoint; the body starts null.
 */
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol.Discovery.Command
{
    public class LogIn : DiscoveryBase<LogIn.LoginInfo>
    {
        [JsonProperty("LogIn")]
        public override LoginInfo Body { get; set; } = null;

        public class LoginInfo : DiscoveryEntity
        {
            public string User { get; set; }
            public string SN { get; set; }
            public uint SmartLinkVer { get; set; }
            public string RandomKey { get; set; }
            public string EncryptedUserPassword { get; set; }
            public string MQTT_IP { get; set; }
            /// <summary>
            /// Defaults to 0 and is serialised even when unset, since this type keeps the default
            /// null handling.
            /// </summary>
            public int MQTT_PORT { get; set; }
            public string EncryptedMQTTPassword { get; set; }

        }
    }
}
