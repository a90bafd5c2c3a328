/*
 * Maps production formula export rows between the database entity TolidFormulaExport and
 * TolidFormulaExportBusiness. One nested mapper serves as both MapFromDatabase and MapToDatabase.
 * It copies description, Guid, Modified, master, product, depot, quantity and V2Guid, a smaller
 * set than the product-export mapper. Each single-item map opens a JaegerMonitor that lives until
 * the method leaves. The two directions treat a null Description differently: loading keeps it
 * null, while saving turns it into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Base;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using TolidFormulaExport = JallaLio.Entities.Accounting.Tolid.TolidFormulaExport;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidFormulaExportPersistenceRepository : PersistenceMasterRepository<TolidFormulaExportBusiness,
        TolidFormulaExport>, ITolidFormulaExportRepository
    {
        #region Constructor

        public TolidFormulaExportPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {

        }

        #endregion Constructor

        #region Dispose

        public override void Dispose()
        {
            try
            {
                // Repeated Dispose calls return early. The flag is set before cleanup so a failing
                // base.Dispose is not retried.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Once cleared, both mapping properties return null for the rest of the
                // repository's life.
                Mapper = null;

                base.Dispose();

            }
            catch (Exception e)
            {
                // Disposal errors are only logged and never rethrown to the caller.
                Log.Error(e, "");
            }
        }

        #endregion Dispose

        #region Mapper

        private mapper Mapper { get; set; } = new();

        public override IItemAsyncMapper<TolidFormulaExport, TolidFormulaExportBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TolidFormulaExportBusiness, TolidFormulaExport> MapToDatabase => Mapper;

        private class mapper :
            IItemAsyncMapper<TolidFormulaExport, TolidFormulaExportBusiness>,
            IItemAsyncMapper<TolidFormulaExportBusiness, TolidFormulaExport>
        {
            public async Task<TolidFormulaExportBusiness> MapAsync(string contextGuid, TolidFormulaExport source,
                TolidFormulaExportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using declaration keeps the monitor open across the awaited product setter,
                // and it is disposed on both return and throw.
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    // When the caller passes a destination, it is reused and its listed fields are
                    // overwritten, while fields this mapper does not copy keep their old values.
                    destination ??=
                        new TolidFormulaExportBusiness(contextGuid);

                    // The description is copied as is, so a null from the database stays null
                    // here.
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    // Modified is copied from the source in both directions, unlike the
                    // product-export mapper, which stamps the current time when saving.
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // The token and transaction name flow into the product setter, which resolves
                    // the product under EnSystem.Acc.
                    await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName);
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return destination;
            }

            public Task<TolidFormulaExport> MapAsync(string contextGuid, TolidFormulaExportBusiness source, TolidFormulaExport destination = null, string tranName = "", CancellationToken token = default)
            {
                // The work runs synchronously, so the monitor is disposed before the caller sees
                // the already-completed task.
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TolidFormulaExport();

                    // Null becomes an empty string on save, so stored rows never get a null
                    // description from this path.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ProductGuid = source.GetProductGuid();
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<TolidFormulaExportBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExport> source,
                List<TolidFormulaExportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cancellation token is not forwarded to MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TolidFormulaExport>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExportBusiness> source, List<TolidFormulaExport> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Mapper

    }

}
