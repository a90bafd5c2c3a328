/*
 * Lists the rows of the Moghayerat35 resource query (AsGuid, SanadNo, Description, date) and
 * repairs one on request. FixAsync fetches ViewSanadDetailBusiness rows with the item's SanadNo,
 * runs sp_Acc_SanadDet_UpdateAsGuid once per row over one shared connection, then runs the check
 * query again; only when the same SanadNo is still listed does it set AsType to 50 on the
 * Acc_SanadDet rows of the item's AsGuid. Each step's errors are logged and merged into the
 * returned ReturnedSaveFuncInfo. ContextGuid is captured at construction and is what FixAsync
 * connects with.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace AccountingDal.Fendador {
    public class clsMoghayerat35:IHasContext {
        
        public Guid AsGuid { get; set; }
        public string Description { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public string ContextGuid { get; private set; }
        public clsMoghayerat35(string contextGuid,SqlDataReader dr) {
            try {
                // Assigned before LoadData, so even an item whose load fails keeps the context
                // FixAsync needs.
                this.ContextGuid=contextGuid;
                LoadData(dr);
            } catch (Exception ex) {
                // LoadData rethrows, but the exception ends here: the object is still created with
                // the columns read before the failure, so per-row errors never reach QueryAllAsync
                // and the row is still listed.
                Serilog.Log.Error(ex, "");
            }
        }

        public static async Task<List<clsMoghayerat35>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat35> list = new List<clsMoghayerat35>();

            try {
                await QueryAllAsync(contextGuid, list, token);
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
            }
            return list;
        }

        /// <summary>
        /// Adds every row of the check to list and lets any error through, so a caller that
        /// catches it still has the rows read before the failure.
        /// </summary>
        private static async Task QueryAllAsync(string contextGuid, List<clsMoghayerat35> list, System.Threading.CancellationToken token = default) {
            using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
            using (var cmd = new SqlCommand(Properties.Resources.Moghayerat35, cn)) {
                await cn.OpenAsync(token);
                // The reader is disposed before the connection leaves its using block.
                using (var dr = await cmd.ExecuteReaderAsync()) {
                    while (await dr.ReadAsync()) {
                        list.Add(new clsMoghayerat35(contextGuid, dr));
                    }
                }
            }
        }

        private void LoadData(SqlDataReader dr) {
            try {
                if (dr[nameof(AsGuid)] != DBNull.Value) {
                    AsGuid = (Guid)dr[nameof(AsGuid)];
                }
                if(dr[nameof(SanadNo)]!= DBNull.Value) {
                    // The cast needs an int column; a bigint or decimal SanadNo throws
                    // InvalidCastException.
                    SanadNo = (int)dr[nameof(SanadNo)];
                }
                if (dr[nameof(Description)] != DBNull.Value) {
                    Description = dr[nameof(Description)].ToString();
                }
                if (dr[nameof(DateM)] != DBNull.Value) {
                    this.DateM = (DateTime)dr[nameof(DateM)];
                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public async Task<ReturnedSaveFuncInfo> FixAsync() {
            var res = new ReturnedSaveFuncInfo();
            try {
                var list = await EntityCache.Business.Accounting.ViewSanadDetailBusiness.GetAllAsync(ContextGuid, SanadNo);
                // A null or empty result ends the fix with an error-free result and no database
                // change.
                if (list?.Any() != true)
                    return res;
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString())) {
                    await cn.OpenAsync();
                    // The overload runs every update on this already open connection, so one
                    // connection serves all rows.
                    res.AddReturnedValue(await FixAsync(cn, list));
                    cn.Close();
                    var sanads = new List<clsMoghayerat35>();
                    // QueryAllAsync is called rather than GetAllAsync so a failing re-check throws
                    // into the catch below and is recorded in res instead of looking like an empty
                    // list.
                    await QueryAllAsync(ContextGuid, sanads);
                    // The re-check decides the second step: with the check listing SanadNo 12 and
                    // 15 and this item holding 12, AsType is changed only if 12 is still listed
                    // after the updates.
                    var sanad = sanads?.Where(q => q.SanadNo == SanadNo).ToList();
                    if (sanad?.Any() != true)
                        return res;

                    // ChangeSanadDetAsTypeAsync opens its own connection; cn was already closed
                    // above.
                    res.AddReturnedValue(await ChangeSanadDetAsTypeAsync());

                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        private async Task<ReturnedSaveFuncInfo> FixAsync(SqlConnection cn,IEnumerable<ViewSanadDetailBusiness> list) {
            var res = new ReturnedSaveFuncInfo();
            try {
                if (list?.Any() != true)
                    return res;
                // No transaction wraps the loop, so when one command throws, the updates already
                // executed stay applied and the remaining rows are skipped.
                foreach (var item in list) {
                    var cmd = new SqlCommand("sp_Acc_SanadDet_UpdateAsGuid", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@asGuid", item.AsGuid);
                    cmd.Parameters.AddWithValue("@moeinGuid", item.MoeinGuid);
                    cmd.Parameters.AddWithValue("@tafsilGuid", item.TafsilGuid);
                    cmd.Parameters.AddWithValue("@debit", item.Debit);
                    cmd.Parameters.AddWithValue("@credit", item.Credit);
                    // The cast to short makes the parameter smallint.
                    cmd.Parameters.AddWithValue("@asType", (short)item.AsType);
                    cmd.Parameters.AddWithValue("@sanadNo", item.SanadNo);
                    await cmd.ExecuteNonQueryAsync();

                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        private async Task<ReturnedSaveFuncInfo> ChangeSanadDetAsTypeAsync() {
            var res = new ReturnedSaveFuncInfo();

            try {
                using (var cn = new SqlConnection(ContextGuid.GetSqlConnectionString())) {
                    // The AsType<>50 condition leaves rows already at 50 untouched, so repeating
                    // this step changes no further rows.
                    var qry = "Update Acc_SanadDet Set AsType=50 Where AsType<>50 and AsGuid=@asGuid";
                    using (var cmd = new SqlCommand(qry, cn)) {
                        cmd.Parameters.AddWithValue("@asGuid", AsGuid);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                        return res;

                    }

                }
            } catch (Exception ex) {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
