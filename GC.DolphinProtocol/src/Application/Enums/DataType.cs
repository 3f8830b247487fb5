/*
 * Lists the value encodings a data item can be declared as.
 */
namespace GC.DolphinProtocol.Application.Enums
{
    /// <summary>
    /// 数据类型.
    /// </summary>
    public enum DataType
    {
        UINT32,
        FLOAT,
        BCD4,
        BCD2,
        STRING,
    }
}
