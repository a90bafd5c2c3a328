/*
 * Customer lookups first search the in-memory Entities collection from DetailCacheRepository, then
 * fall back to the ICustomerRepository held in DbRepository. Any customer found in the database is
 * written back with Entities.UpdateTimeAsync, so a later lookup for the same customer can be
 * served from memory. Writes, flag changes, user-name checks and the national-code and
 * database-only reads go straight to DbRepository and neither read nor update the cache. Dispose
 * drops the database reference before the base class disposes the cache. CustomerMapper.Instance
 * supplies both the full and the compact mapping the base class uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Cache;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository
{
    public class CustomerCacheRepository : DetailCacheRepository<CusBusiness, CusCompactBusiness>, ICustomerRepository
    {
        /// <summary>
        /// Typed view of the repository passed to the base constructor, needed for the
        /// customer-specific calls that IDetailRepository does not expose.
        /// </summary>
        private ICustomerRepository DbRepository;

        public CustomerCacheRepository(ICompactCacheRepository<CusCompactBusiness> compactRep, IDetailRepository<CusBusiness> dbRepository, int CachingTimeSeconds)
            : base(compactRep, dbRepository, CachingTimeSeconds)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // The cast throws InvalidCastException when the given repository does not also
            // implement ICustomerRepository, so construction fails early instead of on the first
            // lookup.
            DbRepository = (ICustomerRepository)dbRepository;
        }

        /// <summary>
        /// Scans every cached customer for the email before asking the database; a database hit is
        /// cached and returned, and a miss in both returns null.
        /// </summary>
        public async Task<CusBusiness> GetByEmailAsync(string email, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                // Records the last step reached so the logged error shows where it failed; for
                // example, 3 means the database call returned but the cache update had not
                // started.
                var line = 0;
                try
                {
                    // SingleOrDefault throws InvalidOperationException if two cached customers
                    // share the email; the catch below logs and rethrows it.
                    var cus = Entities.GetAll().SingleOrDefault(x => x.Email == email);
                    line = 1;
                    if (cus != null) return cus;
                    line = 2;
                    var res = await DbRepository.GetByEmailAsync(email, token, tranName);
                    line = 3;
                    if (res != null)
                    {
                        line = 4;
                        await Entities.UpdateTimeAsync(res.Guid, res, tranName);
                    }

                    line = 5;
                    return res;
                }
                catch (Exception e)
                {
                    // The log also reports whether the ClsCache for the context guid is disposed
                    // (empty when there is no such cache) and dumps Context as indented JSON to
                    // help with diagnosis.
                    Log.Error(e, $"#Line_{line}\r\n"
                                 + $"ClsCacheIsNullOrDisposed:{ClsCache.GetCache(Context?.Guid ?? "")?.IsDisposed}\r\n"
                                 + "Context:" + Json.ToStringJson(Context, true));
                    throw;
                }
            }
        }

        /// <summary>
        /// The numeric code is resolved to a guid through TafsilBusiness for EnSystem.Customer in
        /// the current context; the cache and database are then both queried by that guid.
        /// </summary>
        public async Task<CusBusiness> GetAsync(long code, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var tafsil = await TafsilBusiness.GetAsync(Context.Guid, EnSystem.Customer, code, tranName);
                    // An unknown code returns null without touching the cache or the database.
                    if (tafsil == null) return null;
                    var res = Entities.TryGetValue(tafsil.Guid, out var value);
                    if (res) return value;
                    var cus = await DbRepository.GetAsync(tafsil.Guid, token, tranName);
                    if (cus != null)
                    {
                        await Entities.UpdateTimeAsync(cus.Guid, cus, tranName);
                    }
                    return cus;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Always reads the database and does not store the result in the cache, so callers get the
        /// persisted state even when a cached copy exists.
        /// </summary>
        public Task<CusBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        public async Task<string> GetNextCodeAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    return "0";
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Finds a customer with the same first and last name whose guid differs from the given
        /// one, so passing a customer's own guid looks for a different customer with the same name.
        /// </summary>
        public async Task<CusBusiness> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            try
            {
                using (new JaegerMonitor())
                {
                    // FirstOrDefault is used here, so several cached matches return the first one
                    // instead of throwing as the email and user-name lookups do.
                    var cus = Entities.GetAll().FirstOrDefault(x => x.Name == firstName && x.Family == lastName && x.Guid != guid);
                    if (cus != null) return cus;
                    var res = await DbRepository.GetByNameAsync(firstName, lastName, guid, token, tranName);
                    if (res != null)
                    {
                        await Entities.UpdateTimeAsync(res.Guid, res, tranName);
                    }

                    return res;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        public async Task<bool> CheckUserNameAsync(Guid guid, string userName, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return await DbRepository.CheckUserNameAsync(guid, userName, token, tranName);
        }

        /// <summary>
        /// Matches both user name and password against cached entries first; two cached matches
        /// make SingleOrDefault throw, which is logged and rethrown.
        /// </summary>
        public async Task<CusBusiness> GetByUserNameAsync(string userName, string pass, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using (new JaegerMonitor())
            {
                try
                {
                    var cus = Entities.GetAll().SingleOrDefault(x => x.User == userName && x.Password == pass);
                    if (cus != null) return cus;
                    var res = await DbRepository.GetByUserNameAsync(userName, pass, token, tranName);
                    if (res != null)
                    {
                        await Entities.UpdateTimeAsync(res.Guid, res, tranName);
                    }

                    return res;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Changes only the database; cached customers are not touched by this method and keep
        /// whatever group they held when cached.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateGroupAsync(IEnumerable<Guid> customerGuids, Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.UpdateGroupAsync(customerGuids, groupGuid, token, tranName);
        }

        public override IItemAsyncMapper<CusBusiness, CusBusiness> MapperTtoT => CustomerMapper.Instance;


        public override IItemAsyncMapper<CusBusiness, CusCompactBusiness> MapperTtoTCompact => CustomerMapper.Instance;

        /// <summary>
        /// Returning when already disposed makes a second call a no-op, so base.Dispose runs once.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Empties the whole customer cache, so later lookups go back to the database; the token
        /// and transaction name are not used.
        /// </summary>
        public void ResetCache(CancellationToken token, string tranName)
        {
            Entities?.ClearAll();
        }

        /// <summary>
        /// From here to the end, each method forwards to the database repository; none of them
        /// reads or changes the cache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeChequeBargashtiValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
        {
            return DbRepository.ChangeChequeBargashtiValidationAsync(lst, state, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> ChangeOrderTimeValidationAsync(List<Guid> lst, ReturnedState state, CancellationToken token, string tranName)
        {
            return DbRepository.ChangeOrderTimeValidationAsync(lst, state, token, tranName);
        }

        /// <summary>
        /// Unlike the email and name lookups, the result is not cached and the cache is not
        /// searched first.
        /// </summary>
        public Task<CusBusiness> GetByNationalCodeAsync(string nationalCode, CancellationToken token, string tranName)
        {
            return DbRepository.GetByNationalCodeAsync(nationalCode, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateSendToServerDateAsync(guid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(EnPriceType priceType, Guid roleGuid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateRoleGuidAsync(priceType, roleGuid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient serverStatus, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateServerStatusAsync(guid, serverStatus, token, tranName);
        }

        /// <summary>
        /// Saved WebCus items go only to the database and do not enter the cache here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<WebCus> items, CancellationToken token, string tranName)
        {
            return DbRepository.SaveRangeAsync(items, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateRoleGuidAsync(List<Guid> customerList, Guid roleGuid, CancellationToken token, string tranName)
        {
            return DbRepository.UpdateRoleGuidAsync(customerList, roleGuid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdatePhoneNumbersAsync(CancellationToken token, string tranName)
        {
            return DbRepository.UpdatePhoneNumbersAsync(token, tranName);
        }
    }
}
