/*
 * Persists hotel receipt detail rows that belong to a receipt master, and converts between
 * business objects and database entities through a nested two-way mapper. Loading works per
 * master: it queries the rows for the master's guid, builds a business object for each row with a
 * factory, maps the row into it, and adds it to the master. Saving maps the whole list to
 * entities, stamps each one with the given master guid and passes it to AddOrUpdateAsync keyed by
 * its own guid. Removing marks every row of a master for deletion. Save and remove require a
 * transaction name, and they record failures in the returned info instead of throwing.
 */
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using JallaLio;
using JallaLio.Model;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using JallaLio.Persistence;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal class ReceiptDetailPersistenceRepository : PersistenceMasterRepository<ReceiptDetailBusiness, ReceiptDetail>, IReceiptDetailRepository
    {
        /// <summary>
        /// Lets Dispose run its body once; a second call returns before the mapper or the base is
        /// touched.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// One stateless mapper instance serves both directions. Dispose sets it to null, so after
        /// that both mapping properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public override PacketParser.Mapping.IItemAsyncMapper<ReceiptDetail, ReceiptDetailBusiness> MapFromDatabase => this.Mapper;
        public override PacketParser.Mapping.IItemAsyncMapper<ReceiptDetailBusiness, ReceiptDetail> MapToDatabase => this.Mapper;

        public ReceiptDetailPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// The flag is set before base.Dispose, so a re-entrant call returns early. Any exception
        /// is logged and swallowed rather than passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// This overload always throws. Loading needs the ReceiptBusiness object itself, because
        /// the factory takes it and each loaded detail is added to it.
        /// </summary>
        public override Task<List<ReceiptDetailBusiness>> GetAllAsync(Guid masterGuid,CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Results are not returned; they are pushed into the master through AddReciptDetalAsync.
        /// Errors other than ThreadAbortException are logged and swallowed, so a failure midway can
        /// leave the master holding only the rows processed so far.
        /// </summary>
        public async Task GetAllAsync(ReceiptBusiness master, CancellationToken token, string tranName)
        {

            // A disposed repository throws here, before any context is opened.
            if (this.IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var jm = new PacketParser.Entities.JaegerMonitor();
            // With a transaction name this is the context of that transaction; without one, the
            // finally block disposes the context this method got.
            JallaLio.Model.Acc_ModelContext dbcontext = (await base.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
            try
            {
                // The query is deferred and runs when the foreach enumerates it.
                var q = from x in dbcontext.ReciptDetals where x.MasterGuid == master.Guid select x;
                if (q == null)
                    return;
                foreach (var item in q)
                {
                    // Each row gets a fresh business object bound to the master and the context
                    // guid. The entity-to-business mapper requires this object and rejects a null
                    // destination.
                    var business = await ReceiptDetailBusiness.ReciptDetalFactoryAsync(ContextGuid, master, token, tranName);
                    var item2 = await this.MapFromDatabase.MapAsync(this.ContextGuid, item, business, tranName, token);
                    await master.AddReciptDetalAsync(item2);

                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // A named transaction's context belongs to the caller and must stay open for later
                // work, so only an unnamed one is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Example: two items with non-empty guids are mapped to two entities, each gets
        /// masterGuid, and the two AddOrUpdateAsync results are added to ret. A null or empty list
        /// returns an empty info and touches no context.
        /// </summary>
        public override async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceiptDetailBusiness> items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new PacketParser.Entities.JaegerMonitor();
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            // A single empty guid rejects the whole list before anything is mapped. This check
            // sits outside the try, so it reaches the caller as an exception rather than inside
            // ret.
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException($"one or more items in list contains empty value for field { nameof(ReceiptBusiness.Guid) }");

            try
            {
                if (items?.Any() == true)
                {
                    // A null destination list lets the mapper create new entity objects.
                    var des = await this.MapToDatabase.MapListAsync(this.ContextGuid, items, null, tranName, token);
                    var dbcontext = await base.dbContext.GetContextAsync(tranName);
                    foreach (var item in des)
                    {
                        // The masterGuid argument overrides the MasterGuid the mapper copied from
                        // the business object.
                        item.MasterGuid = masterGuid;
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync<ReceiptDetail>(item, item.Guid));
                    }
                }

            }
            catch (ThreadAbortException) { throw;  }
            catch (Exception ex)
            {
                // After logging, the exception is stored in ret, so callers must inspect ret to
                // detect failure.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        
        /// <summary>
        /// Loads every row of the master and marks them for removal in the transaction's context.
        /// SaveChanges is not called here.
        /// </summary>
        public override async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new PacketParser.Entities.JaegerMonitor();
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (await base.dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                {
                    // ToList runs the query at once, so RemoveRange gets the loaded entities.
                    var entList = dbcontext.ReciptDetals.Where(x =>
                x.MasterGuid == masterGuid).ToList();
                    if (entList != null && entList.Any())
                        dbcontext.ReciptDetals.RemoveRange(entList);
                }




            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }



            return ret;
        }
        /// <summary>
        /// Holds no state; implements both mapping directions so one instance can back
        /// MapFromDatabase and MapToDatabase.
        /// </summary>
        class mapper :
        PacketParser.Mapping.IItemAsyncMapper<ReceiptDetailBusiness, ReceiptDetail>,
        PacketParser.Mapping.IItemAsyncMapper<ReceiptDetail, ReceiptDetailBusiness>
        {
            /// <summary>
            /// A null source gives a null result. A given destination is reused, otherwise a new
            /// entity is created. RoomGuid is stored as PlacementGuid, and MetaData is stored as a
            /// JSON string.
            /// </summary>
            public Task<ReceiptDetail> MapAsync(
            string contextGuid,
            ReceiptDetailBusiness source,
            ReceiptDetail destination = null,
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
                    destination =destination?? new ReceiptDetail();
                    destination.Guid = source.Guid;
                    destination.PlacementGuid = source.RoomGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.StartDate= source.StartDate;
                    destination.EndDate= source.EndDate;
                    destination.TotalPrice= source.TotalPrice;
                    destination.Tax = source.Tax;
                    destination.TaxPercent = source.TaxPercent;
                    destination.Avarez = source.Avarez;
                    destination.AvarezPercent= source.AvarezPercent;
                    destination.ExtraCount = source.ExtraCount;
                    destination.ExtraPrice= source.ExtraPrice;
                    destination.Discount= source.Discount;
                    destination.DiscountPercent= source.DiscountPercent;
                    destination.PricePerNight= source.PricePerNight;
                    destination.Penalty= source.Penalty;
                    destination.MetaData = source.MetaData.ToStringJson();


                }
                catch (Exception ex)
                {
                    // The exception is logged and then rethrown, so it still reaches SaveAsync,
                    // which records it in ret.
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// The destination must be supplied by the caller, as GetAllAsync does with the
            /// factory-built object. A null source returns null, and the room is set from
            /// PlacementGuid through an async call.
            /// </summary>
            public async Task<ReceiptDetailBusiness> MapAsync(
            string contextGuid,
            ReceiptDetail source,
            ReceiptDetailBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
            {
                // This check sits outside the try, so the exception is thrown without being
                // logged.
                if (destination == null)
                    throw new NullReferenceException("Please New kon destination ");


                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // Resolves the room under the reservation system and passes token and
                    // tranName, so the lookup uses the same transaction.
                    await destination.SetRoomGuidAsync(PacketParser.Entities.EnSystem.System_Reservation, source.PlacementGuid, token, tranName);
                    destination.MasterGuid= source.MasterGuid;
                    destination.Modified= source.Modified;
                    destination.Status= source.Status;
                    destination.StartDate= source.StartDate;
                    destination.EndDate = source.EndDate; 
                    destination.Tax = source.Tax;
                    destination.TaxPercent = source.TaxPercent;
                    destination.Avarez = source.Avarez;
                    destination.AvarezPercent = source.AvarezPercent;
                    destination.ExtraCount = source.ExtraCount;
                    destination.ExtraPrice = source.ExtraPrice;
                    destination.Discount = source.Discount;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.PricePerNight = source.PricePerNight;
                    destination.Penalty = source.Penalty;
                    // Null or empty JSON leaves the destination's MetaData unchanged.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = PacketParser.Json.FromJson<ReceiptDetailMetaData>(source.MetaData);


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// Maps each item through this mapper by delegating to MapperUtilities. SaveAsync uses
            /// this overload with a null destination list.
            /// </summary>
            public Task<List<ReceiptDetail>> MapListAsync(string contextGuid,
            IEnumerable<ReceiptDetailBusiness> source,
            List<ReceiptDetail> destination = null,
            string tranName = "",
            CancellationToken token = default) => PacketParser.Mapping.MapperUtilities.MapListAsync(
            source,
            contextGuid,
            this,
            destination,
            tranName);

            /// <summary>
            /// Reverse list mapping; each element goes through the entity-to-business MapAsync,
            /// which needs a non-null destination object.
            /// </summary>
            public Task<List<ReceiptDetailBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ReceiptDetail> source,
            List<ReceiptDetailBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default) => PacketParser.Mapping.MapperUtilities.MapListAsync(
            source,
            contextGuid,
            this,
            destination,
            tranName);
        }

    }
}
