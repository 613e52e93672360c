/*
 * Combines the CSV files found in one directory into a single Excel workbook, with one worksheet
 * per CSV, by driving a hidden Excel through COM interop. DoTheThings runs three steps in order.
 * PreProcess lists the CSVs and opens Excel with a new workbook. Process adds and fills a sheet
 * for each file. PostProcess saves the workbook to pathXLSX and quits Excel. Process and
 * PostProcess rely on the Excel fields that PreProcess sets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.VisualBasic.FileIO;

namespace CombineCSV
{
    public class CSVtoXLSXPeon
    {
        public string cwd;
        public string pathXLSX;

        private Excel.Application xlsApp;
        private Excel.Workbooks xlsWbs;
        private Excel.Workbook xlsWb;

        public List<string> filesCSV = new List<string>();

        // constructor
        public CSVtoXLSXPeon(string path, string filename)
        {
            cwd = path;
            // The check ignores case, so "Report.XLSX" keeps its name while "Report" becomes
            // "Report.xlsx".
            if (!filename.ToLower().EndsWith(".xlsx")){
                filename += ".xlsx";
            }
            pathXLSX = path + "\\" + filename;
        }

        public void DoTheThings()
        {
            PreProcess();
            Process();
            PostProcess();
        }

        public void PreProcess()
        {
            _listCSVs();
            _createExcel();
        }

        public void Process()
        {
            // A newly added worksheet becomes the active sheet, which is how _populateWorksheet
            // finds the sheet to fill; the sheets the workbook started with stay in the saved
            // file.
            for (int i = 0; i < filesCSV.Count; i++)
            {
                _addWorksheet();
                _populateWorksheet(filesCSV[i]);
            }
        }

        public void PostProcess()
        {
            _saveWorkbook();
            _closeExcel();
        }


        // find all the CSVs in the cwd
        private void _listCSVs()
        {
            Console.WriteLine(pathXLSX);
            // Directory.GetFiles does not search subfolders, and the extension test ignores case,
            // so both a.csv and B.CSV are picked up.
            foreach(string fname in Directory.GetFiles(cwd)){
                if (fname.ToLower().EndsWith(".csv"))
                {
                    filesCSV.Add(fname);
                }
            }
        }



        private void _createExcel()
        {
            xlsApp = new Excel.Application ();  // Invokes Excel-Application
            xlsApp.Visible = false;      // Keeps Excel hidden from the user.
            xlsWbs = xlsApp.Workbooks;
            xlsWb = xlsWbs.Add(Type.Missing);  // Adds a workbook with a single worksheet.

        }

        private void _addWorksheet()
        {
            xlsWb.Worksheets.Add(Missing.Value, Missing.Value, Missing.Value, Missing.Value);
        }

        private void _populateWorksheet(string filename)
        {
            //A sheet has three parts
            //- Sheets: Collecton of all individual worksheets in the workbook
            //- Sheet: Individual sheet/worksheet
            //- Cells/Range
            //
            Excel.Worksheet xlsSheet = xlsWb.ActiveSheet;
            
            // Replace is case-sensitive and acts anywhere in the name, so "Data.CSV" gives the
            // sheet name "Data.CSV" unchanged.
            xlsSheet.Name = Path.GetFileName(filename).Replace(".csv", "");  // sets name of current sheet based on CSV filename
            List<string[]>  data = ReadCSV(filename);

            for (int r = 0; r < data.Count; r++){
                for (int c = 0; c < data[r].Length; c++){
                    // Excel cells are 1-based, so row 0, field 0 lands in Cells[1, 1]; cells are
                    // written one at a time, and each row may have a different number of fields.
                    xlsSheet.Cells[r + 1, c + 1].Value = data[r][c];
                }
            }            
        }

        private void _saveWorkbook()
        {
            xlsWb.SaveAs(
                Filename: pathXLSX,
                FileFormat: Type.Missing,
                Password: Type.Missing,
                WriteResPassword: Type.Missing,
                ReadOnlyRecommended: Type.Missing,
                CreateBackup: Type.Missing,
                AccessMode: Excel.XlSaveAsAccessMode.xlNoChange,
                ConflictResolution: Type.Missing,
                AddToMru: Type.Missing,
                TextCodepage: Type.Missing,
                TextVisualLayout: Type.Missing,
                Local: Type.Missing);
        }

        private void _closeExcel()
        {
            xlsWb.Close(
                SaveChanges: Type.Missing,
                Filename: Type.Missing,
                RouteWorkbook: Type.Missing);

            xlsWbs.Close();            
            xlsApp.Quit();
        }

        private List<string[]> ReadCSV(string path)
        {
            // Loads and parses a CSV file and returns a list containing its rows
            List<string[]> parsedData = new List<string[]>();
            using (TextFieldParser parser = new TextFieldParser(path)){
                // CSV define    
                parser.SetDelimiters(new string[] { "," });
                // Quoted fields may contain the delimiter, so the line a,"b,c" yields two fields:
                // a and b,c.
                parser.HasFieldsEnclosedInQuotes = true;

                // Parse CSV
                while (!parser.EndOfData)
                {
                    // Process CSV
                    string[] fields = parser.ReadFields();
                    parsedData.Add(fields);
                }
            }
            // An empty file gives an empty list, so its sheet is named but left blank.
            return parsedData;
        }


        
    }
}
