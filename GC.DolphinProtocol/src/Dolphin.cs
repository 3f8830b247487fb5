/*
 * Root of every message: it serialises itself with Json.NET and derives the CRC check value from
 * that JSON.
 */
using GalriTra.Util.Extension;
using Newtonsoft.Json;
using System;

namespace GC.DolphinProtocol
{
    public abstract class Dolphin : IDolphin
    {
        public abstract bool IsMatch();


        /// <summary>
        /// 自身生成JSON串的校验码
        /// </summary>
        [JsonIgnore]
        public string CheckValue { get => ToJson().ToCrc16AsString(); }

        /// <summary>
        /// Written into the frame's Channel line; JsonIgnore keeps it out of the data.
        /// </summary>
        [JsonIgnore]
        public string ChannelName = "Ethernet";

        /// <summary>
        /// Virtual so subclasses can change serialiser settings. CheckValue and both frame builders
        /// go through it, and the JsonIgnore on CheckValue keeps this call from recursing.
        /// </summary>
        public virtual string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }

    }
}
