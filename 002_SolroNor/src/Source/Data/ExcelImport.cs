using SolroNor.Data;
using SolroNor.Utils.Protocol;
using NLog;
using OfficeOpenXml;
using System;
using System.Collections.Generic;
using System.IO;

namespace SolroNor.Source.Data
{
    /// <summary>
    /// Reads back the sheets ExcelExport writes (same columns; headings in rows 1-2, data from row 3).
    /// A row whose cells can't be read goes to the error list as "Строка N: ..." and the other rows still load;
    /// a row with every cell empty is skipped.
    /// </summary>
    public class ExcelImport
    {
        private static Logger _logger = LogManager.GetCurrentClassLogger();
        public static string FileName { get; set; }

        /// <summary>
        /// Rows 1-2 hold the headings the export writes.
        /// </summary>
        private const int FirstRow = 3;

        /// <summary>
        /// Errors opening the file, such as a missing or locked file, reach the caller. Only errors
        /// in a single row go to listError.
        /// </summary>
        public static void GetUsers(out List<ExcelUserConfig> list, out List<string> listError)
        {
            list = new List<ExcelUserConfig>();
            listError = new List<string>();
            using (var package = new ExcelPackage(new FileInfo(FileName)))
            {
                var ws = package.Workbook.Worksheets[1];
                // A sheet with nothing in it has no Dimension, so the loop does not run and both
                // lists stay empty.
                for (int row = FirstRow; ws.Dimension != null && row <= ws.Dimension.End.Row; row++)
                {
                    // Only columns B..S decide whether a row is empty. A row with text only in
                    // column A is skipped.
                    if (IsEmptyRow(ws, row, "B", "S"))
                        continue;
                    try
                    {
                        var user = new ExcelUserConfig
                        {
                            Id = GetLong(ws, "B", row),
                            FullName = GetText(ws, "C", row),
                            ShortName = GetText(ws, "D", row),
                            LimitDay = GetLong(ws, "E", row),
                            LimitMonth = GetLong(ws, "F", row),
                            PasswordController = GetLong(ws, "G", row),
                            PasswordSoft = GetLong(ws, "H", row),
                            RfidNumber = GetText(ws, "I", row),
                            Comment = GetText(ws, "J", row),
                            ExternCode = GetLong(ws, "K", row),
                            Contract = GetText(ws, "L", row),
                            AuthAuto = GetLong(ws, "M", row),
                            // В базе права хранятся инверсно: 0 - разрешено
                            AdminController = GetLong(ws, "O", row) == 0,
                            AdminFillTank = GetLong(ws, "P", row) == 0,
                            AdminViewLevelMeters = GetLong(ws, "Q", row) == 0,
                            AdminOffSirena = GetLong(ws, "R", row) == 0,
                            TypeUser = GetLong(ws, "S", row),
                        };
                        // GetText trims, so a name made only of spaces also counts as empty.
                        if (user.FullName == string.Empty)
                            throw new FormatException(LocStrings.GetH("NameP") + ": " + "пусто");
                        list.Add(user);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "ExcelImport.GetUsers: строка " + row);
                        listError.Add(string.Format("Строка {0}: {1}", row, ex.Message));
                    }
                }
            }
        }

        public static void GetCars(out List<ExcelCarConfig> list, out List<string> listError)
        {
            list = new List<ExcelCarConfig>();
            listError = new List<string>();
            using (var package = new ExcelPackage(new FileInfo(FileName)))
            {
                var ws = package.Workbook.Worksheets[1];
                for (int row = FirstRow; ws.Dimension != null && row <= ws.Dimension.End.Row; row++)
                {
                    if (IsEmptyRow(ws, row, "B", "J"))
                        continue;
                    try
                    {
                        var car = new ExcelCarConfig
                        {
                            ID = GetLong(ws, "B", row),
                            Number = GetText(ws, "C", row),
                            Model = GetText(ws, "D", row),
                            TypeAuth = GetTypeAuth(GetText(ws, "E", row)),
                            LimitDay = (int)GetLong(ws, "F", row),
                            LimitMonth = (int)GetLong(ws, "G", row),
                            RfidNumber = GetText(ws, "H", row),
                            ExternCode = GetLong(ws, "I", row),
                            Password = GetLong(ws, "J", row),
                        };
                        if (car.Number == string.Empty)
                            throw new FormatException(LocStrings.Get("VehicleNumber") + ": " + "пусто");
                        list.Add(car);
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "ExcelImport.GetCars: строка " + row);
                        listError.Add(string.Format("Строка {0}: {1}", row, ex.Message));
                    }
                }
            }
        }

        public static void GetLmTable(out List<LevelMeterTableData> list, out List<string> listError)
        {
            list = new List<LevelMeterTableData>();
            listError = new List<string>();
            using (var package = new ExcelPackage(new FileInfo(FileName)))
            {
                var ws = package.Workbook.Worksheets[1];
                for (int row = FirstRow; ws.Dimension != null && row <= ws.Dimension.End.Row; row++)
                {
                    if (IsEmptyRow(ws, row, "B", "C"))
                        continue;
                    try
                    {
                        list.Add(new LevelMeterTableData { LevelMm = (int)GetLong(ws, "B", row), Volume = (int)GetLong(ws, "C", row) });
                    }
                    catch (Exception ex)
                    {
                        _logger.Warn(ex, "ExcelImport.GetLmTable: строка " + row);
                        listError.Add(string.Format("Строка {0}: {1}", row, ex.Message));
                    }
                }
            }
        }

        private static bool IsEmptyRow(ExcelWorksheet ws, int row, string first, string last)
        {
            // Columns are stepped as single letters. A range only works within A..Z, because a
            // two-letter name would use only its first letter.
            for (char c = first[0]; c <= last[0]; c++)
                if (GetText(ws, c.ToString(), row) != string.Empty)
                    return false;
            return true;
        }

        private static string GetText(ExcelWorksheet ws, string col, int row)
        {
            var v = ws.Cells[col + row].Value;
            // Invariant culture makes numbers convert to text the same way on any system locale.
            // Trimming makes a cell holding only spaces count as empty.
            return v == null ? string.Empty : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture).Trim();
        }

        private static long GetLong(ExcelWorksheet ws, string col, int row)
        {
            var v = ws.Cells[col + row].Value;
            // A blank cell reads as 0. A blank numeric column therefore never causes an error.
            if (v == null || (v is string && ((string)v).Trim() == string.Empty))
                return 0;
            // Boolean cells become 1 or 0, like the rights columns.
            if (v is bool)
                return (bool)v ? 1 : 0;
            try
            {
                // A numeric cell converts with rounding to the nearest even value: 2.5 becomes 2
                // and 3.5 becomes 4. Text "12" parses, but text "12.0" fails.
                return Convert.ToInt64(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // The message names the cell, for example E5: "abc" - не число. The caller then
                // shows it as "Строка 5: ...".
                throw new FormatException(string.Format("{0}{1}: \"{2}\" - не число", col, row, v));
            }
        }

        // Экспорт пишет тип авторизации текстом (FendevikDbCars.TypeAuthString), допускается и число
        private static long GetTypeAuth(string text)
        {
            long value;
            // A number is returned as it is, without checking that it is a defined DbUsersTypeAuth
            // value.
            if (long.TryParse(text, out value))
                return value;
            foreach (DbUsersTypeAuth t in Enum.GetValues(typeof(DbUsersTypeAuth)))
            {
                // The text must match GetTypeAuthString exactly. It is already trimmed by GetText.
                if (DbUsers.GetTypeAuthString((long)t) == text)
                    return (long)t;
            }
            throw new FormatException("\"" + text + "\" - неизвестный тип авторизации");
        }
    }
}
