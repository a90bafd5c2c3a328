/*
 * Turns each row of the query stored as the Moghayerat28 resource into a clsMoghayerat28 holding a
 * cheque's Guid, number, price, date and two ENUMCheck states. GetAllAsync opens a connection from
 * the context string, runs the query and passes each row to the constructor, which copies the
 * columns through LoadData. The Shamsi date and the display strings are computed from the stored
 * values on every read. Errors are logged and never thrown to the caller, and the rows read so far
 * are returned.
 */
using AccountingDal.Properties;
using EntityCache.Business.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using System.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.BusinessLayer;

namespace AccountingDal.Fendador {
    public class clsMoghayerat28 {

        public Guid ChequeGuid{ get; set; }
        public string Number{ get; set; }
        public decimal Price{ get; set; }
        public DateTime DateM{ get; set; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public ENUMCheck OperationState { get; set; }
        public string OperationStateStr { get => OperationState.GetDisplay(); }
        public ENUMCheck ChequeState { get; set; }
        public string ChequeStateStr { get => ChequeState.GetDisplay(); }
        public clsMoghayerat28(SqlDataReader dr) {
            LoadData(dr);
        }
        private void LoadData(SqlDataReader dr) {
            try {
                // The id and date columns are named "Guid" and "ChequeDate", not after their
                // properties, so their names are literals rather than nameof.
                if (dr["Guid"] != DBNull.Value) {
                    ChequeGuid = (Guid)dr["Guid"];
                }
                if (dr[nameof(Number)] != DBNull.Value) {
                    Number = dr[nameof(Number)].ToString();
                }
                if (dr[nameof(Price)] != DBNull.Value) {
                    Price = (decimal)dr[nameof(Price)];
                }
                if (dr["ChequeDate"] != DBNull.Value) {
                    DateM = (DateTime)dr["ChequeDate"];
                }
                if (dr["OperationState"] != DBNull.Value) {
                    // Unboxing to ENUMCheck succeeds only when the column comes back as the enum's
                    // underlying integer type; any other type throws InvalidCastException into the
                    // catch below.
                    OperationState = (ENUMCheck)dr["OperationState"];
                }
                if (dr[nameof(ChequeState)] != DBNull.Value) {
                    ChequeState = (ENUMCheck)dr[nameof(ChequeState)];
                }
            } catch (Exception ex) {
                // The exception is not rethrown, so a row that fails partway keeps the columns
                // read before the failure, leaves the rest at their defaults, and is still added
                // by GetAllAsync.
                Log.Error(ex,"");
            }
        }

        public static async Task<List<clsMoghayerat28>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat28> list = new List<clsMoghayerat28>();

            try {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (SqlCommand cmd = new SqlCommand(Resources.Moghayerat28, cn)) {
                        await cn.OpenAsync(token);
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync()) {
                            list.Add(new clsMoghayerat28(dr));
                        }
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
            // Reached only after an exception; the list then holds the rows read before it.
            return list;
        }
    }
}
