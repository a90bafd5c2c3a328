/*
 * Moves AghsatM records between the database and AghsatMBusiness objects. The nested MapperClass
 * copies fields in both directions, and every query method runs through it before returning. Each
 * query method gets an Acc_ModelContext from eot by transaction name. When that name is empty, the
 * method owns the context and disposes it in its finally block; otherwise the context belongs to
 * the caller's transaction and stays open. Read failures are logged and turned into null (or 0 for
 * NextId2Async) instead of being thrown. SaveAsync always needs a transaction name and reports its
 * outcome through ReturnedSaveFuncInfo.
 */
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Model;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Accounting.Aghsat
{
    /// <summary>
    /// Sync repository for AghsatM that also serves as IAghsatMRepository; the two overridden flags
    /// below are read by the base repository.
    /// </summary>
    internal class AghsatMPersistanceRepository : PersistenceSyncRepository<AghsatMBusiness, AghsatM>
        , IAghsatMRepository
    {
        public bool IsDisposed { get; private set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// The IsDisposed check makes a second call a no-op. Clearing Mapper means MapFromDatabase
        /// and MapToDatabase return null after disposal, so no mapping can run on a disposed
        /// repository. Exceptions are logged and not rethrown.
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
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        #region Constructor & Mapper

        /// <summary>
        /// Both directions return the same MapperClass instance, which implements both mapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<AghsatM, AghsatMBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AghsatMBusiness, AghsatM> MapToDatabase => Mapper;
        private MapperClass Mapper { get; set; } = new MapperClass();



        public AghsatMPersistanceRepository(string connection, ContextHolder db)
            : base(connection, db)
        {
        }

        public class MapperClass : IItemAsyncMapper<AghsatMBusiness, AghsatM>, IItemAsyncMapper<AghsatM, AghsatMBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives null. A supplied destination is
            /// overwritten in place; otherwise a new AghsatM is created. Unlike the other fields,
            /// MoeinGuid is not copied but awaited from GetMoeinGuidAsync, so saving depends on
            /// that lookup succeeding. Any exception is logged and rethrown, which makes SaveAsync
            /// record it as a failure.
            /// </summary>
            public async Task<AghsatM> MapAsync(string contextGuid, AghsatMBusiness source, AghsatM destination = null, string tranName = "")
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null) destination = new AghsatM();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Id2 = source.Id2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = await source.GetMoeinGuidAsync();
                    destination.HType = source.HType;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.Checked = source.Checked;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.Count = source.Count;
                    destination.GuidGroup = source.GuidGroup;
                    destination.PriceMande = source.PriceMande;
                    destination.PriceSum = source.PriceSum;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Entity-to-business direction. ContextGuid is stamped on the destination even when
            /// the caller passed one in, so the object is tied to this repository's context.
            /// Exceptions here are only logged, and whatever was filled in so far is still
            /// returned.
            /// </summary>
            public async Task<AghsatMBusiness> MapAsync(string contextGuid, AghsatM source, AghsatMBusiness destination = null, string tranName = "")
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null) destination = new AghsatMBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;

                    destination.Id2 = source.Id2;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.HType = source.HType;
                    destination.Description = source.Description;
                    destination.DateSarResid = source.DateSarResid;
                    destination.Date = source.Date;
                    destination.UserGuid = source.UserGuid;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.Price = source.Price;
                    destination.Checked = source.Checked;
                    destination.TypePardakht = source.TypePardakht;
                    destination.Mounth = source.Mounth;
                    destination.Count = source.Count;
                    destination.GuidGroup = source.GuidGroup;
                    destination.PriceMande = source.PriceMande;
                    destination.PriceSum = source.PriceSum;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Both list overloads hand this mapper to MapperUtilities.MapListAsync, so each
            /// element goes through the matching single-item MapAsync above.
            /// </summary>
            public Task<List<AghsatM>> MapListAsync(string contextGuid, IEnumerable<AghsatMBusiness> source, List<AghsatM> destination = null, string tranName = "")
                => MapperUtilities.MapListAsync<AghsatMBusiness, AghsatM>(source, contextGuid, this, destination, tranName, 20);

            public Task<List<AghsatMBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM> source, List<AghsatMBusiness> destination = null, string tranName = "")
                => MapperUtilities.MapListAsync<AghsatM, AghsatMBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        /// <summary>
        /// شناسه بعدی جدول را بر می گرداند
        /// </summary>
        public async Task<int> NextId2Async(string tranName)
        {
            using var monitor = new JaegerMonitor();

            var context = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            try
            {
                // The cast to int? makes Max return null on an empty table instead of throwing.
                // That null becomes 0, so the first id is 1; with a largest Id2 of 41 the result
                // is 42. A null AghsatM set also yields 1.
                return (context.AghsatM?.Max(q => (int?)q.Id2) ?? 0) + 1;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // On error the method returns 0 rather than a computed id.
                return 0;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        public async Task<AghsatMBusiness> GetByGroupGuidAsync(Guid groupGuid, string tranName)
        {
            var contextGen = await eot.GetContextAsync(tranName);
            var context = (Acc_ModelContext)contextGen;
            try
            {
                try
                {
                    // FirstOrDefault runs synchronously. When no row has this group, item is null
                    // and the mapper turns it into a null result.
                    var item = context.AghsatM.FirstOrDefault(p => p.GuidGroup == groupGuid);
                    return await MapFromDatabase.MapAsync(ContextGuid, item);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        public async Task<List<AghsatMBusiness>> GetAllNotPayedAsync(Guid? hGuid, HesabType? hesabType, string tranName)
        {
            var contextGen = await eot.GetContextAsync(tranName);
            var context = (Acc_ModelContext)contextGen;
            using var monitor = new JaegerMonitor();
            try
            {
                try
                {
                    // A row counts as not yet received when ReceptionGuid is null or Guid.Empty;
                    // both forms must be checked.
                    var query = context.AghsatM.Where(q =>
                            q.ReceptionGuid == null || q.ReceptionGuid == Guid.Empty);

                    // The optional filters are combined with AND, and null skips a filter. HType
                    // is stored as an int, so the enum is cast before comparing.
                    if (hGuid != null) query = query.Where(q => q.TafsilGuid == hGuid.Value);
                    if (hesabType != null) query = query.Where(q => q.HType == (int)hesabType.Value);


                    return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync());
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns null on any failure except cancellation.
        /// </summary>
        public async Task<List<AghsatMBusiness>> GetAllAsync(string search, short pardakhtType, CancellationToken token, bool? status, string tranName)
        {
            var contextGen = await eot.GetContextAsync(tranName);
            var context = (Acc_ModelContext)contextGen;
            using var monitor = new JaegerMonitor();

            try
            {
                var query = context.AghsatM.AsQueryable();
                // Every non-empty word adds its own Like filter, so all words must occur in
                // Description, in any order. For example, "a b" keeps only rows whose Description
                // contains both "a" and "b". A null search applies no text filter.
                foreach (var word in search?.FixString()?.SplitString() ?? new List<string>())
                    if (!string.IsNullOrEmpty(word)) query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%"));
                // A pardakhtType of 0 means "any payment type".
                if (pardakhtType != 0) query = query.Where(p => p.TypePardakht == pardakhtType);
                var list = await query.ToListAsync(token);
                // Status is not a column, so it is matched on the loaded rows.
                return await MapFromDatabase.MapListAsync(ContextGuid, list.Where(p => status == null || p.Status == status.Value));
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown so the caller can tell it apart from the null returned
                // for other errors.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Loads every row that shares the given GuidGroup. Unlike GetByGroupGuidAsync, which takes
        /// only the first match, it maps them all.
        /// </summary>
        public async Task<List<AghsatMBusiness>> GetAllAsync(Guid groupGuid, string tranName)
        {
            var contextGen = await eot.GetContextAsync(tranName);
            var context = (Acc_ModelContext)contextGen;
            using var monitor = new JaegerMonitor();

            try
            {
                var p = await context.AghsatM.Where(q => q.GuidGroup == groupGuid).ToListAsync();
                return await MapFromDatabase.MapListAsync(ContextGuid, p);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Looks up a single row by Id2 with a synchronous FirstOrDefault; a missing id gives null.
        /// </summary>
        public async Task<AghsatMBusiness> GetAsync(int id2, string tranName)
        {
            var contextGen = await eot.GetContextAsync(tranName);
            var context = (Acc_ModelContext)contextGen;
            try
            {
                try
                {
                    var item = context.AghsatM.FirstOrDefault(p => p.Id2 == id2);
                    return await MapFromDatabase.MapAsync(ContextGuid, item);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Saves inside a caller's transaction. Mapping and AddOrUpdateAsync errors are captured in
        /// the returned info rather than thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(AghsatMBusiness item, short tryCount, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            // The context is never disposed here because it belongs to the named transaction, so
            // an empty name is rejected. This check sits before the try block, so the exception
            // reaches the caller instead of being stored in ret.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                var contextGen = await eot.GetContextAsync(tranName);
                var context = (Acc_ModelContext)contextGen;
                var cm = await MapToDatabase.MapAsync(ContextGuid, item);
                // Matches the existing row by Guid: it updates the row if present and adds it
                // otherwise. The returned value is passed through to ret unchanged.
                var tmp = await context.AddOrUpdateAsync(cm, cm.Guid);
                ret.AddReturnedValue(tmp);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }
    }
}
