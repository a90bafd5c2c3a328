/*
 * Declares the contract for product groups, combining the sync, delivery-edit, guid and non-guid
 * repository bases. It finds groups by a long full code, by name or by search text, works out the
 * next code under a parent guid, and lists a parent's children.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IProductGroupRepository : ISyncRepository<PrdGroupBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IRepository<PrdGroupBusiness>, INoGuidRepository<PrdGroupBusiness>, IDisposable
    {
      //بازیابی گروه هایی که بر اساس این گروه به نام از ایتی دریافت شوند
        Task<IEnumerable<PrdGroupBusiness>> GetListByGrpNameAsync(string name,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// The two GetAsync overloads differ only in their key: a long full code here, a name on
        /// the next line.
        /// </summary>
        Task<PrdGroupBusiness> GetAsync(long fullCode, CancellationToken token = default, string tranName = "");
        Task<PrdGroupBusiness> GetAsync(string name, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// The next code is worked out for a given parent guid and comes back as a long, the same
        /// type as fullCode.
        /// </summary>
        Task<long> GetNextCodeAsync(Guid parent, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// status comes after token, so it must be passed by name to change its default of true.
        /// </summary>
        Task<IEnumerable<PrdGroupBusiness>> GetAllAsync(string search, CancellationToken token = default, bool? status = true, string tranName = "");
        /// <summary>
        /// The bool answer sits inside ReturnedSaveFuncInfoWithValue, so callers read it from the
        /// wrapper.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<bool>> HasImageAsync(string fileName, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Unlike the other members shown, this is synchronous, though it still takes a token.
        /// </summary>
        void ResetCache(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Returns the groups whose parent is parentGuid.
        /// </summary>
        Task<IEnumerable<PrdGroupBusiness>> GetChildrenAsync(Guid parentGuid, CancellationToken token = default, string tranName = "");
    }
}
