namespace GC.DolphinProtocol.Application
{
    /// <summary>
    /// Marks a request frame; its body is serialised under "Request".
    /// </summary>
    public interface IRequest
    {
    }
}
