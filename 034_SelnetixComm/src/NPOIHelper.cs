/*
 * Moves data between DataTables and Excel through NPOI. An export picks the .xls format only when
 * the file name ends in "xls" and the table fits the .xls row and column limits; otherwise it
 * writes .xlsx. Both formats go through the same Fill, which writes an optional merged title row,
 * a bold header row, and typed data cells. An import opens either format, takes the first row of
 * the first sheet as column names, and reads every later non-empty row as strings through
 * GetCellText.
 */
using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;

namespace Selnetix.Comm
{
    /// <summary>
    /// 用 NPOI 读写 Excel：DataTable 导出为 .xls/.xlsx，或由 Excel 第一个工作表读入 DataTable
    /// </summary>
    public static class NPOIHelper
    {
        /// <summary>
        /// .xls 的列数、行数上限
        /// </summary>
        private const int XlsMaxColumns = 256;
        /// <summary>
        /// 65536 rows and 256 columns are the hard limits of the binary .xls format, so larger
        /// tables must go to .xlsx.
        /// </summary>
        private const int XlsMaxRows = 65536;

        /// <summary>
        /// 导出 DataTable 到 Excel 文件。文件名以 xls 结尾且未超出 .xls 的行列上限时写 .xls，
        /// 否则写 .xlsx（以 xls 结尾的文件名追加 "x"）。
        /// </summary>
        /// <param name="dtSource">数据源，列名作表头</param>
        /// <param name="strHeaderText">标题，为空时不写标题行</param>
        /// <param name="strFileName">保存路径</param>
        public static void ExportDTtoExcel(DataTable dtSource, string strHeaderText, string strFileName)
        {
            // The last part after a dot is treated as the extension, so "report.xls" gives "xls".
            // The comparison is case-sensitive.
            string[] strNam = strFileName.Split('.');
            // Counts the rows Fill adds before the data: always the header row, plus a title row
            // when a title is given. For example, 65535 data rows with a title make 65537 rows,
            // which is more than 65536, so the export goes to .xlsx.
            int titleRows = string.IsNullOrEmpty(strHeaderText) ? 1 : 2;
            if (strNam[strNam.Length - 1] == "xls" && dtSource.Columns.Count <= XlsMaxColumns && dtSource.Rows.Count + titleRows <= XlsMaxRows)
            {
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    Fill(new HSSFWorkbook(), dtSource, strHeaderText).Write(fs);
                }
            }
            else
            {
                if (strNam[strNam.Length - 1] == "xls")
                {
                    // For example, "data.xls" becomes "data.xlsx", so the file name matches the
                    // format actually written.
                    strFileName = strFileName + "x";
                }
                using (FileStream fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write))
                {
                    ExportDTI(dtSource, strHeaderText, fs);
                }
            }
        }

        /// <summary>
        /// 导出 DataTable 为 .xlsx 写入流（行数不受 .xls 上限限制）
        /// </summary>
        /// <param name="dtSource">数据源，列名作表头</param>
        /// <param name="strHeaderText">标题，为空时不写标题行</param>
        /// <param name="fs">目标流</param>
        public static void ExportDTI(DataTable dtSource, string strHeaderText, Stream fs)
        {
            // The second argument keeps the stream open after writing, so the caller still owns it
            // and closes it, as the using block in ExportDTtoExcel does.
            Fill(new XSSFWorkbook(), dtSource, strHeaderText).Write(fs, true);
        }

        /// <summary>
        /// 读取 Excel（.xls 或 .xlsx）第一个工作表：第一行为列名，其后每行为一条数据。
        /// 工作表或列名行不存在时返回 null；文件无法打开时抛出异常。
        /// </summary>
        /// <param name="strFileName">Excel 文件路径</param>
        public static DataTable ImportExceltoDt(string strFileName)
        {
            IWorkbook workbook;
            using (FileStream fs = new FileStream(strFileName, FileMode.Open, FileAccess.Read))
            {
                // WorkbookFactory detects .xls or .xlsx from the content rather than the name. The
                // whole workbook is built before the using block closes the file stream, and the
                // sheets are read only after that.
                workbook = WorkbookFactory.Create(fs);
            }
            if (workbook.NumberOfSheets == 0)
            {
                return null;
            }
            ISheet sheet = workbook.GetSheetAt(0);
            // FirstRowNum is the first row that exists in the sheet, so leading missing rows are
            // skipped and the header is the first stored row.
            IRow headerRow = sheet.GetRow(sheet.FirstRowNum);
            if (headerRow == null)
            {
                return null;
            }
            DataTable table = new DataTable(sheet.SheetName);
            // LastCellNum is one past the last cell index, so i < cellCount covers every header
            // cell. The header row fixes the column count, and data cells to the right of it are
            // ignored. A header row with no cells yields -1, which gives no columns and no rows.
            int cellCount = headerRow.LastCellNum;
            for (int i = 0; i < cellCount; i++)
            {
                ICell cell = headerRow.GetCell(i);
                string name = cell == null ? string.Empty : cell.ToString().Trim();
                // Blank and repeated header names are replaced by their position. For example,
                // headers "Name", "", "Name" become Name, Column2 and Column3.
                if (name.Length == 0 || table.Columns.Contains(name))
                {
                    name = "Column" + (i + 1);
                }
                table.Columns.Add(name);
            }
            // LastRowNum is the zero-based index of the last row, so the bound is inclusive. Rows
            // that do not exist come back as null and are skipped.
            for (int i = sheet.FirstRowNum + 1; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row == null)
                {
                    continue;
                }
                DataRow dataRow = table.NewRow();
                bool isEmpty = true;
                // Every value is stored as text, because columns added by name default to the
                // string type.
                for (int j = 0; j < cellCount; j++)
                {
                    string value = GetCellText(row.GetCell(j));
                    if (!string.IsNullOrEmpty(value))
                    {
                        dataRow[j] = value;
                        isEmpty = false;
                    }
                }
                // A row whose cells are all missing, blank or empty is dropped, so empty rows that
                // only carry formatting do not appear in the table.
                if (!isEmpty)
                {
                    table.Rows.Add(dataRow);
                }
            }
            return table;
        }

        /// <summary>
        /// 写标题行（可无）、列名行与数据行到新工作表
        /// </summary>
        private static IWorkbook Fill(IWorkbook workbook, DataTable dtSource, string strHeaderText)
        {
            ISheet sheet = workbook.CreateSheet();
            ICellStyle dateStyle = workbook.CreateCellStyle();
            // One date style is shared by every date cell instead of one per cell, because a
            // workbook can hold only a limited number of cell styles.
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd");

            int rowIndex = 0;
            if (!string.IsNullOrEmpty(strHeaderText))
            {
                ICellStyle titleStyle = workbook.CreateCellStyle();
                titleStyle.Alignment = HorizontalAlignment.Center;
                IFont titleFont = workbook.CreateFont();
                titleFont.FontHeightInPoints = 20;
                titleFont.IsBold = true;
                titleStyle.SetFont(titleFont);
                // Post-increment puts the title in row 0, the header in row 1 and the data from
                // row 2. Without a title, the header is row 0.
                IRow titleRow = sheet.CreateRow(rowIndex++);
                titleRow.HeightInPoints = 25;
                titleRow.CreateCell(0).SetCellValue(strHeaderText);
                titleRow.GetCell(0).CellStyle = titleStyle;
                // A merged region needs at least two cells, so the title is merged across the
                // columns only when there is more than one column.
                if (dtSource.Columns.Count > 1)
                {
                    sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, dtSource.Columns.Count - 1));
                }
            }

            ICellStyle headStyle = workbook.CreateCellStyle();
            headStyle.Alignment = HorizontalAlignment.Center;
            IFont headFont = workbook.CreateFont();
            headFont.IsBold = true;
            headStyle.SetFont(headFont);
            IRow headerRow = sheet.CreateRow(rowIndex++);
            foreach (DataColumn column in dtSource.Columns)
            {
                // Ordinal is used as the cell index, so every cell lands under its own column
                // header in both the header row and the data rows.
                ICell cell = headerRow.CreateCell(column.Ordinal);
                cell.SetCellValue(column.ColumnName);
                cell.CellStyle = headStyle;
            }

            foreach (DataRow row in dtSource.Rows)
            {
                IRow dataRow = sheet.CreateRow(rowIndex++);
                foreach (DataColumn column in dtSource.Columns)
                {
                    ICell cell = dataRow.CreateCell(column.Ordinal);
                    object value = row[column];
                    if (value == null || value == DBNull.Value)
                    {
                        // The cell has already been created, so a null or DBNull value leaves a
                        // blank cell and the data does not shift.
                        continue;
                    }
                    // The branch is chosen by runtime type. Numeric type codes become numeric
                    // cells, and any other type code, such as Char, String, Guid or UInt64, falls
                    // through to the default case and is written as text.
                    switch (Type.GetTypeCode(value.GetType()))
                    {
                        case TypeCode.DateTime:
                            cell.SetCellValue((DateTime)value);
                            // The style shows only the date part. The time part is still stored in
                            // the cell value.
                            cell.CellStyle = dateStyle;
                            break;
                        case TypeCode.Boolean:
                            cell.SetCellValue((bool)value);
                            break;
                        case TypeCode.Byte:
                        case TypeCode.SByte:
                        case TypeCode.Int16:
                        case TypeCode.UInt16:
                        case TypeCode.Int32:
                        case TypeCode.UInt32:
                        case TypeCode.Int64:
                        case TypeCode.Single:
                        case TypeCode.Double:
                        case TypeCode.Decimal:
                            // Every listed numeric type is stored as a double, so decimal 12.50
                            // appears as 12.5.
                            cell.SetCellValue(Convert.ToDouble(value));
                            break;
                        default:
                            cell.SetCellValue(value.ToString());
                            break;
                    }
                }
            }
            return workbook;
        }

        /// <summary>
        /// 单元格文本：日期单元格取 yyyy-MM-dd HH:mm:ss，公式取其计算结果，其余取显示值
        /// </summary>
        private static string GetCellText(ICell cell)
        {
            if (cell == null)
            {
                return null;
            }
            // For a formula cell the cached result type is used, so the value from its last
            // calculation is returned and nothing is recalculated.
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    if (DateUtil.IsCellDateFormatted(cell))
                    {
                        // Cells with a date format are returned with their time part, for example
                        // "2020-01-02 00:00:00" for a date-only cell.
                        return cell.DateCellValue.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    // A plain number is formatted with the current culture, for example 3 as "3"
                    // and 1.5 as "1.5".
                    return cell.NumericCellValue.ToString();
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    // Booleans become "True" or "False".
                    return cell.BooleanCellValue.ToString();
                case CellType.Blank:
                case CellType.Error:
                    return null;
                default:
                    return cell.ToString();
            }
        }
    }
}
