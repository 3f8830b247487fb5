namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// 零上载 v6.3.1
    /// </summary>
    public class ZeroMeterRequest : ApplicationMacRequest<ZeroMeterRequest.Body>
    {
        public ZeroMeterRequest() : base()
        {
        }

        /// <summary>
        /// The request carries no parameters; only its name tells the device what to do.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "ZeroMeter"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }

    /// <summary>
    /// 零上载 v6.3.1
    /// </summary>
    public class ZeroMeterResponse : ApplicationMacResponse<ZeroMeterResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZeroMeterResponse"/> class.
        /// </summary>
        public ZeroMeterResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must match "ZeroMeter" in the request.
            /// </summary>
            public override string Name => "ZeroMeter";
        }
    }
}
