namespace GC.DolphinProtocol.Application.Command
{
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 读取进度日志
    /// </summary>
    public class ReadLogsRequest : ApplicationRequest<ReadLogsRequest.Body>
    {
        public ReadLogsRequest() : base()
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
            public override string Name => "ReadLogs"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the 长度.
            /// </summary>
            [JsonProperty("Count")]
            public int Cnt
            {
                get
                {
                    // The key on the wire is "Count", matching the JsonProperty name rather than
                    // Cnt.
                    if (this.ContainsKey("Count"))
                    {
                        return int.Parse(this["Count"].ToString());
                    }

                    // 0 is returned when no count has been set.
                    return 0;
                }

                set => this["Count"] = value;
            }
        }
    }

    /// <summary>
    /// 读取进度日志
    /// </summary>
    public class ReadLogsResponse : ApplicationResponse<ReadLogsResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadLogsResponse"/> class.
        /// </summary>
        public ReadLogsResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            public override string Name => "ReadLogs";

            /// <summary>
            /// Gets or sets the 日志
            /// </summary>
            public List<LogInfo> Logs
            {
                get
                {
                    // Returns null when the key is missing, so an absent log list reads
                    // differently from an empty one.
                    if (this.ContainsKey(nameof(this.Logs)))
                    {
                        // Each JSON object maps onto LogInfo by property name: User, Time, Log.
                        return (this[nameof(this.Logs)] as JArray)?.ToObject<List<LogInfo>>();
                    }

                    return null;
                }

                set => this[nameof(this.Logs)] = value;
            }

            /// <summary>
            /// Class LogInfo.
            /// </summary>
            public class LogInfo
            {
                /// <summary>
                /// Gets or sets the 用户
                /// </summary>
                public string User { get; set; }

                /// <summary>
                /// Gets or sets the 时间
                /// </summary>
                public string Time { get; set; }

                /// <summary>
                /// Gets or sets the 日志
                /// </summary>
                public string Log { get; set; }
            }
        }
    }
}
