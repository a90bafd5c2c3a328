/*
 * Saves one receipt row, with its IdSandogh, through sp_ReceptionNaghd_WebSave on the caller's
 * transaction and links it to document IdSanad. The price is rounded to a whole number and each
 * call sends a new GUID.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Data.SqlClient;

namespace SolraTix
{
    public class ClsReceptionNaghd
    {
        public static void Save(WebReceptionNaghd item, int IdSanad, SqlTransaction tr)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using (var cmd = new SqlCommand("sp_ReceptionNaghd_WebSave", tr.Connection, tr))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    cmd.Parameters.AddWithValue("@IDSanad", IdSanad);
                    cmd.Parameters.AddWithValue("@IDSandogh", item.IdSandogh);
                    // Math.Round with no mode rounds midpoints to even, so 10.5 becomes 10.
                    cmd.Parameters.AddWithValue("@Price", Math.Round(item.Price, 0));
                    cmd.Parameters.AddWithValue("@Description", item.Description);
                    cmd.Parameters.AddWithValue("@DateM", item.DateM);
                    cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid());

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Errors go to Serilog with an empty message template and are then rethrown to the
                // transaction owner.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
