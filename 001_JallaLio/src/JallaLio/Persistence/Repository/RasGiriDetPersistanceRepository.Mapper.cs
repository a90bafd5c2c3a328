/*
 * Maps detail rows between the business object RasGiriDetBusiness and the stored entity
 * RasGiriDet, in both directions, through the nested mapper class. Each row carries Guid, DateM,
 * Price, Description, Modified and MasterGuid, and the entity direction also writes Enheraf. Each
 * overload runs inside a JaegerMonitor scope, completes synchronously and returns a finished task.
 * It reuses a destination passed in or creates one, and returns null for a null source.
 * Cancellation passes through, a message with the cancellation text becomes an
 * OperationCanceledException, and other errors are logged with WebErrorLog and rethrown.
 */
using ClientHubStandard.Services;
using EntityCache.Business;
using EntityCache.Core;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Persistence.Core;
using EntityCache.Core.Repository;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JallaLio.Persistence.Repository
{
    internal class RasGiriDetPersistanceRepository : PersistenceRepository<RasGiriDetBusiness, RasGiriDet>, IRasGiriDetRepository
    {
        /// <summary>
        /// The source type selects the overload, so one mapper instance handles both saving to and
        /// loading from the entity.
        /// </summary>
        private class mapper :
           IItemAsyncMapper<RasGiriDetBusiness, RasGiriDet>,
           IItemAsyncMapper<RasGiriDet, RasGiriDetBusiness>
        {

            public Task<RasGiriDet>
            MapAsync(string contextGuid,
                RasGiriDetBusiness source,
                RasGiriDet destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                // The using block disposes the monitor on every exit path, including the early
                // null return and rethrown exceptions.
                using (var jaeger = new JaegerMonitor())
                {
                    try
                    {
                        // A null source gives a task holding null, and the caller's destination,
                        // if any, is not changed.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            destination = new RasGiriDet();
                        }
                        // Seven fields are written here, including Enheraf, and a reused entity is
                        // updated in place.
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Enheraf = source.Enheraf;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        // MasterGuid is copied as is, so the detail stays tied to the same master
                        // record on both sides.
                        destination.MasterGuid = source.MasterGuid;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user."))
                        {
                            // A matching message is turned into a plain OperationCanceledException
                            // without the original as its inner exception.
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<RasGiriDetBusiness>
            MapAsync(string contextGuid,
                RasGiriDet source,
                RasGiriDetBusiness destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                using (var jaeger = new JaegerMonitor())
                {

                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            // A new business object gets contextGuid in its constructor, and the
                            // next line applies it to a reused object too.
                            destination = new RasGiriDetBusiness(contextGuid);
                        }
                        // Six fields are copied in this direction, and Enheraf is not one of them,
                        // so a reused destination keeps its earlier Enheraf value.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.DateM = source.DateM;
                        destination.Price = source.Price;
                        destination.Description = source.Description;
                        destination.Modified = source.Modified;
                        destination.MasterGuid = source.MasterGuid;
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
                        // Errors that are not cancellations are logged first, then rethrown with
                        // their original stack.
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
        }
    }
}
