namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;
    using GC.DolphinProtocol.Application.Enums;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 转变组态
    /// </summary>
    public class ConfigChangeRequest : ApplicationMacRequest<ConfigChangeRequest.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigChangeRequest"/> class.
        /// </summary>
        public ConfigChangeRequest() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "ConfigChange"; // 请求唯一遵循: 请求名与使用时保持一致

            /// <summary>
            /// Gets or sets the 数据
            /// </summary>
            public JObject Data
            {
                get
                {
                    // Data holds any config keys as a raw JObject, so the change set is not tied
                    // to a fixed schema.
                    if (this.ContainsKey(nameof(this.Data)))
                    {
                        // A value that is not a JObject, such as a dictionary, gives null here.
                        return this[nameof(this.Data)] as JObject;
                    }

                    return null;
                }

                set => this[nameof(this.Data)] = value;
            }
        }
    }

    /// <summary>
    /// 转变组态
    /// </summary>
    public class ConfigChangeResponse : ApplicationMacResponse<ConfigChangeResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigChangeResponse"/> class.
        /// </summary>
        public ConfigChangeResponse() : base()
        {
        }

        /// <summary>
        /// Class Body.
        /// </summary>
        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must equal "ConfigChange" from the request body.
            /// </summary>
            public override string Name => "ConfigChange";
        }
    }
}
