/*
 * Turns a payment's detail lists into the flat list of voucher cover rows, one pass per list in
 * the order cash, bank, own cheques, customer cheques, transfers. A local helper writes the two
 * rows of each non-transfer line, and every row repeats the payment's header values (date,
 * numbers, status, description, user), so each row stands on its own.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DocumentDet = PacketParser.Entities.DocumentDet;

namespace EntityCache.Business
{
    public partial class PardakhtBusiness
    {
        /// <summary>
        /// The cover rows of the payment's voucher, the mirror image of a receipt's: each cash,
        /// bank and cheque line gives a debit row and a credit row for its amount, with the payee's
        /// account on the debit side and the line's own account on the credit side. Transfer rows
        /// are copied as they stand. SabtDaftari_Aojoor gets null, as for a receipt.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(60000);
            try
            {
                // Callers get null, not an empty list, for this system.
                if (system == EnSystem.SabtDaftari_Aojoor)
                    return null;
                var list = new List<ViewSanadDetailCoverBusiness>();

                // Both rows of a pair carry the same debit and credit accounts; only the amount
                // side differs. Example: price 500 gives one row with Debit 500 and Credit 0 and
                // one with Debit 0 and Credit 500. Each row gets a fresh Guid, so rebuilding the
                // list gives new row ids.
                async Task AddPairAsync(DocumentDet asType, decimal price, Guid creditMoeinGuid, Guid? creditTafsilGuid,
                    DateTime dateMoaser, Guid detailGuid, string serial, string rowDesc)
                {
                    foreach (var debitSide in new[] { true, false })
                    {
                        list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                        {
                            DebitMoeinGuid = MoeinGuid,
                            DebitTafsilGuid = TafsilGuid,
                            CreditMoeinGuid = creditMoeinGuid,
                            CreditTafsilGuid = creditTafsilGuid,
                            Date = Date,
                            AsGuid = Guid,
                            AsType = asType,
                            AsTypeDocument = Document.Khazane,
                            Debit = debitSide ? price : 0,
                            Credit = debitSide ? 0 : price,
                            CashierGuid = UserGuid,
                            SanadNo = SanadNo,
                            SanadSt = SanadSt,
                            Id2 = await GetId2Async(token, tranName),
                            SanadDesc = Description,
                            RDesc = rowDesc,
                            DateMoaser = dateMoaser,
                            DetailGuid = detailGuid,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            Serial = serial ?? "",
                            Status = true
                        });
                    }
                }

                // Cash rows carry no serial, and their due date is the line's own DateM.
                foreach (var item in Naghd ?? new List<PardakhtNaghdBusiness>())
                    await AddPairAsync(DocumentDet.BankNaghd_Cashier, item.Price, item.MoeinGuid, item.TafsilGuid, item.DateM, item.Guid, "",
                        item.Description);
                // Bank rows use the transfer number as serial and build their row text from that
                // number, the line's Shamsi date and its description.
                foreach (var item in Bank ?? new List<PardakhtBankBusiness>())
                    await AddPairAsync(DocumentDet.VisaBank_Cashier, item.Price, item.MoeinGuid, item.TafsilGuid, item.DateM, item.Guid, item.Number,
                        $"حواله بانکی به شماره: {item.Number} تاریخ: {item.DateSh} {item.Description}");
                // Own cheques credit the cheque's CreditMoeinGuid and CreditTafsilGuid rather than
                // a MoeinGuid of the line.
                foreach (var item in CheckSh ?? new List<PardakhtCheckShBusiness>())
                    await AddPairAsync(DocumentDet.BankCheck_Cashier, item.Price, item.CreditMoeinGuid, item.CreditTafsilGuid, item.DateM, item.Guid,
                        item.Number, $"چک شماره: {item.Number} {item.Description}");
                // The credit accounts of a customer cheque are looked up asynchronously, one
                // cheque at a time; both cheque kinds share the BankCheck_Cashier type.
                foreach (var item in CheckM ?? new List<PardakhtCheckMBusiness>())
                    await AddPairAsync(DocumentDet.BankCheck_Cashier, item.Price, await item.GetCreditMoeinGuidAsync(token, tranName),
                        await item.GetCreditTafsilGuidAsync(token, tranName), item.DateM, item.Guid, "", item.Description);
                // One row per transfer line: its account goes on whichever side has a positive
                // amount. Example: Debit 0 and Credit 30 set CreditMoeinGuid to the line's
                // MoeinGuid and leave the debit side null. A line with both amounts 0 gets null on
                // both sides.
                foreach (var det in Enteghal ?? new List<Sanad_DetBusiness>())
                {
                    list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid = det.Debit > 0 ? det.MoeinGuid : null,
                        DebitTafsilGuid = det.Debit > 0 ? det.TafsilGuid : null,
                        CreditMoeinGuid = det.Credit > 0 ? det.MoeinGuid : null,
                        CreditTafsilGuid = det.Credit > 0 ? det.TafsilGuid : null,
                        Date = Date,
                        AsGuid = Guid,
                        AsType = DocumentDet.TransferDeposit_Cashier,
                        AsTypeDocument = Document.Khazane,
                        Debit = det.Debit,
                        Credit = det.Credit,
                        CashierGuid = UserGuid,
                        SanadNo = SanadNo,
                        SanadSt = SanadSt,
                        Id2 = await GetId2Async(token, tranName),
                        SanadDesc = Description,
                        RDesc = det.RowDesc,
                        DateMoaser = Date,
                        DetailGuid = det.Guid,
                        Guid = Guid.NewGuid(),
                        Modified = DateTime.Now,
                        Serial = "",
                        Status = true
                    });
                }
                return list;
            }
            catch (Exception e)
            {
                // Logged and rethrown, so the caller still sees the failure.
                Log.Error(e, "");
                throw;
            }
        }
    }
}
