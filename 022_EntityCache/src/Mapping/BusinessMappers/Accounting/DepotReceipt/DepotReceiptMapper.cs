/*
 * Turns depot receipts into copies of themselves or into client-system order cards. The same-type
 * path copies fields synchronously and returns a completed task. The order path chooses InCard or
 * OutCard from the receipt's Document and generates the order with defaults when needed. It then
 * gives the order a fresh Guid and New change status, and converts each receipt line that has no
 * ReferenceGuid into an order detail through OrderDetailBusiness.OrderDetailFactoryAsync and
 * DepotReceiptDetailMapper. The list methods forward to MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.DepotReceipt;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DepotReceipt
{
    public class DepotReceiptMapper : IItemAsyncMapper<DepotReceiptBusiness, DepotReceiptBusiness>
        , IItemAsyncMapper<DepotReceiptBusiness, OrderBusiness>
    {
        public static DepotReceiptMapper Instance { get; private set; } = new DepotReceiptMapper();

        /// <summary>
        /// A null source yields null. A null destination is replaced by a new DepotReceiptBusiness
        /// for contextGuid, and every field is then overwritten. Only ContextGuid comes from the
        /// argument instead of source.
        /// </summary>
        public Task<DepotReceiptBusiness> MapAsync(string contextGuid, DepotReceiptBusiness source, DepotReceiptBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new DepotReceiptBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Id2 = source.Id2;
                destination.DateM = source.DateM;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Description = source.Description;

                destination.IsTemp = source.IsTemp;
                destination.CashierGuid = source.CashierGuid;
                destination.CarNumber = source.CarNumber;
                destination.DriverName = source.DriverName;
                destination.Type = source.Type;
                destination.BarnameNo = source.BarnameNo;
                destination.DriverPhone = source.DriverPhone;
                destination.RefrencedNumber = source.RefrencedNumber;


                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Produces an OrderBusiness for EnSystem.Client. Exceptions from any awaited setter are
        /// logged and rethrown, and a partly filled destination may be left behind.
        /// </summary>
        public async Task<OrderBusiness> MapAsync(string contextGuid, DepotReceiptBusiness source, OrderBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Document.DepotReceiptIn maps to InCard, and every other value maps to OutCard.
                // For example, a receipt whose Document is anything but DepotReceiptIn becomes an
                // OutCard.
                var type = (source.Document == Document.DepotReceiptIn) ? Document.InCard : Document.OutCard;
                if (destination is null)
                {
                    // A new order is generated only when the caller passes none. It uses the
                    // cache's Source for this context along with the receipt's party and
                    // description as defaults.
                    destination = await OrderBusiness.GenerateNewWithDefaultsAsync(contextGuid,
                                            EnSystem.Client,
                                            type,
                                            ClsCache.GetCache(contextGuid).Source,
                                            source.TafsilGuid,
                                            source.Description);

                }


                destination.ContextGuid = contextGuid;
                // The Guid is always replaced, even on a supplied destination, so each conversion
                // yields an order with its own identity.
                destination.Guid = Guid.NewGuid();

                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.SetId2(source.Id2);
                // The order is marked New so that later saving inserts it as a new row.
                destination.ChangeStatus = EntityChangeSt.New;
                await destination.SetDateAsync(source.DateM, EnSystem.Client, token, tranName);

                // The null and Guid.Empty checks together ensure SetTafsilGuid runs only with a
                // real party and that .Value is never read on null.
                if (source.TafsilGuid != null && source.TafsilGuid != Guid.Empty)
                {
                    await destination.SetTafsilGuid(source.TafsilGuid.Value, EnSystem.Client, token, tranName);
                }

                destination.Description = source.Description;

                destination.UserAccGuid = source.CashierGuid;

                destination.FactorType = type;
                destination.BarnameNo = source.BarnameNo;
                // SellerFactorNo receives the receipt's RefrencedNumber only for OutCard. InCard
                // orders leave it as it was.
                if (type == Document.OutCard)
                {
                    destination.SellerFactorNo = source.RefrencedNumber;
                }


                // A null DetailList and an empty DetailList both skip the loop.
                if (source.DetailList?.Any() == true)
                {
                    foreach (var orderDetail in source.DetailList)
                    {
                        // A receipt line with a ReferenceGuid is already linked and gets no new
                        // order detail. Null and Guid.Empty both mean unlinked.
                        if (orderDetail.ReferenceGuid == null || orderDetail.ReferenceGuid == Guid.Empty)
                        {
                            var packetDet = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, destination, token, tranName);
                            var temp = await DepotReceiptDetailMapper.Instance.MapAsync(contextGuid, orderDetail, packetDet, tranName, token);
                            // AddDet is a synchronous call here, so each mapped line is attached
                            // before the next receipt line is processed.
                            destination.AddDet(temp, EnSystem.Client, token);
                        }
                    }

                }


                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Per-item mapping goes through MapperUtilities with this instance. The destination list
        /// type chooses between the receipt and order overloads.
        /// </summary>
        public Task<List<DepotReceiptBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptBusiness> source, List<DepotReceiptBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<OrderBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotReceiptBusiness> source, List<OrderBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
