namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Outcome of a device, cloud or database call: success, the reply text, a parsed object, a code and an error text.
    /// </summary>
    public class ResultParameter
    {
        public bool ResultBool { get; set; }

        public string ResultString { get; set; }

        public object ResultObject { get; set; }

        public string Code { get; set; }

        public string Error { get; set; }
    }
}
