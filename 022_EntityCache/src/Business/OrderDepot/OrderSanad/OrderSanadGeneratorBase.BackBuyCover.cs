/*
 * Builds the accounting-document rows for a return-of-purchase order and appends them to a
 * caller-supplied list. Each line item gets a debit row, plus a credit row when its row sum is
 * non-zero. Freight, municipal levy and discount each add a debit row and a matching credit row
 * when positive. Tax adds a single credit row. Every row copies the order's header data: context,
 * debit accounts, dates, document number and status, description and cashier. Any exception is
 * logged and rethrown, and rows already appended stay in the list.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Cache;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
    {
        /// <summary>
        /// Appends rows in a fixed order: item rows first, then freight, tax, levy and discount.
        /// The list is never cleared, so rows from earlier calls stay in front. The token and
        /// tranName are only forwarded to the awaited GetId2Async and GetProductTafsilGuidAsync
        /// calls; the method itself never checks the token. GetId2Async is awaited again for every
        /// row rather than once per order. An order with an empty ListKala still gets its charge
        /// rows.
        /// </summary>
        protected async Task GetBackBuyCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list
            , EnSystem system, CancellationToken token, string tranName)
        {
            // The try covers every append, so a failure part-way through leaves a partly filled
            // list behind, while the catch below still rethrows to the caller.
            try
            {
                // Each item yields one or two rows. Both rows share the item's Guid as DetailGuid,
                // so a reader of the list can pair them back to the same line item.
                foreach (var orderDetail in order.ListKala)
                {
                    // The item's debit row carries RowSumWithTax against the order's Moein and
                    // Tafsil accounts. The credit accounts are the order's ProductMoeinGuid and
                    // the item's own product Tafsil. When SteppedDiscount is null or empty, RDesc
                    // is just the item description. Otherwise the stepped-discount text is passed
                    // through ForceLTR and embedded in a suffix after the description. A null V2Qt
                    // becomes 0.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyProduct,
                        AsTypeDocument = order.FactorType,
                        Debit = orderDetail.RowSumWithTax,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.ProductMoeinGuid,
                        CreditTafsilGuid = await orderDetail.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = string.IsNullOrEmpty(orderDetail.SteppedDiscount) ? orderDetail.Description : orderDetail.Description + " (تخفیف: " + ForceLTR(orderDetail.SteppedDiscount) + " درصد)",
                        DateMoaser = order.GetDate(),
                        DetailGuid = orderDetail.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = orderDetail.DecimalGuid,
                        DecimalPrice = orderDetail.DecimalPrice,
                        DecimalQt = orderDetail.DecimalQt,
                        DepotGuid = orderDetail.DepotGuid,
                        Modified = DateTime.Now,
                        Price = orderDetail.Price,
                        ProductGuid = orderDetail.ProductGuid,
                        Qt = orderDetail.Quantity,
                        Qt2 = orderDetail.V2Qt ?? 0,
                        RBazaryab = orderDetail.TotalVisitorPrice,
                        RDiscount = orderDetail.Discount,
                        Serial = orderDetail.Serial,
                        Status = true,
                        VahedGuid = orderDetail.VGuid
                    });
                    // The credit row is skipped only when RowSum is exactly zero. A negative
                    // RowSum still produces it, and a zero RowSum drops the row even if the added
                    // cost or tax-impact amounts are non-zero. For example, RowSum 1000,
                    // TotalHazinePrice 50 and TaxImpactonCost 20 give Credit 1070. With RowSum 0,
                    // no credit row is added at all.
                    if (orderDetail.RowSum != 0)
                    {
                        // Apart from the amounts, this row copies the same item fields as the
                        // debit row: quantities, prices, depot, unit, serial and product Tafsil.
                        // The new Guid.NewGuid() and DateTime.Now are taken per row, so the two
                        // rows of one item get different Guid and Modified values.
                        list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                        {
                            DebitMoeinGuid = order.MoeinGuid,
                            DebitTafsilGuid = order.TafsilGuid,
                            Date = order.GetDate(),
                            AsGuid = order.Guid,
                            AsType = DocumentDet.ReturnBuyProduct,
                            AsTypeDocument = order.FactorType,
                            Debit = 0,
                            Credit = orderDetail.RowSum + orderDetail.TotalHazinePrice + orderDetail.TaxImpactonCost,
                            CashierGuid = order.UserAccGuid,
                            Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                            CreditMoeinGuid = order.ProductMoeinGuid,
                            CreditTafsilGuid = await orderDetail.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                            SanadNo = order.SanadNo,
                            SanadSt = order.SanadSt,
                            SanadDesc = order.Description,
                            RDesc = string.IsNullOrEmpty(orderDetail.SteppedDiscount) ? orderDetail.Description : orderDetail.Description + " (تخفیف: " + ForceLTR(orderDetail.SteppedDiscount) + " درصد)",
                            DateMoaser = order.GetDate(),
                            DetailGuid = orderDetail.Guid,
                            Guid = Guid.NewGuid(),
                            DecimalGuid = orderDetail.DecimalGuid,
                            DecimalPrice = orderDetail.DecimalPrice,
                            DecimalQt = orderDetail.DecimalQt,
                            DepotGuid = orderDetail.DepotGuid,
                            Modified = DateTime.Now,
                            Price = orderDetail.Price,
                            ProductGuid = orderDetail.ProductGuid,
                            Qt = orderDetail.Quantity,
                            Qt2 = orderDetail.V2Qt ?? 0,
                            RBazaryab = orderDetail.TotalVisitorPrice,
                            RDiscount = orderDetail.Discount,
                            Serial = orderDetail.Serial,
                            Status = true,
                            VahedGuid = orderDetail.VGuid
                        });
                    }
                }
                // Freight is included only when Keraye is strictly positive, so zero or negative
                // amounts add nothing. When included, the same amount is written once as a debit
                // and once as a credit.
                if (order.Keraye > 0)
                {
                    // The freight debit row has no product, depot, unit or quantity data, and its
                    // DetailGuid is the order Guid rather than an item Guid. Its credit side uses
                    // FareMoeinGuid and FareTafsilGuid. Only this row of the pair carries a
                    // description, the translated freight label from GetTranslate.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyKeraye,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Keraye,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.FareMoeinGuid,
                        CreditTafsilGuid = order.FareTafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = GetTranslate("کرایه"),
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    // The mirror credit row uses the same freight amount and the same account
                    // pairs as the debit row. Because the two amounts are equal, the pair adds the
                    // same amount to the debit and credit totals. RDesc is left empty here.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {

                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyKeraye,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Keraye,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.FareMoeinGuid,
                        CreditTafsilGuid = order.FareTafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = "",
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }
                // Tax is added only when positive, and unlike freight, levy and discount it
                // produces a single row. That row credits order.Tax to TaxMoeinGuid and
                // TaxTafsilGuid, and this method adds no matching tax debit row.
                if (order.Tax > 0)
                {
                    // The tax row is an order-level row like the freight rows: DetailGuid is the
                    // order Guid, the item fields are null or zero, and Serial is an empty string.
                    // Its Debit is 0, so the full tax amount appears only on the credit side.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyTax,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Tax,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.TaxMoeinGuid,
                        CreditTafsilGuid = order.TaxTafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = "",
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }
                // The levy (Avarez) pair follows the same pattern as freight: strictly positive
                // amounts only, one debit and one credit row for the same amount. The rows are
                // tagged with DocumentDet.Abarez rather than a ReturnBuy-specific type.
                if (order.Avarez > 0)
                {
                    // The levy debit row uses AvarezMoeinGuid and AvarezTafsilGuid as its
                    // credit-side accounts. It carries the translated municipal-levy label from
                    // GetTranslate as its description.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Abarez,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Avarez,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.AvarezMoeinGuid,
                        CreditTafsilGuid = order.AvarezTafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = GetTranslate("عوارض شهرداری"),
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    // The levy credit row mirrors the debit row with the same amount and accounts.
                    // Its description is empty, matching the freight pair where only the debit row
                    // is labelled.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {

                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Abarez,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Avarez,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.AvarezMoeinGuid,
                        CreditTafsilGuid = order.AvarezTafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = "",
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }
                // The discount pair is added only when Discount is strictly positive. Unlike every
                // other row here, the debit side is the discount account (DiscountMoeinGuid and
                // DiscountTafsilGuid) and the credit side is the order's own Moein and Tafsil
                // accounts.
                if (order.Discount > 0)
                {
                    // The discount debit row has an empty description. That is the opposite of the
                    // freight and levy pairs, where the debit row carries the label.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.DiscountMoeinGuid,
                        DebitTafsilGuid = order.DiscountTafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyDiscount,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Discount,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.MoeinGuid,
                        CreditTafsilGuid = order.TafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = "",
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                    // The discount credit row carries the translated discount label. It repeats
                    // the same swapped account pairs as the debit row, so both rows of the pair
                    // reference the same four account Guids.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {

                        DebitMoeinGuid = order.DiscountMoeinGuid,
                        DebitTafsilGuid = order.DiscountTafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.ReturnBuyDiscount,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Discount,
                        CashierGuid = order.UserAccGuid,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.MoeinGuid,
                        CreditTafsilGuid = order.TafsilGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        SanadDesc = order.Description,
                        RDesc = GetTranslate("تخفیف"),
                        DateMoaser = order.GetDate(),
                        DetailGuid = order.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true,
                        VahedGuid = null
                    });
                }
            }
            catch (Exception ex)
            {
                // Records the exception through the shared WebErrorLog instance before it leaves
                // the method. Failures from GetId2Async, GetProductTafsilGuidAsync or GetDate are
                // therefore logged here as well as surfacing to the caller.
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw rethrows with the original stack trace preserved. The caller still
                // sees the failure, along with whatever rows were already appended to its list.
                throw;
            }
        }
    }
}
