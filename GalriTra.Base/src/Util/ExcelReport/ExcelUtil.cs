using C1.WPF.Excel;
using GalriTra.Util.Common;
using System;

namespace GalriTra.Base.Util.ExcelReport
{
    public static class ExcelUtil
    {
        /// <summary>
        /// Fills a new one-sheet workbook through the action and saves it to the file (.xlsx or
        /// .xls by its extension), naming the sheet when a name is given. Returns false, with the
        /// failure logged, when filling or saving throws.
        /// </summary>
        public static bool SaveBook(Action<C1XLBook> fill, string fileName, string sheetName = null)
        {
            try
            {
                var book = new C1XLBook();
                if (!string.IsNullOrEmpty(sheetName))
                {
                    book.Sheets[0].Name = sheetName;
                }
                fill(book);
                book.Save(fileName);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.Error("Save Excel failed: " + fileName, ex);
                return false;
            }
        }
    }
}
