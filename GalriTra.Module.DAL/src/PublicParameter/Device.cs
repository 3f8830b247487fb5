namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Body of the cloud's device management calls.
    /// </summary>
    public class Device
    {
        public string deviceNo { get; set; }
    }
}
