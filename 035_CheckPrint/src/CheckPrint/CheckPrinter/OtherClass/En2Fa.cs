/*
 * Translates names through a lookup table loaded from the database's L2F table into a shared
 * static view: GetData fills the view, and ConvertFA filters it by LName to return the matching
 * FName.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using PacketParser.Entities;
using CheckSettings;

namespace CheckPrint.CheckPrinter.OtherClass
{
    public class En2Fa
    {
        public static DataView Dv = new DataView();

        public static void GetData()
        {
            try
            {
                var ds = new DS();
                ds.L2F.Clear();
                // Every row of L2F is loaded, and the shared view Dv then filters these rows for
                // each lookup.
                var da = new OleDbDataAdapter("select * from L2F", Connection.OLEDBCN());
                da.Fill(ds.L2F);

                Dv.Table = ds.L2F;


            }
            catch (Exception Ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
            }
        }
        public static string ConvertFA(string en)
        {
            try
            {
                var ds = new DS();
                if (ds.L2F.Count <= 0)
                {
                    GetData();
                }
                // Brackets are stripped first, so "[Amount]" is looked up as "Amount", and doubled
                // single quotes keep a quote inside a name from ending the filter string.
                en = en.Replace("[", "").Replace("]", "");
                Dv.RowFilter = "LName='" + en.Replace("'", "''") + "'";
                // Zero or several matching rows return the cleaned input unchanged.
                return Dv.Count == 1 ? Dv[0]["FName"].ToString() : en;
            }
            catch (Exception Ex)
            {
                // On failure the error is logged and an empty string is returned, not the input.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                return "";
            }
        }
        public static void Reset()
        {
            var ds = new DS();
            ds.L2F.Clear();
        }
    }

}
