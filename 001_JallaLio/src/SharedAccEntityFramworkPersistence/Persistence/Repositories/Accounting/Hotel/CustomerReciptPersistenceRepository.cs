/*
 * Reads customer-receipt links for the hotel accounting data and maps them between the database
 * entity and the business object. GetAllAsync gets a context for the given transaction name and
 * queries rows with their Customer loaded. It then builds business objects that also carry the
 * customer's name and family. The nested mapper serves both MapFromDatabase and MapToDatabase for
 * the base repository, copying only the customer and receipt keys. A context obtained without a
 * transaction name is disposed when GetAllAsync finishes.
 */
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    using JallaLio;
    using JallaLio.Model;
    using JallaLio.Persistence;
    using EntityCache.Core.Repository.Accounting.Hotel;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using EntityCache.Business.Accounting.Hotel;
    internal partial class CustomerReciptPersistenceRepository : PersistenceNoGuidRepository<CustomerReciptBusiness, CustomerRecipt>, ICustomerReciptRepository
    {
        /// <summary>
        /// Both directions return the same private mapper instance, which implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<CustomerRecipt, CustomerReciptBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<CustomerReciptBusiness, CustomerRecipt> MapToDatabase => this.Mapper;
        private mapper Mapper { get; set; } = new mapper();

        public CustomerReciptPersistenceRepository(ContextHolder db)
          : base(db)
        {
        }

        #region GetAll
        /// <summary>
        /// A null or Guid.Empty reciptGuid disables the filter and returns every row; any other
        /// value returns only rows with that ReciptGuid. No matching rows gives null rather than an
        /// empty list, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<CustomerReciptBusiness>> GetAllAsync(Guid? reciptGuid, string tranName)
        {
            // The context comes from the holder under tranName; when tranName names a transaction,
            // the context belongs to that transaction and is left open by the finally block.
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var customerRecipts = await context.CustomerRecipt.Include(q => q.Customer).Where(q =>
                    reciptGuid == null || reciptGuid == Guid.Empty || q.ReciptGuid == reciptGuid.Value
                ).ToListAsync();
                if (customerRecipts == null || !customerRecipts.Any())
                {
                    return null;
                }
                // Customer is loaded by the Include in the query, so Name and Family are read from
                // the navigation; the business mapper below is bypassed here
                // because it does not copy names.
                return customerRecipts.Select((Func<CustomerRecipt, CustomerReciptBusinessWithEmptyConstructor>)(q => new CustomerReciptBusinessWithEmptyConstructor()
                {
                    ContextGuid = ContextGuid,
                    CustomerFamily = q.Customer.Family,
                    CustomerGuid = q.CustomerGuid,
                    CustomerName = q.Customer.Name,
                    ReciptGuid = q.ReciptGuid,
                })).ToList();
            }
            catch (Exception e)
            {
                // The error is logged and rethrown with a bare throw, so the caller still sees the
                // original exception and stack trace.
                Serilog.Log.Error(e, "");
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here, on success
                // or failure alike; a transaction's context stays open for its later steps.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }
        #endregion

        /// <summary>
        /// Private mapper for both directions; it keeps no fields, so the single instance held by
        /// the repository serves every call.
        /// </summary>
        private class mapper : IItemAsyncMapper<CustomerReciptBusiness, CustomerRecipt>, IItemAsyncMapper<CustomerRecipt, CustomerReciptBusiness>
        {
            /// <summary>
            /// A null source yields null. Otherwise the given destination is filled, or a new one
            /// is created with contextGuid. Only ContextGuid, CustomerGuid and ReciptGuid are set,
            /// so CustomerName and CustomerFamily keep whatever values the destination already had.
            /// </summary>
            public Task<CustomerReciptBusiness> MapAsync(
                string contextGuid,
                CustomerRecipt source,
                CustomerReciptBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else if (destination == null) destination = new CustomerReciptBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.ReciptGuid = source.ReciptGuid;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Copies only the two keys onto the entity; the Customer navigation is not set, so the
            /// row refers to its customer through CustomerGuid alone.
            /// </summary>
            public Task<CustomerRecipt> MapAsync(
                string contextGuid,
                CustomerReciptBusiness source,
                CustomerRecipt destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    else if (destination == null) destination = new CustomerRecipt();
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.ReciptGuid = source.ReciptGuid;
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping hands each item to MapperUtilities together with this mapper,
            /// forwarding contextGuid and tranName.
            /// </summary>
            public Task<List<CustomerReciptBusiness>> MapListAsync(
                string contextGuid,
                IEnumerable<CustomerRecipt> source,
                List<CustomerReciptBusiness> destination = null,
                string tranName = "",
                CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            /// <summary>
            /// Same delegation for the business-to-entity direction.
            /// </summary>
            public Task<List<CustomerRecipt>> MapListAsync(
                string contextGuid,
                IEnumerable<CustomerReciptBusiness> source,
                List<CustomerRecipt> destination = null,
                string tranName = "",
                CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
