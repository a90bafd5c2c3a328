/*
 * Copies customer address data field by field between the business object CustomerAddressBusiness
 * and the stored entity CustomerAddress, in both directions, through the nested mapper class. Each
 * direction does its work synchronously and returns an already completed task. It fills a
 * destination passed in by the caller, or creates a new one, and runs inside a JaegerMonitor
 * scope. Both directions share one error path: cancellation passes through, an exception whose
 * message carries the cancellation text becomes an OperationCanceledException, and any other
 * exception is logged with WebErrorLog and rethrown. Only the business direction stamps the
 * current contextGuid on its result.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Persistence.Core;
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core;
using ClientHubStandard.Services;
using EntityCache.Core.Repository;
using Ninject;

namespace JallaLio.Persistence.Repositories
{
    internal class CustomerAddressPersistenceRepository :
        PersistenceRepository<CustomerAddressBusiness, CustomerAddress>,
         ICustomerAddressRepository
    {
        /// <summary>
        /// Implements both mapping interfaces, so the overload is chosen by the source type: a
        /// CustomerAddressBusiness yields a CustomerAddress, and a CustomerAddress yields a
        /// CustomerAddressBusiness.
        /// </summary>
        private class mapper :
         IItemAsyncMapper<CustomerAddressBusiness, CustomerAddress>,
         IItemAsyncMapper<CustomerAddress, CustomerAddressBusiness>
        {
            public Task<CustomerAddress>
                MapAsync(string contextGuid,
                    CustomerAddressBusiness source,
                    CustomerAddress destination,
                    string tranName,
                    CancellationToken token = default(CancellationToken)
                )
            {
                // The monitor is scoped over the whole body, so it is disposed on every exit,
                // including the early null return and rethrown exceptions.
                using (var jaeger = new JaegerMonitor())
                {
                    try
                    {
                        // A null source yields a completed task holding null, and a destination
                        // passed in by the caller is left as it was rather than cleared, so
                        // callers must use the returned value.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        // When the caller supplies a destination, that same instance is updated
                        // and returned, so earlier references to it see the new values.
                        if (destination == null)
                        {
                            destination = new CustomerAddress();
                        }
                        destination.State = source.State;
                        destination.City = source.City;
                        destination.Address = source.Address;
                        destination.PostalCode = source.PostalCode;
                        destination.FullName = source.FullName;
                        destination.Phone = source.Phone;
                        destination.CellPhone = source.CellPhone;
                        destination.NationalCode = source.NationalCode;
                        // Guid and Modified come from the source, so the entity takes on the
                        // business object's identity and timestamp rather than keeping its own.
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Only the message text is checked, so any failure with that wording is
                        // reported as cancellation, and the new exception carries no inner
                        // exception or original stack.
                        if (ex.Message.Contains("Operation cancelled by user."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        // The bare throw rethrows after logging and keeps the original stack
                        // trace.
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }

            public Task<CustomerAddressBusiness>
            MapAsync(string contextGuid,
                CustomerAddress source,
                CustomerAddressBusiness destination = null,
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
                            // A new business object gets contextGuid through its constructor, and
                            // the next line assigns it again so that a reused destination is also
                            // moved to the caller's current context.
                            destination = new CustomerAddressBusiness(contextGuid);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.State = source.State;
                        destination.City = source.City;
                        destination.Address = source.Address;
                        destination.PostalCode = source.PostalCode;
                        destination.FullName = source.FullName;
                        destination.Phone = source.Phone;
                        destination.CellPhone = source.CellPhone;
                        destination.NationalCode = source.NationalCode;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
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
                    return Task.FromResult(destination);
                }
            }
        }



    }
}
