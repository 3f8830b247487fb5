/*
 * Asks the device to reset totalizers. The request body holds two lists stored under their
 * property names: Totalizers, holding numbers, and Type, holding strings. The response carries
 * only the command name.
 */
namespace GC.DolphinProtocol.Application.Command
{
    using System.Collections.Generic;
    using GC.DolphinProtocol.Application.Entity;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// 复位净质量和累积量
    /// </summary>
    public class ResetTotalizersRequest : ApplicationMacRequest<ResetTotalizersRequest.Body>
    {
        public ResetTotalizersRequest() : base()
        {
        }

        public new class Body : ApplicationDictionary
        {
            public override string Name => "ResetTotalizers"; // 请求唯一遵循: 请求名与使用时保持一致

            public List<double> Totalizers
            {
                get
                {
                    // An absent key yields an empty list rather than null, so callers can
                    // enumerate without a check; a present value is converted from a JArray, and
                    // anything that is not a JArray reads as null.
                    if (this.ContainsKey(nameof(this.Totalizers)))
                    {
                        return (this[nameof(this.Totalizers)] as JArray)?.ToObject<List<double>>();
                    }

                    return new List<double>();
                }

                set => this[nameof(this.Totalizers)] = value;
            }

            public List<string> Type
            {
                get
                {
                    // Same rule as Totalizers: empty when the key is absent, converted from a
                    // JArray when it is present.
                    if (this.ContainsKey(nameof(this.Type)))
                    {
                        return (this[nameof(this.Type)] as JArray)?.ToObject<List<string>>();
                    }

                    return new List<string>();
                }

                set => this[nameof(this.Type)] = value;
            }
        }
    }

    /// <summary>
    /// 复位净质量和累积量
    /// </summary>
    public class ResetTotalizersResponse : ApplicationMacResponse<ResetTotalizersResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetTotalizersResponse"/> class.
        /// </summary>
        public ResetTotalizersResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            public override string Name => "ResetTotalizers";
        }
    }
}
