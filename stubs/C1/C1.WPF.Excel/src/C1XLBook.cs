// Stand-in for C1.WPF.Excel.C1XLBook (ComponentOne, not served by any registry here): reads and
// writes .xls and .xlsx files through NPOI.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace C1.WPF.Excel
{
    /// <summary>
    /// An Excel workbook held in memory: a new book has one empty sheet; Load and Save read and
    /// write a file, as .xlsx when its name ends so and as .xls otherwise.
    /// </summary>
    public class C1XLBook
    {
        public C1XLBook()
        {
            Sheets = new XLSheetCollection();
            Sheets.Add(new XLSheet("Sheet1"));
        }

        public XLSheetCollection Sheets { get; private set; }

        /// <summary>
        /// Replaces the sheets with those of the file, keeping every cell that holds a value.
        /// </summary>
        public void Load(string fileName)
        {
            var sheets = new XLSheetCollection();
            using (var stream = File.OpenRead(fileName))
            using (IWorkbook workbook = WorkbookFactory.Create(stream))
            {
                for (int i = 0; i < workbook.NumberOfSheets; i++)
                {
                    ISheet source = workbook.GetSheetAt(i);
                    var sheet = new XLSheet(source.SheetName);
                    foreach (IRow row in source)
                    {
                        foreach (ICell cell in row)
                        {
                            object value = ReadValue(cell, cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType);
                            if (value != null)
                            {
                                sheet[cell.RowIndex, cell.ColumnIndex].Value = value;
                            }
                        }
                    }
                    sheets.Add(sheet);
                }
            }
            Sheets = sheets;
        }

        /// <summary>
        /// Writes every sheet to the file, with each cell's value and the number format of its style.
        /// </summary>
        public void Save(string fileName)
        {
            IWorkbook workbook = Path.GetExtension(fileName).ToLowerInvariant() == ".xlsx" ? new XSSFWorkbook() : new HSSFWorkbook();
            var styles = new Dictionary<string, ICellStyle>();
            foreach (XLSheet sheet in Sheets)
            {
                ISheet target = workbook.CreateSheet(sheet.Name);
                foreach (var entry in sheet.Cells)
                {
                    IRow row = target.GetRow(entry.Key.Row) ?? target.CreateRow(entry.Key.Row);
                    ICell cell = row.CreateCell(entry.Key.Column);
                    bool isDate = WriteValue(cell, entry.Value.Value);
                    string format = entry.Value.Style?.Format ?? (isDate ? "yyyy-mm-dd hh:mm:ss" : null);
                    if (!string.IsNullOrEmpty(format))
                    {
                        if (!styles.TryGetValue(format, out ICellStyle style))
                        {
                            style = workbook.CreateCellStyle();
                            style.DataFormat = workbook.CreateDataFormat().GetFormat(format);
                            styles[format] = style;
                        }
                        cell.CellStyle = style;
                    }
                }
            }
            using (var stream = File.Create(fileName))
            {
                workbook.Write(stream);
            }
            workbook.Close();
        }

        private static object ReadValue(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue : (object)cell.NumericCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Numbers, booleans and dates (also inside a JSON value) keep their type; enums and
        /// anything else are written as their text. Returns whether a date was written.
        /// </summary>
        private static bool WriteValue(ICell cell, object value)
        {
            var invariant = CultureInfo.InvariantCulture;
            TypeCode code = value is IConvertible convertible && !(value is Enum) ? convertible.GetTypeCode() : TypeCode.Object;
            switch (code)
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    break;
                case TypeCode.Boolean:
                    cell.SetCellValue(Convert.ToBoolean(value, invariant));
                    break;
                case TypeCode.DateTime:
                    cell.SetCellValue(Convert.ToDateTime(value, invariant));
                    return true;
                case TypeCode.Single:
                    // Through the shortest text, so 0.1f is written as 0.1 rather than 0.100000001.
                    cell.SetCellValue(double.Parse(Convert.ToSingle(value, invariant).ToString("R", invariant), invariant));
                    break;
                case TypeCode.String:
                case TypeCode.Char:
                case TypeCode.Object:
                    if (value != null)
                    {
                        cell.SetCellValue(value.ToString());
                    }
                    break;
                default:
                    cell.SetCellValue(Convert.ToDouble(value, invariant));
                    break;
            }
            return false;
        }
    }
}
