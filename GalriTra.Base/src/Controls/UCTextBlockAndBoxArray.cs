using System.Windows.Controls;

namespace GalriTra.Base.Controls
{
    /// <summary>
    /// A labelled row of input fields, one per path. Pages check the instances under them for
    /// validation errors before saving.
    /// </summary>
    public class UCTextBlockAndBoxArray : UserControl
    {
    }
}
