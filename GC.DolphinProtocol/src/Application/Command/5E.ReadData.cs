namespace GC.DolphinProtocol.Application.Command
{
    using System;
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using GC.DolphinProtocol.Application.Enums;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 读取 v6.2.8.1 改成 String
    /// </summary>
    public class ReadDataRequest : ApplicationMacRequest<ReadDataRequest.Body>
    {
        public ReadDataRequest() : base()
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
            public override string Name => "ReadData"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the List
            /// </summary>
            public List<string> List
            {
                get
                {
                    // Names of the values to read.
                    if (this.ContainsKey(nameof(this.List)))
                    {
                        // This cast only succeeds when a List<string> was stored through the
                        // setter; after JSON parsing the value is a JArray and the getter returns
                        // null.
                        return this[nameof(this.List)] as List<string>;
                    }

                    return null;
                }

                set => this[nameof(this.List)] = value;
            }
        }
    }

    public class ReadDataResponse : ApplicationMacResponse<ReadDataResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReadDataResponse"/> class.
        /// </summary>
        public ReadDataResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must match the request name "ReadData".
            /// </summary>
            public override string Name => "ReadData";

            /// <summary>
            /// Gets or sets the 多参数
            /// </summary>
            public dynamic Data
            {
                get
                {
                    if (this.ContainsKey(nameof(this.Data)))
                    {
                        // The reply's Data is an open-ended object of value names, so it is
                        // returned as dynamic instead of a fixed type.
                        JObject data = this[nameof(this.Data)] as JObject;
                        // Anything other than a JObject, including a value assigned through the
                        // setter, reads as null.
                        return data?.ToObject<dynamic>();
                    }

                    return null;
                }

                set => this[nameof(this.Data)] = value; // 属性赋值时处理
            }
        }
    }
}
