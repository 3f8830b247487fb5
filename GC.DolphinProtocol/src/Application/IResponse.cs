namespace GC.DolphinProtocol.Application
{
    /// <summary>
    /// Marks a response frame; its body is serialised under "Response".
    /// </summary>
    public interface IResponse
    {
    }
}
