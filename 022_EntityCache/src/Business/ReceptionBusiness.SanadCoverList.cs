/*
 * Builds the accounting cover rows for one receipt from the payment lists held on this partial
 * ReceptionBusiness instance, and returns them as a single list. GetSanadCoverListAsync reads
 * shared instance state: ListNaghd, ListCheck, ListBank and ListEnteghal, plus the receipt's own
 * Guid, MoeinGuid, TafsilGuid, SanadNo, SanadSt, Description, Date and DateM. It appends rows in a
 * fixed order: cash items, cheques, bank items with optional wage rows, and then transfer entries.
 * Every row awaits GetId2Async at the moment it is built, so those calls run one after another in
 * row order. TafsilBusiness supplies names for descriptions, and SanadDetMapper mirrors each
 * transfer entry before rows are made from it.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using EntityCache.Models;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DocumentDet = PacketParser.Entities.DocumentDet;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : IReception, IDisposable
    {
        #region IView
        /// <summary>
        /// Each payment item becomes at least one pair of rows, one carrying Debit = price and one
        /// carrying Credit = price. Every row has AsGuid set to this receipt's Guid and
        /// AsTypeDocument set to Document.Khazane. The result is empty, not null, when all four
        /// lists are null or empty.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, string tranName)
        {
            // The using declaration disposes the monitor on every exit path: the early null
            // return, the normal return and a rethrown exception.
            using var monitor = new JaegerMonitor(60000);
            try
            {
                // A default CancellationToken can never be cancelled, so none of the awaited calls
                // below can be stopped by cancellation.
                CancellationToken token = default;

                // This system gets null rather than an empty list, so callers must tell "no rows"
                // apart from "not applicable".
                if (system == EnSystem.SabtDaftari_Aojoor)
                    return null;

                // The single accumulator for all four sections; its row order is the order in
                // which the sections below run.
                var ListBankNotAval = new List<ViewSanadDetailCoverBusiness>();

                // The ?.Any() == true pattern skips the section both when the list is null and
                // when it is empty. The same pattern guards every later section.
                if (ListNaghd?.Any() == true)
                {
                    // Each cash item yields two rows that share the same debit account (the
                    // item's) and credit account (the receipt's). One row carries the amount as
                    // Debit and the other as Credit.
                    foreach (var item in ListNaghd)
                    {
                        var naghd = new ViewSanadDetailCoverBusiness(ContextGuid);
                        naghd.DebitMoeinGuid = item.MoeinGuid;
                        naghd.DebitTafsilGuid = item.TafsilGuid;

                        // The first cash row is dated with the item's own DateM, while the second
                        // row below uses the receipt's Date.
                        naghd.Date = item.DateM;
                        naghd.AsGuid = Guid;
                        naghd.AsType = DocumentDet.BankNaghd_Cashier; //9101
                        naghd.AsTypeDocument = Document.Khazane;
                        naghd.Debit = item.Price;
                        naghd.Credit = 0;
                        naghd.CashierGuid = UserGuid;
                        naghd.SanadNo = SanadNo;
                        naghd.SanadSt = (SanadSt)SanadSt;

                        // Id2 is fetched per row, so one cash item costs two sequential
                        // GetId2Async calls.
                        naghd.Id2 = await GetId2Async(token, tranName);

                        naghd.CreditMoeinGuid = MoeinGuid;
                        naghd.CreditTafsilGuid = TafsilGuid;
                        naghd.SanadDesc = Description;
                        naghd.RDesc = item.Description;
                        naghd.DateMoaser = item.DateM;
                        // DetailGuid ties the row back to the source cash item, while Guid below
                        // is a fresh identity for the row itself.
                        naghd.DetailGuid = item.Guid;

                        naghd.Guid = Guid.NewGuid();
                        naghd.DecimalGuid = null;
                        naghd.DecimalPrice = 0;
                        naghd.DecimalQt = 0;
                        naghd.DepotGuid = null;
                        naghd.Modified = DateTime.Now;
                        naghd.Price = 0;
                        naghd.ProductGuid = null;
                        naghd.Qt = 0;
                        naghd.Qt2 = 0;
                        naghd.RBazaryab = 0;
                        naghd.RDiscount = 0;
                        naghd.Serial = "";
                        naghd.Status = true;
                        naghd.VahedGuid = null;

                        ListBankNotAval.Add(naghd);

                        //نقدی به بانک
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, item.TafsilGuid, tranName, token, "GetSanadCoverListAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Reception\\ReceptionBusiness.cs");
                        // The tafsil fetched just above is only used for the name in RDesc. If the
                        // lookup returns null, the null-conditional leaves an empty name in the
                        // text instead of throwing. Example: an item of price 1000 produces this
                        // row with Debit 0 and Credit 1000, after the earlier row with Debit 1000
                        // and Credit 0.
                        ListBankNotAval.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.MoeinGuid,
                            DebitTafsilGuid = item.TafsilGuid,

                            Date = Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.BankNaghd_Cashier, //9101
                            AsTypeDocument = Document.Khazane,
                            Debit = 0,
                            Credit = item.Price,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,

                            Id2 = await GetId2Async(token, tranName),
                            CreditMoeinGuid = MoeinGuid,
                            CreditTafsilGuid = TafsilGuid,

                            SanadDesc = Description,
                            RDesc = $"نقدی به {tafsil?.Name} {item.Description}",
                            DateMoaser = item.DateM,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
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

                // Cheques follow the same two-row pattern as cash. The credit side depends on each
                // cheque's Aval2re flag.
                if (ListCheck?.Any() == true)
                {
                    // Cheques with status كسر_شده are left out entirely. Where is lazy, so the
                    // filter runs while the foreach enumerates.
                    var Daftar = ListCheck?.Where(q => q.Status != ENUMCheck.كسر_شده);

                    // Both cheque rows take the receipt's Date as Date and the cheque's own Date
                    // as DateMoaser. Serial holds the cheque Number.
                    foreach (var item in Daftar)
                    {
                        // First cheque row: Debit is the cheque price. The credit accounts are
                        // left unset here and filled in by the branch below.
                        var det = new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.DebitMoeinGuid,
                            DebitTafsilGuid = item.DebitTafsilGuid,
                            Date = Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.BankCheck_Cashier,
                            AsTypeDocument = Document.Khazane,
                            Debit = item.Price,
                            Credit = 0,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,
                            Id2 = await GetId2Async(token, tranName),

                            SanadDesc = Description,
                            RDesc = item.Description,
                            DateMoaser = item.Date,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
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
                            Serial = item.Number,
                            Status = true,
                            VahedGuid = null,
                        };
                        // When Aval2re is set, the credit side comes from the cheque's CreditA2re
                        // fields. Otherwise the receipt's MoeinGuid and TafsilGuid are used, the
                        // same as for cash.
                        if (item.Aval2re)
                        {
                            det.CreditMoeinGuid = item.CreditA2reMoeinGuid;
                            det.CreditTafsilGuid = item.CreditA2reTafsilGuid;
                        }
                        else
                        {
                            det.CreditMoeinGuid = MoeinGuid;
                            det.CreditTafsilGuid = TafsilGuid;
                        }
                        ListBankNotAval.Add(det);

                        // Second cheque row: Credit is the cheque price, and RDesc composes the
                        // number, bank name, Shamsi-style DateSh and description.
                        det = new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.DebitMoeinGuid,
                            DebitTafsilGuid = item.DebitTafsilGuid,
                            Date = Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.BankCheck_Cashier,
                            AsTypeDocument = Document.Khazane,
                            Debit = 0,
                            Credit = item.Price,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,
                            Id2 = await GetId2Async(token, tranName),

                            SanadDesc = Description,
                            RDesc = $"چک شماره: {item.Number} بانک: {item.BankName} تاریخ: {item.DateSh} {item.Description}",
                            DateMoaser = item.Date,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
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
                            Serial = item.Number,
                            Status = true,
                            VahedGuid = null,
                        };
                        // Repeats the same Aval2re choice so both rows of one cheque always share
                        // the same credit accounts.
                        if (item.Aval2re)
                        {
                            det.CreditMoeinGuid = item.CreditA2reMoeinGuid;
                            det.CreditTafsilGuid = item.CreditA2reTafsilGuid;
                        }
                        else
                        {
                            det.CreditMoeinGuid = MoeinGuid;
                            det.CreditTafsilGuid = TafsilGuid;
                        }
                        ListBankNotAval.Add(det);
                    }
                }

                // Each bank item yields a credit row and then a debit row, both typed
                // VisaBank_Cashier. It can also yield a further pair for the wage.
                if (ListBank?.Any() == true)
                {
                    foreach (var item in ListBank)
                    {

                        // The bank tafsil is looked up once per item and reused in the
                        // descriptions of both the main rows and the wage rows. A null result
                        // leaves the name empty.
                        var bank = await TafsilBusiness.GetAsync(ContextGuid, system, item.TafsilGuid, tranName, token, "GetSanadCoverListAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Business\\Accounting\\Khazane\\Reception\\ReceptionBusiness.cs");
                        // Credit row for the bank item, dated with the receipt's Date. The debit
                        // row after it uses item.Date, so the two rows can carry different dates.
                        ListBankNotAval.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.MoeinGuid,
                            DebitTafsilGuid = item.TafsilGuid,
                            Date = Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.VisaBank_Cashier,
                            AsTypeDocument = Document.Khazane,
                            Debit = 0,
                            Credit = item.Price,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,

                            Id2 = await GetId2Async(token, tranName),
                            CreditMoeinGuid = MoeinGuid,
                            CreditTafsilGuid = TafsilGuid,
                            SanadDesc = Description,
                            RDesc = $"حواله بانکی به شماره: {item.Number} بانک: {bank?.Name} تاریخ: {item.DateSh} {item.NumberForDescription} {item.RRNForDescription} {item.STANForDescription} {item.Description}",
                            DateMoaser = item.Date,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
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
                            Serial = item.Number,
                            Status = true,
                            VahedGuid = null,

                        });

                        // This debit row is typed VisaBank_Cashier, like the credit row above. Its
                        // description starts with the item's own description, followed by the
                        // number, RRN and STAN parts.
                        ListBankNotAval.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.MoeinGuid,
                            DebitTafsilGuid = item.TafsilGuid,
                            Date = item.Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.VisaBank_Cashier,
                            AsTypeDocument = Document.Khazane,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,
                            Debit = item.Price,
                            Credit = 0,

                            Id2 = await GetId2Async(token, tranName),
                            CreditMoeinGuid = MoeinGuid,
                            CreditTafsilGuid = TafsilGuid,
                            SanadDesc = Description,
                            RDesc = $"{item.Description} {item.NumberForDescription} {item.RRNForDescription} {item.STANForDescription}",
                            DateMoaser = item.Date,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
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
                            Serial = item.Number,
                            Status = true,
                            VahedGuid = null,
                        });
                        // Wage rows are added only when WageGuid is neither null nor empty and
                        // WagePrice is nonzero. For example, a set WageGuid with WagePrice 0 adds
                        // nothing. Reading WageMoeinGuid.Value inside requires WageMoeinGuid to
                        // hold a value whenever this test passes; otherwise
                        // InvalidOperationException reaches the catch below.
                        if ((item?.WageGuid ?? Guid.Empty) != Guid.Empty && item.WagePrice != 0)
                        {
                            // First wage row: Debit is the WagePrice, the debit accounts are the
                            // bank item's, and the credit accounts are the wage Moein and Tafsil.
                            // It is dated with the receipt's DateM.
                            ListBankNotAval.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                CreditMoeinGuid = item.WageMoeinGuid.Value,
                                CreditTafsilGuid = item.WageTafsilGuid,
                                Date = DateM,
                                AsGuid = Guid,
                                AsType = DocumentDet.VisaBank_Cashier,
                                AsTypeDocument = Document.Khazane,
                                Debit = item.WagePrice,
                                Credit = 0,
                                CashierGuid = UserGuid,
                                SanadNo = SanadNo,
                                SanadSt = (SanadSt)SanadSt,

                                Id2 = await GetId2Async(token, tranName),
                                DebitMoeinGuid = item.MoeinGuid,
                                DebitTafsilGuid = item.TafsilGuid,
                                SanadDesc = Description,
                                RDesc = $"دریافت کارمزد کارتخوان به شماره: {item.Number} بانک: {bank?.Name} تاریخ: {item.DateSh} {item.Description}",
                                DateMoaser = DateM,
                                DetailGuid = item.Guid,

                                Guid = System.Guid.NewGuid(),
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
                                Serial = item.Number,
                                Status = true,
                                VahedGuid = null,

                            });
                            // Second wage row: the same accounts with the amount moved to Credit.
                            // Date comes from item.DateM, while DateMoaser stays the receipt's
                            // DateM.
                            ListBankNotAval.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                CreditMoeinGuid = item.WageMoeinGuid.Value,
                                CreditTafsilGuid = item.WageTafsilGuid,
                                Date = item.DateM,
                                AsGuid = Guid,
                                AsType = DocumentDet.VisaBank_Cashier,
                                AsTypeDocument = Document.Khazane,
                                Debit = 0,
                                Credit = item.WagePrice,
                                CashierGuid = UserGuid,
                                SanadNo = SanadNo,
                                SanadSt = (SanadSt)SanadSt,

                                Id2 = await GetId2Async(token, tranName),
                                DebitMoeinGuid = item.MoeinGuid,
                                DebitTafsilGuid = item.TafsilGuid,
                                SanadDesc = Description,
                                RDesc = $"دریافت کارمزد کارتخوان به شماره: {item.Number} بانک: {bank?.Name} تاریخ: {item.DateSh} {item.Description}",
                                DateMoaser = DateM,
                                DetailGuid = item.Guid,

                                Guid = System.Guid.NewGuid(),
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
                                Serial = item.Number,
                                Status = true,
                                VahedGuid = null,
                            });
                        }

                    }
                }

                // Collects each transfer entry together with its mirrored copy, so both can be
                // turned into rows by one loop.
                var enteghls = new List<Sanad_DetBusiness>();

                // Each transfer entry contributes itself and one mirrored entry. With N entries,
                // the loop below therefore builds 2N rows.
                if (ListEnteghal?.Any() == true)
                {
                    foreach (var item in ListEnteghal)
                    {
                        // The original entry is added unchanged, keeping its own accounts and
                        // amounts.
                        enteghls.Add(item);
                        // The mirror is mapped from the entry into a new Sanad_DetBusiness built
                        // with the entry's Guid and Ordinal. Its Guid is then replaced so the two
                        // entries have distinct identities.
                        var pt = await Mapping.BusinessMappers.Sanad.SanadDetMapper.Instance.MapAsync(ContextGuid, item, new Sanad_DetBusiness(ContextGuid, system, item.Guid, Document.Khazane, item.Ordinal), tranName, token);
                        pt.Guid = Guid.NewGuid();
                        // Debit and Credit are swapped. Example: an entry with Debit 0 and Credit
                        // 500 gets a mirror with Debit 500 and Credit 0, so each pair balances.
                        pt.Debit = item.Credit;
                        pt.Credit = item.Debit;

                        // The mirror is pointed at the receipt's MoeinGuid and TafsilGuid, putting
                        // the opposite side of each transfer on the receipt's own accounts.
                        await pt.SetMoeinGuidAsync(MoeinGuid, token, tranName);
                        await pt.SetTafsilGuidAsync(TafsilGuid, tranName, token);
                        enteghls.Add(pt);
                    }
                }

                if (enteghls?.Any() == true)
                {
                    // The debit accounts are set only when Debit > 0, and the credit accounts only
                    // when Credit > 0. For the example above, the original row gets only credit
                    // accounts and the mirror gets only debit accounts. A zero-amount entry gets
                    // neither side.
                    foreach (var item in enteghls)
                    {
                        // DetailGuid is the entry's Guid, so the mirrored row points at the fresh
                        // Guid assigned above rather than at the source entry. DecimalQt carries
                        // the entry's Qt.
                        var ent1 = new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = item.Debit > 0 ? item.MoeinGuid : null,
                            DebitTafsilGuid = item.Debit > 0 ? item.TafsilGuid : null,
                            Date = Date,
                            AsGuid = Guid,
                            AsType = DocumentDet.TransferDeposit_Cashier,
                            AsTypeDocument = Document.Khazane,
                            Debit = item.Debit,
                            Credit = item.Credit,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = (SanadSt)SanadSt,

                            Id2 = await GetId2Async(token, tranName),
                            CreditMoeinGuid = item.Credit > 0 ? item.MoeinGuid : null,
                            CreditTafsilGuid = item.Credit > 0 ? item.TafsilGuid : null,
                            SanadDesc = Description,
                            RDesc = item.RowDesc,
                            DateMoaser = DateM,
                            DetailGuid = item.Guid,

                            Guid = System.Guid.NewGuid(),
                            DecimalGuid = item.DecimalGuid,
                            DecimalPrice = 0,
                            DecimalQt = item.Qt,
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
                        };
                        ListBankNotAval.Add(ent1);
                    }
                }

                // Rows come back in creation order: cash pairs, cheque pairs, bank rows with their
                // wage pairs, and then transfer rows.
                return ListBankNotAval;

            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template. The bare throw then
                // rethrows it with its original stack trace, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion

    }
}
