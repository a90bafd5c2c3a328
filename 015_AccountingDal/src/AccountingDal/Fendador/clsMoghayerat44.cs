/*
 * Lists the rows of the Moghayerat44 resource query as clsMoghayerat44 cheque items holding Guid,
 * Number, Price, ChequeDate and one ENCheckSHStatus state. GetAllAsync opens a connection from the
 * context string and builds one item per row; the constructor takes only the reader and keeps no
 * context. Errors are logged and not thrown: a failing row keeps the fields read before the error,
 * and a failing query returns the rows read so far.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AccountingDal.Properties;
using System.Data.SqlClient;
using Serilog;
using PacketParser;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace AccountingDal.Fendador {
    public class clsMoghayerat44 {

        public Guid ChequeGuid{ get; set; }
        public string Number{ get; set; }
        public decimal Price{ get; set; }
        public DateTime DateM{ get; set; }
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); }
        public ENCheckSHStatus ChequeState { get; set; }
        public string ChequeStateStr { get => ChequeState.GetDisplay(); }
        public clsMoghayerat44(SqlDataReader dr) {
            // No try here; LoadData catches its own exceptions.
            LoadData(dr);
        }
        public static async Task<List<clsMoghayerat44>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default) {
            List<clsMoghayerat44> list=new List<clsMoghayerat44>();

            try {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString())) {
                    using (SqlCommand cmd = new SqlCommand(Resources.Moghayerat44, cn)) {
                        // The token reaches only OpenAsync; the reader calls run without it.
                        await cn.OpenAsync(token);
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync()) {
                            list.Add(new clsMoghayerat44(dr));
                        }
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            } catch (Exception ex) {
                Log.Error(ex, "");
            }
            // Reached only after an exception, with the rows read before it.
            return list;
        }

        private void LoadData(SqlDataReader dr) {
            try {
                // The "Guid" and "ChequeDate" columns fill ChequeGuid and DateM, hence literal
                // names.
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
                if (dr[nameof(ChequeState)] != DBNull.Value) {
                    // The unboxing cast needs ChequeState as ENCheckSHStatus's underlying integer
                    // type.
                    ChequeState = (ENCheckSHStatus)dr[nameof(ChequeState)];
                }
            } catch (Exception ex) {
                // Not rethrown, so the item is still added with the fields read before the error.
                Log.Error(ex, "");
            }
        }
    }
}
