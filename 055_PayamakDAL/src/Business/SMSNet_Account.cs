using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;

namespace PayamakDAL.Business
{
    /// <summary>
    /// A sender account of the SMS database (SMSNet_Account), as DAL.SMSNet_Account reads it; the outbox asks it for
    /// the sender number of the account a message goes out through.
    /// </summary>
    public class SMSNet_Account : BaseSmsNetAccount
    {
        /// <summary>
        /// The account with this id, or null when none is stored (or the accounts cannot be read).
        /// </summary>
        public static async Task<SMSNet_Account> GetAsync(int id)
        {
            var all = await DAL.SMSNet_Account.GetAll(CancellationToken.None);
            return all.value.FirstOrDefault(q => q.Id == id);
        }

        /// <summary>
        /// The account that sends from this number (a GSM device's SIM), or null when none is stored (or the accounts
        /// cannot be read).
        /// </summary>
        public static async Task<SMSNet_Account> GetAsync(string senderNumber)
        {
            var all = await DAL.SMSNet_Account.GetAll(CancellationToken.None);
            return all.value.FirstOrDefault(q => q.SenderNumber == senderNumber);
        }

        /// <summary>
        /// Stores the account, with its type, GSM credit and metadata, through the SMS database's save procedure (as
        /// the SMS service's data layer, 023, saves it); false when it cannot be saved.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("[sp_SMSNet_Account_Save]", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", Id);
                    cmd.Parameters.AddWithValue("Username", Username ?? "-1");
                    cmd.Parameters.AddWithValue("Password", Password ?? "-1");
                    cmd.Parameters.AddWithValue("Domain", (object)Domain ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("SenderNumber", (object)SenderNumber ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("ST", St);
                    cmd.Parameters.AddWithValue("Description", (object)Description ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("Title", (object)Title ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("Type", Type);
                    cmd.Parameters.AddWithValue("GsmCredit", GsmCrecit);
                    cmd.Parameters.AddWithValue("GsmLastUpdate", (object)GsmUpdate ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("GsmMaxSend", GsmMaxSent);
                    cmd.Parameters.AddWithValue("GsmSendPeriodDays", 1);
                    cmd.Parameters.AddWithValue("Token", (object)Token ?? DBNull.Value);
                    cmd.Parameters.AddWithValue("MetaData", (object)MetaData ?? DBNull.Value);
                    await cn.OpenAsync(new CancellationTokenSource(60 * 1000).Token);
                    await cmd.ExecuteScalarAsync();
                }
                return true;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return false;
            }
        }
    }
}
