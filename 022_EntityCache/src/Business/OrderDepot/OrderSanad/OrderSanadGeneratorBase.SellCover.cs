/*
 * Builds the accounting line entries for a sell order and appends them, as
 * ViewSanadDetailCoverBusiness objects, to the list the caller passes in. Each product and service
 * row adds a debit entry and, when its RowSum is nonzero, a credit entry. After the rows, the
 * order-level amounts Keraye, Avarez and Discount each add a debit/credit pair, Tax adds one
 * credit entry, and each of B1 to B4 adds one credit entry whose text includes a name fetched
 * through TafsilBusiness. Every entry copies the order's shared header values (ContextGuid,
 * GetDate(), Guid, FactorType, SanadNo, SanadSt, UserAccGuid) and awaits order.GetId2Async once
 * for itself. Entries are appended in fixed section order, and any exception is logged through
 * WebErrorLog and rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Exceptions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public abstract partial class OrderSanadGeneratorBase : IOrderSanadGenerator
    {
        /// <summary>
        /// Returns nothing: the result is the entries appended to list, which must be non-null.
        /// system, tranName and token are passed on to GetId2Async and TafsilBusiness.GetAsync, and
        /// token also goes to each row's GetProductTafsilGuidAsync. order.ListProduct and
        /// order.ListService are enumerated directly, so a null collection throws inside the try
        /// and is logged and rethrown. Being protected virtual, a derived generator can override or
        /// wrap this layout.
        /// </summary>
        protected virtual async Task GetSellCoverAsync(OrderBusiness order, List<ViewSanadDetailCoverBusiness> list, EnSystem system, CancellationToken token, string tranName)
        {
            // A single try covers every section, so a failure in any awaited lookup, including
            // cancellation through token, reaches the catch below and is logged before it
            // propagates.
            try
            {
                #region خرید کالا

                // Product rows are handled in list order, and each row yields one or two entries.
                // An empty ListProduct adds nothing and control moves to the services section.
                foreach (var item in order.ListProduct)
                {
                    // Debit entry for the row: Debit is RowSumWithTax on the order's
                    // MoeinGuid/TafsilGuid, and the credit side names ProductMoeinGuid and the
                    // row's tafsil. RDesc is the plain Description when SteppedDiscount is null or
                    // empty; otherwise the SteppedDiscount text, passed through ForceLTR, is added
                    // in parentheses between two fixed labels. A null V2Qt is stored as Qt2 = 0.
                    // GetProductTafsilGuidAsync is awaited separately for this entry and again for
                    // the credit entry below.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Product,
                        AsTypeDocument = order.FactorType,
                        Debit = item.RowSumWithTax,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.ProductMoeinGuid,
                        CreditTafsilGuid = await item.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                        SanadDesc = order.Description,
                        RDesc = string.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
                        DateMoaser = order.GetDate(),
                        DetailGuid = item.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = item.DecimalGuid,
                        DecimalPrice = item.DecimalPrice,
                        DecimalQt = item.DecimalQt,
                        DepotGuid = item.DepotGuid,
                        Modified = DateTime.Now,
                        Price = item.Price,
                        ProductGuid = item.ProductGuid,
                        Qt2 = item.V2Qt ?? 0,
                        Qt = item.Quantity,
                        RBazaryab = item.TotalVisitorPrice,
                        RDiscount = item.Discount,
                        Serial = item.Serial,
                        Status = true,
                        VahedGuid = item.VGuid,
                    });

                    // The test is inequality, not "greater than". A row with RowSum exactly 0
                    // keeps only its debit entry, while a negative RowSum still adds the credit
                    // entry below with a negative or reduced Credit.
                    if (item.RowSum != 0)
                    {
                        // Credit entry for the row. It is identical to the debit entry except for
                        // the amounts and a fresh Guid and Modified time. Credit = RowSum -
                        // TotalVisitorPrice + TaxImpactonCost; for example, RowSum 1000,
                        // TotalVisitorPrice 50 and TaxImpactonCost 20 give Credit 970. The
                        // subtracted visitor amount is still recorded on this entry as RBazaryab.
                        list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                        {
                            DebitMoeinGuid = order.MoeinGuid,
                            DebitTafsilGuid = order.TafsilGuid,
                            Date = order.GetDate(),
                            AsGuid = order.Guid,
                            AsType = DocumentDet.Sell_Product,
                            AsTypeDocument = order.FactorType,
                            Debit = 0,
                            Credit = item.RowSum - item.TotalVisitorPrice + item.TaxImpactonCost,
                            CashierGuid = order.UserAccGuid,
                            SanadNo = order.SanadNo,
                            SanadSt = order.SanadSt,
                            Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                            CreditMoeinGuid = order.ProductMoeinGuid,
                            CreditTafsilGuid = await item.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                            SanadDesc = order.Description,
                            RDesc = string.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
                            DateMoaser = order.GetDate(),
                            DetailGuid = item.Guid,
                            Guid = Guid.NewGuid(),
                            DecimalGuid = item.DecimalGuid,
                            DecimalPrice = item.DecimalPrice,
                            DecimalQt = item.DecimalQt,
                            DepotGuid = item.DepotGuid,
                            Modified = DateTime.Now,
                            Price = item.Price,
                            ProductGuid = item.ProductGuid,
                            Qt2 = item.V2Qt ?? 0,
                            Qt = item.Quantity,
                            RBazaryab = item.TotalVisitorPrice,
                            RDiscount = item.Discount,
                            Serial = item.Serial,
                            Status = true,
                            VahedGuid = item.VGuid,
                        });
                    }
                }

                #endregion

                #region خدمت

                // Service rows follow the same one-or-two-entry pattern as products and are
                // appended after all product entries. The only account difference is
                // CreditMoeinGuid = order.ServiceMoeinGuid. AsType stays DocumentDet.Sell_Product,
                // and the tafsil still comes from each row's GetProductTafsilGuidAsync.
                foreach (var item in order.ListService)
                {
                    // Debit entry for the service row: Debit = RowSumWithTax, with the RDesc
                    // stepped-discount suffix built in the same way as for products.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Product,
                        AsTypeDocument = order.FactorType,
                        Debit = item.RowSumWithTax,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.ServiceMoeinGuid,
                        CreditTafsilGuid = await item.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                        SanadDesc = order.Description,
                        RDesc = string.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
                        DateMoaser = order.GetDate(),
                        DetailGuid = item.Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = item.DecimalGuid,
                        DecimalPrice = item.DecimalPrice,
                        DecimalQt = item.DecimalQt,
                        DepotGuid = item.DepotGuid,
                        Modified = DateTime.Now,
                        Price = item.Price,
                        ProductGuid = item.ProductGuid,
                        Qt2 = item.V2Qt ?? 0,
                        Qt = item.Quantity,
                        RBazaryab = item.TotalVisitorPrice,
                        RDiscount = item.Discount,
                        Serial = item.Serial,
                        Status = true,
                        VahedGuid = item.VGuid,
                    });

                    // Same nonzero RowSum guard as for products: a zero-sum service row
                    // contributes only its debit entry.
                    if (item.RowSum != 0)
                    {
                        // Credit entry for the service row, using the same formula as for
                        // products. With TotalVisitorPrice 0 and TaxImpactonCost 0, Credit equals
                        // RowSum exactly; with RowSum 500, TotalVisitorPrice 0 and TaxImpactonCost
                        // 10, Credit is 510.
                        list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                        {
                            DebitMoeinGuid = order.MoeinGuid,
                            DebitTafsilGuid = order.TafsilGuid,
                            Date = order.GetDate(),
                            AsGuid = order.Guid,
                            AsType = DocumentDet.Sell_Product,
                            AsTypeDocument = order.FactorType,
                            Debit = 0,
                            Credit = item.RowSum - item.TotalVisitorPrice + item.TaxImpactonCost,
                            CashierGuid = order.UserAccGuid,
                            SanadNo = order.SanadNo,
                            SanadSt = order.SanadSt,
                            Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                            CreditMoeinGuid = order.ServiceMoeinGuid,
                            CreditTafsilGuid = await item.GetProductTafsilGuidAsync(token).ConfigureAwait(false),
                            SanadDesc = order.Description,
                            RDesc = string.IsNullOrEmpty(item.SteppedDiscount) ? item.Description : item.Description + " (تخفیف: " + ForceLTR(item.SteppedDiscount) + " درصد)",
                            DateMoaser = order.GetDate(),
                            DetailGuid = item.Guid,
                            Guid = Guid.NewGuid(),
                            DecimalGuid = item.DecimalGuid,
                            DecimalPrice = item.DecimalPrice,
                            DecimalQt = item.DecimalQt,
                            DepotGuid = item.DepotGuid,
                            Modified = DateTime.Now,
                            Price = item.Price,
                            ProductGuid = item.ProductGuid,
                            Qt2 = item.V2Qt ?? 0,
                            Qt = item.Quantity,
                            RBazaryab = item.TotalVisitorPrice,
                            RDiscount = item.Discount,
                            Serial = item.Serial,
                            Status = true,
                            VahedGuid = item.VGuid,
                        });
                    }
                }

                #endregion

                #region کرایه

                // Only a strictly positive Keraye adds entries. Zero or a negative value skips the
                // whole section, so no zero-amount lines are produced.
                if (order.Keraye > 0)
                {
                    // First of the Keraye pair: Debit = Keraye, with the order's accounts on the
                    // debit side and FareMoeinGuid/FareTafsilGuid on the credit side. Because no
                    // row is involved, DetailGuid is the order's own Guid and every
                    // product-related field is null, zero or an empty string. AsType Sell_Keraye
                    // marks both entries of the pair.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Keraye,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Keraye,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.FareMoeinGuid,
                        CreditTafsilGuid = order.FareTafsilGuid,
                        SanadDesc = order.Description,
                        RDesc = "کرایه",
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
                        VahedGuid = null,
                    });

                    // Second of the pair: the same Keraye amount moved to Credit, with the same
                    // account pair and an empty RDesc. For example, Keraye 300 yields a Debit-300
                    // entry followed by a Credit-300 entry.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Keraye,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Keraye,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.FareMoeinGuid,
                        CreditTafsilGuid = order.FareTafsilGuid,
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
                        VahedGuid = null,
                    });
                }

                #endregion

                #region مالیات

                // Tax is added only when it is strictly positive.
                if (order.Tax > 0)
                {
                    // A single entry is added for Tax: Credit = order.Tax, on
                    // TaxMoeinGuid/TaxTafsilGuid, with Debit 0 and the order's accounts as the
                    // debit-side references. Like the other order-level entries, it carries no
                    // product, depot or quantity data.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Tax,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Tax,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.TaxMoeinGuid,
                        CreditTafsilGuid = order.TaxTafsilGuid,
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
                        VahedGuid = null,
                    });
                }

                #endregion

                #region عوارض

                // Avarez is added only when it is strictly positive; zero or negative adds
                // nothing.
                if (order.Avarez > 0)
                {
                    // Debit half of the Avarez pair: Debit = Avarez, crediting
                    // AvarezMoeinGuid/AvarezTafsilGuid. Its RDesc is a fixed label passed through
                    // PacketParser.Utilities.GetTranslate, so the stored text depends on the
                    // current translation.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Avarez,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Avarez,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.AvarezMoeinGuid,
                        CreditTafsilGuid = order.AvarezTafsilGuid,
                        SanadDesc = order.Description,
                        RDesc = PacketParser.Utilities.GetTranslate("عوارض شهرداری"),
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
                        VahedGuid = null,
                    });

                    // Credit half of the pair: the same Avarez amount on the same accounts, with
                    // an empty RDesc. Avarez 40 gives one Debit-40 entry and one Credit-40 entry.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Avarez,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Avarez,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.AvarezMoeinGuid,
                        CreditTafsilGuid = order.AvarezTafsilGuid,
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
                        VahedGuid = null,
                    });
                }

                #endregion

                #region بازاریابان

                // B1 to B4 are tested independently, so this section adds between zero and four
                // entries, one per strictly positive amount, in the order B1, B2, B3, B4.
                if (order.B1 > 0)
                {
                    #region B1

                    // Looks up the record for order.TafsilGuid, the same debit-side tafsil that
                    // every entry carries, so the name shown in the descriptions below is that
                    // record's Name. The lookup is awaited in this block and repeated in each
                    // later B block.
                    var tafsil = await TafsilBusiness.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);

                    // Only a credit entry is written for B1: Credit = B1 on
                    // B1MoeinGuid/B1TafsilGuid, with AsType Sell_MarketerVisitor. SanadDesc is the
                    // translated label, the name in parentheses, then order.Description. Because
                    // of tafsil?.Name, a null lookup result leaves empty parentheses, as in "label
                    // () description", instead of throwing.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_MarketerVisitor,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.B1,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.B1MoeinGuid,
                        CreditTafsilGuid = order.B1TafsilGuid,
                        SanadDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ") " + order.Description,
                        RDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ")",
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
                        VahedGuid = null,
                    });

                    #endregion
                }

                // Same positive-only test for B2, independent of whether B1 produced an entry.
                if (order.B2 > 0)
                {
                    #region B2

                    // A separate lookup of the same order.TafsilGuid record, held in this block's
                    // own tafsil variable.
                    var tafsil = await TafsilBusiness.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);

                    // B2 credit entry, built like the B1 entry but crediting
                    // B2MoeinGuid/B2TafsilGuid with Credit = B2. For example, B1 = 0 and B2 = 75
                    // leave this as the only marketer entry in the list.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_MarketerVisitor,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.B2,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.B2MoeinGuid,
                        CreditTafsilGuid = order.B2TafsilGuid,
                        SanadDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ") " + order.Description,
                        RDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ")",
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
                        VahedGuid = null,
                    });

                    #endregion
                }

                // Same positive-only test for B3.
                if (order.B3 > 0)
                {
                    #region B3

                    // Fresh lookup of the order.TafsilGuid record for the B3 descriptions.
                    var tafsil = await TafsilBusiness.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);

                    // B3 credit entry on B3MoeinGuid/B3TafsilGuid with Credit = B3; SanadDesc and
                    // RDesc are built exactly as for B1 and B2, through GetTranslate.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_MarketerVisitor,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.B3,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.B3MoeinGuid,
                        CreditTafsilGuid = order.B3TafsilGuid,
                        SanadDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ") " + order.Description,
                        RDesc = PacketParser.Utilities.GetTranslate("بازاریابی") + " (" + tafsil?.Name + ")",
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
                        VahedGuid = null,
                    });

                    #endregion
                }

                // Same positive-only test for B4.
                if (order.B4 > 0)
                {
                    #region B4

                    // Fresh lookup of the order.TafsilGuid record for the B4 descriptions.
                    var tafsil = await TafsilBusiness.GetAsync(order.ContextGuid, system, order.TafsilGuid, token, tranName).ConfigureAwait(false);

                    // B4 credit entry on B4MoeinGuid/B4TafsilGuid with Credit = B4. Unlike B1 to
                    // B3, SanadDesc and RDesc here concatenate the literal label directly without
                    // calling GetTranslate, so this text stays the same whatever the current
                    // translation is.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.MoeinGuid,
                        DebitTafsilGuid = order.TafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_MarketerVisitor,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.B4,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.B4MoeinGuid,
                        CreditTafsilGuid = order.B4TafsilGuid,
                        SanadDesc = "بازاریابی (" + tafsil?.Name + ") " + order.Description,
                        RDesc = "بازاریابی (" + tafsil?.Name + ")",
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
                        VahedGuid = null,
                    });

                    #endregion
                }

                #endregion

                #region تخفیف

                // Discount is added only when it is strictly positive.
                if (order.Discount > 0)
                {
                    // Debit half of the discount pair. Here the account sides are swapped compared
                    // with every other section: DiscountMoeinGuid/DiscountTafsilGuid are the debit
                    // accounts and the order's MoeinGuid/TafsilGuid are the credit accounts. Debit
                    // = Discount.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.DiscountMoeinGuid,
                        DebitTafsilGuid = order.DiscountTafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Discount,
                        AsTypeDocument = order.FactorType,
                        Debit = order.Discount,
                        Credit = 0,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.MoeinGuid,
                        CreditTafsilGuid = order.TafsilGuid,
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
                        VahedGuid = null,
                    });

                    // Credit half of the pair: the same Discount amount on the same swapped
                    // accounts, with a translated label as RDesc. Discount 200 yields one
                    // Debit-200 entry followed by one Credit-200 entry.
                    list.Add(new ViewSanadDetailCoverBusiness(order.ContextGuid)
                    {
                        DebitMoeinGuid = order.DiscountMoeinGuid,
                        DebitTafsilGuid = order.DiscountTafsilGuid,
                        Date = order.GetDate(),
                        AsGuid = order.Guid,
                        AsType = DocumentDet.Sell_Discount,
                        AsTypeDocument = order.FactorType,
                        Debit = 0,
                        Credit = order.Discount,
                        CashierGuid = order.UserAccGuid,
                        SanadNo = order.SanadNo,
                        SanadSt = order.SanadSt,
                        Id2 = await order.GetId2Async(system, tranName, token).ConfigureAwait(false),
                        CreditMoeinGuid = order.MoeinGuid,
                        CreditTafsilGuid = order.TafsilGuid,
                        SanadDesc = order.Description,
                        RDesc = PacketParser.Utilities.GetTranslate("تخفیف"),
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
                        VahedGuid = null,
                    });
                }

                #endregion
            }
            catch (Exception e) {
                // The exception is logged and then rethrown with a bare throw, which keeps the
                // original stack trace. Entries appended before the failure stay in the caller's
                // list, so a caller that catches this should not treat the list as complete.
                WebErrorLog.Instance.StartLog(e); throw; }
        }
    }
}
