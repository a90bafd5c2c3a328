/*
 * Saves one received check row through the sp_ReceptionCheck_WebSave stored procedure, on the
 * caller's connection and transaction, and ties it to the document id passed as IdSanad. Text
 * fields go through FixString and the price is rounded before it is sent.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SolraTix
{
    public class ClsReceptionCheck
    {
        internal static void Save(WebReceptionCheck check, Int32 IdSanad, SqlTransaction tr)
        {
            using var _ = new JaegerMonitor();
            try
            {
                // Binding the command to tr.Connection and tr puts it inside the caller's
                // transaction, so commit and rollback stay with the caller.
                using (var cmd = new SqlCommand("sp_ReceptionCheck_WebSave", tr.Connection, tr))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@ID", 0);
                    cmd.Parameters.AddWithValue("@IDSanad", IdSanad);

                    cmd.Parameters.AddWithValue("@Number", check.Number.FixString());
                    cmd.Parameters.AddWithValue("@BankName", check.BankName ?? "");
                    // Rounds to a whole number using Math.Round's default to-even rule, so 1234.5
                    // becomes 1234 and 1235.5 becomes 1236.
                    cmd.Parameters.AddWithValue("@Price", Math.Round(check.Price, 0));
                    cmd.Parameters.AddWithValue("@Personal", check.Personal);
                    cmd.Parameters.AddWithValue("@Date", check.Date);

                    cmd.Parameters.AddWithValue("@HesabNum", check.HesabNum.FixString());
                    cmd.Parameters.AddWithValue("@PoshtNomreh", (check?.PoshtNomreh.ToString()).FixString());

                    cmd.Parameters.AddWithValue("@Description", check.Description.FixString());
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and then rethrown so the caller can roll back the
                // transaction.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }
        }
    }
}
