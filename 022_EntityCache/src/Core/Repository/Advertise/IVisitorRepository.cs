/*
 * Declares the visitor repository. It adds a replacements model looked up by SIM card number, two
 * listings, a status change and a count.
 */
using EntityCache.Business.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IVisitorRepository : IRepository<VisitorBusiness>
    {
        /// <summary>
        /// Returns a MasterSlaveAdvReplacementsModel for a long card number instead of a business
        /// entity.
        /// </summary>
        Task<MasterSlaveAdvReplacementsModel> GetMasterSlaveAdvReplacementsAsync(long simcardNumber, string tranName);

        Task<List<VisitorBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName);
        /// <summary>
        /// The status is passed as a string, not a bool, together with a short tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeEnableStatusAsync(Guid guid, string status, short tryCount, string tranName);
        /// <summary>
        /// Unlike the owner and SIM card counts, this count also takes a short tryCount.
        /// </summary>
        Task<int> DeleteCountAsync(short tryCount, string tranName);
        /// <summary>
        /// This GetAllAsync overload takes a department Guid and returns a List.
        /// </summary>
        Task<List<VisitorBusiness>> GetAllAsync(Guid depGuid, string tranName);
    }
}
