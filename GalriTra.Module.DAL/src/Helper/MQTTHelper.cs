/*
 * Serializes an object to JSON and wraps it in a text frame of Channel, Length and CheckValue
 * header lines, each ending in CRLF, followed by a Data line and the JSON.
 */
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using System.Linq;
using System.Text;

namespace GalriTra.Module.DAL.Helper
{
    public static class MQTTHelper
    {
        public static string BuildPayload(object o,string ChannelName)
        {
            string sdata = JsonConvert.SerializeObject(o);
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(string.Format("Channel:{0}\r\n", ChannelName));
            // Length counts the UTF-8 bytes of the JSON, not its chars, so a non-ASCII char such
            // as é adds 2, not 1.
            stringBuilder.Append(string.Format("Length:{0}\r\n", Encoding.UTF8.GetByteCount(sdata)));
            stringBuilder.Append(string.Format("CheckValue:{0}\r\n", sdata.ToCrc16AsString()));
            stringBuilder.Append(string.Format("Data:\r\n{0}", sdata));
            return stringBuilder.ToString();
        }
    }
}
