/*
 * Loads and saves user account rows through an Entity Framework context, converting them to and
 * from business objects with a nested mapper. Each read asks dbContext for a context by
 * transaction name, queries the UserAcc set, maps the row and disposes the context only when no
 * transaction name was given. Saves require a transaction name, map the business object to an
 * entity, encrypting its access level with the item's Guid as key, and hand it to
 * AddOrUpdateAsync. Save errors are collected into ReturnedSaveFuncInfo instead of thrown. One
 * mapper instance serves all three mapping properties until Dispose clears it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Cache.Attributes;
using EntityCache.Cache.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repositories;
using Microsoft.EntityFrameworkCore;
using Ninject;
using PacketParser.Access;
using static PacketParser.Encryption;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.NInject;
using Serilog;
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Tools;
using PacketParser.Entities.Util.Interface;
using System.Threading;
using EntityCache.Business.Core;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class UserAccPersistenceRepository : PersistenceSyncRepository<UserAccBusiness, UserAcc>, IUserAccRepository
    {
        /// <summary>
        /// Set to true for the base repository; the mapper copies Status both ways.
        /// </summary>
        public override bool HasStatus { get { return true; } }

        /// <summary>
        /// Set to true for the base repository; the mapper copies Modified both ways.
        /// </summary>
        public override bool HasModified { get { return true; } }

        public UserAccPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public async Task<UserAccBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // With an empty tranName the context belongs to this call and the finally block
                // disposes it; with a name it stays open for the rest of that transaction.
                BaseModelContext dco = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext modelContext = (Acc_ModelContext)dco;

                try
                {
                    // FirstOrDefaultAsync yields null when no row matches and the first row when
                    // several share the Guid.
                    UserAcc? userAcc =
                    await modelContext.UserAcc.FirstOrDefaultAsync(x => x.Guid == guid, token);
                    if (userAcc == null)
                        return null;
                    UserAccBusiness userAccBusiness = await MapFromDatabase.MapAsync(ContextGuid, userAcc, null, tranName, token);
                    return userAccBusiness;
                }
                catch (ThreadAbortException)
                {
                    // Rethrown without logging, unlike the general catch below.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // Runs on success and on failure, so an untransacted context is released
                    // either way.
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();
                }
            }
        }

        public override async Task<IEnumerable<UserAccBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {

            // The operation name and type string are passed to the monitor here, while the other
            // methods use its parameterless constructor.
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetAllAsync), "PersistenceNoGuidRepository.GetAll_" + typeof(UserAccBusiness)))
            {
                BaseModelContext dco = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext modelContext = (Acc_ModelContext)dco;

                try
                {
                    // The whole table is loaded synchronously. If the UserAcc set is null, the
                    // null-conditional passes a null list on to MapListAsync.
                    List<UserAcc>? IUserAccList = modelContext.UserAcc?.ToList();
                    return await MapFromDatabase.MapListAsync(ContextGuid, IUserAccList, null, tranName, token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();
                }

            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(UserAccBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            // The check runs before any context is fetched. Because saves need a transaction name,
            // the context is never disposed here and the caller's transaction owns it.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext dco = await dbContext.GetContextAsync(tranName, 60000);
                    Acc_ModelContext dbcontext = (Acc_ModelContext)dco;
                    // A null item returns an empty result with no error, but only after the
                    // context has been obtained.
                    if (item == null)
                        return ret;
                    UserAcc userAcc = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    // The entity is inserted or updated by its Guid. The outcome is appended to
                    // ret rather than returned directly.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(userAcc, userAcc.Guid));
                }
                catch (Exception ex1)
                {
                    // Failures are logged with the item serialized to JSON and recorded in ret
                    // instead of thrown, so callers must inspect the returned info to detect
                    // errors.
                    WebErrorLog.ErrorLogInstance.StartLog(ex1, "Data:" + PacketParser.Json.ToStringJson(item));
                    ret.AddReturnedValue(ex1, "");
                }
                return ret;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserAccBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // Items are saved one by one in order. SaveAsync records its own failures, so
                    // one bad item does not stop the loop. Only exceptions thrown outside
                    // SaveAsync, such as an empty tranName or errors while enumerating items,
                    // reach the catch below.
                    foreach (var item in items)
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "");
                }
                return ret;
            }
        }

        public async Task<UserAccBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                BaseModelContext dco = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext modelContext = (Acc_ModelContext)dco;
                try
                {
                    // Name is not checked for null. A missing row flows into Map, which returns
                    // null for a null source, so the method returns null.
                    UserAcc? userAcc =
                    await modelContext.UserAcc.FirstOrDefaultAsync(x => x.Name == name, token);
                    UserAccBusiness userAccBusiness = await MapFromDatabase.MapAsync(ContextGuid, userAcc, null, tranName, token);
                    return userAccBusiness;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();


                }
            }
        }

        public async Task<UserAccBusiness> GetAsync(short id, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                BaseModelContext dco = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext modelContext = (Acc_ModelContext)dco;

                try
                {
                    // As with the name lookup, no match produces null through Map rather than an
                    // explicit check.
                    UserAcc? userAcc =
                    await modelContext.UserAcc.FirstOrDefaultAsync(x => x.Id == id, token);
                    UserAccBusiness userAccBusiness = await MapFromDatabase.MapAsync(ContextGuid, userAcc, null, tranName, token);
                    return userAccBusiness;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();
                }
            }
        }
        #region UnClear

        #region IDispose Member
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A second call returns at once because IsDisposed is already set. Clearing Mapper makes
        /// the three mapping properties return null afterwards, so the repository cannot map after
        /// disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions from disposal are logged and swallowed.
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Mapper
        /// <summary>
        /// A single instance implements both mapping directions plus the synchronous read mapper.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<UserAcc, UserAccBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<UserAccBusiness, UserAcc> MapToDatabase => Mapper;
        public override IItemMapper<UserAcc, UserAccBusiness> MapFromDatabaseNoneAsync => Mapper;


        private class mapper : 
            IItemAsyncMapper<UserAccBusiness, UserAcc>,
            IItemAsyncMapper<UserAcc,UserAccBusiness>,
            IItemMapper<UserAcc, UserAccBusiness>
            {
            /// <summary>
            /// Maps a business object to an entity, filling the given destination or a new UserAcc.
            /// A null source yields a null result.
            /// </summary>
            public Task<UserAcc> MapAsync(string contextGuid, UserAccBusiness source, UserAcc destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination = destination ?? new UserAcc();
                    destination.Guid = source.GetGuid();
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    // Null or empty descriptions are stored as an empty string. The delivery
                    // strings below get the same treatment through the null-coalescing operator.
                    if(string.IsNullOrEmpty(destination.Description))
                        destination.Description = "";
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.UserTime = source.UserTime;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                    destination.HostRefrenced = source.HostRefrenced ?? "";

                    // The access level is serialized with ToString(false) and encrypted with the
                    // item's Guid string as key. Reading it back needs the same Guid, so a row
                    // whose Guid changes can no longer be decrypted.
                    destination.UserAccessStr = EncryptData(source.UserAccess.ToString(false), source.GetGuid().ToString());
                    // An existing SerializedData value on a supplied destination is kept; only
                    // null is replaced with an empty string.
                    if (destination.SerializedData == null)
                        destination.SerializedData = "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates list mapping to MapperUtilities with this mapper. The cancellation token
            /// is not forwarded.
            /// </summary>
            public async Task<List<UserAcc>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source, List<UserAcc> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName:tranName);
            }


            public Task<UserAccBusiness> MapAsync(string contextGuid, UserAcc source, UserAccBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // Wraps the synchronous Map in a completed task and passes default instead of the
                // caller's token.
                return Task.FromResult(Map(contextGuid,source,destination,tranName,default));
            }

            public UserAccBusiness Map(string contextGuid, UserAcc source, UserAccBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A new business object is built from contextGuid and the row Guid. A supplied
                    // destination keeps its own Guid, but ContextGuid is overwritten either way.
                    destination = destination ?? new UserAccBusiness(contextGuid,source.Guid);
                    destination.ContextGuid = contextGuid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.UserAccess = source.UserAccess;
                    destination.UserTime = source.UserTime;
                    // This is the reverse of the encryption in the entity direction: UserAccessStr
                    // is decrypted with the row Guid as key and parsed as AccessLevel JSON, and
                    // the result replaces the value assigned earlier.
                    destination.UserAccess = PacketParser.Json.FromJson<AccessLevel>(DecryptString(source.UserAccessStr, source.Guid.ToString()), nameof(Map));
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    // Unlike the entity direction, null delivery strings and HostRefrenced are
                    // copied as they are, without being replaced by empty strings.
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            public async Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<UserAcc> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation as the other list overload, in the read direction.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName : tranName);
            }
        }
        #endregion
        #endregion
    }
}
