namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// A cloud captcha: the key the manufacturer login names and the image showing the code.
    /// </summary>
    public class VerificationCode
    {
        public string codeKey { get; set; }

        /// <summary>
        /// The image as a "data:image/...;base64," URI.
        /// </summary>
        public string codeImage { get; set; }
    }
}
