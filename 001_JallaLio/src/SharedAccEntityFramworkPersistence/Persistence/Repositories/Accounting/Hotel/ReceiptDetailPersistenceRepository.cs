/*
 * Loads, saves and removes hotel receipt detail rows that belong to one receipt master, converting
 * between database entities and business objects. Reads fill a ReceiptBusiness through its
 * AddReciptDetalAsync and return nothing. Save and remove calls require a named transaction and
 * collect their results or caught exceptions in a ReturnedSaveFuncInfo. A nested mapper class
 * converts in both directions: room Guid to placement Guid, and metadata serialized as JSON text.
 * Errors are logged through WebErrorLog, and only the constructor needs to run before other calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser.Mapping;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using Entities=SharedAccEntityFramworkPersistence.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Acc_ModelContext=JallaLio.Model.Acc_ModelContext;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// Repository for receipt details keyed by the master receipt's Guid, built on a context holder
    /// passed to the base constructor.
    /// </summary>
    internal class ReceiptDetailPersistenceRepository : JallaLio.Persistence.PersistenceMasterRepository<ReceiptDetailBusiness, Entities.Accounting.Hotel.ReceiptDetail>, IReceiptDetailRepository
    {
        #region Var
        /// <summary>
        /// Guards Dispose so that a second call returns at once instead of disposing the base
        /// again.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Ctor
        #endregion
        #region Prop
       
        /// <summary>
        /// Both mapping properties return the same mapper instance, which implements both
        /// directions; after Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.Hotel.ReceiptDetail, ReceiptDetailBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceiptDetailBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.ReceiptDetail> MapToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();

        #endregion

        public ReceiptDetailPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }
        
        #region Method
        /// <summary>
        /// Marks the object disposed before dropping the mapper and disposing the base; any
        /// exception is logged and not rethrown.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Action
        /// <summary>
        /// Throws always, because loading needs the master ReceiptBusiness object to attach details
        /// to, not only its Guid.
        /// </summary>
        public override Task<List<ReceiptDetailBusiness>> GetAllAsync(Guid masterGuid , CancellationToken token, string tranName)
        {
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Adds each stored detail whose MasterGuid equals master.Guid to the master, and returns
        /// no list.
        /// </summary>
        public async Task GetAllAsync(ReceiptBusiness master,CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (var monitor = new JaegerMonitor())
            {
                // With an empty tranName the context is created for this call and disposed in
                // finally; with a transaction name it is left open for the transaction owner.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                try
                {
                    var q = context.ReciptDetals.Where(q => q.MasterGuid == master.Guid);
                    if (q != null)
                        foreach (Entities.Accounting.Hotel.ReceiptDetail item in q)
                        {
                            // A fresh business object is built for each row, because the
                            // entity-to-business mapper rejects a null destination.
                            var business = await ReceiptDetailBusiness.ReciptDetalFactoryAsync(ContextGuid, master, token, tranName);
                            var d = await MapFromDatabase.MapAsync(ContextGuid, item, business, tranName, token);
                            await master.AddReciptDetalAsync( d );
                        }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and swallowed, so the master may keep only the details
                    // added before the failure and the caller gets no error.
                    WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Requires a transaction name, since changes are only staged on that transaction's context
        /// here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<ReceiptDetailBusiness> items,Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            // This check runs outside the try, so an item with an empty Guid throws to the caller
            // instead of being recorded in the result.
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException("one or more items in list contains empty value for field Guid");

            try
            {
                // A null or empty items list skips all work and returns an empty result.
                if (items?.Any() == true)
                {
                    var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);
                    var dbcontext = await dbContext.GetContextAsync(tranName);
                    foreach (var item in des)
                    {
                        // The masterGuid argument overwrites whatever MasterGuid the mapper copied
                        // from each business item.
                        item.MasterGuid = masterGuid;
                        // Each entity is added or updated by its Guid, and one returned value is
                        // recorded per item; for example, three items yield three entries.
                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid), ReturnedState.None);
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Removes every detail of one master within the named transaction; the removal is staged
        /// on the context and reaches the database only when that context is saved.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                var context =(Acc_ModelContext) await dbContext.GetContextAsync(tranName);

                // ToList runs the query at once, so RemoveRange gets the materialized entities; no
                // match gives an empty list and nothing is removed.
                var find = context.ReciptDetals.Where(x => x.MasterGuid == masterGuid).ToList();
                if (find != null && find.Any())
                {
                    context.ReciptDetals.RemoveRange(find);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);

            }
            return ret;
        }
        #endregion
        #region Opertion

        /// <summary>
        /// Converts between business and entity forms in both directions; list mapping goes through
        /// MapperUtilities with this instance as the item mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceiptDetailBusiness, Entities.Accounting.Hotel.ReceiptDetail>, IItemAsyncMapper<Entities.Accounting.Hotel.ReceiptDetail, ReceiptDetailBusiness>
        {

            /// <summary>
            /// Business to entity: a null source gives null, and a null destination is replaced by
            /// a new entity.
            /// </summary>
            public Task<Entities.Accounting.Hotel.ReceiptDetail> MapAsync(string contextGuid, ReceiptDetailBusiness source, Entities.Accounting.Hotel.ReceiptDetail destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Accounting.Hotel.ReceiptDetail();

                    }

                    destination.Guid = source.Guid;
                    // The business RoomGuid is stored in the entity's PlacementGuid column.
                    destination.PlacementGuid = source.RoomGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.StartDate = source.StartDate;
                    destination.EndDate = source.EndDate;
                    destination.TotalPrice = source.TotalPrice;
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
                    // Metadata is stored as JSON text produced by ToStringJson.
                    destination.MetaData =source.MetaData.ToStringJson();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Failures whose message text shows a user cancel or a closed connection are
                    // turned into OperationCanceledException; other failures are logged and
                    // rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);

            }

            
            /// <summary>
            /// Entity to business: the destination must be supplied, and this check sits outside
            /// the try so it is neither logged nor converted.
            /// </summary>
            public async Task<ReceiptDetailBusiness> MapAsync(string contextGuid, Entities.Accounting.Hotel.ReceiptDetail source, ReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (destination == null)
                    throw new NullReferenceException("Please New kon destination ");
                try
                {
                    // A null source returns null, not the supplied destination.
                    if (source == null)
                    {
                        destination = null;
                        return destination; 
                    }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // The room is set through an awaited call with the Hotel system value and the
                    // placement Guid, rather than by plain assignment.
                    await destination.SetRoomGuidAsync(EnSystem.Hotel, source.PlacementGuid, token, tranName);
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.StartDate = source.StartDate;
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
                    // Empty or null metadata text leaves the destination's existing MetaData
                    // untouched instead of clearing it.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = source.MetaData.FromJson<PacketParser.Entities.MetaData.Hotel.ReceiptDetailMetaData>();

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same message-based cancel conversion as the other direction; everything else
                    // is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Maps a business list to entities, with this mapper handling each item.
            /// </summary>
            public Task<List<Entities.Accounting.Hotel.ReceiptDetail>> MapListAsync(string contextGuid, IEnumerable<ReceiptDetailBusiness> source, List<Entities.Accounting.Hotel.ReceiptDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Maps an entity list to business objects, with this mapper handling each item; its
            /// per-item method throws when MapperUtilities passes a null destination.
            /// </summary>
            public Task<List<ReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.Hotel.ReceiptDetail> source, List<ReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion
    }

}
