namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// 清除报警
    /// </summary>
    public class ClearAlarmsRequest : ApplicationMacRequest<ClearAlarmsRequest.Body>
    {
        public ClearAlarmsRequest() : base()
        {
        }

        /// <summary>
        /// No parameters; the name alone carries the command.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "ClearAlarms"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }

    /// <summary>
    /// 清除报警
    /// </summary>
    public class ClearAlarmsResponse : ApplicationMacResponse<ClearAlarmsResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearAlarmsResponse"/> class.
        /// </summary>
        public ClearAlarmsResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must match the request name.
            /// </summary>
            public override string Name => "ClearAlarms";
        }
    }
}
