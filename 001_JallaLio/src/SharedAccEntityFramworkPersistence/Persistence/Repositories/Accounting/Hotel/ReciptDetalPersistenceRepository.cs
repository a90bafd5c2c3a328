/*
 * Maps hotel receipt detail rows between the database entity and the business object. Each row
 * holds a room, a master record and a date range, along with prices, taxes, extras, discounts and
 * a penalty. Storage and querying come from PersistenceMasterRepository; this class only supplies
 * one private mapper for both directions. On the way to the database, MetaData is serialized to a
 * JSON string. On the way back, it is parsed into ReciptDetalMetaData only when the stored string
 * is not empty. The room is set on the business object through an awaited call that receives the
 * transaction name, which makes the read direction asynchronous.
 */
using EntityCache.Business.Accounting.Core;
using EntityCache.Business.Authentication;
using EntityCache.Business.Authentication.Admin;
using EntityCache.Business.Contracts;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Hotel;
using EntityCache.Core.Repository.Authentication;
using EntityCache.Core.Repository.Authentication.Admin;
using EntityCache.Business.Contracts;
using EntityCache.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Business;
using PacketParser.BusinessLayer;
using PacketParser.DependencyInjection;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Pagination;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Core;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SharedAccEntityFramworkPersistence.Context;
using PacketParser.Entities.MetaData.Hotel;
using EntityCache.Business.Path.Hotel;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    using JallaLio;
    using JallaLio.Model;
    using JallaLio.Persistence;
    using EntityCache.Business.Accounting.Hotel;
    using EntityCache.Business.Authentication;
    using EntityCache.Core.Repository.Accounting.Hotel;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.Business;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using PacketParser.Pagination;
    using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    /// <summary>
    /// Adds no members beyond the mapper properties and the constructor; the repository work itself
    /// is left to the base class, which uses these mappers.
    /// </summary>
    internal class ReciptDetalPersistenceRepository : PersistenceMasterRepository<ReciptDetalBusiness, ReciptDetal>, IReciptDetalRepository
    {
        /// <summary>
        /// Both properties return the same mapper instance.
        /// </summary>
        public override IItemAsyncMapper<ReciptDetal, ReciptDetalBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<ReciptDetalBusiness, ReciptDetal> MapToDatabase => this.Mapper;

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// The ContextHolder is passed straight to the base class; this class holds no other state
        /// besides the mapper.
        /// </summary>
        public ReciptDetalPersistenceRepository(ContextHolder db)
          : base(db)
        {
        }

        private class mapper : IItemAsyncMapper<ReciptDetalBusiness, ReciptDetal>, IItemAsyncMapper<ReciptDetal, ReciptDetalBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: a null source gives a completed task holding null.
            /// Otherwise the fields are copied onto the given entity or a new one. Nothing is
            /// awaited, so the result is wrapped with Task.FromResult.
            /// </summary>
            public Task<ReciptDetal> MapAsync(string contextGuid, ReciptDetalBusiness source, ReciptDetal destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }
                    else if (destination == null) destination = new ReciptDetal();
                    // The Guid is copied from the business object, so a reused destination takes
                    // on the source's identity.
                    destination.Guid = source.Guid;
                    destination.RoomGuid = source.RoomGuid;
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
                    // MetaData is stored as a JSON string built from the business object's
                    // metadata object.
                    destination.MetaData = Json.ToStringJson(source.MetaData, false);
                }
                catch (Exception e)
                {
                    // Logged and rethrown unchanged, so callers see the original exception.
                    Serilog.Log.Error(e, "");
                    throw;
                }
                return System.Threading.Tasks.Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction: a null source returns null. Otherwise the given
            /// destination is filled, or a new one is created with contextGuid. ContextGuid is then
            /// set again, so a reused destination also takes the current context.
            /// </summary>
            public async Task<ReciptDetalBusiness> MapAsync(string contextGuid, ReciptDetal source, ReciptDetalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    else if (destination == null) destination = new ReciptDetalBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    // RoomGuid is set through SetRoomGuidAsync with tranName instead of a plain
                    // assignment, and it is awaited before the remaining fields are copied; it is
                    // the only await in this method.
                    await destination.SetRoomGuidAsync(source.RoomGuid, tranName);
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
                    // A null or empty stored string leaves MetaData as the destination already had
                    // it: its constructor value for a new object, or the earlier value for a
                    // reused one. Only non-empty text is parsed.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = Json.FromJson<ReciptDetalMetaData>(source.MetaData);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// List mapping in either direction hands every item to MapperUtilities with this
            /// mapper, forwarding contextGuid and tranName.
            /// </summary>
            public Task<List<ReciptDetal>> MapListAsync(string contextGuid, IEnumerable<ReciptDetalBusiness> source, List<ReciptDetal> destination = null, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<ReciptDetalBusiness>> MapListAsync(string contextGuid, IEnumerable<ReciptDetal> source, List<ReciptDetalBusiness> destination = null, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
