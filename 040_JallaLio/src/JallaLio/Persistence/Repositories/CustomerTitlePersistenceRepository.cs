/*
 * Stores and loads customer titles, converting between the database entity CustomerTitle and the
 * business object CusTitleBusiness. A nested mapper does the conversion in both directions and
 * backs all three mapper properties the base repository uses. Lookups take an Acc_ModelContext
 * from the shared holder by transaction name and dispose it afterwards only when no name was
 * given. Range saves require a transaction name and hand each item to the inherited SaveAsync,
 * gathering every result into one ReturnedSaveFuncInfo.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Extentions;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class CustomerTitlePersistenceRepository : PersistenceSyncRepository<CusTitleBusiness, CustomerTitle>, ICustomerTitleRepository
    {
        /// <summary>
        /// One mapper instance serves all three mapper properties, so after Dispose sets Mapper to
        /// null every one of them returns null.
        /// </summary>
        public override IItemAsyncMapper<CustomerTitle, CusTitleBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CusTitleBusiness, CustomerTitle> MapToDatabase => Mapper;
        public override IItemMapper<CustomerTitle, CusTitleBusiness> MapFromDatabaseNoneAsync => Mapper;
        /// <summary>
        /// Both flags report true to the base repository; the mapper copies Status and Modified in
        /// each direction to match.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        mapper Mapper { get; set; } = new mapper();
        internal CustomerTitlePersistenceRepository(ContextHolder db ): base(db)
        {

        }

        public async Task<CusTitleBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            // The context comes from the holder keyed by tranName; the cast throws
            // InvalidCastException if the holder returns any other context type.
            var context = await dbContext.GetContextAsync(tranName);
            var _context = (Acc_ModelContext)context;
            using var monitor = new JaegerMonitor();
            try
            {



                // The name must match exactly; with duplicate names there is no ordering, so which
                // matching row comes back is not defined.
                var result = await _context.CustomersTitle.FirstOrDefaultAsync(x => x.Name == name, token);
                // A missing row returns null at once without calling the mapper.
                if (result == null) return null;

                return await MapFromDatabase.MapAsync(ContextGuid, result, null, tranName, token);

            }
            catch (Exception dbEx)
            {
                Log.Error(dbEx, "");
                // The bare throw keeps the original stack trace after logging, so callers still
                // see the database exception.
                throw;
            }
            finally
            {
                // Without a transaction name the context is disposed here; with one it stays open
                // so later calls in the same transaction can reuse it.
                if (string.IsNullOrEmpty(tranName))
                    await _context.DisposeAsync();
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CusTitleBusiness> lst, short tryCount, CancellationToken token, string tranName)
        {

            // This check runs before the try, so a missing name is thrown to the caller rather
            // than recorded in the result.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result without opening a context.
                if (lst != null && lst.Any())
                {
                    foreach (var l in lst)
                    {
                        // Items are saved one after another in list order, each result merged into
                        // ret; an exception escaping SaveAsync stops the remaining items and is
                        // added to ret instead of being thrown.
                        ret.AddReturnedValue(await SaveAsync(l, tryCount, token, tranName));

                    }
                    return ret;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }




        public override void Dispose()
        {
            try
            {
                // The flag makes a second Dispose a no-op, so base.Dispose runs at most once.
                if (IsDisposed) return;

                IsDisposed = true;

                // Clearing Mapper leaves the mapper properties null, so the repository must not be
                // used after this.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        private class mapper : IItemAsyncMapper<CusTitleBusiness, CustomerTitle>, IItemAsyncMapper<CustomerTitle, CusTitleBusiness>, IItemMapper<CustomerTitle, CusTitleBusiness>
        {
            /// <summary>
            /// Database-to-business mapping. A null source yields null; otherwise it fills the
            /// given destination or a new one built with contextGuid. ContextGuid is overwritten
            /// even on a passed-in destination. tranName and token are not read.
            /// </summary>
            public CusTitleBusiness Map(string contextGuid, CustomerTitle source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new CusTitleBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Name = source.Name;

                    destination.Status = source.Status;
                    
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;

            }

            /// <summary>
            /// Business-to-database mapping copies the same fields as Map except ContextGuid, which
            /// the entity does not receive.
            /// </summary>
            public Task<CustomerTitle> MapAsync(string contextGuid, CusTitleBusiness source, CustomerTitle destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if(destination == null) destination = new CustomerTitle();
                    destination.Name = source.Name;
                    
                    destination.Status = source.Status;
                    
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);

            }

            /// <summary>
            /// Runs the synchronous Map and wraps the result in a completed task; the token is not
            /// forwarded.
            /// </summary>
            public Task<CusTitleBusiness> MapAsync(string contextGuid, CustomerTitle source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }

            /// <summary>
            /// The list helper gets this mapper as its item mapper; the cancellation token is not
            /// passed on.
            /// </summary>
            public Task<List<CustomerTitle>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<CustomerTitle> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerTitle> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
