/*
 * Maps hotel receipt detail rows between the cached business object and the web transfer object,
 * in three directions. The two overloads that produce a business object require the caller to
 * supply destination. They fill it field by field and await destination methods to set the room
 * guid and attach mapped service products. The business-to-web overload creates its own target,
 * copies RoomGuid directly and maps services into WebProductCompact items. Service lists go
 * through ProductMapper.Instance, and the MapListAsync overloads pass this mapper to
 * MapperUtilities.MapListAsync.
 */
using PacketParser.Entities;
using PacketParser.Entities.Hotel;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class ReceiptDetailMapper : IItemAsyncMapper<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness, EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness>,
                                       IItemAsyncMapper<WebReceiptDetail, Business.Accounting.Hotel.ReceiptDetailBusiness>,
                                       IItemAsyncMapper<Business.Accounting.Hotel.ReceiptDetailBusiness, WebReceiptDetail>

    {
        #region Methods
        public static ReceiptDetailMapper Instance { get; private set; } = new ReceiptDetailMapper();

        /// <summary>
        /// Business-to-business copy. destination is checked before source, so a null destination
        /// throws NullReferenceException even when source is null. A null source with a non-null
        /// destination returns null and leaves the given object unchanged.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> MapAsync(string contextGuid, Business.Accounting.Hotel.ReceiptDetailBusiness source, EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination == null)
            {
                throw new NullReferenceException("Please New kon destination ");
            }
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // The context is taken from the caller's contextGuid, not from source.
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                // Guid is set first, then SetRoomGuidAsync is awaited with EnSystem.Hotel,
                // source.Guid, the token and the transaction name. RoomGuid is not copied here.
                // The remaining fields are copied only after this call completes, so a failure
                // here leaves the destination partly filled.
                await destination.SetRoomGuidAsync(EnSystem.Hotel, source.Guid, token, tranName);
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




                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// Business-to-web copy. Unlike the other two overloads, it creates a WebReceiptDetail when
        /// none is passed, and a null source returns null.
        /// </summary>
        public async Task<WebReceiptDetail> MapAsync(string contextGuid, Business.Accounting.Hotel.ReceiptDetailBusiness source, WebReceiptDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new WebReceiptDetail();

                }

                destination.Guid = source.Guid;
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

                // RoomGuid is copied straight from source here, while the business-side overloads
                // obtain it through SetRoomGuidAsync.
                destination.RoomGuid = source.RoomGuid;

                // A null ServiceList leaves the destination's list untouched. An empty list still
                // goes through ProductMapper and produces an empty WebProductCompact list that
                // replaces the old one.
                if (source.ServiceList != null)
                {
                    destination.ServiceList = await Mapping.BusinessMappers.ProductMapper.Instance.MapListAsync(
                            contextGuid,
                            source.ServiceList.ToList(), new List<WebProductCompact>(), tranName, token);
                }
                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }




        /// <summary>
        /// Web-to-business copy with the same destination-first check as the business copy.
        /// ContextGuid is not assigned here, so the destination keeps the context it was created
        /// with.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> MapAsync(string contextGuid, WebReceiptDetail source, EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            if (destination == null)
            {
                throw new NullReferenceException("Please New kon destination ");
            }
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination.Guid = source.Guid;
                await destination.SetRoomGuidAsync(EnSystem.Hotel, source.Guid, token, tranName);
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



                // Services are mapped only when the web list is not null. A null list adds nothing
                // to the destination's existing services.
                if (source.ServiceList != null)
                {
                    // The product mapping task is started here and awaited in the next line. The
                    // mapped ProductCompactBusiness items are then passed to AddRangeServesList
                    // with the flag set to true.
                    var ss = ProductMapper.Instance.MapListAsync(contextGuid, source.ServiceList.ToList(), new List<Business.ProductCompactBusiness>(), tranName, token);
                    await destination.AddRangeServesList((await ss), true, default);
                }


                return destination;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }




        /// <summary>
        /// The list overloads differ only in element and destination types.
        /// MapperUtilities.MapListAsync receives this mapper, and those types select the matching
        /// MapAsync for each item.
        /// </summary>
        public Task<List<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> source, List<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        public Task<List<WebReceiptDetail>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> source, List<WebReceiptDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        public Task<List<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceiptDetail> source, List<EntityCache.Business.Accounting.Hotel.ReceiptDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }







        #endregion








    }





}
