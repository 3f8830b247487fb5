/*
 * Base for command messages exchanged as JSON: subclasses supply the command word, packet id and
 * UnPack step, while this class turns the instance into a wire frame. BuildWithCheck and
 * BuildWithMac both call ToJson and put header lines in front of the result. The MAC variant needs
 * MACKey set first, since the MAC property hashes the JSON with it on every read. CalcMac and
 * CheckMac are hooks that return the instance unchanged here.
 */
using GC.DolphinProtocol.Common;
using GalriTra.Util.Extension;
using GalriTra.Util.Security;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text;

namespace GC.DolphinProtocol.Application
{
    public abstract class ApplicationBase : Dolphin, IApplication
    {
        /// <summary>
        /// 获取命令字
        /// </summary>
        /// <returns></returns>
        public abstract string GetCmd();


        /// <summary>
        /// 获取包Id，没有返回-1
        /// </summary>
        /// <returns></returns>
        public abstract int GetId();

        /// <summary>
        /// JSON解包
        /// </summary>
        /// <returns></returns>
        public abstract IApplication UnPack();

        /// <summary>
        /// CRC string of the current JSON, the same value the inherited CheckValue property yields.
        /// </summary>
        public string CalcCrc() {
            return ToJson().ToCrc16AsString();
        }

        public virtual string GetResult()
        {
            return null;
        }

        /// <summary>
        /// Kept out of JSON because reading MAC calls ToJson, and serialising it would re-enter
        /// ToJson without end. It is recomputed on each read, so it follows later body changes.
        /// </summary>
        [JsonIgnore]
        public string MAC { get => ToJson().ToHMACSHA256AsString(MACKey); }
        /// <summary>
        /// Ignored as well, so the key never becomes part of the JSON that the MAC covers.
        /// </summary>
        [JsonIgnore]
        public string MACKey { get; set; }
        /// <summary>
        /// 服务器才需计算hash
        /// </summary>
        /// <param name="userPassword"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        public virtual IApplication CalcMac(string userPassword, string random)
        {
            return this;
        }

        /// <summary>
        /// 客户端才需验证hash
        /// </summary>
        /// <param name="userPassword"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        public virtual IApplication CheckMac(string userPassword, string random)
        {
            return this;
        }

        /// <summary>
        /// The key is the UTF-8 bytes of Md5Encrypt(userPassword + random). The 32-byte HMAC-SHA256
        /// comes back as 64 uppercase hex characters, with BitConverter's dashes removed.
        /// </summary>
        public virtual string GetMac(byte[] data, string userPassword, string random)
        {
            byte[] macKey = Encoding.UTF8.GetBytes(Security.Md5Encrypt(userPassword + random));
            return BitConverter.ToString(CheckAlgorithm.HmacSHA256(data, macKey)).Replace("-", "");
        }

        /// <summary>
        /// 根据通道名、数据长度、校验码等生成通讯报文
        /// </summary>
        /// <returns></returns>
        public virtual string BuildWithCheck()
        {
            // Frame layout: Channel, Length and CheckValue header lines, then "Data:", then the
            // JSON as the last CRLF-separated segment, which is where GetJsonInReceiveMessage
            // looks for it.
            var data = ToJson();

            var frame = new StringBuilder();
            frame.Append($"Channel:{ChannelName}\r\n");
            // Length counts UTF-8 bytes, not characters: a body containing "中" adds 3.
            frame.Append($"Length:{Encoding.UTF8.GetByteCount(data)}\r\n");
            // CheckValue serialises again, so it matches data only while nothing changes the
            // instance in between.
            frame.Append($"CheckValue:{CheckValue}\r\n");
            frame.Append($"Data:\r\n{data}");
            return frame.ToString();
            
        }
        public virtual string BuildWithMac()
        {
            var data = ToJson();

            var frame = new StringBuilder();
            frame.Append($"Channel:{ChannelName}\r\n");
            frame.Append($"Length:{Encoding.UTF8.GetByteCount(data)}\r\n");
            frame.Append($"CheckValue:{CheckValue}\r\n");
            // The MAC line sits between CheckValue and Data; the receiving parsers shown check
            // only Length and CheckValue and pass over this line.
            frame.Append($"MAC:{MAC}\r\n");
            frame.Append($"Data:\r\n{data}");
            return frame.ToString();
            
        }
    }
}
