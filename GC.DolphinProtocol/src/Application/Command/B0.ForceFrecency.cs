/*
 * Forces the frequency output, or stops forcing it. The request body holds Frequency and Stop, and
 * ToJson sends only one of them, depending on Stop. The response carries only the command name.
 */
namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 强制频率
    /// </summary>
    public class ForceFrecencyRequest : ApplicationMacRequest<ForceFrecencyRequest.Body>
    {
        /// <summary>
        /// Serialises the whole request to a JObject, then removes one key from its Request object
        /// before writing compact JSON.
        /// </summary>
        public override string ToJson()
        {
            // Stop is read from the body before serialising. Only the value 1 counts as a stop, so
            // an absent Stop (read as 0) or any other value sends Frequency; for example, Stop 0
            // with Frequency 50 sends Frequency 50 and no Stop.
            bool isRemove = (this.Request.Stop == 1);
            var reqJson = JObject.FromObject(this);
            var reqObj = reqJson.SelectToken("Request") as JObject;
            if (isRemove)
            {
                // JObject.Remove returns false instead of throwing when the key is missing, so an
                // unset Frequency causes no error here.
                reqObj.Remove("Frequency");
            }
            else
            {
                reqObj.Remove("Stop");
            }

            return reqJson.ToString(Formatting.None);
        }

        public ForceFrecencyRequest() : base()
        {
        }

        public new class Body : ApplicationDictionary
        {
            public override string Name => "ForceFrequency"; // 请求唯一遵循: 请求名与使用时保持一致

            public int Frequency
            {
                get
                {
                    if (this.ContainsKey(nameof(this.Frequency)))
                    {
                        return int.Parse(this[nameof(this.Frequency)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.Frequency)] = value;
            }

            public int Stop
            {
                get
                {
                    if (this.ContainsKey(nameof(this.Stop)))
                    {
                        return int.Parse(this[nameof(this.Stop)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.Stop)] = value;
            }
        }
    }

    /// <summary>
    /// 强制频率
    /// </summary>
    public class ForceFrecencyResponse : ApplicationMacResponse<ForceFrecencyResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ForceFrecencyResponse"/> class.
        /// </summary>
        public ForceFrecencyResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            public override string Name => "ForceFrequency";
        }
    }
}
