/*
 * Runs the sp_Tajmi_Daily stored procedure for a string of scale IDs and a date range, and turns
 * each returned row into a ClsTajmi_Daily. GetAll opens the connection, reads every row and passes
 * the reader to LoadData. LoadData reads only the current row, so it must be called after Read has
 * returned true. A failure inside one row is logged there, and that row's partly filled object is
 * still added, while a failure in the query itself is stored on the returned wrapper.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces.Reports;
namespace ScaleDal_CSharp.Classes.Reports
{
    public class ClsTajmi_Daily : IReportTajmi_Daily
    {
        public string PrdName { get; set; }
        public string DateSh { get; set; }
        public string PrdCode { get; set; }
        public double Qt_Sum { get; set; }
        public decimal Price_Sum { get; set; }
        /// <summary>
        /// Every period in the default string form of Qt_Sum becomes a slash, so 12.5 shows as
        /// "12/5" and 3 shows as "3". The string comes from ToString, which follows the current
        /// culture.
        /// </summary>
        public string QT_SumDisplay => Qt_Sum.ToString().Replace(".", "/");

        /// <summary>
        /// Any failure is logged and added to the result, beside the list built so far.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>> GetAll(string ScaleIDs, DateTime date1, DateTime date2, string connectionString)
        {
            // The list is created up front, so callers get an empty list rather than null when the
            // query fails before any row is read.
            var info = new ReturnedSaveFuncInfoWithValue<List<ClsTajmi_Daily>>
            {
                value = new List<ClsTajmi_Daily>()
            };

            try
            {
                using (var conn = new SqlConnection(connectionString))
                {
                    var cmd = new SqlCommand("sp_Tajmi_Daily", conn)
                    {
                        CommandType = CommandType.StoredProcedure
                    };


                    var da = new SqlDataAdapter(cmd);
                    // All scale IDs travel as one string parameter, and the procedure decides how
                    // to read it.
                    cmd.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);

                    cmd.Parameters.AddWithValue("@Date1", date1);
                    cmd.Parameters.AddWithValue("@Date2", date2);


                    conn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // Rows added before an exception stay in the list, which the catch
                            // returns together with the error.
                            info.value.Add(LoadData(dr));
                        }

                        dr.Close();
                        conn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                info.AddReturnedValue(ex);
                ex.StartLog("");

            }

            return info;
        }

        /// <summary>
        /// A DBNull column leaves its property at the default, which is null for strings and 0 for
        /// numbers. The casts succeed only if the column holds exactly decimal and double. A wrong
        /// type or a missing column throws, the error is logged, and the fields set before that
        /// point are kept.
        /// </summary>
        private static ClsTajmi_Daily LoadData(SqlDataReader dr)
        {
            var newobj = new ClsTajmi_Daily();
            try
            {
                if (dr["PRDName"] != DBNull.Value)
                    newobj.PrdName = dr["PRDName"].ToString();
                if (dr["dateSH"] != DBNull.Value)
                    newobj.DateSh = dr["dateSH"].ToString();
                if (dr["PRDCode"] != DBNull.Value)
                    newobj.PrdCode = dr["PRDCode"].ToString();
                // Fields are filled in reading order, so if the Price_Sum cast fails, Qt_Sum stays
                // 0.
                if (dr["Price_Sum"] != DBNull.Value)
                    newobj.Price_Sum = (decimal)dr["Price_Sum"];
                if (dr["QT_Sum"] != DBNull.Value)
                    newobj.Qt_Sum = (double)dr["QT_Sum"];

            }
            catch (Exception ex)
            {
                ex.StartLog("");
            }

            return newobj;
        }
    }
}
