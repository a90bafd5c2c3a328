/*
 * Builds a flat list of voucher cover rows for a receipt by walking its cash, cheque, bank and
 * transfer lists in that fixed order and appending to one result list. Every row copies the same
 * header fields from the receipt (Guid, UserGuid, SanadNo, SanadSt, Description) and gets its own
 * Id2 from an awaited GetId2Async call, so rows are built strictly one after another. Tafsil
 * lookups and the Sanad detail mapper use the instance's system and tranName and an uncancellable
 * token. Transfer lines are first paired with a side-swapped copy booked to the receipt's own
 * accounts, and only then turned into rows. The receipt's lists and fields are only read here.
 */
using EntityCache.Business.Core;
using PacketParser.Entities;
using PacketParser.Entities.Cores;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Sub.SanadSub;
using EntityCache.Mapping;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.BusinessProps;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser.Entities.Enums;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>
    {
        /// <summary>
        /// Builds the cover rows for this receipt's voucher from cash, cheque, bank and transfer
        /// lines. Each line yields a debit and a credit row, and bank lines with a card-terminal
        /// fee yield two more.
        /// </summary>
        private async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync()
        {
            // The using block disposes the monitor on every exit path, including the early null
            // return and a rethrown exception.
            using (new JaegerMonitor())
            {
                // The try wraps every section, so a failure in any tafsil lookup, mapper call,
                // setter or Id2 call ends the whole method. The exception then propagates and no
                // partially built list is returned.
                try
                {
                    // This token is the default and can never be cancelled, so none of the awaited
                    // lookups below can be cut short from here.
                    CancellationToken cancellationToken = default(CancellationToken);
                    // Mobile-client systems get null rather than an empty list, so callers must
                    // check for null before enumerating.
                    if (this.system == EnSystem.ServiceHesabdariAndroid)
                    {
                        // This return comes before any GetId2Async call, so for this system no Id2
                        // values are drawn and no lookups are made.
                        return null;
                    }
                    // Rows are only appended to this list, never removed or reordered. The final
                    // order therefore follows the order of the sections below and, within each
                    // section, the order of the source list.
                    List<ViewSanadDetailCoverBusiness> retVal = new List<ViewSanadDetailCoverBusiness>();

                    // A null list and an empty list are both skipped without adding rows.
                    if (ListNaghd?.Any() == true)
                    {
                        // Each cash line adds exactly two rows holding the same Price, once as
                        // Debit and once as Credit. For example, a line of 1,000 adds 1,000 to
                        // both the debit total and the credit total of the result. Both rows name
                        // the line's accounts on the debit side and the receipt's accounts on the
                        // credit side. Only the amount columns show which side a row stands for.
                        foreach(var item in this.ListNaghd)
                        {
                            // The cash debit row is dated with the line's DateM, while its credit
                            // counterpart uses the receipt's Date.
                            retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = item.MoeinGuid,
                                DebitTafsilGuid = item.TafsilGuid,
                                Date = item.DateM,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9101,
                                AsTypeDocument = Document.Cheque,
                                Debit = item.Price,
                                Credit = 0,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                CreditMoeinGuid = this.MoeinGuid,
                                CreditTafsilGuid = this.TafsilGuid,
                                SanadDesc = this.Description,
                                RDesc = item.Description,
                                DateMoaser = item.DateM,
                                DetailGuid = item.Guid,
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

                            // The lookup runs after the debit row is added and is used only for
                            // the credit row's description. A null result leaves the name empty,
                            // producing the prefix followed by two spaces and the item
                            // description.
                            var tafsilTafsil = await TafsilBusiness.GetAsync(ContextGuid, this.system, item.TafsilGuid, this.tranName, cancellationToken);

                            // Compared with the debit row above, only the amounts swap, Date
                            // switches to the receipt's Date, and RDesc gains the tafsil name. The
                            // account fields, DateMoaser and DetailGuid are identical.
                            retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = item.MoeinGuid,
                                DebitTafsilGuid = item.TafsilGuid,
                                Date = this.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9101,
                                AsTypeDocument = Document.Cheque,
                                Debit = 0,
                                Credit = item.Price,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                CreditMoeinGuid = this.MoeinGuid,
                                CreditTafsilGuid = this.TafsilGuid,
                                SanadDesc = this.Description,
                                RDesc = "نقدی به " + tafsilTafsil?.Name + " " + item.Description,
                                DateMoaser = item.DateM,
                                DetailGuid = item.Guid,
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

                    // The status filter runs inside the foreach. If every cheque has the excluded
                    // status, the loop body never runs and no Id2 values are drawn for this
                    // section.
                    if (ListCheck?.Any() == true)
                    {
                        // Cheques with status Return produce no rows at all, neither debit nor
                        // credit.
                        foreach (var item in this.ListCheck.Where(q=>q.Status != ENUMCheck.bargashti))
                        {

                            // This row starts with no credit accounts. They are filled in by the
                            // Aval2re branch below, so it must not be added to retVal before that
                            // branch runs.
                            var debitRow = new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = item.DebitMoeinGuid,
                                DebitTafsilGuid = item.DebitTafsilGuid,
                                Date = this.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9102,
                                AsTypeDocument = Document.Cheque,
                                Debit = item.Price,
                                Credit = 0,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                SanadDesc = this.Description,
                                RDesc = item.Description,
                                DateMoaser = item.Date,
                                DetailGuid = item.Guid,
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
                                Serial = item.Number,
                                Status = true,
                                VahedGuid = null
                            };

                            // An Aval2re cheque is credited to its own CreditA2re accounts instead
                            // of this receipt's accounts. The same choice is applied to both rows
                            // of the pair.
                            if(item.Aval2re)
                            {
                                // Only the credit side depends on Aval2re. The debit side always
                                // stays on the cheque's DebitMoeinGuid and DebitTafsilGuid.
                                debitRow.CreditMoeinGuid = item.CreditA2reMoeinGuid;
                                debitRow.CreditTafsilGuid = item.CreditA2reTafsilGuid;
                            }
                            else
                            {
                                // Without Aval2re, the credit side is the same receipt account
                                // that the cash and bank rows use.
                                debitRow.CreditMoeinGuid = this.MoeinGuid;
                                debitRow.CreditTafsilGuid = this.TafsilGuid;
                            }

                            // The debit row is added before the credit row is built, so it draws
                            // the earlier of the pair's two Id2 values.
                            retVal.Add(debitRow);

                            // Apart from the swapped amounts and a description built from Number,
                            // BankName, DateSh and the cheque's Description, this row matches the
                            // debit row field for field. That includes Date from the receipt,
                            // DateMoaser from the cheque's Date and Serial from its Number. A null
                            // part of the description becomes empty text in the concatenation.
                            var creditRow = new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = item.DebitMoeinGuid,
                                DebitTafsilGuid = item.DebitTafsilGuid,
                                Date = this.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9102,
                                AsTypeDocument = Document.Cheque,
                                Debit = 0,
                                Credit = item.Price,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                SanadDesc = this.Description,
                                RDesc = "چک شماره: " + item.Number + " بانک: " + item.BankName + " تاریخ: " + item.DateSh + " " + item.Description,
                                DateMoaser = item.Date,
                                DetailGuid = item.Guid,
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
                                Serial = item.Number,
                                Status = true,
                                VahedGuid = null
                            };

                            // This block duplicates the one used for the debit row. Changing only
                            // one of the two would book the cheque's pair against two different
                            // credit accounts.
                            if(item.Aval2re)
                            {
                                creditRow.CreditMoeinGuid = item.CreditA2reMoeinGuid;
                                creditRow.CreditTafsilGuid = item.CreditA2reTafsilGuid;
                            }
                            else
                            {
                                creditRow.CreditMoeinGuid = this.MoeinGuid;
                                creditRow.CreditTafsilGuid = this.TafsilGuid;
                            }

                            // After this add, each kept cheque has contributed exactly two rows
                            // with equal and opposite amounts and the same DetailGuid.
                            retVal.Add(creditRow);
                        }
                    }

                    // A null list and an empty list are both skipped. Otherwise each bank line
                    // contributes two rows, or four rows when it meets the fee condition below.
                    if (ListBank?.Any() == true)
                    {
                        // Each bank line awaits its tafsil lookup and up to four Id2 calls before
                        // the next line starts, so Id2 values follow line order.
                        foreach (var info in this.ListBank)
                        {
                            // The tafsil is looked up once per bank line and reused for both fee
                            // rows. A missing tafsil leaves the bank name empty in every
                            // description, because concatenating a null string yields an empty
                            // string.
                            var tafsilTafsil = await TafsilBusiness.GetAsync(ContextGuid, this.system, info.TafsilGuid, this.tranName, cancellationToken);
                            // For bank lines the credit row is added before the debit row, the
                            // reverse of the cash and cheque order. It is followed by the fee
                            // debit row and then the fee credit row.
                            retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = info.MoeinGuid,
                                DebitTafsilGuid = info.TafsilGuid,
                                Date = this.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9103,
                                AsTypeDocument = Document.Cheque,
                                Debit = 0,
                                Credit = info.Price,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                CreditMoeinGuid = this.MoeinGuid,
                                CreditTafsilGuid = this.TafsilGuid,
                                SanadDesc = this.Description,
                                RDesc = "حواله بانکی به شماره: " + info.Number + " بانک: " + tafsilTafsil?.Name + " تاریخ: " + info.DateSh + " " + info.NumberForDescription + " " + info.RRNForDescription + " " + info.STANForDescription + " " + info.Description,
                                DateMoaser = info.Date,
                                DetailGuid = info.Guid,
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
                                Serial = info.Number,
                                Status = true,
                                VahedGuid = null
                            });

                            // The debit row takes Date from the line's own Date, while the credit
                            // row above used the receipt's Date. Its description puts the line's
                            // Description first and leaves out the bank name and DateSh.
                            retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = info.MoeinGuid,
                                DebitTafsilGuid = info.TafsilGuid,
                                Date = info.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9103,
                                AsTypeDocument = Document.Cheque,
                                Debit = info.Price,
                                Credit = 0,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                CreditMoeinGuid = this.MoeinGuid,
                                CreditTafsilGuid = this.TafsilGuid,
                                SanadDesc = this.Description,
                                RDesc = info.Description + " " + info.NumberForDescription + " " + info.RRNForDescription + " " + info.STANForDescription,
                                DateMoaser = info.Date,
                                DetailGuid = info.Guid,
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
                                Serial = info.Number,
                                Status = true,
                                VahedGuid = null
                            });

                            // Fee rows need all three: a non-null WageGuid, a non-empty WageGuid
                            // and a non-zero WagePrice. A negative WagePrice still passes.
                            if (info.WageGuid!=null && info.WageGuid != Guid.Empty && info.WagePrice != 0)
                            {
                                // In both fee rows the fee's accounts sit on the credit side and
                                // the bank line's accounts on the debit side. The receipt's own
                                // accounts appear in neither. For example, a WagePrice of 20 gives
                                // Debit 20 in this row and Credit 20 in the next, so the fee pair
                                // nets to zero.
                                retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                                {
                                    CreditMoeinGuid = info.WageMoeinGuid.Value,
                                    CreditTafsilGuid = info.WageTafsilGuid,
                                    Date = this.DateM,
                                    AsGuid = this.Guid,
                                    AsType = (DocumentDet)9103,
                                    AsTypeDocument = Document.Cheque,
                                    Debit = info.WagePrice,
                                    Credit = 0,
                                    CashierGuid = this.UserGuid,
                                    SanadNo = this.SanadNo,
                                    SanadSt = (SanadSt)this.SanadSt,
                                    Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                    DebitMoeinGuid = info.MoeinGuid,
                                    DebitTafsilGuid = info.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "دریافت کارمزد کارتخوان به شماره: " + info.Number + " بانک: " + tafsilTafsil?.Name + " تاریخ: " + info.DateSh + " " + info.Description,
                                    DateMoaser = this.DateM,
                                    DetailGuid = info.Guid,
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
                                    Serial = info.Number,
                                    Status = true,
                                    VahedGuid = null
                                });

                                // This row differs from the previous fee row only in its Date (the
                                // line's DateM rather than the receipt's DateM), the swapped
                                // amounts, and its own Guid and Id2. The description text and
                                // DateMoaser are the same.
                                retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                                {
                                    CreditMoeinGuid = info.WageMoeinGuid.Value,
                                    CreditTafsilGuid = info.WageTafsilGuid,
                                    Date = info.DateM,
                                    AsGuid = this.Guid,
                                    AsType = (DocumentDet)9103,
                                    AsTypeDocument = Document.Cheque,
                                    Debit = 0,
                                    Credit = info.WagePrice,
                                    CashierGuid = this.UserGuid,
                                    SanadNo = this.SanadNo,
                                    SanadSt = (SanadSt)this.SanadSt,
                                    Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                    DebitMoeinGuid = info.MoeinGuid,
                                    DebitTafsilGuid = info.TafsilGuid,
                                    SanadDesc = this.Description,
                                    RDesc = "دریافت کارمزد کارتخوان به شماره: " + info.Number + " بانک: " + tafsilTafsil?.Name + " تاریخ: " + info.DateSh + " " + info.Description,
                                    DateMoaser = this.DateM,
                                    DetailGuid = info.Guid,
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
                                    Serial = info.Number,
                                    Status = true,
                                    VahedGuid = null
                                });
                            }
                        }
                    }

                    // This list holds each transfer row together with its mirrored copy. It stays
                    // empty when ListEnteghal is null or empty, and then no transfer rows are
                    // emitted.
                    List<Sanad_DetBusiness> Enteghaltafe = new List<Sanad_DetBusiness>();
                    // When ListEnteghal is null or empty, Enteghaltafe stays empty and the
                    // transfer section adds nothing.
                    if (ListEnteghal?.Any() == true)
                    {
                        // Each transfer line is mapped and both its setters are awaited before the
                        // next line starts, so the copies are built one at a time in source order.
                        foreach (var item in this.ListEnteghal)
                        {
                            // The original row goes in first and its mirror right after, so the
                            // transfer rows come out in pairs in source order.
                            Enteghaltafe.Add(item);

                            // The mapper seeds the copy with item.Guid and item.Ordinal. The Guid
                            // is replaced just below, so the mirrored row never shares an identity
                            // with the row it mirrors.
                            var detailB = await SanadDetMapper.Instance.MapAsync(ContextGuid,item, new Sanad_DetBusiness(ContextGuid,system,item.Guid, Document.Cheque, item.Ordinal), this.tranName, cancellationToken);
                            
                            detailB.Guid = Guid.NewGuid();
                            // The mirror swaps the sides. For example, an item with Debit 0 and
                            // Credit 500 yields a copy with Debit 500 and Credit 0. Together they
                            // net to zero.
                            detailB.Debit = item.Credit;
                            detailB.Credit = item.Debit;
                            // The mirrored copy is booked against this receipt's own moein and
                            // tafsil, while the original keeps its accounts.
                            await detailB.SetMoeinGuidAsync(this.MoeinGuid, cancellationToken, tranName);
                            // The two setters take their arguments in different orders: the moein
                            // setter takes the token before tranName, and the tafsil setter takes
                            // tranName first. Keep this in mind when editing either call.
                            await detailB.SetTafsilGuidAsync(this.TafsilGuid, tranName, cancellationToken);

                            // The copy is added only after both setters finish. The loop below
                            // therefore reads the receipt's accounts from it rather than the
                            // values copied by the mapper.
                            Enteghaltafe.Add(detailB);
                        }
                    }

                    // Enteghaltafe is assigned a new list above and is never null here, so this
                    // check only tests whether the list is empty.
                    if (Enteghaltafe?.Any() == true)
                    {
                        // Originals and copies are turned into rows in exactly the same way.
                        // DetailGuid takes each entry's own Guid, so an original's row points at
                        // the transfer line and its mirror's row points at the fresh Guid set
                        // above.
                        foreach (var info in Enteghaltafe)
                        {
                            // Accounts go only on the side whose amount is positive. For example,
                            // an original with Debit 500 and Credit 0 gets its own moein and
                            // tafsil as the debit accounts and nulls as the credit accounts. Its
                            // mirror, with Debit 0 and Credit 500, gets the receipt's accounts as
                            // the credit accounts. A negative amount also leaves that side null.
                            // Unlike the other sections, DecimalGuid and DecimalQt are copied from
                            // the entry instead of being zeroed.
                            retVal.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                            {
                                DebitMoeinGuid = info.Debit>0?(Guid?)info.MoeinGuid:null,
                                DebitTafsilGuid = info.Debit>0?info.TafsilGuid:null,
                                Date = this.Date,
                                AsGuid = this.Guid,
                                AsType = (DocumentDet)9150,
                                AsTypeDocument = Document.Cheque,
                                Debit = info.Debit,
                                Credit = info.Credit,
                                CashierGuid = this.UserGuid,
                                SanadNo = this.SanadNo,
                                SanadSt = (SanadSt)this.SanadSt,
                                Id2 = await this.GetId2Async(cancellationToken, this.tranName),
                                CreditMoeinGuid = info.Credit>0?(Guid?)info.MoeinGuid:null,
                                CreditTafsilGuid = info.Credit>0?info.TafsilGuid:null,
                                SanadDesc = this.Description,
                                RDesc = info.RowDesc,
                                DateMoaser = this.DateM,
                                DetailGuid = info.Guid,
                                Guid = Guid.NewGuid(),
                                DecimalGuid = info.DecimalGuid,
                                DecimalPrice = 0,
                                DecimalQt = info.Qt,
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

                    // The list comes back empty, not null, when all four source lists are null or
                    // empty, or when every cheque is excluded and the other lists are empty.
                    return retVal;
                }
                catch (Exception ex)
                {
                    // The exception is logged with an empty message template. A bare throw then
                    // rethrows it with its original stack trace.
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
    }
}
