/*
 * Maps a hotel receipt detail from ReceiptDetailBusiness into the stored ReceiptDetail entity,
 * inside ReceiptDetailPersistenceRepository. The mapper class here declares both directions but
 * shows only the business-to-entity method body. That method returns null for a null source and
 * fills the given or a new entity with the dates, price per night, totals, tax, Avarez, discount,
 * extra and penalty values. It turns the metadata object into a JSON string. Exceptions are logged
 * and rethrown.
 */
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    class ReceiptDetailPersistenceRepository : PersistenceMasterRepository<ReceiptDetailBusiness, ReceiptDetail>, IReceiptDetailRepository
    {
        class mapper : IItemAsyncMapper<ReceiptDetailBusiness, ReceiptDetail>, IItemAsyncMapper<ReceiptDetail, ReceiptDetailBusiness>
        {
            public Task<ReceiptDetail> MapAsync(string contextGuid, ReceiptDetailBusiness source, ReceiptDetail destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
						destination = new ReceiptDetail();
					}

					destination.Guid = source.Guid;
					// The business RoomGuid is stored in the entity's PlacementGuid field. Anyone
					// renaming either side must keep this pairing, since the names do not match.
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
					// MetaData is turned into a string by the PacketParser ToStringJson extension
					// with false as its argument. Any exception it raises goes to the catch below
					// and is rethrown.
					destination.MetaData = source.MetaData.ToStringJson(false);
				}
				catch (Exception e)
				{
                    Serilog.Log.Error(e, "");
                    // Rethrown after logging, so a failed JSON conversion stops the save instead
                    // of storing an entity with missing metadata.
                    throw;

				}

				return Task.FromResult(destination);
            }
        }
    }
}
