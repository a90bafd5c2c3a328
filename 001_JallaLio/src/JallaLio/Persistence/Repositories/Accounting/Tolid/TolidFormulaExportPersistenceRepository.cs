/*
 * Converts between TolidFormulaExport records and TolidFormulaExportBusiness objects for a master
 * repository. One nested mapper instance handles both directions, and the base class reaches it
 * through MapFromDatabase and MapToDatabase. Both directions treat errors the same way: two known
 * message texts become OperationCanceledException, and other failures are logged and rethrown.
 * Dispose sets the mapper to null, so mapping has to be finished before the repository is
 * disposed.
 */
using JallaLio;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Tolid;
using System.Collections.Generic;
using EntityCache.Business;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

// Keep the visibility to internal
internal class TolidFormulaExportPersistenceRepository : PersistenceMasterRepository<TolidFormulaExportBusiness, TolidFormulaExport>, ITolidFormulaExportRepository
{
    // To detect redundant calls
    bool _isDisposed;

    /// <summary>
    /// Both properties return the same Mapper object, which implements both directions. After
    /// Dispose they return null.
    /// </summary>
    public override IItemAsyncMapper<TolidFormulaExport, TolidFormulaExportBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaExportBusiness, TolidFormulaExport> MapToDatabase => Mapper;
    private mapper Mapper { get; set; } = new mapper();

    public TolidFormulaExportPersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    /// <summary>
    /// Cleanup runs only once. The flag is set before base.Dispose, so a second call returns early
    /// even if the first one threw partway. Exceptions from the cleanup are logged and not passed
    /// on to the caller.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            // Check to see if Dispose has already been called.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    class mapper : IItemAsyncMapper<TolidFormulaExport, TolidFormulaExportBusiness>,
                        IItemAsyncMapper<TolidFormulaExportBusiness, TolidFormulaExport>
    {
        /// <summary>
        /// A null source returns null even when a destination was supplied. A supplied destination
        /// is overwritten in place; otherwise a new one is created and bound to contextGuid.
        /// </summary>
        public async Task<TolidFormulaExportBusiness> MapAsync(string contextGuid, TolidFormulaExport source, TolidFormulaExportBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(60000);
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new TolidFormulaExportBusiness(contextGuid);
                }
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // The product guid is set through the awaited setter, with EnSystem.Acc and the
                // transaction name, not by plain assignment. Its argument order is guid, system,
                // token, tranName.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);
                destination.DepotGuid = source.DepotGuid;
                destination.Quantity = source.Quantity;
				destination.V2Guid = source.V2Guid;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts turn into a bare OperationCanceledException, which is
                // neither logged nor given the original exception. Every other exception is logged
                // and rethrown with its stack kept.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return destination;
        }
        /// <summary>
        /// Runs synchronously and wraps its result in Task.FromResult. Because the method is not
        /// async, exceptions come out of the call itself, not out of the returned task.
        /// </summary>
        public Task<TolidFormulaExport> MapAsync(string contextGuid, TolidFormulaExportBusiness source, TolidFormulaExport destination = default, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(60000);
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TolidFormulaExport();
                }
                // A null business description is stored as an empty string, so null comes back as
                // "" after a write and read round trip.
                destination.Description = source.Description ?? "";
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // The product guid is read through GetProductGuid, which pairs with the async
                // setter used in the other direction.
                destination.ProductGuid = source.GetProductGuid();
                destination.DepotGuid = source.DepotGuid;
                destination.Quantity = source.Quantity;
				destination.V2Guid = source.V2Guid;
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
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List mapping passes this mapper, contextGuid, destination and tranName on to the
        /// MapListAsync extension.
        /// </summary>
        public Task<List<TolidFormulaExportBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExport> source, List<TolidFormulaExportBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<TolidFormulaExport>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaExportBusiness> source, List<TolidFormulaExport> destination = default, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
