using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Filters.Customer;
using PacketParser.Mapping;
using PacketParser.Settings.Accounting.UserSettings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>, ICustomerCompactRepository
    {
        #region Getter

#if false // another version: JaegerMonitor.StartTrace, Conn, Customer.Code/AllMoeinList and ToListOfBusinessAsync exist nowhere; nothing calls it (GetAllAsync of CustomerCompactPersistenceRepositoryBase.GetAllByFields.cs serves the same filter)
        public async Task<List<CusCompactBusiness>> GetListAsync(bool? status, string name, string family, long code,
            Guid? guid, List<Guid> lstMoeinGuids, List<Guid> lstTafsilGroupGuids, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            var jaegerMonitor = new JaegerMonitor();
            jaegerMonitor.StartTrace("ApplyMoeinAccess", "صدور مشتری کامپکت",
                guid?.ToString(), status?.ToString(), name, family, code.ToString(),
                null, $"{nameof(tranName)}={tranName}");

            List<CusCompactBusiness> lst = new();

            await using var context = (Acc_ModelContext)await new Acc_ModelContext(this.Conn).StartConfiguredAwaitable();
            var query = context.Customers.AsQueryable();

            if (status != null)
                query = query.Where(q => q.Status == status);
            // Empty or null name and family add no filter; non-empty values match as substrings.
            if (!string.IsNullOrEmpty(name))
            {
                query = query.Where(q => q.Name.Contains(name));
            }

            if (!string.IsNullOrEmpty(family))
            {
                query = query.Where(q => q.Family.Contains(family));
            }

            // Code 0 means no filter on code, so a customer with code 0 cannot be selected on its
            // own.
            if (code != 0)
                query = query.Where(q => q.Code == code);

            if (guid != null)
                query = query.Where(q => q.Guid == guid);

            // The ledger filter applies only when the list is non-null and non-empty; either case
            // returns customers from every ledger account. A customer matches when any of its
            // ledger links is in the list.
            if (lstMoeinGuids != default && lstMoeinGuids.Any())
            {
                query = query.Where(q => q.AllMoeinList.Any(o => lstMoeinGuids.Contains(o.MoeinGuid)));
            }

            using JaegerMonitor jagerMonitor2 = new();
            jagerMonitor2.StartTrace("ApplyMoeinAccess", "نگاشت به کامپکت");
            lst = await ToListOfBusinessAsync(query, token: token).StartConfiguredAwaitable();

            // This runs on records that are already loaded, while the context is still open,
            // because the Tafsil lookup needs it and the context is disposed when the method ends.
            ApplyTafsilGroupAccess(context, lstTafsilGroupGuids, lst);

            return lst;
        }
#endif

        protected void ApplyTafsilGroupAccess(Acc_ModelContext c, List<Guid> tafsilGroupGuidList, IEnumerable<CusCompactBusiness> lst)
        {
            try
            {
                // A null group list means no restriction and every balance is kept, while an empty
                // list hides every balance.
                if (tafsilGroupGuidList == null)
                {
                    return;
                }
                else if (!tafsilGroupGuidList?.Any() ?? false)
                {
                    if (lst != null && lst.Any())
                    {
                        foreach (var item in lst)
                        {
                            item.Account = 0;
                        }
                    }

                    return;
                }

                // Empty Guids are dropped first; if nothing else is left, the method returns
                // without hiding any balance, unlike the empty-list case above.
                tafsilGroupGuidList = tafsilGroupGuidList?.Where(q => q != Guid.Empty)?.ToList();
                if (!tafsilGroupGuidList?.Any() ?? false)
                    return;

                var dr = c.Tafsil.Where(q => tafsilGroupGuidList.Contains(q.TafsilGroupGuid))
                    .Select(q => q.Guid)?.ToList();
                var validGuids = dr;

                // If no detail account belongs to the allowed groups, no balance is hidden.
                if (validGuids?.Any() ?? false)
                {
                    // A customer keeps its balance only when its Guid is among the Tafsil Guids of
                    // the allowed groups; every other record gets Account set to 0.
                    var q1 = lst?.Where(q => !validGuids.Contains(q.Guid));
                    if (q1 != null && q1.Any())
                    {
                        foreach (var item in q1)
                        {
                            item.Account = 0;
                        }
                    }
                }
            }
            catch (Exception ex) { ex.StartLog(); throw; }
        }
        #endregion

        private class mapper : IItemAsyncMapper<Customer, CusCompactBusiness>, IItemMapper<Customer, CusCompactBusiness>
        {
            /// <summary>
            /// Turning a compact record back into a full Customer is always refused with an
            /// exception.
            /// </summary>
            public async Task<Customer> MapAsync(string contextGuid, CusCompactBusiness source, Customer destination = default, string tranName = "",
                CancellationToken token = default)
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");

            }

            public CusCompactBusiness Map(string contextGuid, Customer source, CusCompactBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");

            }

            public Task<CusCompactBusiness> MapAsync(string contextGuid, Customer source, CusCompactBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                throw new Exception("آقاجون نباید کامپکت رو به customer تبدیل کنی!!");

            }

            public Task<List<CusCompactBusiness>> MapListAsync(string contextGuid, IEnumerable<Customer> source, List<CusCompactBusiness> destination = default, string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
