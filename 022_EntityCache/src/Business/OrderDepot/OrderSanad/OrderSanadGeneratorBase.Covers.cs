/*
 * Four protected entry points differ only in the DocumentDet tag, which side the order's account
 * takes, and whether an amount is posted, and each one delegates to AddLineCoversAsync. That
 * helper appends rows to the list the caller passes in, so rows from other cover methods already
 * in that list are kept. The voucher's Id2 is read once per call and shared by every row. A
 * failure is logged and rethrown, and any rows appended before it stay in the caller's list.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    /// <summary>
    /// Cover rows of the document types whose voucher is built by the waste and consignment
    /// methods, and of the pre-invoice, on the pattern of the sale and purchase-request covers:
    /// one row per line, carrying the line's product, quantity and price. Waste and consignment out
    /// put the line's RowSum on the order's account against the product account, consignment in
    /// the other way round; a pre-invoice posts nothing, so its rows carry no amount.
    /// </summary>
    public abstract partial class OrderSanadGeneratorBase
    {
        protected Task GetZayeatCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
            => AddLineCoversAsync(order, list, system, token, tranName, DocumentDet.ChangeToBuy, orderOnDebit: true, posted: true);

        protected Task GetAmaniKhorojCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
            => AddLineCoversAsync(order, list, system, token, tranName, DocumentDet.TempDispatch, orderOnDebit: true, posted: true);

        /// <summary>
        /// orderOnDebit is false here, so the product ledger and the line's product detail go on
        /// the debit side and the order's account goes on the credit side.
        /// </summary>
        protected Task GetAmaniVorodCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
            => AddLineCoversAsync(order, list, system, token, tranName, DocumentDet.TempReceipt, orderOnDebit: false, posted: true);

        /// <summary>
        /// posted is false, so every row gets Debit 0 even though both ledgers are still filled in.
        /// </summary>
        protected Task GetPishFactorCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
            => AddLineCoversAsync(order, list, system, token, tranName, DocumentDet.PreFactorDet, orderOnDebit: true, posted: false);

        /// <summary>
        /// Credit is always 0 and the amount sits in Debit, so the direction is carried by which
        /// ledger is placed on which side. For example, a line with RowSum 1200 under consignment
        /// in gets Debit 1200, with the product ledger as DebitMoeinGuid.
        /// </summary>
        private async Task AddLineCoversAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system,
            CancellationToken token, string tranName, DocumentDet asType, bool orderOnDebit, bool posted)
        {
            try
            {
                // Id2 is awaited once before the loop rather than once per line.
                var id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false);
                // A null ListKala throws here, and the exception reaches the catch below. An empty
                // list adds nothing.
                foreach (var row in order.ListKala)
                {
                    // The product detail account is resolved per line, so lines for different
                    // products get different detail accounts on the product side.
                    var productTafsilGuid = await row.GetProductTafsilGuidAsync(token).ConfigureAwait(false);
                    // Each row gets a fresh Guid and its own DateTime.Now stamp, and a null V2Qt
                    // becomes 0. When SteppedDiscount is non-empty, it is appended to the row
                    // description after ForceLTR.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = orderOnDebit ? order.MoeinGuid : order.ProductMoeinGuid,
                        DebitTafsilGuid = orderOnDebit ? order.TafsilGuid : productTafsilGuid,
                        CreditMoeinGuid = orderOnDebit ? order.ProductMoeinGuid : order.MoeinGuid,
                        CreditTafsilGuid = orderOnDebit ? productTafsilGuid : order.TafsilGuid,
                        Date = order.GetDate(),
                        DateMoaser = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = asType,
                        AsTypeDocument = order.FactorType,
                        Debit = posted ? row.RowSum : 0,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = id2,
                        SanadDesc = order.Description,
                        RDesc = string.IsNullOrEmpty(row.SteppedDiscount) ? row.Description : row.Description + " (تخفیف: " + ForceLTR(row.SteppedDiscount) + " درصد)",
                        DetailGuid = row.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = row.DecimalGuid,
                        DecimalPrice = row.DecimalPrice,
                        DecimalQt = row.DecimalQt,
                        DepotGuid = row.DepotGuid,
                        Modified = DateTime.Now,
                        Price = row.Price,
                        ProductGuid = row.ProductGuid,
                        Qt = row.Quantity,
                        Qt2 = row.V2Qt.GetValueOrDefault(),
                        RBazaryab = row.TotalVisitorPrice,
                        RDiscount = row.Discount,
                        Serial = row.Serial,
                        Status = true,
                        VahedGuid = row.VGuid,
                    });
                }
            }
            catch (Exception x)
            {
                // The exception is logged with an empty message, and throw then rethrows it with
                // its original stack.
                WebErrorLog.Instance.StartLog(x, "");
                throw;
            }
        }
    }
}
