/*
 * Fetches the device's waveform: the request carries only the command name, and the response's
 * UnPack turns the parsed Waveform object into two time-stamped sample lists. Channel A samples
 * become UpList and channel B samples become DownList, each sample's time computed from that
 * channel's start and step. The Waveform getter accepts either an already typed WaveformInfo or
 * the raw JObject from parsing, so UnPack works on bodies filled either way.
 */
namespace GC.DolphinProtocol.Application.Command
{
    using System;
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using GalriTra.Util.Extension;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 波形请求
    /// </summary>
    public class ReadWaveformRequest : ApplicationRequest<ReadWaveformRequest.Body>
    {
        public ReadWaveformRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            /// <summary>
            /// 请求 Name
            /// </summary>
            public override string Name => "ReadWaveform"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }

    /// <summary>
    /// 波形响应
    /// </summary>
    public class ReadWaveformResponse : ApplicationResponse<ReadWaveformResponse.Body>
    {
        /// <summary>
        /// Gets or sets the 上游.
        /// </summary>
        [JsonIgnore]
        public List<Body.WaveformDataInfo> UpList { get; set; }

        /// <summary>
        /// Gets or sets the 下游
        /// </summary>
        [JsonIgnore]
        public List<Body.WaveformDataInfo> DownList { get; set; }

        /// <summary>
        /// Runs the base unpack first so Response is populated, then builds both lists, and returns
        /// itself so calls can be chained.
        /// </summary>
        public override IApplication UnPack()
        {
            base.UnPack();

            // With no waveform in the reply the method returns early, and UpList and DownList are
            // left untouched, which is null on a new instance.
            if (this.Response.Waveform.IsNull())
            {
                return this;
            }

            var data = this.Response.Waveform.Data;
            List<Body.WaveformDataInfo> up = new List<Body.WaveformDataInfo>();
            List<Body.WaveformDataInfo> down = new List<Body.WaveformDataInfo>();
            // Sample i lies at start + step × i; with start 0.5 and step 0.1, sample 3 gets time
            // 0.8 and keeps its raw integer value.
            for (int i = 0; i < data.WaveformAData.Length; i++)
            {
                up.Add(new Body.WaveformDataInfo()
                {
                    Time = data.WaveformATimeStart + (data.WaveformATimeStep * i),
                    Value = data.WaveformAData[i],
                });
            }

            // Channel B is converted the same way with its own start and step, so the two lists
            // can differ in length and timing.
            for (int i = 0; i < data.WaveformBData.Length; i++)
            {
                down.Add(new Body.WaveformDataInfo()
                {
                    Time = data.WaveformBTimeStart + (data.WaveformBTimeStep * i),
                    Value = data.WaveformBData[i],
                });
            }

            // Both lists are assigned together, and only after both loops have finished.
            this.UpList = up;
            this.DownList = down;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadWaveformResponse"/> class.
        /// </summary>
        public ReadWaveformResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public override string Name => "ReadWaveform";

            /// <summary>
            /// Gets or sets the Waveform
            /// </summary>
            public WaveformInfo Waveform
            {
                get
                {
                    // An absent key gives null; a stored value that is already a WaveformInfo is
                    // returned as it is, otherwise it is treated as a JObject and converted.
                    if (this.ContainsKey("Waveform"))
                    {
                        var data = this["Waveform"];
                        if (data is WaveformInfo)
                        {
                            return data as WaveformInfo;
                        }

                        try
                        {
                            return (data as JObject).ToObject<WaveformInfo>();
                        }
                        catch (Exception)
                        {
                            // The rethrow passes any conversion error up to the caller unchanged.
                            throw;
                        }
                    }

                    return null;
                }

                set => this["Waveform"] = value;
            }

            /// <summary>
            /// Class WaveformInfo.
            /// </summary>
            public class WaveformInfo
            {
                /// <summary>
                /// Gets or sets the Data
                /// </summary>
                public DataInfo Data { get; set; }
            }

            public class DataInfo
            {
                public double WaveformATimeStart { get; set; }

                public double WaveformATimeStep { get; set; }

                public int[] WaveformAData { get; set; }

                public int WaveformAChannel { get; set; }

                public double WaveformBTimeStart { get; set; }

                public double WaveformBTimeStep { get; set; }

                public int[] WaveformBData { get; set; }

                public int WaveformBChannel { get; set; }
            }

            /// <summary>
            /// One point of a channel: its computed time and the raw sample value.
            /// </summary>
            public class WaveformDataInfo
            {
                public double Time { get; set; }

                public int Value { get; set; }
            }
        }
    }
}
