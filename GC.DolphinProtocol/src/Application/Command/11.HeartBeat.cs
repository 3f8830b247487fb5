/*
 * Pairs a heartbeat request with its response, both built on the plain request and response bases
 * rather than the Mac ones; neither body adds any field beyond its command name.
 */
namespace GC.DolphinProtocol.Application.Command
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// 心跳
    /// </summary>
    public class HeartBeatRequest : ApplicationRequest<HeartBeatRequest.Body>
    {
        public HeartBeatRequest() : base()
        {
        }

        public class Body : ApplicationDictionary
        {
            public override string Name => "HeartBeat"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }

    public class HeartBeatResponse : ApplicationResponse<HeartBeatResponse.Body>
    {
        public HeartBeatResponse() : base()
        {
        }

        public new class Body : ResponseResultBody
        {
            public override string Name => "HeartBeat"; // 请求唯一遵循: 请求名与使用时保持一致
        }
    }
}
