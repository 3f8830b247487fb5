namespace GC.DolphinProtocol
{
    /// <summary>
    /// 互联协议 project interface.
    /// </summary>
    public interface IDolphin
    {
        /// <summary>
        /// To the json.
        /// </summary>
        /// <returns>System.String.</returns>
        string ToJson();

        /// <summary>
        /// 匹配 请求响应 Id
        /// </summary>
        /// <returns>System.Boolean.</returns>
        bool IsMatch();
    }
}
