/*
 * Runs SP_Tajmi_report with a scale-ID string, a date range and two integer arguments, and maps
 * each row into a ClsTajmi_Report through LoadData. It follows the same read loop and error
 * handling as the daily report, but errors go to Serilog's static Log instead of StartLog. The
 * command object is also disposed here. Any exception from opening or reading is caught and
 * returned on the wrapper together with the rows gathered up to that point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
using Serilog;

namespace ScaleDal_CSharp.Classes.Reports
{
    public class ClsTajmi_Report : IReportTajmi
    {
        public string PrdName { get; set; }
        public string PrdCode { get; set; }
        public double TotalQt { get; set; }
        public decimal TotalSum { get; set; }
        public int ScaleId { get; set; }
        /// <summary>
        /// Any failure is logged and added to the result, beside whatever rows were read so far.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>> GetAll(string ScaleIDs, DateTime date1, DateTime date2, int FactoreNo1, int FactoreNo2, string connectionString)
        {
            // The list starts empty, so it is never null even when the procedure call fails.
            var info = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Report>>
            {
                value = new List<ClsTajmi_Report>()
            };

            try
            {
                using (var conn = new SqlConnection(connectionString))
                {
                    using (var cmd = new SqlCommand("SP_Tajmi_report", conn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        var da = new SqlDataAdapter(cmd);

                        cmd.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);

                        cmd.Parameters.AddWithValue("@Date1", date1);
                        cmd.Parameters.AddWithValue("@Date2", date2);
                        // FactoreNo1 and FactoreNo2 are passed through unchanged as @Factore1 and
                        // @Factore2.
                        cmd.Parameters.AddWithValue("@Factore1", FactoreNo1);
                        cmd.Parameters.AddWithValue("@Factore2", FactoreNo2);


                        conn.Open();
                        using (var dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // LoadData handles only the reader's current row, so it runs just
                                // after each successful Read.
                                info.value.Add(LoadData(dr));
                            }

                            dr.Close();
                            conn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is recorded on the result before logging, and Log.Error writes it
                // with an empty message through whatever logger Log.Logger holds.
                info.AddReturnedValue(ex);
                Log.Error(ex, "");

            }

            return info;
        }

        /// <summary>
        /// A DBNull column leaves its property at null or 0. If a column is missing or holds a type
        /// other than exactly double or decimal, an exception is thrown and logged, and the fields
        /// set before it are kept.
        /// </summary>
        private static ClsTajmi_Report LoadData(SqlDataReader dr)
        {
            var newobj = new ClsTajmi_Report();
            try
            {
                if (dr["PRDName"] != DBNull.Value)
                    newobj.PrdName = dr["PRDName"].ToString();
                if (dr["PRDCode"] != DBNull.Value)
                    newobj.PrdCode = dr["PRDCode"].ToString();
                // If this cast fails, TotalSum stays 0 because it is read afterwards.
                if (dr["TotalQT"] != DBNull.Value)
                    newobj.TotalQt = (double)dr["TotalQT"];
                if (dr["TotalSum"] != DBNull.Value)
                    newobj.TotalSum = (decimal)dr["TotalSum"];

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return newobj;
        }

    }
}
