/*
 * Writes one bank row of a payment document through sp_PardakhtBank_WebSave inside the caller's
 * transaction, rounding the price to a whole amount and generating a new GUID on every call.
 */
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SolraTix
{
    class ClsPardakhtBank
    {
        public static void Save(WebPardakhtBank item, int IdSanad, SqlTransaction tr)
        {
            using (new JaegerMonitor("Save"))
            {
                try
                {
                    using (var cmd = new SqlCommand("sp_PardakhtBank_WebSave", tr.Connection,tr))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@PardakhtID", IdSanad);
                        cmd.Parameters.AddWithValue("@BankID", item.BankId);
                        // Math.Round to 0 places uses banker's rounding, so 2.5 becomes 2 and 3.5
                        // becomes 4.
                        cmd.Parameters.AddWithValue("@Price", Math.Round(item.Price, 0));
                        cmd.Parameters.AddWithValue("@DateM", item.DateM);
                        cmd.Parameters.AddWithValue("@DateSH", item.DateSh);
                        cmd.Parameters.AddWithValue("@Number", item.Number);
                        cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid());
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged with the sanad id and rethrown to the caller, which owns
                    // the transaction.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Pasrdakht id" + IdSanad.ToString(), "Save");
                    throw;
                }
            }
        }
    }
}
