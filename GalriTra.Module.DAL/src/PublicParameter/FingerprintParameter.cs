using GalriTra.Module.DAL.Model;

namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: the fingerprint applied to a device's charts.
    /// </summary>
    public class FingerprintParameter
    {
        public string SN { get; set; }

        public LiveDataModel Fingerprint { get; set; }
    }
}
