namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// What a device user's cloud login returns: the header value for the telemetry calls and the
    /// device's cloud id.
    /// </summary>
    public class LoginRespond
    {
        public string XAuthorization { get; set; }

        public string deviceId { get; set; }
    }
}
