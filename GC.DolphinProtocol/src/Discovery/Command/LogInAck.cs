/*
 * Login reply under the "LogInAck" key carrying SN, Result and YourLevel strings; IsMatch holds
 * only when that key is present.
 */
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol.Discovery.Command
{
    public class LogInAck: DiscoveryBase<LogInAck.LoginAckInfo>
    {
        [JsonProperty("LogInAck")]
        public override LoginAckInfo Body { get; set; } = null;

        public class LoginAckInfo : DiscoveryEntity
        {
            public string SN { get; set; }
            public string Result { get; set; }
            public string YourLevel { get; set; }
        }
    }
}
