/*
 * Converts depot receipts in two ways: a plain copy onto another DepotReceiptBusiness, or a
 * conversion into an OrderBusiness for the inventory system. The order conversion picks a bill
 * type from the receipt's Document and creates the order with defaults when none is given. It then
 * stamps the order as a new entity with a fresh Guid. Finally it adds one order detail per
 * unlinked receipt line, building each through OrderDetailBusiness.OrderDetailFactoryAsync and
 * DepotReceiptDetailMapper. Both list methods delegate to MapperUtilities with this instance.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.DepotReceipt
{
    public class DepotReceiptMapper :
        IItemAsyncMapper<DepotReceiptBusiness, DepotReceiptBusiness>,
        IItemAsyncMapper<DepotReceiptBusiness, OrderBusiness>
    {
        public static DepotReceiptMapper Instance { get; private set; } = new DepotReceiptMapper();

        /// <summary>
        /// This is a synchronous copy. A null source returns null, a missing destination is created
        /// for contextGuid, and the filled object is wrapped in a completed task.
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

                if (destination == null)
                {
                    destination = new DepotReceiptBusiness(contextGuid);
                }

                // ContextGuid comes from the argument. All other fields, including the vehicle,
                // driver and reference values, are taken straight from source.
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
        /// Builds an order from a receipt. The same bill type drives both the defaults at creation
        /// time and FactorType below. A null source short-circuits to null.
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

                // Document.Receive becomes SellBill. Every other Document value becomes BuyBill,
                // including values a receipt would not normally carry.
                var type = (source.Document == Document.Receive) ? Document.SellBill : Document.BuyBill;

                if (destination == null)
                {
                    // Only when no order is supplied, one is generated with defaults from the
                    // cached Source for this context and from the receipt's TafsilGuid and
                    // Description.
                    destination = await OrderBusiness.GenerateNewWithDefaultsAsync(
                        contextGuid,
                        EnSystem.Inventory,
                        type,
                        ClsCache.GetCache(contextGuid).Source,
                        source.TafsilGuid,
                        source.Description);
                }
                destination.ContextGuid = contextGuid;
                // A new Guid is always assigned, even to a supplied destination, so the order
                // never shares its identity with the receipt.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.Status = source.Status;

                destination.SetId2(source.Id2);
                // Marking the order New makes later change tracking treat it as a new entity
                // rather than an update.
                destination.ChangeStatus = EntityChangeSt.New;

                await destination.SetDateAsync(source.DateM, EnSystem.Inventory, token, tranName);
                // Null and Guid.Empty both count as "no party". For example, a null TafsilGuid
                // becomes Guid.Empty and the call is skipped, so .Value is never read on a null
                // value.
                if ((source.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    await destination.SetTafsilGuid(source.TafsilGuid.Value, EnSystem.Inventory, true, token, tranName);
                }

                destination.Description = source.Description;
                destination.UserAccGuid = source.CashierGuid;

                destination.FactorType = type;
                destination.BarnameNo = source.BarnameNo;
                // Only buy bills get the receipt's RefrencedNumber as SellerFactorNo. Sell bills
                // leave that field untouched.
                if (type == Document.BuyBill)
                {
                    destination.SellerFactorNo = source.RefrencedNumber;
                }

                // The null-conditional check with == true treats a null DetailList the same as an
                // empty one, so neither adds any lines.
                if (source.DetailList?.Any() == true)
                {
                    foreach (var item in source.DetailList)
                    {
                        // Lines that already have a ReferenceGuid are skipped. A null or empty
                        // reference marks a line that still needs an order detail.
                        if ((item.ReferenceGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            // Each detail is created by the factory against this order, filled by
                            // DepotReceiptDetailMapper, and then awaited into AddDetAsync, so
                            // lines are added in source order.
                            var depo = await OrderDetailBusiness.OrderDetailFactoryAsync(contextGuid, destination, token, tranName);
                            var orderDetail = await DepotReceiptDetailMapper.Instance.MapAsync(contextGuid, item, depo, tranName, token);
                            await destination.AddDetAsync(orderDetail, EnSystem.Inventory, true, token);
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
        /// Both list forms hand the items to MapperUtilities with this mapper. The destination
        /// list's element type selects the overload.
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
