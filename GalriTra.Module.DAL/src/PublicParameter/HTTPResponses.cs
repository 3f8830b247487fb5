namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// A cloud reply: code "00" on success, a message, and the payload as parsed JSON.
    /// </summary>
    public class HTTPResponses
    {
        public string code { get; set; }

        public string message { get; set; }

        public dynamic data { get; set; }
    }
}
