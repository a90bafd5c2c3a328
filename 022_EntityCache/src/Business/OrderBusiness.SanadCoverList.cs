/*
 * Converts one order and its items into the flat list of voucher detail rows that a voucher is
 * built from. Every row has the same shape: a fresh Guid, the order's Guid as AsGuid, GetDate() as
 * both Date and DateMoaser, DateTime.Now as Modified, and Status true. Item rows point DetailGuid
 * at the item and copy its quantity, price, decimal and depot fields. Order-level rows point
 * DetailGuid at the order and zero those fields. Generated rows take Id2 from a separate
 * GetId2Async call per row, while rows copied from ListSanad_Det use SanadNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business
{
    public partial class OrderBusiness
    {
        /// <summary>
        /// Builds the voucher rows for this order, choosing the row set from FactorType, then adds
        /// one row per entry of ListSanad_Det. Every row carries both a debit and a credit account
        /// pair, and whether it posts to the debit or credit side depends only on which of Debit
        /// and Credit is non-zero. Charges are mostly posted as two rows with the same amount, one
        /// on each side. For the Bcb_Client system the result is null rather than an empty list, so
        /// callers must check for null before iterating.
        /// </summary>
        public async Task<List<Accounting.Sanad.ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
        {
            // The monitor is declared with a using declaration, so it is disposed when the method
            // exits on every path: the early null return, the normal return, and the rethrow from
            // the catch block.
            using var monotor = new JaegerMonitor(nameof(GetSanadCoverListAsync));
            // Any exception from a lookup, an awaited call or the row construction ends up in the
            // catch below and is rethrown. The half-built list is discarded, so a caller never
            // receives a partial voucher.
            try
            {
                // Bcb_Client gets no voucher rows at all, not even the ListSanad_Det rows appended
                // after the switch. The check runs before anything is awaited, so no lookups
                // happen for that system.
                if (system == EnSystem.Bcb_Client)
                {
                    // This returns null, not an empty list. Code that counts or enumerates the
                    // result has to handle both null and an empty list.
                    return null;
                }

                // A single list collects the rows in a fixed order: the FactorType-specific rows
                // first, then the ListSanad_Det rows. Anything that reads rows by position depends
                // on this order.
                var ordersSanadCoverList = new List<Accounting.Sanad.ViewSanadDetailCoverBusiness>();
                // A FactorType that matches none of the cases adds no rows here. Execution still
                // falls through to the ListSanad_Det block, so such an order can produce a list
                // holding only its own detail rows, or an empty list.
                switch (this.FactorType)
                {
                    // Receive-product document. For each item the debit row posts the full RowSum
                    // and the credit row posts RowSum minus TotalVisitorPrice. Order-level
                    // discount, freight, tax and municipal charge each post a matching
                    // debit/credit pair. Marketer amounts B1 to B4 post credit-only rows.
                    case Document.DaryaftKala:
                        {
                            // An empty ListKala adds no item rows, but the order-level blocks
                            // below still run on their own amounts. Items are processed in list
                            // order, and each awaits its lookups one after another, not in
                            // parallel.
                            foreach (var item in ListKala)
                            {
                                // This debit row is added for every item, including one whose
                                // RowSum is zero. A zero-sum item therefore leaves a row with
                                // Debit 0 and Credit 0 and no credit partner, because the next
                                // block requires a non-zero RowSum. GetId2Async and
                                // GetDepotGuidAsync are awaited again for every row, so no value
                                // is shared between the rows of one item.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ReceiveProductDebtor,
                                    AsTypeDocument = this.FactorType,
                                    Debit = item.RowSum,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid
                                });
                                // The credit side is reduced by the item's marketer share. For
                                // example, RowSum 1,000,000 and TotalVisitorPrice 50,000 give a
                                // debit of 1,000,000 here and a credit of 950,000. The condition
                                // tests only RowSum, so a non-zero RowSum with an equal
                                // TotalVisitorPrice still adds a credit row of 0.
                                if (item.RowSum != decimal.Zero)
                                {
                                    // This row uses the same two account pairs, AsType and item
                                    // fields as the debit row above. Only the amounts and the
                                    // separately awaited Id2 and depot values differ, so the two
                                    // rows are told apart by which amount is non-zero. RBazaryab
                                    // carries TotalVisitorPrice on both rows, so the subtracted
                                    // share stays visible on each. Across items, the item rows
                                    // leave debit above credit by the summed shares. For example,
                                    // shares of 50,000 and 20,000 on two items leave 70,000 that
                                    // the item rows do not balance.
                                    ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                    {

                                        DebitMoeinGuid = this.MoeinGuid,
                                        DebitTafsilGuid = this.TafsilGuid,
                                        Date = this.GetDate(),
                                        AsGuid = this.Guid,
                                        AsType = DocumentDet.ReceiveProductDebtor,
                                        AsTypeDocument = this.FactorType,
                                        Debit = decimal.Zero,
                                        Credit = item.RowSum - item.TotalVisitorPrice,
                                        CashierGuid = this.UserAccGuid,
                                        SanadNo = SanadNo,
                                        SanadSt = SanadSt,
                                        Id2 = await GetId2Async(system, tranName, token),
                                        CreditMoeinGuid = this.ProductMoeinGuid,
                                        CreditTafsilGuid = this.ProductTafsilGuid,
                                        SanadDesc = this.Description,
                                        RDesc = item.Description,
                                        DateMoaser = this.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = await item.GetDepotGuidAsync(token),
                                        Modified = DateTime.Now,
                                        Price = item.Price,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = "",
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });
                                }

                            }

                            // The discount is posted only when strictly positive, so zero or
                            // negative discounts add nothing. Both rows use the discount accounts
                            // on the debit side and the order's own accounts on the credit side,
                            // and both point DetailGuid at the order itself, not at an item.
                            if (this.Discount > decimal.Zero)
                            {
                                // Debit half of the discount pair. Its RDesc is empty, and the
                                // label is carried only by the credit half that follows.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.DiscountMoeinGuid,
                                    DebitTafsilGuid = this.DiscountTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ReceiveProductDebtorRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Discount,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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


                                // Credit half of the discount pair, with the same amount as the
                                // debit half. In this document type the discount label sits on
                                // this credit row. In the return, marketer and inquiry types the
                                // label sits on the debit row instead, so code that searches by
                                // RDesc must not assume a side.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.DiscountMoeinGuid,
                                    DebitTafsilGuid = this.DiscountTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ReceiveProductDebtorRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Discount,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "تخفیف",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Freight is posted only when positive. In this document type the
                            // debit account is the order's own account and the credit account is
                            // the fare account, the reverse of the return and marketer cases
                            // further down.
                            if (this.Keraye > decimal.Zero)
                            {
                                // Debit half of the freight pair. It carries the freight label in
                                // RDesc, and its partner row leaves RDesc empty.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesKerayeh,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Keraye,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.FareMoeinGuid,
                                    CreditTafsilGuid = this.FareTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "کرایه",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the freight pair, with the same amount and the
                                // same two account pairs as the debit half. Only the Debit and
                                // Credit fields differ.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesKerayeh,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Keraye,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.FareMoeinGuid,
                                    CreditTafsilGuid = this.FareTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Value added tax is posted only when positive. The order's account is
                            // debited and the tax account is credited, each in its own row of the
                            // pair.
                            if (this.Tax > decimal.Zero)
                            {
                                // Debit half of the tax pair, labelled in RDesc. The amount is the
                                // order-level Tax as a whole. Tax is not split across items here.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Tax,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.TaxMoeinGuid,
                                    CreditTafsilGuid = this.TaxTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "مالیات ارزش افزوده",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the tax pair. It has the same amount as the debit
                                // half and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Tax,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.TaxMoeinGuid,
                                    CreditTafsilGuid = this.TaxTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // The municipal charge is posted only when positive. The order's
                            // account is debited and the Avarez account is credited.
                            if (this.Avarez > decimal.Zero)
                            {
                                // Debit half of the municipal charge pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Avarez,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.AvarezMoeinGuid,
                                    CreditTafsilGuid = this.AvarezTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "عوارض شهرداری",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the municipal charge pair, with the same amount
                                // as the debit half and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Avarez,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.AvarezMoeinGuid,
                                    CreditTafsilGuid = this.AvarezTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Marketer amount B1 is posted as a single credit row with no debit
                            // partner. The product account is given as the debit side and the B1
                            // account as the credit side. B2 to B4 below follow the same pattern
                            // with their own accounts, each only when strictly positive.
                            if (this.B1 > decimal.Zero)
                            {
                                // The name shown in the descriptions comes from the record for
                                // this.TafsilGuid. If the lookup returns null, the
                                // null-conditional access yields null and string concatenation
                                // treats it as empty, so the text keeps its empty parentheses
                                // instead of failing.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Credit-only row. Debit stays zero, so this row does not pair
                                // with any row added in this block. The description puts the
                                // marketer label and the looked-up name in front of the order
                                // description.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.VisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.B1,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.B1MoeinGuid,
                                    CreditTafsilGuid = this.B1TafsilGuid,

                                    SanadDesc = "بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B2 with the B2 accounts. The row is
                            // skipped when B2 is zero or negative.
                            if (this.B2 > decimal.Zero)
                            {
                                // This repeats the same lookup made for B1, with identical
                                // arguments. Each positive Bn costs one lookup call of its own.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Credit-only row for B2, built the same way as the B1 row apart
                                // from the amount and the credit accounts.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.VisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.B2,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.B2MoeinGuid,
                                    CreditTafsilGuid = this.B2TafsilGuid,

                                    SanadDesc = "بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B3 with the B3 accounts, and posted only
                            // when B3 is strictly positive.
                            if (this.B3 > decimal.Zero)
                            {
                                // A separate lookup with the same arguments as the B1 and B2
                                // blocks. A null result leaves the parentheses in the descriptions
                                // empty.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Credit-only row for B3. It carries the B3 credit accounts and
                                // the product accounts on the debit side.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.VisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.B3,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.B3MoeinGuid,
                                    CreditTafsilGuid = this.B3TafsilGuid,

                                    SanadDesc = "بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B4 with the B4 accounts, and posted only
                            // when B4 is strictly positive.
                            if (this.B4 > decimal.Zero)
                            {
                                // A separate lookup with the same arguments as the earlier Bn
                                // blocks.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);

                                // Credit-only row for B4, the last row this document type adds
                                // before the ListSanad_Det rows.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.VisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.B4,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.B4MoeinGuid,
                                    CreditTafsilGuid = this.B4TafsilGuid,
                                    SanadDesc = "بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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
                            // Leaves the FactorType switch. Each case ends in a break, so no
                            // case's rows are ever mixed with another's.
                            break;
                        }
                    // Sales return document. The product account is debited and the order's
                    // account is credited. Per-item rows use the full RowSum on both sides and
                    // never subtract TotalVisitorPrice, and RBazaryab is always zero. This case
                    // posts charges TotalHazine to TotalHazine5, and its discount, freight, tax
                    // and municipal rows use the reverse account direction from the receive case.
                    case Document.DaryaftAzForosh:
                        {
                            // An empty ListKala adds no item rows. The order-level charge blocks
                            // below still run.
                            foreach (var item in ListKala)
                            {
                                // Here it is the debit row that needs a non-zero RowSum, while the
                                // credit row below is always added. This is the opposite of the
                                // receive case, where the debit row is always added. A zero-sum
                                // item leaves a lone credit row of 0.
                                if (item.RowSum != decimal.Zero)
                                {
                                    // The seller's invoice number is appended to the description
                                    // only when SellerFactorNo is neither null nor empty.
                                    // Otherwise the order description is used unchanged. The same
                                    // rule applies to the credit row below.
                                    ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                    {

                                        DebitMoeinGuid = this.ProductMoeinGuid,
                                        DebitTafsilGuid = this.ProductTafsilGuid,
                                        Date = this.GetDate(),
                                        AsGuid = this.Guid,
                                        AsType = DocumentDet.SalesReturnProduct,
                                        AsTypeDocument = this.FactorType,
                                        Debit = item.RowSum,
                                        Credit = decimal.Zero,
                                        CashierGuid = this.UserAccGuid,
                                        SanadNo = SanadNo,
                                        SanadSt = SanadSt,
                                        Id2 = await GetId2Async(system, tranName, token),
                                        CreditMoeinGuid = this.MoeinGuid,
                                        CreditTafsilGuid = this.TafsilGuid,
                                        SanadDesc = string.IsNullOrEmpty(this.SellerFactorNo) ? this.Description : this.Description + " (شماره فاکتور فروشنده: " + this.SellerFactorNo + ")",
                                        RDesc = item.Description,
                                        DateMoaser = this.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = await item.GetDepotGuidAsync(token),
                                        Modified = DateTime.Now,
                                        Price = item.Price,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = decimal.Zero,
                                        RDiscount = item.Discount,
                                        Serial = "",
                                        Status = true,
                                        VahedGuid = item.VGuid

                                    });
                                }

                                // This credit row is added for every item, whatever its RowSum,
                                // and posts the full RowSum. RowSum 1,000,000 gives a credit of
                                // 1,000,000 here, paired with a debit of 1,000,000 above when
                                // RowSum is non-zero.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnProduct,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = item.RowSum,
                                    CashierGuid = this.UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = string.IsNullOrEmpty(this.SellerFactorNo) ? this.Description : this.Description + " (شماره فاکتور فروشنده: " + this.SellerFactorNo + ")",
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = decimal.Zero,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid

                                });
                            }

                            // TotalHazine is posted as one debit row with no paired credit in this
                            // block. The credit side of these charges comes from the TotalHazine1
                            // to TotalHazine5 rows, each checked on its own against zero.
                            if (this.TotalHazine > decimal.Zero)
                            {
                                // The credit account fields are null on this row, so only the
                                // product account is named. A consumer that requires both account
                                // pairs on every row has to allow for this.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.TotalHazine,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = null,
                                    CreditTafsilGuid = null,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // First of five credit-only charge rows. Each one posts its own
                            // TotalHazineN to its own HazineMoeinGuidN and HazineTafsilGuidN, and
                            // only when that amount is strictly positive.
                            if (this.TotalHazine1 > decimal.Zero)
                            {
                                // Credit-only row. Debit stays zero, and the product accounts
                                // stand as the nominal debit side.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalHazine1,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.HazineMoeinGuid1,
                                    CreditTafsilGuid = this.HazineTafsilGuid1,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Second charge credit, for TotalHazine2 with the second set of charge
                            // accounts. It is skipped when TotalHazine2 is zero or negative.
                            if (this.TotalHazine2 > decimal.Zero)
                            {
                                // Credit-only row built the same way as the TotalHazine1 row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalHazine2,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.HazineMoeinGuid2,
                                    CreditTafsilGuid = this.HazineTafsilGuid2,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Third charge credit, for TotalHazine3 with the third set of charge
                            // accounts, and posted only when positive.
                            if (this.TotalHazine3 > decimal.Zero)
                            {
                                // Credit-only row built the same way as the TotalHazine1 row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalHazine3,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.HazineMoeinGuid3,
                                    CreditTafsilGuid = this.HazineTafsilGuid3,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Fourth charge credit, for TotalHazine4 with the fourth set of charge
                            // accounts, and posted only when positive.
                            if (this.TotalHazine4 > decimal.Zero)
                            {
                                // Credit-only row built the same way as the TotalHazine1 row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalHazine4,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.HazineMoeinGuid4,
                                    CreditTafsilGuid = this.HazineTafsilGuid4,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Fifth and last charge credit, for TotalHazine5 with the fifth set of
                            // charge accounts, and posted only when positive.
                            if (this.TotalHazine5 > decimal.Zero)
                            {
                                // Credit-only row built the same way as the TotalHazine1 row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalHazine5,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.HazineMoeinGuid5,
                                    CreditTafsilGuid = this.HazineTafsilGuid5,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // The return discount is posted only when positive. The order's
                            // account sits on the debit side and the discount account on the
                            // credit side, the reverse of the receive case.
                            if (this.Discount > decimal.Zero)
                            {
                                // Debit half of the return discount pair. Here the label is on the
                                // debit row, not the credit row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Discount,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.DiscountMoeinGuid,
                                    CreditTafsilGuid = this.DiscountTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "تخفیف",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the return discount pair, with the same amount
                                // and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Discount,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.DiscountMoeinGuid,
                                    CreditTafsilGuid = this.DiscountTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Return freight is posted only when positive. The fare account is
                            // debited and the order's account credited, the reverse of the receive
                            // case.
                            if (this.Keraye > decimal.Zero)
                            {
                                // Debit half of the return freight pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.FareMoeinGuid,
                                    DebitTafsilGuid = this.FareTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnRent,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Keraye,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "کرایه",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the return freight pair, with the same amount and
                                // an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.FareMoeinGuid,
                                    DebitTafsilGuid = this.FareTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnRent,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Keraye,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Return tax is posted only when positive. The tax account is debited
                            // and the order's account credited.
                            if (this.Tax > decimal.Zero)
                            {
                                // Debit half of the return tax pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.TaxMoeinGuid,
                                    DebitTafsilGuid = this.TaxTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Tax,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "مالیات ارزش افزوده",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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
                                // Credit half of the return tax pair, with the same amount and an
                                // empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.TaxMoeinGuid,
                                    DebitTafsilGuid = this.TaxTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Tax,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // The return municipal charge is posted only when positive. The Avarez
                            // account is debited and the order's account credited.
                            if (this.Avarez > decimal.Zero)
                            {
                                // Debit half of the return municipal charge pair, labelled in
                                // RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.AvarezMoeinGuid,
                                    DebitTafsilGuid = this.AvarezTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnAvarez,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Avarez,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "عوارض شهرداری",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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
                                // Credit half of the return municipal charge pair, with the same
                                // amount and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.AvarezMoeinGuid,
                                    DebitTafsilGuid = this.AvarezTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SalesReturnAvarez,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Avarez,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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
                            // End of the sales return rows. This case posts no marketer rows.
                            break;
                        }
                    // Marketer (consignment) document. The product account is debited and the
                    // order's account credited. The item debit is reduced by TotalVisitorPrice
                    // while the item credit keeps the full RowSum. B1 to B4 post debit-only rows,
                    // where the receive case posts credit-only rows.
                    case Document.Bazaryab:
                        {
                            // An empty ListKala adds no item rows. Discount, freight, Bn, tax and
                            // municipal rows still depend only on their own order-level amounts.
                            foreach (var item in ListKala)
                            {
                                // The debit row needs a non-zero RowSum and the credit row below
                                // does not. A zero-sum item therefore leaves a lone credit row of
                                // 0.
                                if (item.RowSum != decimal.Zero)
                                {
                                    // The debit is reduced by the marketer share. RowSum 1,000,000
                                    // and TotalVisitorPrice 50,000 give a debit of 950,000 here
                                    // and a credit of 1,000,000 below. RBazaryab is written as
                                    // zero even though TotalVisitorPrice is used in the amount.
                                    ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                    {

                                        DebitMoeinGuid = this.ProductMoeinGuid,
                                        DebitTafsilGuid = this.ProductTafsilGuid,
                                        Date = this.GetDate(),
                                        AsGuid = this.Guid,
                                        AsType = DocumentDet.ConsignmentDebtor,
                                        AsTypeDocument = this.FactorType,
                                        Debit = item.RowSum - item.TotalVisitorPrice,
                                        Credit = decimal.Zero,
                                        CashierGuid = this.UserAccGuid,
                                        SanadNo = SanadNo,
                                        SanadSt = SanadSt,
                                        Id2 = await GetId2Async(system, tranName, token),
                                        CreditMoeinGuid = this.MoeinGuid,
                                        CreditTafsilGuid = this.TafsilGuid,
                                        SanadDesc = this.Description,
                                        RDesc = item.Description,
                                        DateMoaser = this.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = await item.GetDepotGuidAsync(token),
                                        Modified = DateTime.Now,
                                        Price = item.Price,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = decimal.Zero,
                                        RDiscount = item.Discount,
                                        Serial = "",
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });
                                }

                                // This credit row is always added and posts the full RowSum of the
                                // item.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentDebtor,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = item.RowSum,
                                    CashierGuid = this.UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = decimal.Zero,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid
                                });

                            }

                            // The consignment discount is posted only when positive. The order's
                            // account is debited and the discount account credited.
                            if (this.Discount > decimal.Zero)
                            {
                                // Debit half of the consignment discount pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentDebtorRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Discount,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.DiscountMoeinGuid,
                                    CreditTafsilGuid = this.DiscountTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "تخفیف",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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


                                // Credit half of the consignment discount pair, with the same
                                // amount and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentDebtorRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Discount,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.DiscountMoeinGuid,
                                    CreditTafsilGuid = this.DiscountTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Consignment freight is posted only when positive. The fare account
                            // is debited and the order's account credited.
                            if (this.Keraye > decimal.Zero)
                            {
                                // Debit half of the consignment freight pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.FareMoeinGuid,
                                    DebitTafsilGuid = this.FareTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentKerayeh,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Keraye,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "کرایه",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the consignment freight pair, with the same
                                // amount and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.FareMoeinGuid,
                                    DebitTafsilGuid = this.FareTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentKerayeh,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Keraye,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Marketer amount B1 is posted as a single debit row on the B1
                            // accounts, with the order's accounts as the credit side. This is the
                            // mirror of the credit-only B1 row in the receive case, and it is
                            // skipped unless B1 is strictly positive.
                            if (this.B1 > decimal.Zero)
                            {
                                // Name lookup for the descriptions. A null result leaves the
                                // parentheses empty instead of throwing.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Debit-only row. The descriptions use the deduction wording for
                                // the marketer label, unlike the receive case, so text matching
                                // has to cover both forms.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.B1MoeinGuid,
                                    DebitTafsilGuid = this.B1TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentVisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.B1,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = "کسر بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "کسر بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B2 with the B2 accounts on the debit
                            // side.
                            if (this.B2 > decimal.Zero)
                            {
                                // Repeats the lookup made for B1, with the same arguments.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Debit-only row for B2.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.B2MoeinGuid,
                                    DebitTafsilGuid = this.B2TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentVisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.B2,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = "کسر بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "کسر بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B3 with the B3 accounts on the debit
                            // side.
                            if (this.B3 > decimal.Zero)
                            {
                                // Repeats the lookup made for B1, with the same arguments.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                                // Debit-only row for B3.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.B3MoeinGuid,
                                    DebitTafsilGuid = this.B3TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentVisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.B3,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = "کسر بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "کسر بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Same rule as B1, applied to B4 with the B4 accounts on the debit
                            // side.
                            if (this.B4 > decimal.Zero)
                            {
                                // Repeats the lookup made for B1, with the same arguments.
                                var tafsil = await Accounting.TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);

                                // Debit-only row for B4.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.B4MoeinGuid,
                                    DebitTafsilGuid = this.B4TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentVisitorPrice,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.B4,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = "کسر بازاریابی (" + tafsil?.Name + ") " + this.Description,
                                    RDesc = "کسر بازاریابی (" + tafsil?.Name + ")",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Consignment tax is posted only when positive. The tax account is
                            // debited and the order's account credited.
                            if (this.Tax > decimal.Zero)
                            {
                                // Debit half of the consignment tax pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.TaxMoeinGuid,
                                    DebitTafsilGuid = this.TaxTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Tax,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "مالیات ارزش افزوده",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the consignment tax pair, with the same amount
                                // and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {
                                    DebitMoeinGuid = this.TaxMoeinGuid,
                                    DebitTafsilGuid = this.TaxTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Tax,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // The consignment municipal charge is posted only when positive. The
                            // Avarez account is debited and the order's account credited.
                            if (this.Avarez > decimal.Zero)
                            {
                                // Debit half of the consignment municipal charge pair, labelled in
                                // RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.AvarezMoeinGuid,
                                    DebitTafsilGuid = this.AvarezTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Avarez,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "عوارض شهرداری",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the consignment municipal charge pair, with the
                                // same amount and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.AvarezMoeinGuid,
                                    DebitTafsilGuid = this.AvarezTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.ConsignmentCharge,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Avarez,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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
                            // End of the consignment rows.
                            break;
                        }
                    // Item inquiry document. Account directions match the receive case: the
                    // order's account is debited and the product account credited. Unlike the
                    // receive case, the item credit keeps the full RowSum, and no marketer rows
                    // are posted.
                    case Document.EstelamKala:
                        {
                            // An empty ListKala adds no item rows. The order-level pairs below
                            // still run.
                            foreach (var item in ListKala)
                            {
                                // This debit row is added for every item, including a zero-sum
                                // one.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItems,
                                    AsTypeDocument = this.FactorType,
                                    Debit = item.RowSum,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid

                                });

                                // The credit row needs a non-zero RowSum and posts the full
                                // amount, so RowSum 1,000,000 gives a debit and a credit of
                                // 1,000,000 each. A zero-sum item leaves only the debit row of 0.
                                if (item.RowSum != decimal.Zero)
                                {
                                    // Unlike the receive case, nothing is subtracted here, even
                                    // though RBazaryab is still filled with TotalVisitorPrice. An
                                    // item with RowSum 1,000,000 and TotalVisitorPrice 50,000
                                    // posts 1,000,000 on this row, where the DaryaftKala credit
                                    // row would post 950,000. The row keeps the debit row's
                                    // accounts, with the order's account as the debit side and the
                                    // product account as the credit side, and the same
                                    // InquiryForItems tag, so the two item rows match on
                                    // everything but the amount fields.
                                    ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                    {

                                        DebitMoeinGuid = this.MoeinGuid,
                                        DebitTafsilGuid = this.TafsilGuid,
                                        Date = this.GetDate(),
                                        AsGuid = this.Guid,
                                        AsType = DocumentDet.InquiryForItems,
                                        AsTypeDocument = this.FactorType,
                                        Debit = decimal.Zero,
                                        Credit = item.RowSum,
                                        CashierGuid = UserAccGuid,
                                        SanadNo = SanadNo,
                                        SanadSt = SanadSt,
                                        Id2 = await GetId2Async(system, tranName, token),
                                        CreditMoeinGuid = this.ProductMoeinGuid,
                                        CreditTafsilGuid = this.ProductTafsilGuid,
                                        SanadDesc = this.Description,
                                        RDesc = item.Description,
                                        DateMoaser = this.GetDate(),
                                        DetailGuid = item.Guid,
                                        Guid = Guid.NewGuid(),
                                        DecimalGuid = item.DecimalGuid,
                                        DecimalPrice = item.DecimalPrice,
                                        DecimalQt = item.DecimalQt,
                                        DepotGuid = await item.GetDepotGuidAsync(token),
                                        Modified = DateTime.Now,
                                        Price = item.Price,
                                        ProductGuid = item.ProductGuid,
                                        Qt = item.Quantity,
                                        Qt2 = item.V2Qt ?? 0,
                                        RBazaryab = item.TotalVisitorPrice,
                                        RDiscount = item.Discount,
                                        Serial = "",
                                        Status = true,
                                        VahedGuid = item.VGuid
                                    });
                                }

                            }

                            // The inquiry discount is posted only when positive. The discount
                            // account is debited and the order's account credited, as in the
                            // receive case.
                            if (this.Discount > decimal.Zero)
                            {
                                // Debit half of the inquiry discount pair, with an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.DiscountMoeinGuid,
                                    DebitTafsilGuid = this.DiscountTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Discount,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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


                                // Credit half of the inquiry discount pair, carrying the label. As
                                // in the receive case, the label sits on the credit row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.DiscountMoeinGuid,
                                    DebitTafsilGuid = this.DiscountTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsRebate,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Discount,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "تخفیف",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Inquiry freight is posted only when positive. The order's account is
                            // debited and the fare account credited.
                            if (this.Keraye > decimal.Zero)
                            {
                                // Debit half of the inquiry freight pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsRent,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Keraye,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.FareMoeinGuid,
                                    CreditTafsilGuid = this.FareTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "کرایه",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the inquiry freight pair, with the same amount
                                // and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsRent,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Keraye,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.FareMoeinGuid,
                                    CreditTafsilGuid = this.FareTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // Inquiry tax is posted only when positive. The order's account is
                            // debited and the tax account credited.
                            if (this.Tax > decimal.Zero)
                            {
                                // Debit half of the inquiry tax pair, labelled in RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Tax,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.TaxMoeinGuid,
                                    CreditTafsilGuid = this.TaxTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "مالیات ارزش افزوده",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the inquiry tax pair, with the same amount and an
                                // empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsTax,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Tax,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.TaxMoeinGuid,
                                    CreditTafsilGuid = this.TaxTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // The inquiry municipal charge is posted only when positive. The
                            // order's account is debited and the Avarez account credited.
                            if (this.Avarez > decimal.Zero)
                            {
                                // Debit half of the inquiry municipal charge pair, labelled in
                                // RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsAvarez,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.Avarez,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.AvarezMoeinGuid,
                                    CreditTafsilGuid = this.AvarezTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "عوارض شهرداری",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                                // Credit half of the inquiry municipal charge pair, with the same
                                // amount and an empty RDesc.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {


                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForItemsAvarez,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.Avarez,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.AvarezMoeinGuid,
                                    CreditTafsilGuid = this.AvarezTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "",
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = this.Guid,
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

                            // End of the item inquiry rows.
                            break;
                        }
                    // Purchase inquiry document. Only per-item rows are posted. Discount, freight,
                    // tax, municipal and marketer amounts add nothing in this case.
                    case Document.EstelamKharid:
                        {
                            // Each item always yields exactly two rows, whatever its RowSum, so n
                            // items give 2n rows here.
                            foreach (var item in ListKala)
                            {
                                // Debit row with the full RowSum. It is added even when RowSum is
                                // zero.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForSalesItems,
                                    AsTypeDocument = this.FactorType,
                                    Debit = item.RowSum,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid

                                });

                                // The credit row has no zero check and posts the full RowSum.
                                // RowSum 1,000,000 gives a debit and a credit of 1,000,000 each.
                                // A zero-sum item gives two rows of 0.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.InquiryForSalesItems,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = item.RowSum,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid
                                });
                            }
                            // End of the purchase inquiry rows.
                            break;
                        }
                    // Pro-forma document. Item rows carry quantities and prices but post zero on
                    // both sides, so these rows never move a balance.
                    case Document.PishFactor:
                        {
                            // One row per item. An empty ListKala adds nothing in this case.
                            foreach (var item in ListKala)
                            {
                                // Debit and Credit are both zero by design of this case. The
                                // description repeats the order's TotalSum, and N0 formats it with
                                // the current culture and no decimals, so 1234567.6 shows as
                                // 1,234,568 under an en-US culture. The format argument awaits
                                // GetId2Async a second time for this row, separately from the Id2
                                // property.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.PreFactor,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("پیش فاکتور فروش شماره {0} جمع: {1:N0} ریال ** شرح فاکتور: {2}",
                                    await GetId2Async(system, tranName, token), this.TotalSum, this.Description)
                                });
                            }
                            // End of the pro-forma rows.
                            break;
                        }
                    // Received-consignment (security) document. Each item posts a debit and a
                    // credit pair, and both rows carry the whole order TotalSum, not the item's
                    // RowSum.
                    case Document.DaryaftAmani:
                        {
                            // Because every item row uses TotalSum, n items post n times TotalSum
                            // on each side. For example, 3 items with TotalSum 900 give 2,700
                            // debit and 2,700 credit.
                            foreach (var item in ListKala)
                            {
                                // Debit half, on the product account with the order's account as
                                // the credit side. The description holds the awaited identifier
                                // and the formatted TotalSum, and that identifier comes from a
                                // separate GetId2Async call from the one behind Id2.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SecurityReceived,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.TotalSum,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("امانی وارده به شماره {0} جمع: {1:N0} ریال", await GetId2Async(system, tranName, token), this.TotalSum)
                                });

                                // Credit half, with the same amount, accounts and description
                                // format as the debit half.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.SecurityReceived,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalSum,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("امانی وارده به شماره {0} جمع: {1:N0} ریال", await GetId2Async(system, tranName, token), this.TotalSum)
                                });
                            }
                            // End of the received-consignment rows.
                            break;
                        }
                    // Delivered-consignment document. It mirrors the received case with the
                    // accounts reversed: the order's account is debited and the product account
                    // credited, and every item row still carries the whole TotalSum.
                    case Document.FroshAmani:
                        {
                            // Each item adds one pair of rows at TotalSum, so n items post n times
                            // TotalSum on each side. An empty ListKala posts nothing.
                            foreach (var item in ListKala)
                            {
                                // Debit half, using the delivered-consignment wording in the
                                // description.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.DeliverySecurity,
                                    AsTypeDocument = this.FactorType,
                                    Debit = this.TotalSum,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("امانی صادره به شماره {0} جمع: {1:N0} ریال", await GetId2Async(system, tranName, token), this.TotalSum)
                                });

                                // Credit half, with the same amount and description as the debit
                                // half.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.MoeinGuid,
                                    DebitTafsilGuid = this.TafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.DeliverySecurity,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = this.TotalSum,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.ProductMoeinGuid,
                                    CreditTafsilGuid = this.ProductTafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("امانی صادره به شماره {0} جمع: {1:N0} ریال", await GetId2Async(system, tranName, token), this.TotalSum)
                                });
                            }
                            // End of the delivered-consignment rows.
                            break;
                        }
                    // Purchase-request document. Like the pro-forma case, item rows post zero on
                    // both sides, with the product account as the debit side and the order's
                    // account as the credit side.
                    case Document.PishDaryaft:
                        {
                            // One zero-amount row per item. An empty ListKala adds nothing.
                            foreach (var item in ListKala)
                            {
                                // The description embeds the identifier, TotalSum formatted with
                                // N0 in the current culture, and the order description.
                                // GetId2Async is awaited twice for this row.
                                ordersSanadCoverList.Add(new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                                {

                                    DebitMoeinGuid = this.ProductMoeinGuid,
                                    DebitTafsilGuid = this.ProductTafsilGuid,
                                    Date = this.GetDate(),
                                    AsGuid = this.Guid,
                                    AsType = DocumentDet.PreReceived,
                                    AsTypeDocument = this.FactorType,
                                    Debit = decimal.Zero,
                                    Credit = decimal.Zero,
                                    CashierGuid = UserAccGuid,
                                    SanadNo = SanadNo,
                                    SanadSt = SanadSt,
                                    Id2 = await GetId2Async(system, tranName, token),
                                    CreditMoeinGuid = this.MoeinGuid,
                                    CreditTafsilGuid = this.TafsilGuid,
                                    RDesc = item.Description,
                                    DateMoaser = this.GetDate(),
                                    DetailGuid = item.Guid,
                                    Guid = Guid.NewGuid(),
                                    DecimalGuid = item.DecimalGuid,
                                    DecimalPrice = item.DecimalPrice,
                                    DecimalQt = item.DecimalQt,
                                    DepotGuid = await item.GetDepotGuidAsync(token),
                                    Modified = DateTime.Now,
                                    Price = item.Price,
                                    ProductGuid = item.ProductGuid,
                                    Qt = item.Quantity,
                                    Qt2 = item.V2Qt ?? 0,
                                    RBazaryab = item.TotalVisitorPrice,
                                    RDiscount = item.Discount,
                                    Serial = "",
                                    Status = true,
                                    VahedGuid = item.VGuid,
                                    SanadDesc = string.Format("درخواست خرید شماره {0} جمع: {1:N0} ریال ** شرح فاکتور: {2}",
                                    await GetId2Async(system, tranName, token), this.TotalSum, this.Description)
                                });
                            }
                            // End of the purchase-request rows, and the last case of the switch.
                            break;
                        }
                }



                // The order's own voucher rows are appended for every FactorType, including types
                // that matched no case above. A null or empty ListSanad_Det adds nothing.
                if (this.ListSanad_Det?.Any() == true)
                {
                    // Entries are copied in list order, one output row per entry, with no merging
                    // or de-duplication.
                    foreach (var det in ListSanad_Det)
                    {
                        // The side is chosen by sign: only a positive Debit names the entry's
                        // account as the debit side, and only a positive Credit names it as the
                        // credit side. An entry with both amounts zero or negative gets no account
                        // on either side. An entry with both positive names the same account on
                        // both sides. Id2 takes SanadNo directly here, not a GetId2Async result,
                        // and DecimalQt comes from the entry's Qt.
                        var x = new Accounting.Sanad.ViewSanadDetailCoverBusiness(this.ContextGuid)
                        {
                            DebitMoeinGuid = det.Debit > decimal.Zero ? det.MoeinGuid : null,
                            DebitTafsilGuid = det.Debit > decimal.Zero ? det.TafsilGuid : null,
                            Date = this.GetDate(),
                            AsGuid = this.Guid,
                            AsTypeDocument = this.FactorType,
                            Debit = det.Debit,
                            Credit = det.Credit,
                            CashierGuid = this.UserAccGuid,
                            SanadNo = SanadNo,
                            SanadSt = SanadSt,
                            Id2 = SanadNo,
                            CreditMoeinGuid = det.Credit > decimal.Zero ? det.MoeinGuid : null,
                            CreditTafsilGuid = det.Credit > decimal.Zero ? det.TafsilGuid : null,
                            SanadDesc = this.Description,
                            RDesc = det.RowDesc,
                            DateMoaser = this.GetDate(),
                            DetailGuid = det.Guid,
                            Guid = Guid.NewGuid(),
                            DecimalGuid = det.DecimalGuid,
                            DecimalPrice = decimal.Zero,
                            DecimalQt = det.Qt,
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
                        };

                        // AsType is set after construction, from the same FactorType that chose
                        // the rows above.
                        switch (this.FactorType)
                        {
                            // Receive-product rows are tagged ReceiveProduct, separate from the
                            // ReceiveProductDebtor tags on the generated rows.
                            case Document.DaryaftKala:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.ReceiveProduct; break;
                            // Sales-return rows are tagged SalesReturn.
                            case Document.DaryaftAzForosh:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.SalesReturn; break;
                            // Marketer rows are tagged Consignment.
                            case Document.Bazaryab:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.Consignment; break;
                            // Item-inquiry rows get the inquiry detail tag.
                            case Document.EstelamKala:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.InquiryForItemsDet; break;
                            // Purchase-inquiry rows get their own detail tag.
                            case Document.EstelamKharid:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.InquiryForSalesItemsDet; break;
                            // Pro-forma rows get the pro-forma detail tag.
                            case Document.PishFactor:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.PreFactorDet; break;
                            // Received-consignment rows get the received detail tag.
                            case Document.DaryaftAmani:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.SecurityReceivedDet; break;
                            // Delivered-consignment rows get the delivery detail tag. PishDaryaft
                            // and any type not listed here leave AsType at the value the object
                            // starts with.
                            case Document.FroshAmani:
                                // Sets the tag and leaves the inner switch.
                                x.AsType = DocumentDet.DeliverySecurityDet; break;
                        }

                        // The row is added only after its tag is set, so no row reaches the list
                        // untagged for the listed types.
                        ordersSanadCoverList.Add(x);
                    }
                }

                // Returns generated rows first, then the order's own rows. The list is never null
                // on this path, though it can be empty.
                return ordersSanadCoverList;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, so the log entry carries only the
                // exception itself. Cancellation raised through the token is logged here as well.
                Log.Error(ex, "");
                // A bare throw keeps the original stack trace. Callers still see the exception
                // after it has been logged.
                throw;
            }
        }
    }
}
