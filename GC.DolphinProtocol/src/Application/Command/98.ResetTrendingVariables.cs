namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// 复位趋势变量
    /// </summary>
    public class ResetTrendingVariablesRequest : ApplicationMacRequest<ResetTrendingVariablesRequest.Body>
    {
        public ResetTrendingVariablesRequest() : base()
        {
        }

        /// <summary>
        /// No parameters; the name alone carries the command.
        /// </summary>
        public new class Body : ApplicationDictionary
        {
            public override string Name => "ResetTrendingVariables"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }

    /// <summary>
    /// 复位趋势变量
    /// </summary>
    public class ResetTrendingVariablesResponse : ApplicationMacResponse<ResetTrendingVariablesResponse.Body>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetTrendingVariablesResponse"/> class.
        /// </summary>
        public ResetTrendingVariablesResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            /// <summary>
            /// Must match "ResetTrendingVariables".
            /// </summary>
            public override string Name => "ResetTrendingVariables";
        }
    }
}
