/*
 * Reads and writes CustomerGroup rows through Acc_ModelContext, converting to and from
 * CusGroupBusiness and WebCusGroup with the nested mapper, which backs all three mapper
 * properties. The read methods get a context for the given transaction name and dispose it
 * themselves only when that name is empty. The write methods reject an empty transaction name with
 * ArgumentNullException. They map each item to a CustomerGroup and call AddOrUpdateAsync keyed on
 * its Guid. Other write failures are logged and recorded in the returned ReturnedSaveFuncInfo
 * rather than thrown. Dispose clears the mapper, so the mapper properties return null afterwards.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityFrameworkCorePersistence.Persistence.Repositories.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Core.Utility;
using PacketParser.DataAccess.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class CustomerGroupPersistenceRepository : PersistenceSyncRepository<CusGroupBusiness, CustomerGroup>, ICustomerGroupRepository
    {
        /// <summary>
        /// All three mapper properties return the same Mapper instance, so one nested class must
        /// implement every direction the base class asks for.
        /// </summary>
        public override IItemAsyncMapper<CustomerGroup, CusGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CusGroupBusiness, CustomerGroup> MapToDatabase => Mapper;
        public override IItemMapper<CustomerGroup, CusGroupBusiness> MapFromDatabaseNoneAsync => Mapper;

        /// <summary>
        /// Reported as true; the mapper copies Status between both sides.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Reported as true; SaveAsync stamps Modified before mapping, and the mapper copies it
        /// both ways.
        /// </summary>
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One mapper per repository; it holds no fields, so concurrent list mapping can share it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public CustomerGroupPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Finds the first group whose Name equals the given name. Any exception is logged and
        /// rethrown, and the context is disposed afterwards only when tranName is empty.
        /// </summary>
        public async Task<CusGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            JaegerMonitor monitor = new("GetAsync");
            try
            {
                Acc_ModelContext db = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                try
                {
                    // When no row matches, FirstOrDefaultAsync yields null, and Map turns a null
                    // source into null, so the caller gets null rather than an exception.
                    return await MapFromDatabase.MapAsync(ContextGuid, await db.Customers_group.FirstOrDefaultAsync(x => x.Name == name, token), null, tranName, token);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // Contexts fetched under a transaction name are left undisposed by this
                    // method, so later calls sharing that name can keep using them.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync();
                    }
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Counts customers in the given group whose Status is true. For example, a group with
        /// three active customers and one inactive customer gives 3.
        /// </summary>
        public async Task<int> CountInGroupActiveAsync(Guid selectedGroupGuid, CancellationToken token, string tranName)
        {
            JaegerMonitor monitor = new("CountInGroupActiveAsync");
            try
            {
                Acc_ModelContext db = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                try
                {
                    // The filter runs in the query, and ToList loads the matching customer rows
                    // into memory; the count is then taken from that list.
                    var productsInWeb = db.Customers.Where(p => p.GroupGuid == selectedGroupGuid && p.Status).ToList();
                    return productsInWeb.Count();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync();
                    }
                }
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Saving needs a named transaction; an empty name throws before the monitor is created and
        /// is not turned into a result entry.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CusGroupBusiness item, Int16 tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            JaegerMonitor monitor = new("SaveAsync");
            try
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    Acc_ModelContext dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                    // Changes the caller's object, not just the stored row: the local time written
                    // here becomes the row's Modified because the mapper copies it.
                    item.Modified = DateTime.Now;
                    CustomerGroup db = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    // AddOrUpdateAsync is given the group's Guid as key, so the Guid copied by the
                    // mapper decides which row is affected.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(db, db.Guid));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Mapping or database failures come back inside the result object; callers
                    // must inspect it instead of relying on an exception.
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Saves items one at a time by awaiting SaveAsync, and collects each item's own result
        /// object into one combined result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusGroupBusiness> items, Int16 tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // SaveAsync catches its own errors, so one failing item does not stop the rest. An
                // empty sequence returns an empty result. A null sequence throws here, and the
                // outer catch records it.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Can be called repeatedly: only the first call clears Mapper and disposes the base.
        /// Errors are logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set before base.Dispose, so if the base throws, a later call still
                // returns early and does not try again.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Stores groups received as WebCusGroup. Unlike SaveAsync, it keeps each item's Modified
        /// value as given instead of stamping the current time.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebCusGroup> items, CancellationToken token, string tranName)
        {
            JaegerMonitor monitor = new("SaveRangeAsync");
            try
            {
                // Created before the tranName check, but an empty name still throws: the throw
                // sits outside the inner catch and leaves after the monitor is disposed.
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                {
                    throw new ArgumentNullException("tranName");
                }

                try
                {
                    Acc_ModelContext dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));
                    // Maps the whole list up front through MapperUtilities, allowing up to 20
                    // items in parallel. A null or empty mapping returns an empty result without
                    // touching the database.
                    List<CustomerGroup>? db = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token);
                    if (db == null || !db.Any())
                    {
                        return ret;
                    }

                    foreach (var item in db)
                    {
                        // An exception here ends the loop. Rows already passed to AddOrUpdateAsync
                        // keep their results, and the exception is appended after them.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, token, new object[] { item.Guid }));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        /// <summary>
        /// Converts between three shapes by copying the same fourteen fields in each direction. A
        /// new column must be added to all three map methods, or it will be lost on one of the
        /// paths.
        /// </summary>
        private class mapper : IItemAsyncMapper<CusGroupBusiness, CustomerGroup>, IItemAsyncMapper<CustomerGroup, CusGroupBusiness>, IItemMapper<CustomerGroup, CusGroupBusiness>, IItemAsyncMapper<WebCusGroup, CustomerGroup>
        {
            /// <summary>
            /// A null source gives null. A supplied destination is filled in place, otherwise a new
            /// CustomerGroup is created. contextGuid is not stored on the row. The work is
            /// synchronous and returned as a completed task.
            /// </summary>
            public Task<CustomerGroup> MapAsync(string contextGuid, CusGroupBusiness source, CustomerGroup? destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new("MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CustomerGroup();

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Delegates to the synchronous Map and wraps its result; the token is not forwarded.
            /// </summary>
            public Task<CusGroupBusiness> MapAsync(string contextGuid, CustomerGroup source, CusGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName, default));
            }

            /// <summary>
            /// A null source returns null, so GetAsync yields null for a missing name. Otherwise it
            /// fills the given destination or a new CusGroupBusiness built with contextGuid.
            /// </summary>
            public CusGroupBusiness Map(string contextGuid, CustomerGroup source, CusGroupBusiness? destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new("Map");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new CusGroupBusiness(contextGuid);

                    // Set even for a new destination that already got contextGuid from its
                    // constructor, so a destination passed in from elsewhere is moved to this
                    // context.
                    destination.ContextGuid = contextGuid;

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Maps each business item through this mapper via MapperUtilities, allowing at most 20
            /// items in parallel.
            /// </summary>
            public Task<List<CustomerGroup>?> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<CustomerGroup>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maximumDegreeOfParallelism: 20);
            }

            /// <summary>
            /// Same shared helper in the database-to-business direction, again capped at 20 items
            /// in parallel.
            /// </summary>
            public Task<List<CusGroupBusiness>?> MapListAsync(string contextGuid, IEnumerable<CustomerGroup> source, List<CusGroupBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maximumDegreeOfParallelism: 20);
            }

            /// <summary>
            /// Same copy as the business-to-database overload, but reading from WebCusGroup. Null
            /// gives null, and a supplied destination is overwritten.
            /// </summary>
            public Task<CustomerGroup> MapAsync(string contextGuid, WebCusGroup source, CustomerGroup? destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new("MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CustomerGroup();

                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Special = source.Special;
                    destination.Status = source.Status;
                    destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Used by the WebCusGroup SaveRangeAsync to convert its whole input list before any
            /// row is written.
            /// </summary>
            public Task<List<CustomerGroup>?> MapListAsync(string contextGuid, IEnumerable<WebCusGroup> source, List<CustomerGroup>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maximumDegreeOfParallelism: 20);
            }
        }
    }
}
