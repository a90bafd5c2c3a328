/*
 * Copies customer address data between the business entity and the web model in three directions:
 * business to web, business to business, and web to business. Each single-item MapAsync either
 * fills a caller-supplied destination in place or creates a new one, then copies the same eleven
 * fields. No work is awaited, so each result comes back as an already completed task. Each
 * MapListAsync passes its sequence to the MapListAsync extension together with this instance,
 * which serves as the item mapper for the matching source and destination types. The class keeps
 * no instance fields, so one shared Instance can serve every caller.
 */
using EntityCache.Business;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;

using System.Text.Json;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CustomerAddressMapper :
    IItemAsyncMapper<CustomerAddressBusiness, WebCustomerAddress>,
    IItemAsyncMapper<CustomerAddressBusiness, CustomerAddressBusiness>,
    IItemAsyncMapper<WebCustomerAddress, CustomerAddressBusiness>
    {
        /// <summary>
        /// Single shared instance; the private setter means only this class can replace it.
        /// </summary>
        public static CustomerAddressMapper Instance { get; private set; } = new CustomerAddressMapper();

        public Task<WebCustomerAddress> MapAsync(string contextGuid, CustomerAddressBusiness source,
            WebCustomerAddress destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null, even when a destination was
                // passed in; that destination is left untouched.
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new WebCustomerAddress();
                }

                destination.Id = source.Id;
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
            catch (Exception x)
            {
                // Logged and rethrown with a bare throw, which keeps the original stack trace.
                // Because nothing is awaited, the exception leaves this call directly rather than
                // through the returned task.
                Log.Error(x, "");
                throw;
            }

            // The copy finishes synchronously, so the result is wrapped in an already completed
            // task.
            return Task.FromResult(destination);
        }

        public Task<List<WebCustomerAddress>> MapListAsync(string contextGuid, IEnumerable<CustomerAddressBusiness> source,
            List<WebCustomerAddress> destination = null, string tranName = "", CancellationToken token = default)
        {

            // Passing this lets the extension map each element as business to web through this
            // class.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-to-business copy: the caller's contextGuid replaces the source's context rather
        /// than carrying it over.
        /// </summary>
        public Task<CustomerAddressBusiness> MapAsync(string contextGuid, CustomerAddressBusiness source,
            CustomerAddressBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    // A new business object receives contextGuid through its constructor.
                    destination = new CustomerAddressBusiness(contextGuid);
                }
                // Set again so a reused destination also takes the current context. For example, a
                // destination built under context A and mapped under context B ends up with B.
                destination.ContextGuid = contextGuid;
                destination.Id = source.Id;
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
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<CustomerAddressBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerAddressBusiness> source,
            List<CustomerAddressBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passing this lets the extension map each element as business to business through
            // this class.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<CustomerAddressBusiness> MapAsync(string contextGuid, WebCustomerAddress source,
            CustomerAddressBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null; return Task.FromResult(destination);
                }
                else if (destination == null)
                {
                    destination = new CustomerAddressBusiness(contextGuid);
                }
                // The business object's context always comes from the caller; only the eleven
                // address fields are read from the web source.
                destination.ContextGuid = contextGuid;
                destination.Id = source.Id;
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
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Shares its destination type with the business-to-business list overload above; the
        /// compiler picks between the two by the element type of source.
        /// </summary>
        public Task<List<CustomerAddressBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCustomerAddress> source,
            List<CustomerAddressBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
