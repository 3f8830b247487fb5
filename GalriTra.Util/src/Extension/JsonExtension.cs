using Newtonsoft.Json;
using System.Reflection;

namespace GalriTra.Util.Extension
{
    public static class JsonExtension
    {
        /// <summary>
        /// The name a property of the object has in its JSON: the [JsonProperty] name, else the
        /// property name (also for a name the object has no property of). LimitPropsContractResolver
        /// matches these names.
        /// </summary>
        public static string GetJsonDescription(this object obj, string propertyName)
        {
            PropertyInfo property = obj.GetType().GetProperty(propertyName);
            return property?.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName ?? propertyName;
        }
    }
}
