/*
 * Holds one serial-number row tied to an order line, filled from a data reader, and can delete
 * duplicate detail rows for that serial. The constructor stores the context key, then copies each
 * non-null column into its property; null columns leave defaults such as Guid.Empty or null
 * strings. FixAsync filters on SerialGuid and OrderDetailGuid, so it relies on the load having set
 * them, and it opens its own connection from the context key. Errors are logged, and FixAsync also
 * returns them in its result object instead of throwing.
 */
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AccountingUi.Moghayerat.Moghayerat39
{
    public class clsMoghayerat39 : IHasContext
    {
        public Guid SerialGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public Guid OrderDetailGuid { get; set; }
        public Document OrderType { get; set; }
        public string OrderTypeForDisplay => OrderType.GetDisplay();
        public DateTime OrderDate { get; set; }
        public string OrderDateSh => OrderDate.MiladiToShamsi();
        public string Serial { get; set; }
        public string GarrantyCode { get; set; }
        public DateTime StartGarrantyDate { get; set; }
        public string StartGarrantyDateSh => StartGarrantyDate.MiladiToShamsi();
        public DateTime EndGarrantyDate { get; set; }
        public string EndGarrantyDateSh => EndGarrantyDate.MiladiToShamsi();
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        /// <summary>
        /// Set only in the constructor; FixAsync turns it into the connection string.
        /// </summary>
        public string ContextGuid { get; private set; }

        public clsMoghayerat39(string contextGuid, SqlDataReader dr)
        {
            // LoadData rethrows after logging and this catch swallows it, so a missing column or
            // bad cast gives an object whose properties from the failing column onward stay at
            // their defaults.
            try
            {
                ContextGuid = contextGuid;
                LoadData(dr);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        public static async Task<List<clsMoghayerat39>> GetAllAsync(string contextGuid)
        {
            var lst = new List<clsMoghayerat39>();

            return lst;
        }

        /// <summary>
        /// Ranks this serial's rows for the order line by Modified, newest first, and deletes every
        /// row ranked above 1. Example: rows modified at 10:00, 11:00 and 12:00 get ranks 3, 2 and
        /// 1, so the 10:00 and 11:00 rows are deleted. Rows that share the newest Modified value
        /// all get rank 1 and are all kept.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> FixAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand(
                               "delete Acc_PrdSerialDetail from Acc_PrdSerialDetail inner join ( select * , RANK() over (partition by detailGuid order by Modified desc) As Rank from Acc_PrdSerialDetail where MasterGuid=@MasterGuid and DetailGuid=@DetailGuid) As Temp on Temp.Guid=Acc_PrdSerialDetail.Guid where Temp.Rank>1",
                               cn)
                           { CommandType = System.Data.CommandType.Text })
                    {
                        cmd.Parameters.AddWithValue("@MasterGuid", this.SerialGuid);
                        cmd.Parameters.AddWithValue("@DetailGuid", this.OrderDetailGuid);
                        // The using blocks dispose the connection and command even if execution
                        // throws.
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A failure is reported through the returned object, so callers must inspect res
                // rather than catch an exception.
                res.AddReturnedValue(ex);
            }

            return res;
        }

        void LoadData(SqlDataReader dr)
        {
            try
            {
                // Each column is checked against DBNull first because casting DBNull to Guid or
                // DateTime would throw.
                if (dr["SerialGuid"] != DBNull.Value)
                {
                    this.SerialGuid = (Guid)dr["SerialGuid"];
                }
                if (dr["OrderDetailGuid"] != DBNull.Value)
                {
                    this.OrderDetailGuid = (Guid)dr["OrderDetailGuid"];
                }
                if (dr["OrderGuid"] != DBNull.Value)
                {
                    this.OrderGuid = (Guid)dr["OrderGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // Unboxing the column straight to Document only works when the stored value's
                    // type matches the enum's underlying type; otherwise an InvalidCastException
                    // is raised.
                    this.OrderType = (Document)dr["AsType"];
                }
                if (dr["Date"] != DBNull.Value)
                {
                    this.OrderDate = (DateTime)dr["Date"];
                }
                if (dr["Serial"] != DBNull.Value)
                {
                    this.Serial = dr["Serial"].ToString();
                }
                if (dr["GarrantyCode"] != DBNull.Value)
                {
                    this.GarrantyCode = dr["GarrantyCode"].ToString();
                }
                if (dr["StartDate"] != DBNull.Value)
                {
                    this.StartGarrantyDate = (DateTime)dr["StartDate"];
                }
                if (dr["EndDate"] != DBNull.Value)
                {
                    this.EndGarrantyDate = (DateTime)dr["EndDate"];
                }
                if (dr["Name"] != DBNull.Value)
                {
                    this.ProductName = dr["Name"].ToString();
                }
                if (dr["IdProduct"] != DBNull.Value)
                {
                    this.ProductCode = dr["IdProduct"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // A bare throw keeps the original stack trace for the constructor's log entry.
                throw;
            }


        }



    }





}
