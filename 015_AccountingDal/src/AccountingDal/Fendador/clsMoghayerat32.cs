/*
 * Reads the rows of the Moghayerat32 resource query into clsMoghayerat32 items, each a dated
 * Debit/Credit entry with a Description, a Document type and the AsGuid it belongs to. GetAllAsync
 * builds the list with a 300-second command timeout, and HasMoghayeratAsync reduces that list to a
 * non-empty test. RemoveAsync passes an item's AsGuid and AsType to the stored procedure
 * sp_VSanadDetail_RemoveRange. Errors are logged; RemoveAsync also records its exception in the
 * returned ReturnedSaveFuncInfo, while the readers stop filling their list and return it.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;



namespace AccountingDal.Fendador {
    public class clsMoghayerat32:IHasContext {

        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public string Description { get; set; }
        public Document AsType { get; set; }
        public string AsTypeStr { get => AsType.GetDisplay(); }
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        public Guid AsGuid { get; set; }
        /// <summary>
        /// Only a private setter exists and nothing in this class assigns it, so it stays null;
        /// RemoveAsync takes the context string as a parameter instead.
        /// </summary>
        public string ContextGuid { get; private set; }
        public clsMoghayerat32(SqlDataReader dr) {
            LoadData(dr);
        }

        private void LoadData(SqlDataReader dr) {
            try {
                if (dr[nameof(Guid)] != DBNull.Value)
                    this.Guid = (Guid)dr[nameof(Guid)];
                if (dr[nameof(AsGuid)] != DBNull.Value)
                    this.AsGuid = (Guid)dr[nameof(AsGuid)];
                if (dr["DateM"] != DBNull.Value)
                    this.DateM = (DateTime)dr["DateM"];
                if (dr[nameof(Description)] != DBNull.Value)
                    this.Description = dr[nameof(Description)].ToString();
                if (dr["AsType"] != DBNull.Value)
                    this.AsType = (Document)dr["AsType"];
                if (dr["Debit"] != DBNull.Value)
                    this.Debit = (decimal)dr["Debit"];
                if (dr["Credit"] != DBNull.Value)
                    this.Credit = (decimal)dr["Credit"];
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat32>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat32> list = new List<clsMoghayerat32>();

            try {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    // 300 seconds replaces the SqlCommand default of 30, so the check query is
                    // given longer before it times out.
                    using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat32, cn) {
                        CommandTimeout=300
                    }) {
                        await cn.OpenAsync(token);
                        // The token reaches only OpenAsync; ExecuteReaderAsync and ReadAsync run
                        // without it.
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync()) {
                            list.Add(new clsMoghayerat32(dr));
                        }
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
            // Reached only after an exception; the list then holds the rows read before it, so a
            // failure before the first row looks like an empty result, which HasMoghayeratAsync
            // reports as false.
            return list;
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string contextGuid) {
            var res = new ReturnedSaveFuncInfo();

            try {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (SqlCommand cmd = new SqlCommand("sp_VSanadDetail_RemoveRange", cn)) {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@AsGuid", AsGuid);
                        // Cast to short so AddWithValue types the parameter as smallint.
                        cmd.Parameters.AddWithValue("@AsType", (short)AsType);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                // The exception is kept in the result so the caller learns the removal failed
                // without a throw.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>True when the check finds at least one mismatching voucher-detail row.</summary>
        public static async Task<bool> HasMoghayeratAsync(string contextGuid) => (await GetAllAsync(contextGuid)).Count > 0;
    }
}
