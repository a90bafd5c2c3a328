/*
 * Saves and loads detail lines that belong to a master record. SaveAsync maps business items to
 * entities, stamps each one with the master guid and a 1-based ordinal in input order, and upserts
 * it by Guid on the transaction's context. Failures go into the returned ReturnedSaveFuncInfo
 * instead of being thrown. GetAllAsync loads a master's lines and sorts them by Ordinal, so
 * callers get them back in the order they were saved. The nested mapper converts in both
 * directions and routes the product guid through GetPrdGuid and SetPrdGuidAsync instead of plain
 * assignment.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Entity;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Classes;
using PacketParser.DateTimes;
using PacketParser.Entities;
using PacketParser.Enums;
using PacketParser.ExtensionMethods;
using PacketParser.IO.Binary;
using PacketParser.Logging;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using System.ComponentModel;
using PacketParser.Exceptions;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class DepEnteghalDetPersistenceRepository : PersistenceMasterRepository<DepEnteghalDetBusiness, DepEnteghalDet>, IDepEnteghalDetRepository
    {
        public DepEnteghalDetPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// Set on the first Dispose call so that later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Clears the mapper before base disposal; MapFromDatabase and MapToDatabase return null
        /// afterwards. Exceptions are logged and not rethrown.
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
                Log.Error(ex, "");
            }
        }




        /// <summary>
        /// A transaction name is required, because the context is shared with the caller's
        /// transaction and is never disposed here. Validation errors throw before any work is done.
        /// A null or empty item list returns an empty result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<DepEnteghalDetBusiness> items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

            using JaegerMonitor monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            // The ?? false lets a null list pass this check; that case is then skipped by the
            // Count test below.
            if (items?.Any(p => p.Guid == Guid.Empty) ?? false)
                throw new System.ArgumentException("one or more items in list contains empty value for field Guid");

            try
            {
                if (items != null && items?.Count() > 0)
                {
                    // Ordinals restart at 1 on every save. For example, three items in the order
                    // A, B, C get 1, 2 and 3, whatever Ordinal values they carried before.
                    var ordinal = (short)1;
                    // The whole list is mapped before the context is fetched, so a mapping failure
                    // never touches the database.
                    var des = await MapToDatabase.MapListAsync(this.ContextGuid, items, null, tranName, token);
                    var dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                    foreach (var item in des)
                    {
                        // Every row is attached to the given master, overwriting the MasterGuid
                        // that the mapper copied from the item.
                        item.MasterGuid = masterGuid;
                        item.Ordinal = ordinal;
                        // The entity's Guid is passed as the key for the add-or-update, and each
                        // per-row result is collected in ret.
                        ret.AddReturnedValue((await dbcontext.AddOrUpdateAsync(item, new object[] { item.Guid })));
                        ordinal++;
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                // Apart from ThreadAbortException, failures are logged and recorded in ret rather
                // than thrown, so the caller must inspect the returned info to detect errors.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }




        /// <summary>
        /// Lines come back sorted by Ordinal ascending, which restores the order SaveAsync
        /// assigned.
        /// </summary>
        public override async Task<List<DepEnteghalDetBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // The context is fetched outside the try, so a failure to obtain it is neither logged
            // here nor followed by the disposal step.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                return (await MapFromDatabase.MapListAsync(this.ContextGuid, (await db.DepEnteghalDets.Where(x => x.MasterGuid == masterGuid).ToListAsync(token)), null, tranName, token))?.OrderBy(q => q.Ordinal).ToList();
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A named transaction's context is left open for its owner; only a standalone
                // context is disposed.
                if (string.IsNullOrEmpty(tranName))

                    await db.DisposeAsync();

            }
        }
        private class mapper : IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDet>, IItemAsyncMapper<DepEnteghalDet, DepEnteghalDetBusiness>
        {
            public Task<DepEnteghalDet> MapAsync(string contextGuid, DepEnteghalDetBusiness source, DepEnteghalDet destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new DepEnteghalDet();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.MasterGuid = source.MasterGuid;
                    destination.DptGuidSrc = source.DptGuidSrc;
                    destination.DptGuidDst = source.DptGuidDst;
                    // The product guid is read through a method rather than a plain property.
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.Quantity = source.Quantity;
                    destination.VahedGuid = source.VahedGuid;
                    destination.Description = source.Description;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.V2Qt = source.V2Qt;
                    destination.V2Price = source.V2Price;
                    // Copied as is, although SaveAsync overwrites it with the position in the
                    // list.
                    destination.Ordinal = source.Ordinal;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Unlike the other direction, this one really awaits, because setting the product guid
            /// on the business object is asynchronous.
            /// </summary>
            public async Task<DepEnteghalDetBusiness> MapAsync(string contextGuid, DepEnteghalDet source, DepEnteghalDetBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new DepEnteghalDetBusiness(contextGuid, tranName);

                    // Assigned again so that a destination passed in by the caller also takes the
                    // current context guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.MasterGuid = source.MasterGuid;
                    destination.DptGuidSrc = source.DptGuidSrc;
                    destination.DptGuidDst = source.DptGuidDst;
                    // Awaited before the remaining fields are copied; any exception it throws is
                    // logged and rethrown by the catch below.
                    await destination.SetPrdGuidAsync(source.PrdGuid);
                    destination.Quantity = source.Quantity;
                    destination.VahedGuid = source.VahedGuid;
                    destination.Description = source.Description;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.V2Qt = source.V2Qt;
                    destination.V2Price = source.V2Price;
                    destination.Ordinal = source.Ordinal;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            public Task<List<DepEnteghalDet>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalDetBusiness> source, List<DepEnteghalDet>destination = null, string tranName = "", CancellationToken token = default)
            {
                // Delegates to MapperUtilities, which calls this mapper's single-item MapAsync for
                // each element.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepEnteghalDetBusiness>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalDet> source, List<DepEnteghalDetBusiness>destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<DepEnteghalDet, DepEnteghalDetBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<DepEnteghalDetBusiness, DepEnteghalDet> MapToDatabase => Mapper;
    }
}
