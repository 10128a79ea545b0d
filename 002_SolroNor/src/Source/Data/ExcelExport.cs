/*
 * Exports lists of users, level-meter rows or vehicles to an Excel workbook through EPPlus
 * (OfficeOpenXml). Each method builds a fresh in-memory package with one sheet named "1", writes
 * localized header labels, and writes list item i to sheet row i + 3. It then saves to the path in
 * the static FileName. That property is shared by all three methods, so it must be set before any
 * export and decides where every one of them writes.
 */
using SolroNor.Source.Config;
using OfficeOpenXml;
using System.Collections.Generic;
using System.IO;

namespace SolroNor.Source.Data {
    public class ExcelExport {
        /// <summary>
        /// Static, so setting it for one export also changes the target of later exports. A null
        /// value makes the FileInfo constructor throw before any workbook is built.
        /// </summary>
        public static string FileName { get; set; }
        public static void GetUsers(List<SolroNor.Data.DbUsers> list) {
            FileInfo excelFile = new FileInfo(FileName);
            // The using block disposes the package once SaveAs returns, and also if a cell write
            // or the save throws.
            using (var package = new ExcelPackage()) {
                // add a new worksheet to the empty workbook
                var worksheet = package.Workbook.Worksheets.Add("1");

                //First add the headers	                
                worksheet.Cells["B1"].Value = "ID";
                // Labels come from LocStrings.GetH with keys that also exist in DataHeaders.
                // Columns B and M get fixed texts instead.
                worksheet.Cells["C1"].Value = LocStrings.GetH("NameP"); ;
                worksheet.Cells["D1"].Value = LocStrings.GetH("ShortNameP");
                worksheet.Cells["E1"].Value = LocStrings.GetH("LimitDay");
                worksheet.Cells["F1"].Value = LocStrings.GetH("LimitMonth");
                worksheet.Cells["G1"].Value = LocStrings.GetH("passwordController");
                worksheet.Cells["H1"].Value = LocStrings.GetH("passwordSoft");
                worksheet.Cells["I1"].Value = LocStrings.GetH("RfidNumber");
                worksheet.Cells["J1"].Value = LocStrings.GetH("Note");
                worksheet.Cells["K1"].Value = LocStrings.GetH("ExternalCode");
                worksheet.Cells["L1"].Value = LocStrings.GetH("Agreement");
                worksheet.Cells["M1"].Value = "AuthAuto";

                worksheet.Cells["N1"].Value = LocStrings.GetH("Controller");
                worksheet.Cells["O1"].Value = LocStrings.GetH("Admin_controller");
                worksheet.Cells["P1"].Value = LocStrings.GetH("Admin_filltank");
                worksheet.Cells["Q1"].Value = LocStrings.GetH("Admin_viewLevelMeters");
                worksheet.Cells["R1"].Value = LocStrings.GetH("Admin_offSirena");
                worksheet.Cells["S1"].Value = LocStrings.GetH("type");

                // DefaultColWidth sets the width for every column of this sheet that has no width
                // of its own.
                worksheet.DefaultColWidth = 28;

                // Item 0 goes to row 3 and item 4 to row 7. An empty list produces a file with
                // only the header row.
                for (int i = 0; i < list.Count; i++) {
                    worksheet.Cells["B" + (i + 3).ToString()].Value = list[i].Id;
                    worksheet.Cells["C" + (i + 3).ToString()].Value = list[i].FullName;
                    worksheet.Cells["D" + (i + 3).ToString()].Value = list[i].ShortName;
                    worksheet.Cells["E" + (i + 3).ToString()].Value = list[i].DayLimit;
                    worksheet.Cells["F" + (i + 3).ToString()].Value = list[i].MonthLimit;
                    // Both password values are stored in their string form, so the cells hold
                    // text.
                    worksheet.Cells["G" + (i + 3).ToString()].Value = list[i].PasswordController.ToString();
                    worksheet.Cells["H" + (i + 3).ToString()].Value = list[i].PasswordSoft.ToString();
                    worksheet.Cells["I" + (i + 3).ToString()].Value = list[i].RfidKey;
                    worksheet.Cells["J" + (i + 3).ToString()].Value = list[i].Note;
                    worksheet.Cells["K" + (i + 3).ToString()].Value = list[i].ExternCode;
                    worksheet.Cells["L" + (i + 3).ToString()].Value = list[i].Contract;
                    worksheet.Cells["M" + (i + 3).ToString()].Value = list[i].AuthAuto;
                    worksheet.Cells["O" + (i + 3).ToString()].Value = list[i].AdminController;
                    worksheet.Cells["P" + (i + 3).ToString()].Value = list[i].AdminFillTank;
                    worksheet.Cells["Q" + (i + 3).ToString()].Value = list[i].AdminViewLevelMeters;
                    worksheet.Cells["R" + (i + 3).ToString()].Value = list[i].AdminOffSirena;
                    worksheet.Cells["S" + (i + 3).ToString()].Value = list[i].UserType;
                }

                package.SaveAs(excelFile);
            }
        }
        /// <summary>
        /// Headers sit on row 2 in columns A to C. The loop fills only B (Levelmm) and C (Volume),
        /// starting at row 3.
        /// </summary>
        public static void GetLM(List<SolroNor.Data.FendevikDbLevelMeterTable> list) {
            FileInfo excelFile = new FileInfo(FileName);
            using (var package = new ExcelPackage()) {
                // add a new worksheet to the empty workbook
                var worksheet = package.Workbook.Worksheets.Add("1");

                //First add the headers	                
                worksheet.Cells["A2"].Value = LocStrings.Get("Shift");
                worksheet.Cells["B2"].Value = LocStrings.Get("Level");
                worksheet.Cells["C2"].Value = LocStrings.Get("Volume");

                // Narrower than the other two exports: 20 instead of 28.
                worksheet.DefaultColWidth = 20;

                for (int i = 0; i < list.Count; i++) {
                    worksheet.Cells["B" + (i + 3).ToString()].Value = list[i].Levelmm;
                    worksheet.Cells["C" + (i + 3).ToString()].Value = list[i].Volume;
                }

                package.SaveAs(excelFile);
            }
        }
        /// <summary>
        /// ID, authorisation type, limits, RFID and external code use GetH, while the vehicle
        /// number and model labels use LocStrings.Get.
        /// </summary>
        public static void GetCars(List<SolroNor.Data.FendevikDbCars> list) {
            FileInfo excelFile = new FileInfo(FileName);
            using (var package = new ExcelPackage()) {
                // add a new worksheet to the empty workbook
                var worksheet = package.Workbook.Worksheets.Add("1");

                //First add the headers	                
                worksheet.Cells["B1"].Value = LocStrings.GetH("ID");
                worksheet.Cells["C1"].Value = LocStrings.Get("VehicleNumber");
                worksheet.Cells["D1"].Value = LocStrings.Get("VehicleModel");
                worksheet.Cells["E1"].Value = LocStrings.GetH("AutorisationType");
                worksheet.Cells["F1"].Value = LocStrings.GetH("LimitDay");
                worksheet.Cells["G1"].Value = LocStrings.GetH("LimitMonth");
                worksheet.Cells["H1"].Value = LocStrings.GetH("RfidNumber");
                worksheet.Cells["I1"].Value = LocStrings.GetH("ExternalCode");
                worksheet.Cells["J1"].Value = LocStrings.GetH("password");

                worksheet.DefaultColWidth = 28;
                // The row mapping is the same as in GetUsers: item i goes to row i + 3, for
                // columns B through J.
                for (int i = 0; i < list.Count; i++) {
                    worksheet.Cells["B" + (i + 3).ToString()].Value = list[i].Id;
                    worksheet.Cells["C" + (i + 3).ToString()].Value = list[i].Number;
                    worksheet.Cells["D" + (i + 3).ToString()].Value = list[i].Model;
                    // TypeAuthString is written rather than a raw authorisation code, so the sheet
                    // shows the text form.
                    worksheet.Cells["E" + (i + 3).ToString()].Value = list[i].TypeAuthString;
                    worksheet.Cells["F" + (i + 3).ToString()].Value = list[i].DayLimit;
                    worksheet.Cells["G" + (i + 3).ToString()].Value = list[i].MonthLimit;
                    worksheet.Cells["H" + (i + 3).ToString()].Value = list[i].RfidKey;
                    worksheet.Cells["I" + (i + 3).ToString()].Value = list[i].ExternCode;
                    // Password is stored in its string form, as in GetUsers.
                    worksheet.Cells["J" + (i + 3).ToString()].Value = list[i].Password.ToString();
                    
                }

                package.SaveAs(excelFile);
            }
        }
    }
}
