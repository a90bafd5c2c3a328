/*
 * Maps TolidFormulaHazine rows to TolidFormulaHazineBusiness objects and back, copying
 * Description, Guid, Modified, MasterGuid, MoeinGuid, TafsilGuid, Price and Type with plain
 * assignments. Both directions run synchronously inside a JaegerMonitor named MapAsync and return
 * a completed task, so token and tranName go unused. The two directions differ only in one
 * respect: a null Description is replaced by an empty string on the way to the entity.
 * Cancellation passes through, and other failures are logged and rethrown.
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
    internal class TolidFormulaHazinePersistenceRepository :
        PersistenceMasterRepository<TolidFormulaHazineBusiness, Entities.Accounting.Tolid.TolidFormulaHazine>,
        ITolidFormulaHazineRepository
    {
        private class mapper :
            IItemAsyncMapper<Entities.Accounting.Tolid.TolidFormulaHazine, TolidFormulaHazineBusiness>,

            IItemAsyncMapper<TolidFormulaHazineBusiness, Entities.Accounting.Tolid.TolidFormulaHazine>
        {

            /// <summary>
            /// Exceptions are thrown to the caller directly, not through the task. The using
            /// declaration disposes the monitor on every exit path.
            /// </summary>
            public Task<TolidFormulaHazineBusiness> MapAsync(string contextGuid, Entities.Accounting.Tolid.TolidFormulaHazine source, TolidFormulaHazineBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                using var monitor = new JaegerMonitor("MapAsync");

                try
                {
                    // A null source gives null without modifying a supplied destination.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The object cast keeps this a reference comparison, unaffected by any
                    // overloaded == operator.
                    if ((object)destination == null)
                    {

                        destination = new TolidFormulaHazineBusiness(contextGuid);
                    }
                    // There is no ContextGuid assignment here, so a reused destination keeps its
                    // existing context, while a new one gets contextGuid from the constructor.
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    destination.Type = source.Type;


                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains this text is swapped for a bare
                    // OperationCanceledException, and the original is lost.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Everything else is logged, then rethrown with its original stack.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // This is reached only when the try block succeeds, since each catch path
                // rethrows.
                return Task.FromResult(destination);
            }




            /// <summary>
            /// Entity direction. A new entity is built with its parameterless constructor and
            /// receives no context value.
            /// </summary>
            public Task<Entities.Accounting.Tolid.TolidFormulaHazine> MapAsync(string contextGuid, TolidFormulaHazineBusiness source, Entities.Accounting.Tolid.TolidFormulaHazine destination = null, string tranName = "", CancellationToken token = default)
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

                        destination = new Entities.Accounting.Tolid.TolidFormulaHazine();
                    }
                    // For example, a business object whose Description is null yields an entity
                    // with "", and mapping that entity back yields "" rather than null.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    destination.Type = source.Type;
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
                // The completed task is created only after mapping has succeeded.
                return Task.FromResult(destination);
            }
        }

    }
}
