// Stand-in for C1.WPF.Excel.XLSheetCollection (ComponentOne, not served by any registry here).
using System.Collections.ObjectModel;

namespace C1.WPF.Excel
{
    /// <summary>
    /// The sheets of a <see cref="C1XLBook"/>, in file order.
    /// </summary>
    public class XLSheetCollection : Collection<XLSheet>
    {
    }
}
