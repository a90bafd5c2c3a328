/*
 * Reads and saves ProductVahed database rows and converts them to and from PrdVahedBusiness
 * objects. GetAsync gets a context for the given transaction name, looks up the first row whose
 * Name matches, and turns it into a business object with the nested mapper. SaveRangeAsync
 * requires a transaction name and hands each item to the base SaveAsync in turn. One mapper
 * instance serves both directions through MapFromDatabase and MapToDatabase. Dispose sets that
 * mapper to null, so no mapping may happen after Dispose. Errors whose message reads as a
 * cancellation or a closed connection are rethrown as OperationCanceledException; other errors are
 * logged and rethrown.
 */
#undef DEBUG
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal class ProductVahedPersistenceRepository : PersistenceSyncRepository<PrdVahedBusiness, ProductVahed>, IProductVahedRepository
    {
        /// <summary>
        /// Both flags are true, and both mapper directions copy the Status and Modified fields.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<ProductVahed, PrdVahedBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<PrdVahedBusiness, ProductVahed> MapToDatabase
        {
            get { return Mapper; }
        }

        /// <summary>
        /// A single instance that implements both mapping interfaces; Dispose replaces it with
        /// null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public ProductVahedPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        public async Task<PrdVahedBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // The context is disposed in the finally block only when tranName is null or empty. A
            // context tied to a named transaction stays open for later calls in that transaction.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var acc_context = (Acc_ModelContext)context;
            try
            {
                // Returns null when no row has this name; when several rows share it, the row
                // returned depends on the database's ordering.
                var item = acc_context.Products_vahed.FirstOrDefault(p => p.Name == name);
                PrdVahedBusiness itembus;
                if (item == null)
                    itembus = null;
                else
                {
                    // The business object receives this repository's ContextGuid, which the mapper
                    // also writes onto a supplied destination.
                    itembus = await MapFromDatabase.MapAsync(contextGuid: (base.ContextGuid), source: item, tranName: tranName, token: token).ConfigureAwait(false);
                }
                return itembus;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Driver errors are recognised only by exact message text, so a differently worded
                // or translated message is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await acc_context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdVahedBusiness> items, CancellationToken token, string tranName)
        {
            // An empty string is rejected as well as null, because saves here must run inside a
            // named transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Items are saved one after another in enumeration order. The first failure stops
                // the loop, leaving the earlier saves to the surrounding transaction.
                foreach (var item in items)
                {
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                }

                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(exception: ex);
                throw;
            }

        }

        public override void Dispose()
        {
            try
            {
                // The flag is set before any teardown, so a second call returns at once even if
                // base.Dispose threw the first time. Errors here are logged and swallowed rather
                // than thrown.
                if (IsDisposed)
                    return;
                this.IsDisposed = true;

                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private class mapper :
    IItemAsyncMapper<PrdVahedBusiness, ProductVahed>,
       IItemAsyncMapper<ProductVahed, PrdVahedBusiness>
        {

            /// <summary>
            /// Business-to-entity direction. It finishes synchronously and wraps the result in
            /// Task.FromResult.
            /// </summary>
            public Task<ProductVahed> MapAsync(string contextGuid,
              PrdVahedBusiness source,
              ProductVahed destination = default,
              string tranName = "",
              CancellationToken token = default)
            {
                try
                {
if (source == null)
            {
                destination = null;
                return Task.FromResult(destination);
            }

            // A supplied destination is reused; only the fields listed below are overwritten, and
            // any others keep their old values.
            if (destination == null)
            {
                destination = new ProductVahed();
            }
                    // A null description is stored as an empty string. The reverse mapper copies
                    // it unchanged, so after a round trip null comes back as "".
                    destination.Description = source.Description??"";
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus =source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DecimalSales = source.DecimalSales;
                    destination.TaxUnitGuid = source.TaxUnitGuid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<PrdVahedBusiness> MapAsync(string contextGuid,
               ProductVahed source,
               PrdVahedBusiness destination = default,
               string tranName = "",
               CancellationToken token = default)
            {
using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // The constructor receives contextGuid, and the next line sets it again so
                        // that a supplied destination is also bound to the current context.
                        destination = new PrdVahedBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DecimalSales = source.DecimalSales;
                    destination.TaxUnitGuid = source.TaxUnitGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // A null source leaves through the early return with null; otherwise the filled
                // destination is returned here, after the try block.
                return Task.FromResult(destination);
            }

            public Task<List<ProductVahed>> MapListAsync(string contextGuid,
        IEnumerable<PrdVahedBusiness> source,
        List<ProductVahed> destination = default,
        string tranName = "",
        CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities with this mapper and 20 as the
                // parallel task limit.
                return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName, maxParalelAsyncTasks: 20);
            }

            public Task<List<PrdVahedBusiness>> MapListAsync(string contextGuid,
        IEnumerable<ProductVahed> source,
        List<PrdVahedBusiness> destination = default,
        string tranName = "",
        CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName, maxParalelAsyncTasks: 20);
            }

        }
    }
}
