/*
 * Writes one cash row of a payment document through sp_PardakhtNaghd_WebSave inside the caller's
 * transaction, keeping the item's own GUID; errors are logged and rethrown.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;

namespace SolraTix
{
    public class ClsPardakhtNaghd
    {
        public static void Save(WebPardakhtNaghd item, int IdSanad, SqlTransaction tr)
        {
            using (new JaegerMonitor("Save"))
            {
                try
                {
                    using (var cmd = new SqlCommand("sp_PardakhtNaghd_WebSave", tr.Connection, tr))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@IDSanad", IdSanad);
                        cmd.Parameters.AddWithValue("@IDSandogh", item.IdSandogh);
                        // The price is rounded to a whole amount with banker's rounding (4.5 gives
                        // 4). It is sent as an explicitly typed decimal parameter, unlike the
                        // inferred types of the other parameters.
                        cmd.Parameters.Add("@Price", SqlDbType.Decimal).Value = Math.Round(item.Price, 0);
                        cmd.Parameters.AddWithValue("@Description", item.Description);
                        cmd.Parameters.AddWithValue("@GUID", item.Guid);
                        cmd.ExecuteNonQuery();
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
