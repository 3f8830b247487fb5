/*
 * Shared base for discovery messages: each command maps its body to one JSON key, and a
 * deserialised instance matches only when that key filled Body. BuildWithCheck writes the same
 * header frame as the application messages, without a MAC line.
 */
using System.Linq;
using System.Text;

namespace GC.DolphinProtocol.Discovery
{
    /// <summary>
    /// Empty type that every discovery body derives from, as the generic constraints require.
    /// </summary>
    public class DiscoveryEntity
    {
    }

    public abstract class DiscoveryBase<TBody> : Dolphin, IDiscovery, IDiscoveryBody<TBody> where TBody : DiscoveryEntity
    {



        public abstract TBody Body{ get;set; }

        public override bool IsMatch()
        {
            return Body != null;
        }


        /// <summary>
        /// 根据通道名、数据长度、校验码等生成通讯报文
        /// </summary>
        /// <returns></returns>
        public virtual string BuildWithCheck()
        {
            var data = ToJson();

            var frame = new StringBuilder();
            frame.Append($"Channel:{ChannelName}\r\n");
            frame.Append($"Length:{Encoding.UTF8.GetByteCount(data)}\r\n");
            frame.Append($"CheckValue:{CheckValue}\r\n");
            frame.Append($"Data:\r\n{data}");
            return frame.ToString();
            
        }
        
    }
}
