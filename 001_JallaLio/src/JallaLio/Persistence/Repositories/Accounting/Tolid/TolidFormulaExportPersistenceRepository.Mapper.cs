/*
 * Maps TolidFormulaExport rows to TolidFormulaExportBusiness objects and back, copying
 * Description, Guid, Modified, MasterGuid, ProductGuid, DepotGuid, Quantity and V2Guid. When
 * writing the business object, ProductGuid is set through the awaited SetProductGuidAsync with
 * EnSystem.Acc, the token and tranName. The reverse direction assigns it directly and finishes
 * synchronously. Each call opens a JaegerMonitor named MapAsync that spans its whole body.
 * Description is normalised on the way to the entity, so a null becomes an empty string.
 */
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid
{
    internal class TolidFormulaExportPersistenceRepository :
        PersistenceMasterRepository<TolidFormulaExportBusiness, Entities.Accounting.Tolid.TolidFormulaExport>,
        ITolidFormulaExportRepository
    {
        private class mapper :
            IItemAsyncMapper<Entities.Accounting.Tolid.TolidFormulaExport, TolidFormulaExportBusiness>,

            IItemAsyncMapper<TolidFormulaExportBusiness, Entities.Accounting.Tolid.TolidFormulaExport>
        {
            /// <summary>
            /// Async entity-to-business direction. Its exceptions, including the ones rethrown
            /// below, reach callers through the returned task.
            /// </summary>
            public async Task<TolidFormulaExportBusiness> MapAsync(string contextGuid, Entities.Accounting.Tolid.TolidFormulaExport source, TolidFormulaExportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                // The using declaration disposes the monitor when the method exits: after the
                // awaited call, and on every return or throw.
                using var monitor = new JaegerMonitor("MapAsync");
                try
                {

                    // A null source returns null and leaves a passed destination untouched.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // The cast to object gives a plain reference check even if the business type
                    // overloads ==.
                    if ((object)destination == null)
                    {

                        destination = new TolidFormulaExportBusiness(contextGuid);
                    }
                    // ContextGuid is never assigned here, so a reused destination keeps its own
                    // context. Only a new object receives contextGuid, through the constructor.
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // The remaining fields are set only after this completes. If it fails, a
                    // reused destination is left with Description, Guid, Modified and MasterGuid
                    // updated and DepotGuid, Quantity and V2Guid unchanged.
                    await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Acc, token, tranName);
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            /// <summary>
            /// Synchronous business-to-entity direction. Exceptions reach the caller directly, and
            /// the monitor is disposed before the completed task is handed back. The token and
            /// tranName parameters are not read.
            /// </summary>
            public Task<Entities.Accounting.Tolid.TolidFormulaExport> MapAsync(string contextGuid, TolidFormulaExportBusiness source, Entities.Accounting.Tolid.TolidFormulaExport destination = null, string tranName = "", CancellationToken token = default)
            {

                using var monitor = new JaegerMonitor("MapAsync");

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if ((object)destination == null)
                    {

                        destination = new Entities.Accounting.Tolid.TolidFormulaExport();
                    }
                    // A null Description is stored as an empty string. Mapping that entity back
                    // gives "", not null, because the reverse direction copies the value as it is.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.V2Guid = source.V2Guid;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other exception carrying this message becomes a bare
                    // OperationCanceledException; the rest are logged and rethrown with their
                    // stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }


    }
}
