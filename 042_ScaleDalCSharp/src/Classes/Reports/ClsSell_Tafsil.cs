/*
 * Holds one line of a detailed sales report and loads the report from a stored procedure. GetAll
 * sends the scale list, date range, Factore range and read-state filters to SP_RptTafsil_Report.
 * Each result row is mapped through LoadData and added to a list. Errors are logged and returned
 * in the result rather than thrown.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace ScaleDal_CSharp.Classes.Reports
{
    public class ClsSell_Tafsil : IReportSell_Tafsil
    {
        public int SaleId { get; set; }

        public string PrdName { get; set; }

        public string PrdCode { get; set; }

        public double TotalQt { get; set; }

        public decimal TotalSum { get; set; }

        public decimal UnitPrice { get; set; }

        public string DateSh { get; set; }

        public bool ReadSt { get; set; }

        public string ScaleName { get; set; }



        /// <summary>
        /// The list starts empty, so a failure returns whatever rows were mapped before it, along
        /// with the exception. No connection string check is made; a bad string fails at
        /// construction or Open and is caught.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsSell_Tafsil>> GetAll(string ScaleIDs, DateTime date1, DateTime date2, int FactoreNo1, int FactoreNo2, short ReadState, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsSell_Tafsil>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsSell_Tafsil>>
            {
                value = new List<ClsSell_Tafsil>()
            };
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cm = new SqlCommand("SP_RptTafsil_Report", cn);
                    cm.CommandType = CommandType.StoredProcedure;
                    cm.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);
                    cm.Parameters.AddWithValue("@Date1", date1);
                    cm.Parameters.AddWithValue("@Date2", date2);
                    cm.Parameters.AddWithValue("@Factore1", FactoreNo1);
                    cm.Parameters.AddWithValue("@Factore2", FactoreNo2);
                    cm.Parameters.AddWithValue("@ReadState", ReadState);
                    cn.Open();
                    using (SqlDataReader dr = cm.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            ret.value.Add(LoadData(dr));
                        }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;

        }

        /// <summary>
        /// Each column is checked for DBNull first, so a null column leaves its property at the
        /// default (0, null or false). The casts are unboxing casts and need the exact stored type:
        /// SaleID int, TotalQT float, TotalSum and UnitPrice decimal, readST smallint. A mismatch
        /// throws and is logged, and the row is returned with the later fields unset.
        /// </summary>
        private static ClsSell_Tafsil LoadData(SqlDataReader dr)
        {
            ClsSell_Tafsil ret = new ClsSell_Tafsil();
            try
            {
                if (dr["SaleID"] != DBNull.Value)
                {
                    ret.SaleId = (int)dr["SaleID"];
                }
                if (dr["PRDName"] != DBNull.Value)
                {
                    ret.PrdName = dr["PRDName"].ToString();
                }
                if (dr["PRDCode"] != DBNull.Value)
                {
                    ret.PrdCode = dr["PRDCode"].ToString();
                }
                if (dr["TotalQT"] != DBNull.Value)
                {
                    ret.TotalQt = (Double)dr["TotalQT"];
                }
                if (dr["TotalSum"] != DBNull.Value)
                {
                    ret.TotalSum = (decimal)dr["TotalSum"];
                }
                if (dr["UnitPrice"] != DBNull.Value)
                {
                    ret.UnitPrice = (decimal)dr["UnitPrice"];
                }
                if (dr["dateSH"] != DBNull.Value)
                {
                    ret.DateSh = dr["dateSH"].ToString();
                }
                if (dr["readST"] != DBNull.Value)
                {
                    // readST is turned into text, such as 1, and handed to ParseToBoolean with
                    // false given as the default.
                    ret.ReadSt = PacketParser.Utilities.ParseToBoolean(((short)dr["readST"]).ToString(), false);
                }
                if (dr["ScaleName"] != DBNull.Value)
                {
                    ret.ScaleName = dr["ScaleName"].ToString();
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
            return ret;
        }
    }
}
