namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// A fingerprint of a meter as DataFactory hands it out: the columns of tb_fingerprint
    /// (FingerprintItem), mapped by name.
    /// </summary>
    public class FingerprintModel
    {
        /// <summary>
        /// Fingerprint ID; a meter can hold several.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Serial number of the meter.
        /// </summary>
        public string SN { get; set; }

        public float FlowMin { get; set; }

        public float FlowMax { get; set; }

        public float PressureMin { get; set; }

        public float PressureMax { get; set; }

        public float TempMin { get; set; }

        public float TempMax { get; set; }

        public float DataPoints { get; set; }

        /// <summary>
        /// The fingerprint the meter's charts compare against (DataFactory.GetFingerprintItem).
        /// </summary>
        public bool IsApply { get; set; }

        /// <summary>
        /// The fingerprint's live data as a LiveDataModel in JSON.
        /// </summary>
        public string LiveData { get; set; }

        public string Comment { get; set; }
    }
}
