using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Payamak.Entities;

namespace PayamakDAL.Business
{
    /// <summary>
    /// One SMS sending account (web panel or GSM line) as the outbox reads it: DAL.SMSNet_Account lists them, and a
    /// message with no sender number takes its account's.
    /// </summary>
    public class SMSNet_Account : BaseSmsNetAccount
    {
        /// <summary>The account with this id, or null when none is listed.</summary>
        public static async Task<SMSNet_Account> GetAsync(int id, CancellationToken token = default)
            => (await DAL.SMSNet_Account.GetAll(token)).value.FirstOrDefault(q => q.Id == id);
    }
}
