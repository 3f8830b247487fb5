/*
 * Forces a current on an output channel, or stops forcing it. The body holds Channel, Current and
 * Stop, and ToJson drops either Current or Stop so the device sees one command; Channel is sent in
 * both cases.
 */
namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 强制电流
    /// </summary>
    public class ForceCurrentRequest : ApplicationMacRequest<ForceCurrentRequest.Body>
    {
        public override string ToJson()
        {
            // Only Stop equal to 1 selects the stop form. Channel 1, Current 12, Stop 0 sends
            // Channel and Current, while Stop 1 sends Channel and Stop.
            bool isRemove = (this.Request.Stop == 1);
            var reqJson = JObject.FromObject(this);
            // SelectToken finds the body under the Request key of the newly serialised frame, so
            // the removal edits only the output JSON and leaves the body itself unchanged.
            var reqObj = reqJson.SelectToken("Request") as JObject;
            if (isRemove)
            {
                reqObj.Remove("Current");
            }
            else
            {
                reqObj.Remove("Stop");
            }

            return reqJson.ToString(Formatting.None);
        }

        public ForceCurrentRequest() : base()
        {
        }

        public new class Body : ApplicationDictionary
        {
            public override string Name => "ForceCurrent"; // 请求唯一遵循: 请求名与使用时保持一致

            public int Channel
            {
                get
                {
                    // Values are parsed through their text, so a stored int and a parsed JSON
                    // number both read correctly. An absent key reads as 0, and non-integer text
                    // makes int.Parse throw.
                    if (this.ContainsKey(nameof(this.Channel)))
                    {
                        return int.Parse(this[nameof(this.Channel)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.Channel)] = value;
            }

            public int Current
            {
                get
                {
                    if (this.ContainsKey(nameof(this.Current)))
                    {
                        return int.Parse(this[nameof(this.Current)].ToString());
                    }

                    return 0;
                }

                set => this[nameof(this.Current)] = value;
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
    /// 强制电流
    /// </summary>
    public class ForceCurrentResponse : ApplicationMacResponse<ForceCurrentResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ForceCurrentResponse"/> class.
        /// </summary>
        public ForceCurrentResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            public override string Name => "ForceCurrent";
        }
    }
}
