using System.Windows.Controls;

namespace GalriTra.Base.Controls
{
    /// <summary>
    /// A labelled input field. Pages check the instances under them for validation errors before
    /// saving.
    /// </summary>
    public class UCTextBlockAndBox : UserControl
    {
    }
}
