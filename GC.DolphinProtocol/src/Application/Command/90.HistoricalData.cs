namespace GC.DolphinProtocol.Application.Command
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 请求历史数据
    /// </summary>
    public class HistoricalDataRequest : ApplicationRequest<HistoricalDataRequest.Body>
    {
        public HistoricalDataRequest() : base()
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
            public override string Name => "HistoricalData"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the StartIndex
            /// </summary>
            public int StartIndex
            {
                get
                {
                    // An absent key reads as 0.
                    if (this.ContainsKey(nameof(this.StartIndex)))
                    {
                        return int.Parse(this[nameof(this.StartIndex)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.StartIndex)] = value;
            }

            /// <summary>
            /// Gets or sets the 数量
            /// </summary>
            public int Cnt
            {
                get
                {
                    // Sent under the key "Count" while the property is named Cnt.
                    if (this.ContainsKey("Count"))
                    {
                        return int.Parse(this["Count"].ToString());
                    }

                    return 0;
                }

                set => this["Count"] = value;
            }

            /// <summary>
            /// Gets or sets the 步长
            /// </summary>
            public int Step
            {
                get
                {
                    if (this.ContainsKey("Step"))
                    {
                        return int.Parse(this["Step"].ToString());
                    }

                    return 0;
                }

                set => this["Step"] = value;
            }

            /// <summary>
            /// Gets or sets the 类型
            /// </summary>
            public string Type
            {
                get
                {
                    // Holds the storage granularity as text.
                    if (this.ContainsKey(nameof(this.Type)))
                    {
                        return this[nameof(this.Type)]?.ToString();
                    }

                    return null;
                }

                set => this[nameof(this.Type)] = value;
            }
        }
    }

    /// <summary>
    /// 请求历史数据
    /// </summary>
    public class HistoricalDataResponse : ApplicationResponse<HistoricalDataResponse.Body>
    {
        /// <summary>
        /// Gets or sets the 历史
        /// </summary>
        [JsonIgnore]
        public List<string> HistoricalList { get; set; }

        /// <summary>
        /// Turns each record row into a JSON object string keyed by Profile names, matched by
        /// position.
        /// </summary>
        public override IApplication UnPack()
        {
            base.UnPack();
            var historicalData = this.Response.HistoricalData;
            // When the reply has no history, HistoricalList is left unchanged.
            if (historicalData == null)
            {
                return this;
            }

            var profiles = historicalData.Profile;
            var records = historicalData.Records;
            var list = new List<string>();
            records?.ForEach((r) =>
            {
                var jobject = new JObject();
                // A row shorter than Profile throws ArgumentOutOfRangeException. Example: Profile
                // ["Time","Flow"] with row ["t",3] gives {"Time":"t","Flow":3}.
                for (int i = 0; i < profiles?.Count(); i++)
                {
                    // Two equal Profile names make JObject.Add throw, because property names must
                    // be unique.
                    jobject.Add(new JProperty(profiles[i], r?[i]));
                }

                list.Add(jobject.ToString());
            });

            this.HistoricalList = list;
            return this;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoricalDataResponse"/> class.
        /// </summary>
        public HistoricalDataResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public override string Name => "HistoricalData";

            /// <summary>
            /// Gets or sets the 历史数据
            /// </summary>
            public HistoricalDataInfo HistoricalData
            {
                get
                {
                    // Returns null when the reply has no HistoricalData key.
                    if (this.ContainsKey(nameof(this.HistoricalData)))
                    {
                        return (this[nameof(this.HistoricalData)] as JObject)?.ToObject<HistoricalDataInfo>();
                    }

                    return null;
                }

                set => this[nameof(this.HistoricalData)] = value;
            }

            /// <summary>
            /// Class HistoricalData.
            /// </summary>
            public class HistoricalDataInfo
            {
                /// <summary>
                /// Gets or sets the Profile
                /// </summary>
                public List<string> Profile { get; set; }

                /// <summary>
                /// Gets or sets the Count
                /// </summary>
                public int Count { get; set; }

                /// <summary>
                /// Gets or sets the Step
                /// </summary>
                public int Step { get; set; }

                /// <summary>
                /// Gets or sets the Type
                /// </summary>
                public string Type { get; set; }

                /// <summary>
                /// Gets or sets the Records
                /// </summary>
                public List<List<object>> Records { get; set; }
            }

            /// <summary>
            /// Class HistoricalDataProfile.
            /// </summary>
            public class HistoricalDataProfile
            {
                /// <summary>
                /// Gets or sets the Name
                /// </summary>
                public string Name { get; set; }

                /// <summary>
                /// Gets or sets the Len
                /// </summary>
                public int Len { get; set; }

                /// <summary>
                /// Gets or sets the Type
                /// </summary>
                public string Type { get; set; }
            }
        }
    }
}
