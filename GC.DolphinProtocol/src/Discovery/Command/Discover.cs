/*
 * Discovery message whose body sits under the "Discover" JSON key and carries a User name.
 */
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol.Discovery.Command
{
    public class Discover : DiscoveryBase<Discover.DiscoverInfo>
    {
        [JsonProperty("Discover")]
        public override DiscoverInfo Body { get; set; }

        public class DiscoverInfo : DiscoveryEntity
        {
            public string User { get; set; }

        }
    }
}
