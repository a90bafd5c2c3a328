/*
 * Reads and writes depot receipt headers in Acc_DepotReceipt and hands their lines to a
 * DepotReceiptDetailPersistenceRepository built on the same ContextHolder. SaveAsync and
 * UpdateRefrenceGuidAsync require a transaction name and call no SaveChanges themselves, so their
 * changes persist only through the context of that named transaction. The read methods get a
 * context per call and dispose it when no transaction name is given. Every method but RemoveAsync
 * turns provider messages about cancellation or a closed connection into
 * OperationCanceledException and logs other errors to WebErrorLog, returning them in a
 * ReturnedSaveFuncInfo for writes and rethrowing them for reads.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Core.Repository.Accounting.DepotReceipt;
using EntityCache.Models.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DepotReceiptClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DepotReceipts
{
    /// <summary>
    /// Depot receipts and remittances (Acc_DepotReceipt) with their lines, for EntityCache's IDepotReceiptRepository.
    /// </summary>
    internal class DepotReceiptPersistenceRepository : PersistenceRepository<DepotReceiptBusiness, DepotReceipt>, IDepotReceiptRepository
    {
        /// <summary>
        /// One instance serves both directions; Dispose sets it to null, so MapFromDatabase and
        /// MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<DepotReceipt, DepotReceiptBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<DepotReceiptBusiness, DepotReceipt> MapToDatabase => Mapper;
        public override bool HasStatus => false;
        public override bool HasModified => true;

        /// <summary>
        /// Built on the same ContextHolder this repository was given and passed the same tranName
        /// on every call.
        /// </summary>
        private DepotReceiptDetailPersistenceRepository _detRep;
        /// <summary>
        /// Makes Dispose run its body once; later calls return at once.
        /// </summary>
        private bool _isDisposed;

        public DepotReceiptPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRep = new DepotReceiptDetailPersistenceRepository(db);
        }

        /// <summary>
        /// Marks itself disposed first, then releases the mapper and the line repository before the
        /// base. Any exception is logged, never thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                _detRep?.Dispose();
                _detRep = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Matches by substring the same two texts CoreSettings holds, so a message that contains
        /// one of them inside longer text still counts as a cancel.
        /// </summary>
        private static bool IsCancelMessage(Exception ex) =>
            ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.");

        /// <summary>
        /// Saves the header and replaces its lines, inside the caller's transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(DepotReceiptBusiness item, CancellationToken token, string tranName)
        {
            // Throws before any work, because nothing here saves the tracked changes without the
            // named transaction.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // FindAsync looks among tracked entities first, then in the database; null means
                // the receipt is new.
                var row = await dbCtx.DepotReceipt.FindAsync(item.Guid).ConfigureAwait(false);
                bool isNew = row == null;
                // With a null row the mapper makes a new DepotReceipt; otherwise it overwrites the
                // fields of the tracked row, which EF then sees as modified.
                row = await MapToDatabase.MapAsync(ContextGuid, item, row, tranName, token).ConfigureAwait(false);
                // Only a new row is added; an existing one is already tracked through FindAsync.
                if (isNew) await dbCtx.DepotReceipt.AddAsync(row, token).ConfigureAwait(false);
                // Every stored line of this receipt is removed before the item's lines are saved,
                // so lines missing from DetailList are dropped. Example: stored lines A, B, C and
                // a DetailList of B, D leave B and D.
                ret.AddReturnedValue(await _detRep.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                // Stops before saving lines when removal reported an error; the header change is
                // still tracked in the context.
                if (ret.HasError) return ret;
                // A null or empty DetailList leaves the receipt with no lines.
                if (item.DetailList?.Any() == true)
                    ret.AddReturnedValue(await _detRep.SaveAsync(item.DetailList, item.Guid, token, tranName).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Cancel texts become OperationCanceledException, so callers see a cancel rather
                // than an error result.
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                // Other failures are logged and returned in ret, not thrown.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Removes the lines, then the header.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            // There is no try/catch here, so exceptions from either call reach the caller
            // unchanged.
            var ret = new ReturnedSaveFuncInfo();
            ret.AddReturnedValue(await _detRep.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            // When removing the lines fails, the header is left in place.
            if (ret.HasError) return ret;
            ret.AddReturnedValue(await base.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
            return ret;
        }

        /// <summary>
        /// The header with its lines; null when the Guid is not stored.
        /// </summary>
        public override async Task<DepotReceiptBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // Taken before the try, so a failure here is neither logged nor followed by the
            // dispose in finally.
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // AsNoTracking keeps the row out of the change tracker, so reading inside a
                // transaction adds nothing for a later save to write.
                var row = await dbCtx.DepotReceipt.AsNoTracking().FirstOrDefaultAsync(q => q.Guid == guid, token).ConfigureAwait(false);
                if (row == null) return null;
                var item = await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token).ConfigureAwait(false);
                // Receives item and is awaited; its return value is not used, so the lines can
                // only reach item through this call.
                await _detRep.GetAllAsync(item, token, tranName).ConfigureAwait(false);
                // Set after mapping and loading the lines, so the object just read does not count
                // as edited.
                item.ChangeStatus = EntityChangeSt.NotChanged;
                return item;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context made for this call is disposed; a transaction's context stays
                // open for the code that owns it.
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Each type has its own sequence: one past its highest Id2, or 1.
        /// </summary>
        public async Task<int> GetNextNumberAsync(EnDepotReceiptType type, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The cast to int? makes MaxAsync return null instead of throwing when no row
                // matches. Example: Id2 values 3, 7, 5 of this type give 8; no rows give 1.
                var max = await dbCtx.DepotReceipt.Where(q => q.Type == type).MaxAsync(q => (int?)q.Id2, token).ConfigureAwait(false);
                return (max ?? 0) + 1;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Guid.Empty when no receipt of this type has this Id2.
        /// </summary>
        public async Task<Guid> GetGuidById2Async(EnDepotReceiptType type, int id2, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // FirstOrDefaultAsync over a Guid yields Guid.Empty when nothing matches.
                return await dbCtx.DepotReceipt.Where(q => q.Type == type && q.Id2 == id2).Select(q => q.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Receipts of the filter's type, in Id2 order.
        /// </summary>
        public async Task<IEnumerable<DepotReceiptReportBusiness>> GetAllAsync(DepotReceiptFilter filter, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                IQueryable<DepotReceipt> q = dbCtx.DepotReceipt;
                // A null filter returns receipts of every type.
                if (filter != null) q = q.Where(x => x.Type == filter.Type);
                // Projects straight into report objects, so only these five columns are read and
                // none of the results is tracked.
                return await q.OrderBy(x => x.Id2).Select(x => new DepotReceiptReportBusiness
                {
                    Guid = x.Guid,
                    Type = x.Type,
                    Id2 = x.Id2,
                    DateM = x.DateM,
                    Description = x.Description
                }).ToListAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Points each receipt line (AsGuid) at its voucher line (SanadDetailGuid); Guid.Empty clears it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateRefrenceGuidAsync(List<SanadAttchmentModel> model, CancellationToken token, string tranName)
        {
            // As in SaveAsync, the changes are only tracked, so a transaction name is required.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result without touching the context.
                if (model?.Any() != true) return ret;
                Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var guids = model.Select(m => m.AsGuid).ToList();
                // guids.Contains becomes an SQL IN list; Guids with no stored line are skipped.
                var rows = await dbCtx.DepotReceiptDetail.Where(d => guids.Contains(d.Guid)).ToListAsync(token).ConfigureAwait(false);
                foreach (var row in rows)
                {
                    // Last picks the final entry when a line Guid appears more than once. Example:
                    // entries (L1, S1) then (L1, S2) set L1 to S2.
                    var sanadDetailGuid = model.Last(m => m.AsGuid == row.Guid).SanadDetailGuid;
                    row.ReferenceGuid = sanadDetailGuid == Guid.Empty ? (Guid?)null : sanadDetailGuid;
                    // DateTime.Now is local time.
                    row.Modified = DateTime.Now;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                // Logged and returned in ret; the rows already changed stay modified in the
                // tracked context.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Guids of every receipt whose OrderGuid matches, in no set order; an unknown order gives
        /// an empty list.
        /// </summary>
        public async Task<IEnumerable<Guid>> GetAllByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbCtx = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return await dbCtx.DepotReceipt.Where(q => q.OrderGuid == orderGuid).Select(q => q.Guid).ToListAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (IsCancelMessage(ex)) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbCtx.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// The business TafsilGuid is the column that Add_ShippingMark renamed to SourceTafsilGuid.
        /// </summary>
        private class mapper : IItemAsyncMapper<DepotReceiptBusiness, DepotReceipt>, IItemAsyncMapper<DepotReceipt, DepotReceiptBusiness>
        {
            /// <summary>
            /// Copies the business fields onto destination, making a new DepotReceipt when none is
            /// given; columns not listed here, OrderGuid among them, keep whatever destination
            /// held.
            /// </summary>
            public Task<DepotReceipt> MapAsync(string contextGuid, DepotReceiptBusiness source, DepotReceipt destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null) return Task.FromResult<DepotReceipt>(null);
                destination ??= new DepotReceipt();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Id2 = source.Id2;
                destination.DateM = source.DateM;
                destination.SourceTafsilGuid = source.TafsilGuid;
                destination.Description = source.Description;
                destination.IsTemp = source.IsTemp;
                destination.CashierGuid = source.CashierGuid;
                destination.CarNumber = source.CarNumber;
                destination.DriverName = source.DriverName;
                destination.Type = source.Type;
                destination.DriverPhone = source.DriverPhone;
                destination.BarnameNo = source.BarnameNo;
                destination.RefrencedNumber = source.RefrencedNumber;
                return Task.FromResult(destination);
            }

            /// <summary>
            /// The reverse copy; ContextGuid is set even on a given destination, and lines are not
            /// mapped here but loaded later by GetAsync.
            /// </summary>
            public Task<DepotReceiptBusiness> MapAsync(string contextGuid, DepotReceipt source, DepotReceiptBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (source == null) return Task.FromResult<DepotReceiptBusiness>(null);
                destination ??= new DepotReceiptBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Id2 = source.Id2;
                destination.DateM = source.DateM;
                destination.TafsilGuid = source.SourceTafsilGuid;
                destination.Description = source.Description;
                destination.IsTemp = source.IsTemp;
                destination.CashierGuid = source.CashierGuid;
                destination.CarNumber = source.CarNumber;
                destination.DriverName = source.DriverName;
                destination.Type = source.Type;
                destination.DriverPhone = source.DriverPhone;
                destination.BarnameNo = source.BarnameNo;
                destination.RefrencedNumber = source.RefrencedNumber;
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list mappings go through MapperUtilities with this mapper for each item.
            /// </summary>
            public Task<List<DepotReceipt>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptBusiness> source, List<DepotReceipt> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<DepotReceiptBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceipt> source, List<DepotReceiptBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
