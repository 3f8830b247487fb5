namespace GC.DolphinProtocol.Application
{
    /// <summary>
    /// Interface IApplication.
    /// </summary>
    public interface IApplication : IDolphin
    {
        /// <summary>
        /// 构建带 校验和请求
        /// </summary>
        /// <returns>System.String.</returns>
        string BuildWithCheck();

        /// <summary>
        /// 构建带 Mac 请求
        /// </summary>
        /// <returns>System.String.</returns>
        string BuildWithMac();

        /// <summary>
        /// 获取请求命名
        /// </summary>
        /// <returns>System.String.</returns>
        string GetCmd();

        /// <summary>
        /// 获取请求Id.
        /// </summary>
        /// <returns>System.Int32.</returns>
        int GetId();

        /// <summary>
        /// 解包
        /// </summary>
        /// <returns>IApplication.</returns>
        IApplication UnPack();

        /// <summary>
        /// 获取响应结果
        /// </summary>
        /// <returns>System.String.</returns>
        string GetResult();

        /// <summary>
        /// 计算 MAC
        /// </summary>
        /// <param name="userPassword">用户密码.</param>
        /// <param name="random">随机数.</param>
        /// <returns>IApplication.</returns>
        IApplication CalcMac(string userPassword, string random);

        /// <summary>
        /// 核对 CheckMac
        /// </summary>
        /// <param name="userPassword">用户密码.</param>
        /// <param name="random">随机数.</param>
        /// <returns>IApplication.</returns>
        IApplication CheckMac(string userPassword, string random);
    }
}
