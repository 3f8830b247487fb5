// Stand-in for C1.WPF.Excel.XLStyle (ComponentOne, not served by any registry here).
using System.Text;

namespace C1.WPF.Excel
{
    /// <summary>
    /// A cell style of a book; it carries the cell's number format.
    /// </summary>
    public class XLStyle
    {
        public XLStyle(C1XLBook book)
        {
            Book = book;
        }

        public C1XLBook Book { get; }

        /// <summary>
        /// The Excel number format, such as "yyyy/m/d h:mm".
        /// </summary>
        public string Format { get; set; }

        /// <summary>
        /// Turns a .NET date and time pattern into an Excel number format: months become m, hours
        /// h, AM/PM designators AM/PM, fractions 0; quoted text and separators stay as they are.
        /// </summary>
        public static string FormatDotNetToXL(string format)
        {
            var result = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                switch (c)
                {
                    case 'M':
                        result.Append('m');
                        break;
                    case 'H':
                        result.Append('h');
                        break;
                    case 'f':
                    case 'F':
                        result.Append('0');
                        break;
                    case 't':
                        bool full = i + 1 < format.Length && format[i + 1] == 't';
                        result.Append(full ? "AM/PM" : "A/P");
                        if (full) i++;
                        break;
                    case '\'':
                    case '"':
                        int end = format.IndexOf(c, i + 1);
                        if (end < 0) end = format.Length;
                        result.Append('"').Append(format, i + 1, end - i - 1).Append('"');
                        i = end;
                        break;
                    case '\\':
                        if (i + 1 < format.Length) result.Append('\\').Append(format[++i]);
                        break;
                    default:
                        result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
