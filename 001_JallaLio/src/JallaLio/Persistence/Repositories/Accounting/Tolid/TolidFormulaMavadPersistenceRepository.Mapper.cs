/*
 * Converts TolidFormulaMavadBusiness objects into stored TolidFormulaMavad entities, either
 * filling a passed entity or creating one. It copies Description, Guid, Modified, MasterGuid,
 * ProductGuid, DepotGuid, Quantity, Serial and V2Guid with plain assignments. The work runs
 * synchronously inside a JaegerMonitor named MapAsync and returns a completed task.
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
    internal class TolidFormulaMavadPersistenceRepository :
     PersistenceMasterRepository<TolidFormulaMavadBusiness, Entities.Accounting.Tolid.TolidFormulaMavad>,
     ITolidFormulaMavadRepository
    {
        private class mapper :
            IItemAsyncMapper<Entities.Accounting.Tolid.TolidFormulaMavad, TolidFormulaMavadBusiness>,

            IItemAsyncMapper<TolidFormulaMavadBusiness, Entities.Accounting.Tolid.TolidFormulaMavad>
        {




            /// <summary>
            /// The token and tranName parameters are not read. Exceptions are thrown directly to
            /// the caller, and the monitor is disposed on every exit.
            /// </summary>
            public Task<Entities.Accounting.Tolid.TolidFormulaMavad> MapAsync(string contextGuid, TolidFormulaMavadBusiness source, Entities.Accounting.Tolid.TolidFormulaMavad destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor("MapAsync");

                try
                {
                    // A null source yields null and leaves any supplied entity unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if ((object)destination == null)
                    {

                        destination = new Entities.Accounting.Tolid.TolidFormulaMavad();
                    }
                    // A null Description becomes an empty string, so the entity never receives
                    // null for this field.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.V2Guid = source.V2Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Any exception carrying this message becomes a bare
                    // OperationCanceledException. All others are logged and rethrown with their
                    // original stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // This is reached only when no exception occurred.
                return Task.FromResult(destination);
            }
        }


    }
}
