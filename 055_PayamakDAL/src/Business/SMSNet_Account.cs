using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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
    }
}
