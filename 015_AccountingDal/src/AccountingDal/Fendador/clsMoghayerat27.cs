/*
 * Lists cheque operations returned by the Moghayerat27 resource script, each with its operation
 * date and cheque date, and lets the caller move an operation's date. GetAllAsync stores the
 * context Guid in every instance so that UpdateAsync can later open its own connection without
 * being given it again. An instance built any other way needs a context Guid for the same reason.
 * UpdateAsync writes one date to Acc_ChequeMOperation and reports failure through its return value
 * instead of throwing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace AccountingDal.Fendador
{
    public class clsMoghayerat27
    {
        public Guid ChequeGuid { get; set; }
        public Guid OperationGuid { get; set; }
        public DateTime OperationDate { get; set; }
        public string OperationDateSh => Calendar.MiladiToShamsi(OperationDate);
        public DateTime ChequeDate { get; set; }
        public string ChequeDateSh => Calendar.MiladiToShamsi(ChequeDate);
        public string Number { get; set; }
        /// <summary>
        /// The private setter means only the constructor sets this; UpdateAsync reads it to build
        /// its connection.
        /// </summary>
        public string ContextGuid { get; private set; }

        #region Constructor
        public clsMoghayerat27(string contextGuid,SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        #endregion

        #region LoadData
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr["OperationDate"] != DBNull.Value) { this.OperationDate = (DateTime)dr["OperationDate"]; }
                if (dr["ChequeDate"] != DBNull.Value) { this.ChequeDate = (DateTime)dr["ChequeDate"]; }
                if (dr["Number"] != DBNull.Value) { Number = dr["Number"].ToString(); }
                // GuidCheque fills ChequeGuid and Guid fills OperationGuid; only OperationGuid
                // selects the row in UpdateAsync.
                if (dr["GuidCheque"] != DBNull.Value) { ChequeGuid = (Guid)dr["GuidCheque"]; }
                if (dr["Guid"] != DBNull.Value) { OperationGuid = (Guid)dr["Guid"]; }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion

        public static async Task<System.Collections.Generic.List<clsMoghayerat27>> GetAllAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            System.Collections.Generic.List<clsMoghayerat27> lst 
                = new System.Collections.Generic.List<clsMoghayerat27>();
            try
            {
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(Properties.Resources.Moghayerat27, cn))
                    {
                        await cn.OpenAsync(token);
                        var dr = await cmd.ExecuteReaderAsync();
                        while (await dr.ReadAsync()) { lst.Add(new clsMoghayerat27(contextGuid,dr)); }
                        dr.Close();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return lst;
        }

        public async Task<ReturnedSaveFuncInfo> UpdateAsync(DateTime? date = null)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // With no argument, the operation takes the cheque's own date, so the parameter
                // below is never null.
                date ??= ChequeDate;
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (SqlCommand cmd = new SqlCommand(
                        "Update Acc_ChequeMOperation set DateM=@date Where Guid=@guid and NewState=7", cn))
                    {
                        cmd.Parameters.AddWithValue("@date", date);
                        cmd.Parameters.AddWithValue("@guid", OperationGuid);
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // The exception is recorded on the result for the caller to inspect rather than
                // rethrown.
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
