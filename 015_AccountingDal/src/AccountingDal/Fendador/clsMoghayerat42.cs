/*
 * Reads the rows of the Moghayerat42 resource query into clsMoghayerat42 items, each describing
 * one Pardakht by Guid, Id2, date and Price together with a Sarresid date, Description, Number and
 * TafsilName. Both dates have Shamsi strings computed on every read. The class only lists rows;
 * nothing here writes to the database, and errors are logged rather than thrown to the caller.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador {
    public class clsMoghayerat42:IHasContext {
        public Guid PardakhtGuid { get; set; }
        public int PardakhtId2  { get; set; }
        public DateTime PardakhtDate { get; set; }
        public string PardakhtDateSh { get => Calendar.MiladiToShamsi(PardakhtDate); }
        public decimal Price { get; set; }
        public DateTime Sarresid { get; set; }
        /// <summary>
        /// When Sarresid was null in the row it stays default(DateTime), and that value is what
        /// gets converted here.
        /// </summary>
        public string SarresidSh { get => Calendar.MiladiToShamsi(Sarresid); }
        public string Description { get; set; }
        public string Number { get; set; }
        public string TafsilName { get; set; }
        public string ContextGuid { get; private set; }
        public clsMoghayerat42(string contextGuid,SqlDataReader dr) {
            try {
                this.ContextGuid=contextGuid;
                // A rethrown LoadData error ends here, so the item still exists with the columns
                // read before the failure and GetAllAsync still adds it.
                LoadData(dr);
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat42>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat42> list = new List<clsMoghayerat42>();

            try {
                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (var cmd = new SqlCommand(Properties.Resources.Moghayerat42, cn)) {
                        // The token reaches only OpenAsync; ExecuteReaderAsync and ReadAsync run
                        // without it.
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync()) {
                            while (await dr.ReadAsync()) {
                                list.Add(new clsMoghayerat42(contextGuid, dr));
                            }
                            dr.Close();
                            cn.Close();
                            return list;
                        }
                    }
                }

            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
            // Reached only after an exception, with the rows read before it.
            return list;
        }

        private void LoadData(SqlDataReader dr) {
            try {
                // The row's Guid and Id2 columns fill PardakhtGuid and PardakhtId2, so these names
                // are literals instead of nameof.
                if (dr["Guid"] != DBNull.Value) {
                    PardakhtGuid = (Guid)dr["Guid"];
                }
                if(dr["Id2"]!= DBNull.Value) {
                    // The cast needs Id2 as an int column; a bigint throws into the catch below.
                    PardakhtId2 = (int)dr["Id2"];
                }
                if (dr[nameof(PardakhtDate)] != DBNull.Value) {
                    PardakhtDate = (DateTime)dr[nameof(PardakhtDate)];
                }
                if (dr[nameof(Price)] != DBNull.Value) {
                    Price = (decimal)dr[nameof(Price)];
                }
                if (dr[nameof(Sarresid)] != DBNull.Value) {
                    Sarresid = (DateTime)dr[nameof(Sarresid)];
                }
                if(dr[nameof(Description)]!= DBNull.Value) {
                    Description = dr[nameof(Description)].ToString();
                }
                if(dr[nameof(Number)]!= DBNull.Value) {
                    Number = dr[nameof(Number)].ToString();
                }
                // Text columns go through ToString, so no cast can fail on them.
                if(dr[nameof(TafsilName)]!= DBNull.Value) {
                    TafsilName = dr[nameof(TafsilName)].ToString();
                }
                
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                // Rethrown to the constructor, which logs it again.
                throw;
            }
        }


    }
}
