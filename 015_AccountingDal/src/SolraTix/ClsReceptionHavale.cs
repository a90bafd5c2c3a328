/*
 * Saves one received transfer row, with its bank, card-terminal and message details, through
 * sp_ReceptionHavale_WebSave on the caller's transaction, and links it to the document id IdSanad.
 * Values are passed to the procedure as they come, except for the rounded price, the Type cast and
 * a newly made GUID.
 */
using System;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.Entities;

namespace SolraTix
{
    public class ClsReceptionHavale
    {
        public static void Save(WebReceptionHavale item, Int32 IdSanad, SqlTransaction tr)
        {
            using var _ = new JaegerMonitor();
            try
            {
                // The command runs on the caller's connection and transaction, so the caller owns
                // commit and rollback.
                var cmd = new SqlCommand("sp_ReceptionHavale_WebSave", tr.Connection, tr);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ID", 0);
                cmd.Parameters.AddWithValue("@IDSanad", IdSanad);
                cmd.Parameters.AddWithValue("@Number", item.Number);
                cmd.Parameters.AddWithValue("@BankMoeinGuid", item.MoeinGuid);
                cmd.Parameters.AddWithValue("@BankTafsilGuid", item.TafsilGuid);
                // Math.Round with no mode rounds midpoints to even, so 10.5 becomes 10.
                cmd.Parameters.AddWithValue("@Price", Math.Round(item.Price, 0));
                cmd.Parameters.AddWithValue("@Date", item.Date);
                cmd.Parameters.AddWithValue("@Description", item.Description);
                // Type is sent as a short, so the procedure receives its numeric value.
                cmd.Parameters.AddWithValue("@Type", (short)item.Type);
                // A fresh GUID is made on each call, so saving the same item twice sends two
                // different GUIDs.
                cmd.Parameters.AddWithValue("@GUID", Guid.NewGuid());
                cmd.Parameters.AddWithValue("@TerminalID", item.TerminalId);
                cmd.Parameters.AddWithValue("@PAN", item.PAN);
                cmd.Parameters.AddWithValue("@STAN", item.STAN);
                cmd.Parameters.AddWithValue("@RRN", item.RRN);
                cmd.Parameters.AddWithValue("@MerchantID", item.MerchantId);
                cmd.Parameters.AddWithValue("@MessageID", item.MessageId);
                cmd.Parameters.AddWithValue("@FullDescription", item.FullDescription);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // IdBank is added to the log text to identify the failing item. The
                // null-conditional keeps the log call from throwing on a null item, and the
                // exception is rethrown afterward.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Id:{item?.IdBank}");
                throw;
            }
        }
    }
}
