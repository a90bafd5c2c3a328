/*
 * Turns semicolon-separated "[row,col]=value" cells into objects holding row, column and value;
 * GetData splits the text and each constructor parses one piece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace TimeAttendanceDAL.Dal.Device
{
   public class ExcelSeprator
    {
        public int col { get; set; }
        public int Row { get; set; }
        public string Data { get; set; }
        public ExcelSeprator(string data)
        {
            try
            {
                // For "[3,5]=A1" this gives Row 3, col 5 and Data "A1"; values must be letters or
                // digits, and a piece that does not match leaves Row and col at 0 and Data null.
                string regexString = @"\[(?<RowBumber>[0-9]+),(?<ColNumber>[0-9]+)\]=(?<Data>[a-zA-Z0-9]+)";
                Regex regex = new Regex(regexString);
                Match match = regex.Match(data);
                if (match.Success)
                {
                    Row = int.Parse(match.Groups["RowBumber"].Value);
                    col = int.Parse(match.Groups["ColNumber"].Value);
                    Data = (match.Groups["Data"].Value);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public static List<ExcelSeprator> GetData(string Data)
        {
            List<ExcelSeprator> lst = new List<ExcelSeprator>();
            try
            {
                // Null input throws at Split inside the try, so it is logged and an empty list is
                // returned.
                if (Data != "")
                {
                    // A trailing semicolon yields an empty piece, which is still added as an
                    // unparsed entry.
                    string[] splits= Data.Split(";".ToCharArray()).ToList().ToArray();
                    foreach (var item in splits)
                        lst.Add(new ExcelSeprator(item));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return lst;
        }
    }
}
