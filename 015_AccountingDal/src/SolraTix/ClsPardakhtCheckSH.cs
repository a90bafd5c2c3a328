/*
 * Writes one paid check row of a payment document through sp_PardakhtCheckSH_WebSave in the
 * caller's transaction. It rounds the price to a whole amount and keeps the item's own GUID;
 * errors are logged and rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using PacketParser.Entities;
using Serilog;

namespace SolraTix
{
    public class ClsPardakhtCheckSH
    {
        public static void Save(WebPardakhtCheckSh item, DateTime PardakhtDate, int IdSanad, SqlTransaction tr)
        {
            using (new JaegerMonitor("Save"))
            {
                try
                {
                    using (var cmd = new SqlCommand("sp_PardakhtCheckSH_WebSave", tr.Connection, tr))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // ID and GirandeHtreeID are always sent as 0, and the payment date comes
                        // from the caller rather than the item.
                        cmd.Parameters.AddWithValue("@ID", 0);
                        cmd.Parameters.AddWithValue("@IDSanad", IdSanad);
                        cmd.Parameters.AddWithValue("@GirandeHtreeID", 0);
                        cmd.Parameters.AddWithValue("@PardakhtDate", PardakhtDate);
                        cmd.Parameters.AddWithValue("@Number", item.Number);
                        cmd.Parameters.AddWithValue("@IDBank", item.Idbank);
                        cmd.Parameters.AddWithValue("@Price", Math.Round(item.Price, 0));
                        cmd.Parameters.AddWithValue("@DateSarresid", item.DateSaresid);
                        cmd.Parameters.AddWithValue("@GUID", item.Guid);

                        // The scalar result is not read.
                        cmd.ExecuteScalar();
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
    }
}
