// Stand-in for C1.WPF.Excel.XLSheet (ComponentOne, not served by any registry here).
using System.Collections.Generic;

namespace C1.WPF.Excel
{
    /// <summary>
    /// One worksheet: cells addressed by zero-based row and column. Reading a cell that holds
    /// nothing gives a cell whose Value is null.
    /// </summary>
    public class XLSheet
    {
        internal XLSheet(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>
        /// The cells asked for so far, by position.
        /// </summary>
        internal SortedDictionary<(int Row, int Column), XLCell> Cells { get; } = new SortedDictionary<(int Row, int Column), XLCell>();

        public XLCell this[int row, int col]
        {
            get
            {
                if (!Cells.TryGetValue((row, col), out XLCell cell))
                {
                    cell = new XLCell();
                    Cells[(row, col)] = cell;
                }
                return cell;
            }
        }
    }
}
