/*
 * Stores and loads the rows that link an open invoice to its placements, converting between
 * business objects and database entities. A save runs through SaveRangeAsync: it gets the database
 * context for a transaction name, maps each business item to an entity and hands it to
 * AddOrUpdateAsync with its invoice and placement guids. Loading queries the rows for one master
 * invoice's Guid, maps each one back and attaches it to that master. A single nested mapper serves
 * both directions, and Dispose clears it, so mapping must not be used after disposal.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using EntityCache.Business.OrderDepot.OpenInvoices;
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
    internal class OpenInvoicePlacementRelationPersistanceRepository : PersistenceNoGuidRepository<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelation>, IOpenInvoicePlacementRelationRepository
    {
        #region Methods

        #region Public

        /// <summary>
        /// Guards Dispose so that a second call returns at once without repeating the base cleanup.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;

        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;

                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase both return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Any exception raised during disposal is logged and swallowed, so Dispose does
                // not throw to its caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #endregion

        #region Ctor
        public OpenInvoicePlacementRelationPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        #endregion



        #region Methods

        #region Save
        // One row is saved as a range of one.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(OpenInvoicePlacementRelationBusiness item, CancellationToken token, string tranName) => SaveRangeAsync(new List<OpenInvoicePlacementRelationBusiness> { item }, token, tranName);
        /// <summary>
        /// The transaction name is checked before the items, so a missing name throws
        /// ArgumentNullException even when items is empty. A null or empty items collection throws
        /// a plain Exception. The returned result gathers one value per saved row.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<OpenInvoicePlacementRelationBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("TranName");

            var res = new ReturnedSaveFuncInfo();
            if (items is null || !items.Any())
                throw new Exception("items is null or empty");

            try
            {
                // The context is looked up by transaction name, so every row joins the caller's
                // transaction. It is not disposed here, which leaves the context with whoever owns
                // that transaction.
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;
                foreach (var item in items)
                {
                    // A null entry stops the loop and returns the results gathered so far with an
                    // error, so the caller does not commit the entries added before it.
                    if (item is null)
                    {
                        WebErrorLog.Instance.StartLog("item of list is null!");
                        res.AddReturnedValue(new Exception("item of list is null!"));
                        return res;
                    }
                    // For a non-null item the mapper returns a new entity holding only
                    // InvoiceGuid, PlacementGuid and Ordinal.
                    var entity = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // The invoice and placement guids are passed as separate key values next to
                    // the entity. Ordinal is not among them.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(entity, entity.InvoiceGuid, entity.PlacementGuid).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation reaches the caller unlogged and without touching the result.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                // Other failures are logged and added to res, but the rethrow means res is never
                // returned in this case.
                throw;
            }

            return res;
        }
        #endregion

        #region Get
        /// <summary>
        /// Fills the given master in place and returns nothing. Rows are attached in the order the
        /// query yields them; no ordering by Ordinal is applied.
        /// </summary>
        public async Task GetAllAsync(OpenInvoiceBusiness master, CancellationToken token, string tranName)
        {
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                // The context is fetched outside the try block, so a failure here skips the
                // disposal in the finally block.
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = (Acc_ModelContext)context;
                try
                {
                    var lst = await dbcontext.OpenInvoicePlacementRelation.Where(x => x.InvoiceGuid == master.Guid).ToListAsync(token).ConfigureAwait(false);
                    // When no rows match, the master is left unchanged.
                    if (lst is not null && lst.Any())
                    {
                        foreach (var item in lst)
                        {
                            var business = await MapFromDatabase.MapAsync(Context.Guid, item, null, tranName, token).ConfigureAwait(false);
                            await master.AddPlacementRelationAsync(business, token).ConfigureAwait(false);
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are turned into OperationCanceledException, so a closed
                    // connection reaches callers as cancellation and is not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                                                     ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Without a transaction name the context belongs to this call and is disposed
                    // here. With a name, it stays open for the transaction's owner.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
                }
            }
        }
        #endregion

        #endregion

        #region Properties
        public override IItemAsyncMapper<OpenInvoicePlacementRelation, OpenInvoicePlacementRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelation> MapToDatabase => Mapper;


        /// <summary>
        /// One mapper instance backs both mapping properties.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region Class

        #region mapper
        /// <summary>
        /// Keeps no state of its own. Each direction copies the same three fields: InvoiceGuid,
        /// PlacementGuid and Ordinal.
        /// </summary>
        class mapper : IItemAsyncMapper<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelation>,
            IItemAsyncMapper<OpenInvoicePlacementRelation, OpenInvoicePlacementRelationBusiness>
        {
            #region IMapper
            public Task<OpenInvoicePlacementRelation> MapAsync(string contextGuid, OpenInvoicePlacementRelationBusiness source, OpenInvoicePlacementRelation destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    // A null source yields a null result rather than an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is reused, and only the three fields below are
                    // overwritten on it.
                    destination ??= new OpenInvoicePlacementRelation();

                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.Ordinal = source.Ordinal;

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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            public Task<OpenInvoicePlacementRelationBusiness> MapAsync(string contextGuid, OpenInvoicePlacementRelation source, OpenInvoicePlacementRelationBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new object receives contextGuid through its constructor.
                    destination ??= new OpenInvoicePlacementRelationBusiness(contextGuid);

                    // The assignment also stamps contextGuid onto a destination that was passed
                    // in, not only onto a new one.
                    destination.ContextGuid = contextGuid;
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.Ordinal = source.Ordinal;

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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<OpenInvoicePlacementRelation>> MapListAsync(string contextGuid, IEnumerable<OpenInvoicePlacementRelationBusiness> source, List<OpenInvoicePlacementRelation> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                // List mapping is delegated to MapperUtilities with this mapper as the item
                // mapper. The token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<OpenInvoicePlacementRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoicePlacementRelation> source, List<OpenInvoicePlacementRelationBusiness> destination = null,
                string tranName = "", CancellationToken token = new CancellationToken())
            {
                // The reverse list mapping works the same way and likewise does not pass on the
                // token.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            #endregion

        }
        #endregion

        #endregion
    }
}
