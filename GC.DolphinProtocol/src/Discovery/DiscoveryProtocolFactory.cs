/*
 * Builds and recognises discovery messages. ToJson and GetMessage create T, attach a fresh TBody,
 * let the callback fill it and return JSON or a checked frame. Match takes the JSON that
 * GetJsonInReceiveMessage extracts and tries each type in the command namespace until one ends up
 * with a body.
 */
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace GC.DolphinProtocol.Discovery
{
    public class DiscoveryProtocolFactory
    {
        /// <summary>
        /// T must derive from DiscoveryBase&lt;TBody&gt; with the same TBody, otherwise the as-cast
        /// gives null.
        /// </summary>
        public static string ToJson<T,TBody>(Action<TBody> body)
            where T : IDiscovery,new()
            where TBody : DiscoveryEntity,new()
        {
            var discovery = new T();

            var discoveryBase = discovery as DiscoveryBase<TBody>;
            discoveryBase.Body = new TBody();
            body(discoveryBase.Body);
            return discovery.ToJson();
           
        }

        public static string GetMessage<T, TBody>(Action<TBody> body)
                    where T : IDiscovery, new()
                    where TBody : DiscoveryEntity, new()
        {
            var discovery = new T();

            var discoveryBase = discovery as DiscoveryBase<TBody>;
            discoveryBase.Body = new TBody();
            body(discoveryBase.Body);
            return discovery.BuildWithCheck();

        }

        /// <summary>
        /// The namespace filter also yields the nested body classes. Deserialising into one of them
        /// and casting to IDiscovery throws InvalidCastException, which the catch skips, as it does
        /// malformed JSON. For example, {"LogIn":{...}} leaves Body null in Discover, DiscoverAck
        /// and LogInAck, so only LogIn matches.
        /// </summary>
        public static IDiscovery Match(string json)
        {
            var discoveryList = Assembly.GetExecutingAssembly().GetTypes()
                              .Where(q => q.Namespace == "GC.DolphinProtocol.Discovery.Command")
                              .ToList();
            foreach (var type in discoveryList)
            {
                try
                {
                    var discovery = (IDiscovery)JsonConvert.DeserializeObject(json, type);
                    if (discovery.IsMatch())
                    {
                        return discovery;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the same header checks as the application factory, but reports failures with the
        /// word "Error", and that word decides the outcome. Returns the JSON when every present
        /// check passes, and the exception message if parsing throws.
        /// </summary>
        public static string GetJsonInReceiveMessage(string receice)
        {
            try
            {
                var lines = receice.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                var data = lines.Last();

                var ret = new StringBuilder();
                lines.Take(lines.Length - 1).ToList().ForEach(line =>
                {
                    if (line.Contains("Length"))
                    {
                        if (Encoding.UTF8.GetByteCount(data).ToString() == line.Split(':').Last())
                        {
                            ret.AppendLine("Message Length OK");
                        }
                        else
                        {
                            ret.AppendLine("Message Length Error");
                        }
                    }
                    if (line.Contains("CheckValue"))
                    {
                        if (lines.Last().ToCrc16AsString() == line.Split(':').Last())
                        {
                            ret.AppendLine("CheckValue OK");
                        }
                        else
                        {
                            ret.AppendLine("CheckValue Error");
                        }
                    }
                });
                if (ret.ToString().Contains("Error"))
                {
                    return ret.ToString();
                }
                return lines.Last();
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
