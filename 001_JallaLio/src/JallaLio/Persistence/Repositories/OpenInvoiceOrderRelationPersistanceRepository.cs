/*
 * Stores and loads the links between open invoices and orders, one row per invoice and order pair,
 * through an accounting database context. Saving works only in batches inside a named transaction:
 * each business item is mapped to a row and passed to an add-or-update call keyed by its invoice
 * and order Guids. Loading works the other way. It reads every row for one invoice, maps each to a
 * business object and attaches it to that invoice. A nested mapper copies the invoice Guid, order
 * Guid and ordinal in both directions, and one instance of it serves both mapping properties.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.OrderDepot.OpenInvoices;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class OpenInvoiceOrderRelationPersistanceRepository : PersistenceNoGuidRepository<OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelation>, IOpenInvoiceOrderRelationRepository, INoGuidRepository<OpenInvoiceOrderRelationBusiness>
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A single instance implements both mapping directions, so both properties below return
        /// it. After Dispose it is null, and both return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<OpenInvoiceOrderRelation, OpenInvoiceOrderRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelation> MapToDatabase => Mapper;
        public OpenInvoiceOrderRelationPersistanceRepository(ContextHolder db) : base(db)
        {

        }
        /// <summary>
        /// Running Dispose a second time does nothing because of the IsDisposed flag. Exceptions
        /// raised while disposing are logged and swallowed, not rethrown.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        public override Task<ReturnedSaveFuncInfo> SaveAsync(OpenInvoiceOrderRelationBusiness item, CancellationToken token, string tranName)
        {
            // Single-item saves are rejected, so callers must pass even one relation through
            // SaveRangeAsync.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Saves the items one by one through the context of the named transaction, gathering each
        /// add-or-update result in one ReturnedSaveFuncInfo. The context is not disposed here, so
        /// committing is left to whoever owns the transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<OpenInvoiceOrderRelationBusiness> items, CancellationToken token, string tranName)
        {
            // A transaction name is required, because the context is looked up by it and stays
            // open for the caller.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // This check runs before the try block, so a null or empty list throws without being
            // logged.
            if (items?.Any() != true)
                throw new Exception("items is null or empty");
            try
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The cast assumes the transaction's context is the accounting context. Any other
                // type throws here, and the general catch below logs and rethrows it.
                Acc_ModelContext context = (Acc_ModelContext)dbcontext;
                foreach (OpenInvoiceOrderRelationBusiness item in items)
                {
                    // A null entry stops the batch and returns the results gathered so far with an
                    // error, so the caller does not commit the items already added.
                    if (item == null)
                    {
                        WebErrorLog.Instance.StartLog("item of list is null!", string.Empty);
                        res.AddReturnedValue(new Exception("item of list is null!"));
                        return res;
                    }
                    // Only InvoiceGuid, OrderGuid and Ordinal reach the row; see the mapper below.
                    OpenInvoiceOrderRelation send = await MapToDatabase.
                        MapAsync(this.ContextGuid,item, tranName: tranName, token: token).ConfigureAwait(false);

                    // The two Guids are the key values for add-or-update. A pair that already
                    // exists is updated, for example with a new Ordinal, instead of being inserted
                    // a second time.
                    res.AddReturnedValue(
                                await context.AddOrUpdateAsync(
                                        send,
                                        send.InvoiceGuid, send.OrderGuid
                        ).ConfigureAwait(false)
                    );
                }
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the caller gets the exception rather than
                // the result object.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }
            return res;
            
        }
        /// <summary>
        /// Fills the given invoice with its relations: one query by master.Guid, then each row is
        /// mapped and added through AddOrderRelationAsync in query order. If no rows match, the
        /// method returns and the invoice is left unchanged.
        /// </summary>
        public async Task GetAllAsync(OpenInvoiceBusiness master, CancellationToken token, string tranName)
        {
            using (JaegerMonitor uSe = new JaegerMonitor(nameof(GetAllAsync)))
            {
                // This runs before the try block, so a failure to get a context skips the finally
                // and throws as it is.
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext context = (Acc_ModelContext)dbcontext;
                try
                {
                    List<OpenInvoiceOrderRelation> items = await context.OpenInvoiceOrderRelation.
                        Where(x => x.InvoiceGuid == master.Guid).
                        ToListAsync(token).ConfigureAwait(false);
                    if (items is null || !items.Any())
                        return;

                    foreach (OpenInvoiceOrderRelation relation in items)
                    {
                        OpenInvoiceOrderRelationBusiness rel = await MapFromDatabase.
                            MapAsync(this.Context.Guid, source: relation, tranName: tranName, token: token).
                            ConfigureAwait(false);
                        await master.AddOrderRelationAsync(rel, token: token).ConfigureAwait(false);
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages come from a cancelled or closed connection. They are
                    // turned into OperationCanceledException so callers see them as cancellation,
                    // the same as a token cancel, and they are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new System.OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With no transaction name, the context belongs to this call alone and is
                    // disposed here. With a name, it belongs to the caller's transaction and stays
                    // open.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        class mapper : IItemAsyncMapper<OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelation>, IItemAsyncMapper<OpenInvoiceOrderRelation, OpenInvoiceOrderRelationBusiness>
        {
            /// <summary>
            /// Maps a business object to a row. A null source gives null even if a destination was
            /// passed, and a given destination is filled in place rather than replaced.
            /// </summary>
            public Task<OpenInvoiceOrderRelation> MapAsync(string contextGuid, OpenInvoiceOrderRelationBusiness source, OpenInvoiceOrderRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new OpenInvoiceOrderRelation();

                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.Ordinal = source.Ordinal;

                    return Task.FromResult(destination);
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
            }

            /// <summary>
            /// Maps a row to a business object. ContextGuid is written even onto a destination
            /// passed in, so the object always carries the caller's context.
            /// </summary>
            public Task<OpenInvoiceOrderRelationBusiness> MapAsync(string contextGuid, OpenInvoiceOrderRelation source, OpenInvoiceOrderRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new OpenInvoiceOrderRelationBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.Ordinal = source.Ordinal;
                    return Task.FromResult(destination);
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
            }

            /// <summary>
            /// The list overloads hand the work to MapperUtilities, passing this mapper for each
            /// element. The cancellation token is not forwarded.
            /// </summary>
            public Task<List<OpenInvoiceOrderRelation>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceOrderRelationBusiness> source, List<OpenInvoiceOrderRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
            }

            public Task<List<OpenInvoiceOrderRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceOrderRelation> source, List<OpenInvoiceOrderRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
            }
        }

    }
}
