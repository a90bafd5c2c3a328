/*
 * Persists AghsatM_Group rows through the generic sync repository base, converting between
 * AghsatM_GroupBusiness and the database entity with one private mapper used for both directions.
 * UpdateSumAsync rebuilds a group's Sum, Count and Status from its AghsatM rows.
 * GetAllNotSentAsync lists groups still waiting for server sync, and SetSanadNoAsync stamps a
 * SanadNo on one group. UpdateSumAsync and SetSanadNoAsync demand a transaction name and take
 * their context from it. GetAllNotSentAsync also accepts an empty name, and then disposes the
 * context it opened.
 */
#region Using

using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Model;
using JallaLio.Persistence.Repository;
using EntityCache;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion Using

namespace JallaLio.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Adds group-specific queries and updates on top of the base repository's generic sync
    /// behaviour for AghsatM_Group.
    /// </summary>
    internal class AghsatM_GroupPersistanceRepository : PersistenceSyncRepository<AghsatM_GroupBusiness, AghsatM_Group>, IAghsatM_GroupRepository, IEditableDelivery
         
    {
        #region Properties

        /// <summary>
        /// Set by Dispose so that a second call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both flags report true to the base class; the entity does carry Status and Modified,
        /// which both mappers copy.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// One mapper instance serves both directions because it implements both mapper interfaces.
        /// </summary>
        public override IItemAsyncMapper<AghsatM_Group, AghsatM_GroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<AghsatM_GroupBusiness, AghsatM_Group> MapToDatabase => Mapper;

        /// <summary>
        /// Dispose sets this to null, so after disposal both MapFromDatabase and MapToDatabase
        /// return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion Properties

        public AghsatM_GroupPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #region Function

        /// <summary>
        /// Safe to call repeatedly; exceptions are logged and swallowed rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is raised before base.Dispose runs, so a re-entrant call during base
                // disposal returns early.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Errors come back inside the returned info rather than as exceptions; only cancellation
        /// and the argument check escape to the caller.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSumAsync(Guid guid, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();

            #region Parameter Check

            // Checked outside the try block, so the ArgumentNullException reaches the caller
            // instead of being recorded in ret.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            #endregion

            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var db = (Acc_ModelContext)context;

                // An unknown guid gives null, and the method then returns an empty result without
                // touching anything.
                var item = await db.AghsatM_Group
                    .FindAsync(new object[1] {guid})
                    .ConfigureAwait(false);

                if (item != null)
                {
                    // For example, rows priced 10.4 and 20.3 give Sum 31 (30.7 rounded), Count 2;
                    // no rows give Sum 0 and Count 0.
                    var aghsatm = await db.AghsatM.Where(q => q.GuidGroup == guid).ToListAsync(token)
                        .ConfigureAwait(false);

                    // Math.Round with no digit count rounds to a whole number, and a midpoint goes
                    // to the even neighbour, so 2.5 becomes 2.
                    item.Sum = Math.Round(aghsatm?.Sum(q => q.Price) ?? 0);
                    item.Count = aghsatm?.Count() ?? 0;
                    // A group with no rows is switched off, but a non-empty group's Status is left
                    // as it was, not set back to true.
                    if (aghsatm != null && !aghsatm.Any())
                        item.Status = false;

                    // Update marks the entity Modified in the context; this method makes no
                    // SaveChanges call of its own.
                    db.Update(item);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message contains either text are turned into
                // OperationCanceledException, so callers handle them as cancellation rather than
                // as a failure.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }
        
        /// <summary>
        /// Returns null, not an empty list, when no group is pending, so callers must check for
        /// null.
        /// </summary>
        public override async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            // The context is fetched before the try block, so a failure here propagates without
            // being logged.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var db = (Acc_ModelContext)context;
            try
            {
                // Both NotSent and Edited rows count as pending; only their Guids are returned.
                var list = await db.AghsatM_Group.Where(x => x.ServerStatus == ServerStatusForClient.NotSent ||x.ServerStatus ==  ServerStatusForClient.Edited ).ToListAsync(token)
                    .ConfigureAwait(false);

                return list.Count <= 0 ? null : list.Select(q => q.Guid).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                // With an empty transaction name the context is disposed here; with a name it
                // stays open for further work under that name.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Loads the group, sets SanadNo, and folds the AddOrUpdateAsync result into ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;

                var aghsat = await dbcontext.AghsatM_Group
                    .FindAsync(new object[1] { guid } )
                    .ConfigureAwait(false);

                // An unknown guid leaves aghsat null, so this line throws and the exception is
                // logged and recorded in ret.
                aghsat.SanadNo = sanadNo;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(aghsat,guid).ConfigureAwait(false));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                ret.AddReturnedValue(ex, "");
            }

            return ret;
        }

        #endregion

        #region Mapper

        /// <summary>
        /// Keeps no fields, so the one shared instance can serve every call.
        /// </summary>
        private class mapper : IItemAsyncMapper<AghsatM_GroupBusiness, AghsatM_Group>,
            IItemAsyncMapper<AghsatM_Group, AghsatM_GroupBusiness>

        {
            #region Implementation of IItemAsyncMapper<AghsatM_GroupBusiness,AghsatM_Group>

            /// <summary>
            /// A null source yields null. MoeinGuid is fetched through GetMoeinGuidAsync for
            /// EnSystem.Aghsat instead of being copied, and both credit Guids are also fetched, so
            /// the business object's own values for these three are not read directly.
            /// </summary>
            public async Task<AghsatM_Group> MapAsync(string contextGuid, AghsatM_GroupBusiness source, AghsatM_Group destination = null, string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                // A supplied destination is overwritten in place; any property not assigned below
                // keeps its prior value.
                destination ??= new AghsatM_Group();

                destination.Guid = source.Guid;
                destination.Sum = source.Sum;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = await source.GetMoeinGuidAsync(EnSystem.Aghsat, token, tranName).ConfigureAwait(false);
                destination.CashierGuid = source.CashierGuid;
                destination.SanadNo = source.SanadNo;
                destination.ProfitSum = source.ProfitSum;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName).ConfigureAwait(false);
                destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName).ConfigureAwait(false);
                return destination;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
                throw new OperationCanceledException();
            WebErrorLog.Instance.StartLog(ex, "");
            throw;
        }
            }

            #endregion

            #region Implementation of IItemAsyncMapper<AghsatM_Group,AghsatM_GroupBusiness>

            /// <summary>
            /// Copies values straight across, so the work is synchronous and wrapped in
            /// Task.FromResult.
            /// </summary>
            public Task<AghsatM_GroupBusiness> MapAsync(string contextGuid, AghsatM_Group source, AghsatM_GroupBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new AghsatM_GroupBusiness(contextGuid);

                    // Set explicitly because a passed-in destination did not go through the
                    // constructor that takes contextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Sum = source.Sum;
                    destination.Count = source.Count;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.ProfitSum = source.ProfitSum;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
            }

            #endregion

            #region Implementation of IItemAsyncMapper<AghsatM_GroupBusiness,AghsatM_Group>

            public async Task<List<AghsatM_Group>> MapListAsync(string contextGuid, IEnumerable<AghsatM_GroupBusiness> source, List<AghsatM_Group> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // MapperUtilities runs this instance's per-item MapAsync over source; the token
                // parameter is not passed on to it.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }

            #endregion

            #region Implementation of IItemAsyncMapper<AghsatM_Group,AghsatM_GroupBusiness>

            public async Task<List<AghsatM_GroupBusiness>> MapListAsync(string contextGuid, IEnumerable<AghsatM_Group> source, List<AghsatM_GroupBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Same delegation in the database-to-business direction, again without forwarding
                // the token.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }

            #endregion
        }

        #endregion
    }
}
