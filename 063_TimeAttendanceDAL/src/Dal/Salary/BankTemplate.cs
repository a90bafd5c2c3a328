/*
 * Builds a salary bank template from one database record: the constructor hands the record to
 * LoadData, which copies each named column into a property. Columns whose text form is empty,
 * database nulls among them, are skipped and keep their default values.
 */
using PacketParser.Entities;
using System;
using System.Data;
using System.Text;

namespace TimeAttendanceDAL.Dal.Salary
{
    public class BankTemplate
    {
        public int Id { get; set; }

        public string FileName { get; set; }
        public string FileExtention { get; set; }
        public string Encoding { get; set; }
        public string Title { get; set; }
        public string Template { get; set; }
        public string RowDescription { get; set; }

        public bool St { get; set; }

        public BankTemplate(IDataRecord dr)
        {
            LoadData(dr);
        }
        private void LoadData(IDataRecord dr)
        {
            try
            {
                // Id and St are cast directly, so a column of another type throws; the catch then
                // stops loading, and every later column stays unset.
                if (dr["Id"].ToString() != "") Id = (int)dr["Id"];
                if (dr["FileName"].ToString() != "") FileName = dr["FileName"].ToString();
                // Only the extension is trimmed; other text columns keep any surrounding
                // whitespace.
                if (dr["FileExtention"].ToString() != "") FileExtention = dr["FileExtention"].ToString().Trim();
                if (dr["Encoding"].ToString() != "") Encoding = dr["Encoding"].ToString();
                if (dr["Title"].ToString() != "") Title = dr["Title"].ToString();
                if (dr["Template"].ToString() != "") Template = dr["Template"].ToString();
                if (dr["RowDescription"].ToString() != "") RowDescription = dr["RowDescription"].ToString();
                if (dr["St"].ToString() != "") St = (bool)dr["St"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "BankTemplate.LoadData");
            }
        }
    }
}
