/*
 * Stores customer addresses in SQLite through the generic persistence repository, using one
 * private mapper that copies the same eleven fields between the CustomerAddress table entity and
 * CustomerAddressBusiness in both directions. MapFromDatabase and MapToDatabase both expose that
 * single Mapper instance until Dispose clears it. Dispose is guarded so repeated calls do nothing,
 * and any failure while disposing is logged, not thrown.
 */
using System;
using SQLite;
using System.Threading.Tasks;
using PacketParser.Entities;
using EntityCache.Entities;
using EntityCache.Business;
using PacketParser.Mapping;
using EntityCache.Core.Repository;

namespace EntityCache.Persistence.Repository
{
    public class CustomerAddressPersistenceRepository : PersistenceRepository<CustomerAddressBusiness, CustomerAddress>,
        ICustomerAddressRepository
    {
        /// <summary>
        /// Both return true, and the mapper below copies Status and Modified in each direction, so
        /// those values travel with every address.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// One instance serves both mapping directions; once Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public CustomerAddressPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {

        }

        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose runs, so a second call returns at once even
                // if the base disposal threw and was only logged.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                Mapper = null;

                base.Dispose();
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public override IItemAsyncMapper<CustomerAddress, CustomerAddressBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<CustomerAddressBusiness, CustomerAddress> MapToDatabase => Mapper;

        /// <summary>
        /// Implements the mapping interface for both type orders, so the overload of MapAsync or
        /// MapListAsync is chosen by the static type of the source argument.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<CustomerAddressBusiness, CustomerAddress>,
            PacketParser.Mapping.IItemAsyncMapper<CustomerAddress, CustomerAddressBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: a null source yields null whatever destination was
            /// passed; otherwise fields are written onto the given destination or onto a new
            /// CustomerAddress, and contextGuid is not used.
            /// </summary>
            public async Task<CustomerAddress> MapAsync(string contextGuid, CustomerAddressBusiness source, CustomerAddress destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new CustomerAddress();

                    destination.State = source.State;
                    destination.City = source.City;
                    destination.Address = source.Address;
                    destination.PostalCode = source.PostalCode;
                    destination.FullName = source.FullName;
                    destination.Phone = source.Phone;
                    destination.CellPhone = source.CellPhone;
                    destination.NationalCode = source.NationalCode;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                }
                catch (Exception exp)
                {
                    // An exception here is logged and the destination, possibly only partly
                    // filled, is still returned to the caller instead of being thrown.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            /// <summary>
            /// Entity-to-business direction: a missing destination is created with the context
            /// GUID, and a null source again yields null.
            /// </summary>
            public async Task<CustomerAddressBusiness> MapAsync(string contextGuid, CustomerAddress source, CustomerAddressBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new CustomerAddressBusiness(contextGuid);

                    // Assigned again so that a destination supplied by the caller also carries the
                    // current context, not the one it was constructed with.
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
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            /// <summary>
            /// Both list forms delegate to the shared MapListAsync extension, passing this mapper
            /// so each element goes through the matching MapAsync overload above.
            /// </summary>
            public Task<System.Collections.Generic.List<CustomerAddress>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<CustomerAddressBusiness> source, System.Collections.Generic.List<CustomerAddress> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }

            public Task<System.Collections.Generic.List<CustomerAddressBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<CustomerAddress> source, System.Collections.Generic.List<CustomerAddressBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
