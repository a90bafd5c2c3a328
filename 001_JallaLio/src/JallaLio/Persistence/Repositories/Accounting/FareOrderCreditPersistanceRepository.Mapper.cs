/*
 * Converts between FareOrderCreditBusiness objects and stored FareOrderCredit entities in both
 * directions. Both overloads copy the same six fields (Guid, TafsilGuid, MoeinGuid, Status,
 * ViewOrder and Modified) with no conversion. Each overload runs synchronously inside a
 * JaegerMonitor scope named after the method and returns a completed task. It writes into the
 * destination the caller gave, or into a new object. Errors follow a single policy: cancellations
 * are rethrown, and other exceptions are logged through WebErrorLog and rethrown.
 */
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class FareOrderCreditPersistanceRepository : PersistenceRepository<FareOrderCreditBusiness, FareOrderCredit>, IFareOrderCredit
    {

        /// <summary>
        /// A single class serves both directions; the overload is chosen from the types of source
        /// and destination.
        /// </summary>
        class mapper : IItemAsyncMapper<FareOrderCreditBusiness, FareOrderCredit>,
             IItemAsyncMapper<FareOrderCredit, FareOrderCreditBusiness>
        {

            public Task<FareOrderCredit> MapAsync(string contextGuid, FareOrderCreditBusiness source, FareOrderCredit destination = null, string tranName = "", CancellationToken token = default)
            {

                // Without braces, the using statement spans the whole try/catch. The monitor is
                // therefore released before the return at the end of the method.
                using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(MapAsync)))
                    try
                    {
                        // A null source short-circuits to a completed task holding null and
                        // ignores any destination that was passed.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // A supplied destination is updated in place, so the same entity instance
                        // comes back in the task.
                        if (destination == null)
                            destination = new FareOrderCredit();

                        destination.Guid = source.Guid;

                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.Status = source.Status;
                        destination.ViewOrder = source.ViewOrder;
                        destination.Modified = source.Modified;
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation is rethrown as it is, without logging, before the general
                        // handler can see it.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A message containing this phrase is treated as a cancellation. The new
                        // exception replaces the original, which is not logged.
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                return Task.FromResult(destination);
            }

            public Task<FareOrderCreditBusiness> MapAsync(string contextGuid, FareOrderCredit source, FareOrderCreditBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor jaegerMonitor = new JaegerMonitor(nameof(MapAsync)))
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new FareOrderCreditBusiness(contextGuid);
                        // This overwrites any context the supplied destination already had, so the
                        // result always carries the context passed to this call.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;

                        destination.TafsilGuid = source.TafsilGuid;
                        destination.MoeinGuid = source.MoeinGuid;
                        destination.Status = source.Status;
                        destination.ViewOrder = source.ViewOrder;
                        destination.Modified = source.Modified;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user."))
                            throw new OperationCanceledException();

                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                return Task.FromResult(destination);
            }
        }
    }
}
