/*
 * Builds an opening-balance voucher for this cheque in memory and returns it unsaved. It first
 * reads the party's detail account and any voucher already stored under SanadNo, then creates the
 * header. After that it adds an equal debit row and credit row through AddToListSanadAsync, so the
 * voucher balances by construction. Any failure is logged and rethrown.
 */
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class PardakhtCheckShBusiness
    {
        /// <summary>
        /// Builds an unsaved, balanced two-row temporary voucher for an opening-balance cheque of
        /// the company, the mirror image of a received cheque's: the debit row goes to the default
        /// ledger account CLSMoein15, the credit row to the cheque's CreditMoeinGuid and
        /// CreditTafsilGuid, both for Price. A voucher already stored under SanadNo keeps its Guid.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadA2reAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                // A null or empty A2re_TafsilGuid leaves tafsil null, and tafsil?.Name then adds
                // nothing for the party in the description.
                var tafsil = (A2re_TafsilGuid ?? Guid.Empty) == Guid.Empty ? null
                    : await TafsilBusiness.GetAsync(ContextGuid, EnSystem.None, A2re_TafsilGuid.Value, tranName, token);
                // A fresh Guid is used unless a voucher with this SanadNo already exists; in that
                // case the rebuilt voucher takes the stored one's Guid.
                var oldGuid = Guid.NewGuid();
                var oldSanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo, token, tranName);
                if (oldSanad != null)
                    oldGuid = oldSanad.Guid;

                var sanad = new SanadBusiness(ContextGuid, SanadNo)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = DateTime.Now,
                    Description = "چک پرداختی ابتدای دوره (" + BankName + " - " + Number + ")" +
                                  " ** طرف حساب " + tafsil?.Name + " ** سررسید " + DateSarresidSh,
                    Guid = oldGuid,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.Temporary,
                    SanadType = SanadType.Grouping,
                    Source = ClsCache.GetCache(ContextGuid).Source,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                    Status = true
                };

                // NextOrdinal is called once per row, debit first. Both rows carry this cheque's
                // Guid, and each row's MasterGuid points at the voucher, so the voucher's Guid
                // must be settled before the rows are built.
                var debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Pardakht, sanad.NextOrdinal())
                {
                    Credit = decimal.Zero,
                    Debit = Price,
                    DateSarresid = DateSaresid,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = Number,
                    Status = true
                };
                // The ledger account is set through the async setter after construction rather
                // than in the initializer.
                await debit.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein15);
                await sanad.AddToListSanadAsync(debit, system, token);

                var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Pardakht, sanad.NextOrdinal())
                {
                    Credit = Price,
                    Debit = decimal.Zero,
                    DateSarresid = DateSaresid,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = Number,
                    Status = true
                };
                await credit.SetMoeinGuidAsync(CreditMoeinGuid);
                // Only the credit row gets a detail account; the debit row keeps just its ledger
                // account.
                await credit.SetTafsilGuidAsync(CreditTafsilGuid, "", token);
                await sanad.AddToListSanadAsync(credit, system, token);
                // The voucher is returned unsaved; storing it is left to the caller.
                return sanad;
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
