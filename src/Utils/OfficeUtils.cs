/*
 * Converts between Excel workbooks and .NET data through NPOI. TableToExcel writes a DataTable,
 * plus an optional totals row, to a .xls or .xlsx file chosen by extension. The reading side opens
 * a workbook, matches header-row text to properties marked with DisplayNameAttribute, and builds
 * one object per data row. FillProValue converts each cell's text to the property's type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;


namespace ElraRex.Utils
{
    public static class OfficeUtils
    {

        /// <summary>
        /// 生成Excel并导出
        /// </summary>
        /// <param name="dt">生成Excel的DataTable</param>
        /// <param name="dtTotal">总计行DataTable</param>
        /// <param name="file">生成路径（格式：c:/1.xls 或 c:/1.xlsx）</param>
        public static void TableToExcel(DataTable dt, DataTable dtTotal, string file)
        {
            #region 创建工作簿Workbook
            IWorkbook workbook;
            string fileExt = Path.GetExtension(file).ToLower();
            // The extension alone picks the format: .xlsx gives an XSSF workbook and .xls gives an
            // HSSF one. Any other extension leaves the workbook null, and the method returns
            // without writing a file.
            if (fileExt == ".xlsx")
            { workbook = new XSSFWorkbook(); }
            else if (fileExt == ".xls")
            { workbook = new HSSFWorkbook(); }
            else
            { workbook = null; }
            #endregion

            #region 验证数据及环境
            if (workbook == null)
            {
                return;
            }
            #endregion

            #region 新建sheet工作表
            ISheet sheet = workbook.CreateSheet("Sheet1");
            sheet.DisplayGridlines = false;
            #endregion

            #region 定义单元格样式
            ICellStyle cellStyleHeader = workbook.CreateCellStyle(); // 表格标题单元格样式
            cellStyleHeader.BorderBottom = BorderStyle.Thin; // 下边框
            cellStyleHeader.BorderLeft = BorderStyle.Thin; // 左边框
            cellStyleHeader.BorderRight = BorderStyle.Thin; // 右边框
            cellStyleHeader.BorderTop = BorderStyle.Thin; // 上边框
            cellStyleHeader.Alignment = HorizontalAlignment.Center;
            cellStyleHeader.VerticalAlignment = VerticalAlignment.Center;
            // 背景颜色
            cellStyleHeader.FillForegroundColor = HSSFColor.LightGreen.Index; // 背景颜色代码
            cellStyleHeader.FillPattern = FillPattern.SolidForeground;
            // 字体样式
            IFont cellHeaderFont = workbook.CreateFont();
            cellHeaderFont.Boldweight = (short)FontBoldWeight.Bold; // 字体粗细
            cellHeaderFont.FontHeightInPoints = 12; // 字体大小
            cellStyleHeader.SetFont(cellHeaderFont);

            #endregion

            #region 生成表格头部
            IRow headerRow = sheet.CreateRow(0); // 创建excel表格第一行（位置索引为：0）
            // Row 0 holds the column names in header style, so the data rows below are shifted
            // down by one.
            for (int j = 0; j < dt.Columns.Count; j++)
            {
                ICell cell = headerRow.CreateCell(j);
                cell.SetCellValue(dt.Columns[j].ColumnName);
                cell.CellStyle = cellStyleHeader;
            }
            #endregion

            #region 定义普通单元格样式
            ICellStyle cellStyle = workbook.CreateCellStyle(); // 普通单元格样式
            cellStyle.BorderBottom = BorderStyle.Thin; // 下边框
            cellStyle.BorderLeft = BorderStyle.Thin; // 左边框
            cellStyle.BorderRight = BorderStyle.Thin; // 右边框
            cellStyle.BorderTop = BorderStyle.Thin; // 上边框
            cellStyle.Alignment = HorizontalAlignment.Center;
            cellStyle.VerticalAlignment = VerticalAlignment.Center;
            #endregion

            #region 生成表格内容
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                IRow dataRow = sheet.CreateRow(i + 1);
                for (var j = 0; j < dt.Columns.Count; j++)
                {
                    ICell cell = dataRow.CreateCell(j);
                    cell.CellStyle = cellStyle;
                    // Every value is written as text through ToString, so numbers and dates arrive
                    // in the sheet as strings.
                    cell.SetCellValue(dt.Rows[i][j].ToString());
                }
            }
            #endregion

            #region 总计行
            if (dtTotal != null)
            {
                // The totals row goes right under the data. With 3 data rows (sheet rows 1–3), it
                // lands on row 4.
                IRow dataRow = sheet.CreateRow(dt.Rows.Count + 1);
                // Only the first row of dtTotal is read, and its columns are walked independently
                // of dt's.
                for (var j = 0; j < dtTotal.Columns.Count; j++)
                {
                    ICell cell = dataRow.CreateCell(j);
                    cell.CellStyle = cellStyleHeader;
                    string clName = dtTotal.Columns[j].ColumnName;
                    string value = dtTotal.Rows[0][j].ToString();
                    // A column whose name contains "num_" shows its total. Otherwise column 0
                    // shows the "总计" label and the other columns stay blank.
                    if (j == 0 && !clName.Contains("num_"))
                    {
                        cell.SetCellValue("总计");
                    }
                    else if (clName.Contains("num_"))
                    {
                        cell.SetCellValue(value);
                    }
                    else
                    {
                        cell.SetCellValue("");
                    }
                }
            }
            #endregion

            #region 导出
            // The whole workbook is serialized into memory first and then written in one go.
            // FileMode.Create replaces any existing file at that path.
            using (MemoryStream ms = new MemoryStream())
            {
                workbook.Write(ms, false);
                byte[] bytes = ms.ToArray();
                using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(bytes, 0, bytes.Length);
                    fs.Flush();
                }
            }
            #endregion
        }



        /// <summary>
        /// With sheetName given, each comma-separated name is looked up exactly as split, so a
        /// space after a comma becomes part of the name. Results from all the sheets are
        /// concatenated in that order. Without sheetName, only the first sheet is read.
        /// </summary>
        public static List<T> ExcelToList<T>(this IWorkbook workbook, string sheetName = null,int headRowNum = 0,bool isTrim = true)
            where T : class, new()
        {
            List<T> resList = new List<T>();
            if (!string.IsNullOrWhiteSpace(sheetName))
            {
                string[] strs = sheetName.Split(',');
                foreach (var sheet in strs)
                {
                    List<T> entities = ExcelSheetToList<T>(workbook.GetSheet(sheet), headRowNum, isTrim);
                    resList.AddRange(entities);
                }
            }
            else
            {
                List<T> entities = ExcelSheetToList<T>(workbook.GetSheetAt(0), headRowNum, isTrim);
                resList.AddRange(entities);
            }
            return resList;

        }

        /// <summary>
        /// Returns an empty list for a null sheet. headRowNum is the zero-based header row, and
        /// data is read from the row after it through LastRowNum inclusive.
        /// </summary>
        public static List<T> ExcelSheetToList<T>(this ISheet sheet,int headRowNum = 0, bool isTrim = true) where T : class, new()
        {
            List<T> resList = new List<T>();
            if(sheet != null)
            {
                //获取excel的行数  
                int rowNum = sheet.LastRowNum;
                IRow headerRow = sheet.GetRow(headRowNum);
                // LastCellNum is one past the last cell index, so the loop covers every header
                // cell.
                int cellCount = headerRow.LastCellNum;
                Dictionary<int, PropertyInfo> keyValuePairs = new Dictionary<int, PropertyInfo>(); //列索引，列对于的属性
                for (int j = 0; j < cellCount; j++)
                {
                    PropertyInfo[] propertyInfo = typeof(T).GetProperties();
                    ICell cell = headerRow.GetCell(j);
                    if (cell != null)
                    {
                        string cellValue = cell.ToString();  //获取对应列的值
                        if(cellValue != null && propertyInfo != null)
                        {
                            foreach (var item in propertyInfo)
                            {
                                //自定义标签名
                                DisplayNameAttribute customAttribute = item.GetCustomAttribute<DisplayNameAttribute>();
                                string name = customAttribute?.DisplayName;
                                if (name != null && name == cellValue)
                                {
                                    // Columns map to properties whose DisplayName equals the
                                    // header text exactly. Properties without the attribute are
                                    // never filled, and if two properties share a name, the later
                                    // one in GetProperties order owns the column.
                                    keyValuePairs[j] = item;
                                }
                            }
                        }
                    }
                }

                //从标题行的下一行开始读取数据 跳过标题行  
                for (int i = (headRowNum + 1); i <= rowNum; i++)
                {
                    T resObj = new T();
                    IRow rowItem = sheet.GetRow(i);
                    // Rows that do not exist in the sheet are skipped, so no object is produced
                    // for them.
                    if (rowItem != null)
                    {
                        foreach (var item in keyValuePairs)
                        {
                            int key = item.Key;
                            var resProperty = item.Value;
                            string sourcevalue = string.Empty;
                            if (isTrim)
                            {
                                // A missing cell gives null through the ?. operator, which
                                // FillProValue treats as empty.
                                sourcevalue = rowItem.GetCell(key)?.ToString().Trim();
                            }
                            else
                            {
                                sourcevalue = rowItem.GetCell(key)?.ToString();
                            }
                            FillProValue(resObj, resProperty, sourcevalue);
                        }
                        resList.Add(resObj);
                    }
                }
            }


            return resList;
        }

        /// <summary>
        /// Empty or null text sets the property to null. Otherwise Convert.ChangeType parses the
        /// text, so a "30" cell under a header matching an int property yields 30. Text that cannot
        /// be parsed throws and ends the whole import.
        /// </summary>
        private static void FillProValue<T>(T resObj, PropertyInfo resProperty, object sourcevalue)
        {
            if (!resProperty.PropertyType.IsGenericType)
            {
                object val = string.IsNullOrEmpty(sourcevalue?.ToString()) ? null : Convert.ChangeType(sourcevalue, resProperty.PropertyType);
                resProperty.SetValue(resObj, val, null);
            }
            else
            {
                // Among generic types only Nullable<T> is handled, converting to T. Properties of
                // any other generic type are left untouched.
                if (resProperty.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    object val = string.IsNullOrEmpty(sourcevalue?.ToString()) ? null : Convert.ChangeType(sourcevalue, Nullable.GetUnderlyingType(resProperty.PropertyType));
                    resProperty.SetValue(resObj, val, null);
                }
            }
        }



        /// <summary>
        /// 导入Excel数据（基于NPOI,支持xls和xlsx;仅sheet1）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="file">excel文件路径（格式：c:/1.xls 或 c:/1.xlsx）</param>
        /// <returns></returns>
        public static List<T> ExcelSheet1ToList<T>(string file) where T : class, new()
        {
            #region 实例化workbook
            // The file is opened read-only, and the workbook is fully loaded before the stream is
            // disposed.
            IWorkbook workbook;
            string fileExt = Path.GetExtension(file).ToLower();
            if (fileExt == ".xlsx")
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    workbook = new XSSFWorkbook(fs);
                }
            }
            else if (fileExt == ".xls")
            {
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                {
                    workbook = new HSSFWorkbook(fs);
                }
            }
            else
            {
                workbook = null;
            }
            #endregion

            // An unsupported extension returns null rather than an empty list, so callers must
            // check for both.
            if (workbook == null)
            {
                return null;
            }

            // Only the sheet named "Sheet1" is read, with its header at row 0.
            return ExcelSheetToList<T>(workbook.GetSheet("Sheet1"));
        }


    }
}
