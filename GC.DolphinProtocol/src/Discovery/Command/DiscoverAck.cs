/*
 * Reply to discovery under the "DiscoverAck" key, carrying device details such as SN, Random and
 * Model.
 */
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol.Discovery.Command
{
    public class DiscoverAck :DiscoveryBase<DiscoverAck.DiscoverAckInfo>
    {
        [JsonProperty("DiscoverAck")]
        public override DiscoverAckInfo Body { get; set; }

        /// <summary>
        /// Omits null fields, so unset body properties vanish from the JSON. CheckValue and
        /// BuildWithCheck call this override too, so the CRC covers the same shortened text.
        /// </summary>
        public override string ToJson()
        {
            return JsonConvert.SerializeObject(this, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore  // 这里设置忽略为null的字段
            });
        }

        public class DiscoverAckInfo : DiscoveryEntity
        {
            public string SN { get; set; }
            public string Random { get; set; }
            public string State { get; set; }
             public string Name { get; set; }
             public string Model { get; set; }
           public string Comment { get; set; }

        }
    }
}
