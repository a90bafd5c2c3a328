/*
 * Declares the SIM card repository, used to pick numbers for sending advertisements and to look
 * up, check and save cards. None of its members takes a cancellation token. Card numbers are
 * passed and returned as long throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using PacketParser.Entities;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces.Advertise;

namespace EntityCache.Core.Repository.Advertise
{
    public interface ISimCardRepository : IRepository<SimCardBusiness>
    {
        /// <summary>
        /// Takes the advertisement type as a short rather than AdvertiseType. It also takes an IP
        /// and separate daily, monthly and per-IP-per-day limits for Divar and Sheypoor, and
        /// returns one card number as a long.
        /// </summary>
        Task<long> GetNextNumberAsync(short advType, short maxDailyCountDivar, short maxDailyCountSheypoor, string IP, short maxMountlyCountDivar, short maxMountlyCountSheypoor, int maxAdvCountInIpInDayDivar, int maxAdvCountInIpInDaySheypoor, string tranName);

        Task<List<long>> GetSimCardsForSendAdvAsync(string tranName);


        Task<string> GetOwnerNameAsync(long simCardNumber, string tranName);

        /// <summary>
        /// A SaveAsync overload for a whole List, with a short tryCount, reporting one
        /// ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(List<SimCardBusiness> lst, short tryCount, string tranName);
        Task<SimCardBusiness> GetAsync(long number, string tranName);
        /// <summary>
        /// Both checks take a Guid next to the value being checked.
        /// </summary>
        Task<bool> CheckNumberAsync(long number, Guid guid, string tranName);
        Task<bool> CheckUserNameAsync(string username, Guid guid, string tranName);
        /// <summary>
        /// Takes a LINQ expression over ISimCard, so the caller supplies the predicate directly.
        /// </summary>
        Task<List<SimCardBusiness>> GetAllSpecialAsync(Expression<Func<ISimCard, bool>> where, string tranName);
        /// <summary>
        /// The owner Guid is nullable.
        /// </summary>
        Task<IEnumerable<SimCardBusiness>> GetAllAsync(Guid? ownerGuid, string tranName);
        Task<int> DeleteCountAsync(string tranName);

        /// <summary>
        /// Takes a bool state and a short tryCount and returns a ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateAllSheypoorBlocks(bool state, short tryCount, string tranName);
    }
}
