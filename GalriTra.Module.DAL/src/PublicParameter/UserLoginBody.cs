namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Body of the cloud login of a device's user.
    /// </summary>
    public class UserLoginBody
    {
        public string account { get; set; }

        public string password { get; set; }

        public string deviceNo { get; set; }
    }
}
