using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTra.Util.JsonHelper
{
    /// <summary>
    /// Serialises only the named properties (retain) or every property but them (!retain). Names
    /// are JSON names, as GetJsonDescription gives them, so a renamed property is matched by its
    /// [JsonProperty] name.
    /// </summary>
    public class LimitPropsContractResolver : DefaultContractResolver
    {
        private readonly List<string> props;
        private readonly bool retain;

        public LimitPropsContractResolver(List<string> props, bool retain = true)
        {
            this.props = props;
            this.retain = retain;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            return base.CreateProperties(type, memberSerialization)
                .Where(p => props.Contains(p.PropertyName) == retain)
                .ToList();
        }
    }
}
