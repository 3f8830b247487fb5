// Stand-in for C1.WPF.Excel.XLCell (ComponentOne, not served by any registry here).
namespace C1.WPF.Excel
{
    /// <summary>
    /// A cell's value (text, number, boolean or date; null when empty) and its style.
    /// </summary>
    public class XLCell
    {
        public object Value { get; set; }

        public XLStyle Style { get; set; }
    }
}
