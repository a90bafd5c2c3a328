/*
 * Converts customer addresses between the stored CustomerAddress entity and the
 * CustomerAddressBusiness object for the generic persistence repository. One private mapper
 * instance serves both directions and is exposed through both MapFromDatabase and MapToDatabase.
 * Each single-item mapping copies the same ten fields: state, city, address, postal code, full
 * name, phone, cell phone, national code, guid and modified. The business side also receives the
 * caller's context guid. Dispose clears the mapper before disposing the base, and it logs any
 * failure instead of rethrowing it.
 */
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core.Repository;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    class CustomerAddressPersistenceRepository : PersistenceRepository<CustomerAddressBusiness, CustomerAddress>, ICustomerAddressRepository
    {
        /// <summary>
        /// The mapper is stateless, so one instance can serve both directions. After Dispose this
        /// property is null, and both mapper properties then return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public CustomerAddressPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #region Model Needs
        /// <summary>
        /// Both flags are fixed to true for this entity, which fits the mappings copying Modified
        /// in both directions.
        /// </summary>
        public override bool HasStatus
        {
            get { return true; }
        }
        public override bool HasModified
        {
            get { return true; }
        }
        #endregion

        #region IDisposable

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // The flag is set before any cleanup, so a second call returns at once and a
                // cleanup that failed is not retried.
                if (IsDisposed)
                    return;
                IsDisposed = true;

                // destroy all references in the class
                Mapper = null;

                base.Dispose();
            }
            catch (Exception exc)
            {
                // Exceptions from cleanup or base.Dispose are logged and swallowed, so this
                // Dispose does not throw.
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        #endregion


        #region Mappers

        public override IItemAsyncMapper<CustomerAddress, CustomerAddressBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<CustomerAddressBusiness, CustomerAddress> MapToDatabase
        {
            get { return Mapper; }
        }

        private class mapper : IItemAsyncMapper<CustomerAddressBusiness, CustomerAddress>, IItemAsyncMapper<CustomerAddress, CustomerAddressBusiness>
        {
            #region destination=>source

            /// <summary>
            /// Maps business to entity. A null source gives a completed task holding null, even if
            /// a destination was passed. A passed destination is updated in place, and otherwise a
            /// new entity is created. The work is synchronous and the result is wrapped in an
            /// already completed task.
            /// </summary>
            public Task<CustomerAddress> MapAsync(string contextGuid, CustomerAddressBusiness source, CustomerAddress destination,
                string tranName, CancellationToken token = default(CancellationToken))
            {
                #region MonitoringLog
                // The monitor spans the whole mapping, including the early null return, and is
                // disposed on every exit path.
                using (var monitor = new JaegerMonitor())
                {
                    #endregion
                    #region MapperHistory
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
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
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                    }
                    #region Catch
                    catch (OperationCanceledException)
                    {
                        // Genuine cancellations pass through unlogged and unchanged.
                        throw;
                    }
                    catch (Exception exc)
                    {
                        // An exception whose message contains either text is reported as an
                        // OperationCanceledException, so callers handle it like a cancellation.
                        // Any other exception is logged and rethrown with its original stack.
                        if (exc.Message.Contains("Operation cancelled by user.") ||
                            exc.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(exc);
                        throw;
                    }
                    #endregion
                    #endregion
                    return Task.FromResult(destination);
                }
            }

            #endregion
            #region source => destination

            /// <summary>
            /// Maps entity to business. The null and in-place rules match the method above. A new
            /// business object is constructed with contextGuid.
            /// </summary>
            public Task<CustomerAddressBusiness> MapAsync(string contextGuid, CustomerAddress source,
                CustomerAddressBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                #region MonitoringLog

                using (var monitor = new JaegerMonitor())
                {
                    #endregion
                    #region MapperHistory
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination is null)
                        {
                            destination = new CustomerAddressBusiness(contextGuid);
                        }
                        // The context guid is assigned even on a passed-in destination, so a
                        // reused business object takes the caller's context.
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
                    #region Catch
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception exc)
                    {
                        // This uses the same message rule as the other direction: the two texts
                        // become cancellations, and everything else is logged and rethrown.
                        if (exc.Message.Contains("Operation cancelled by user.") ||
                            exc.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(exc);
                        throw;
                    }
                    #endregion
                    #endregion
                    return Task.FromResult(destination);
                }
            }

            #endregion

            public Task<List<CustomerAddress>> MapListAsync(string contextGuid, IEnumerable<CustomerAddressBusiness> source,
                List<CustomerAddress> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // Delegates list mapping to MapperUtilities and passes this instance as the item
                // mapper, together with the context guid, the optional destination list and the
                // transaction name.
                return MapperUtilities.MapListAsync<CustomerAddressBusiness, CustomerAddress>(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<CustomerAddressBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerAddress> source,
                List<CustomerAddressBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // This is the entity-to-business counterpart of the list mapping above, with the
                // same arguments passed in the same order.
                return MapperUtilities.MapListAsync<CustomerAddress, CustomerAddressBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }

        #endregion
    }
}
