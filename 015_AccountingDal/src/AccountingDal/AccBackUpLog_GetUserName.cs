/*
 * Looks up the display name for a backup log entry by asking the cashier business layer for the
 * current cashier of the given context. The user guid and connection string arguments are not read
 * here.
 */
using EntityCache.Business.Accounting.Cheque;
using PacketParser.Attendance;
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using SolraTix;
using AccountingDal.Properties;

namespace AccountingDal
{
    public class AccBackUpLog_GetUserName : IBackUpLog_GetUserName
    {
        private static readonly ConcurrentDictionary<Guid?, UserAccHelper> _dic = new ConcurrentDictionary<Guid?, UserAccHelper>();
        public async Task<string> GetUserNameAsync(string contextGuid, Guid? userGuid, string connectionString)
        {
            var curUserAccount = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid);
            // Falls back to an empty string when no cashier is found or the cashier has no name,
            // so callers never get null.
            return curUserAccount?.Name ?? "";
        }
    }
}
