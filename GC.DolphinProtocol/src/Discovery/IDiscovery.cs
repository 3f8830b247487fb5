namespace GC.DolphinProtocol.Discovery
{
    /// <summary>
    /// Interface IDiscovery
    /// </summary>
    public interface IDiscovery : IDolphin
    {
        /// <summary>
        /// 构建带 校验和请求
        /// </summary>
        /// <returns>System.String.</returns>
        string BuildWithCheck();
    }
}
