/*
 * Saves, checks and lists Tafsil rows through a database context obtained by transaction name, and
 * maps between TafsilBusiness and Tafsil objects. SaveRangeAsync converts business objects to
 * entities with MapToDatabase and upserts them one at a time by Guid, collecting results and
 * errors in a ReturnedSaveFuncInfo instead of throwing. The two Guid queries return null rather
 * than an empty list when nothing matches. They dispose their context only when no transaction
 * name is given. The nested mapper copies fields in both directions and hands whole lists to a
 * shared utility.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Settings.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> list,
            System.Threading.CancellationToken token, string tranName)
        {
            // The monitor is disposed when the method exits, so it spans the whole save, including
            // mapping and every upsert.
            using var monitor = new JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so a missing transaction name reaches the caller as
            // an exception rather than being recorded in ret. The context is never disposed here,
            // because it always belongs to a named transaction.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // A null or empty list is a successful no-op and returns an empty result.
                if (list?.Any() != true) return ret;

                var entity = await MapToDatabase.MapListAsync(ContextGuid, list, null, tranName, token: token).ConfigureAwait(false);
                foreach (var item in entity)
                {
                    // Cancellation is checked between items. Rows upserted before the check stay
                    // in the context, and the cancellation is recorded in ret by the handler
                    // below.
                    token.ThrowIfCancellationRequested();
                    // Each row is inserted or updated by its Guid, and every outcome is appended
                    // to ret. For three items, ret receives three results unless one throws.
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other failure is logged and then stored in ret. The caller must inspect ret,
                // because the exception is not rethrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<List<Guid>> CheckExistAsync(List<Guid> lst,
            System.Threading.CancellationToken token, string tranName)
        {

            var cnn = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The cast sits outside the try, so a context of another type fails with
            // InvalidCastException, which is not logged.
            var db = (Acc_ModelContext)cnn;
            try
            {
                // An empty or null input returns null, not an empty list. The finally block still
                // runs and disposes an untransacted context.
                if (lst?.Any() != true) return null;
                // The database returns only the rows whose Guid is in lst. For input {A, B, C}
                // where only B exists, the result is [B].
                var list = await db.Tafsil.Where(q => lst.Contains(q.Guid))
                    .ToListAsync(cancellationToken: token).ConfigureAwait(false);
                if (list == null || !list.Any()) return null;
                return list.Select(q=>q.Guid).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message signals a user cancel or a closed connection are turned
                // into OperationCanceledException and are not logged. All other errors are logged
                // and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Without a transaction name the context was created for this call only and is
                // disposed here. A named transaction's context is left open for later calls in the
                // same transaction.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the Guids of Tafsil rows, optionally filtered by HType and Status, or null when
        /// no row matches.
        /// </summary>
        public async Task<IEnumerable<Guid>> GetAllGuidsAsync(HesabType? type, CancellationToken token, bool? status, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = db.Tafsil as IQueryable<Tafsil>;
                // All acts as "any type", so the type filter is not applied and every type
                // is returned.
                if (type.HasValue && type != HesabType.All)
                    q = q?.Where(q => q.HType == type.Value);
                // A null status skips the filter, so active and inactive rows are both returned.
                if (status != null) q = q?.Where(q => q.Status == status.Value);
                // Any() runs its own query before the Select below runs a second one. A query with
                // no rows yields null rather than an empty list.
                if (q == null || !q.Any()) return null;
                return q.Select(q => q.Guid).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // As in CheckExistAsync, only a context opened without a transaction name is
                // disposed.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        #region Class
        /// <summary>
        /// Converts in both directions between TafsilBusiness and Tafsil through the two
        /// IItemAsyncMapper interfaces. Each single-item map finishes synchronously and is wrapped
        /// in a completed Task.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilBusiness, Tafsil>,
            IItemAsyncMapper<Tafsil, TafsilBusiness>
        {


            public Task<Tafsil> MapAsync(string contextGuid, TafsilBusiness source, Tafsil destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source maps to a null result rather than an empty entity.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // When a destination is passed in, its fields are overwritten in place, so an
                    // existing tracked entity can be updated.
                    if (destination == null) destination = new Tafsil();

                    // Guid, TafsilGroupGuid, HType and IsSpecial are read from TafsilBusiness itself.
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    // A null description is stored as an empty string.
                    destination.Description = source.Description ?? "";
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.SerializedData = source.SerializedData;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.SumAghsat = source.SumAghsat;
                    destination.Version = source.Version;
                    destination.IsSpecial = source.IsSpecial;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same cancellation-message conversion as in the query methods applies
                    // here.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Builds a TafsilBusiness bound to contextGuid. It copies the same fields as the
            /// forward map except Code and IsSpecial, and it keeps a null Description as null.
            /// </summary>
            public Task<TafsilBusiness> MapAsync(string contextGuid, Tafsil source, TafsilBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {

                // This check sits outside the try, so an empty contextGuid throws without being
                // logged.
                if (string.IsNullOrEmpty(contextGuid)) throw new ArgumentNullException("Tafsil=>contextGuid is null or mepty!");

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null) destination = new TafsilBusiness(contextGuid);
                    // The ContextGuid is assigned even when an existing destination is passed in,
                    // so a reused object is rebound to the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.SerializedData = source.SerializedData;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.SumAghsat = source.SumAghsat;
                    destination.Version = source.Version;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public Task<List<Tafsil>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<Tafsil> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Each item is mapped by this mapper through the shared MapperUtilities routine.
                // The cancellation token is not passed to it.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
            public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<Tafsil> source, List<TafsilBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // This is the reverse-direction list map and goes through the same utility call.
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,20);
            }
        }
        /// <summary>
        /// Pairs a row Guid with a decimal Account amount.
        /// </summary>
        private class clsAccount
        {
            public Guid Guid { get; set; }
            public decimal Account { get; set; }
        }
        #endregion
    }
}
