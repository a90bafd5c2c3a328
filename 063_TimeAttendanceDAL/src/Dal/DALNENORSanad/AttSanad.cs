using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.User;

namespace TimeAttendanceDAL.Dal.DALNENORSanad
{
    /// <summary>
    /// A time-attendance voucher (table ATT_Sanad): its number, date, the user who made it (Uid),
    /// a note and its total; its lines are the ATT_SanadDet rows of its Id.
    /// </summary>
    [Serializable]
    public partial class AttSanad
    {
        public AttSanad(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }
        public int Id { get; set; }
        public int No { get; set; }
        public DateTime DateM { get; set; }
        public short Uid { get; set; }
        public string Description { get; set; }
        public decimal Sum { get; set; }

        public Task<List<ATT_SanadDet>> GetLstSanadDetsAsync(CancellationToken token = default) =>
            ATT_SanadDet.GetAllAsync(ContextGuid, Id, token);

        public async Task<decimal> GetSumDebitAsync(CancellationToken token = default) =>
            (await GetLstSanadDetsAsync(token)).Sum(d => d.Debit);

        public async Task<decimal> GetSumCreditAsync(CancellationToken token = default) =>
            (await GetLstSanadDetsAsync(token)).Sum(d => d.Credit);

        /// <summary>The name of the user who made the voucher.</summary>
        public async Task<string> GetUserNameAsync(CancellationToken token = default) =>
            (await UserAttendance.GetAsync(ContextGuid, Uid, token))?.Name;
    }
}
