/*
 * Fills the default-status pickers of each document kind from one shared status list and from the
 * defaults held in _user.UserAccess. Each per-kind method reads one module's
 * SanadStatusDefaultAccess and passes pairs of picker and status id to InitDefaultStatusAsync.
 * That method filters the list by document kind once, then initializes the pickers one after
 * another, awaiting each before starting the next. It stops early when the form is disposed or the
 * token is cancelled, and it logs and swallows any failure.
 */
using AccountingUi.SanadStatusReport;
using EntityCache.Business.Report;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.User
{
    /// <summary>
    /// The default-status pickers of the user-group window: each picker lists the statuses of its
    /// document kind and stands on the default the group holds, the one SaveSanadStatusRepost
    /// writes back. InitSanadStatusReportAsync starts one of these per kind.
    /// </summary>
    public partial class frmUserNew
    {
        /// <summary>
        /// Sell is the only kind with six pickers. The three tax statuses (accepted, failed and
        /// sent) join the insert-from-accounting, insert-from-clients and after-edit statuses.
        /// </summary>
        private Task InitOrderSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            // If _user, UserAccess or Sell is null, access is null, and every pair below then
            // carries a null status id instead of throwing.
            var access = _user?.UserAccess?.Sell?.SanadStatusDefaultAccess;
            // The pairs become the params array in the order written, and InitDefaultStatusAsync
            // initializes the pickers in that same order.
            return InitDefaultStatusAsync(listStatus, Document.Sell, token,
                (ucSellFromAccounting, access?.InsertFromAccounting), (ucSellFromClients, access?.InsertFromClients),
                (ucSellAfterEdit, access?.StatusAfterEdit), (ucSellTaxAccepted, access?.TaxStatusAfterSuccess),
                (ucSellTaxFailed, access?.TaxStatusAfterFailed), (ucSellSendToTax, access?.TaxStatusAfterSend));
        }

        /// <summary>
        /// Buy, BackSell, BackBuy, PishFactor, PreBuy, Zayeat and both Amani kinds use the same
        /// three pickers: insert from accounting, insert from clients and after edit.
        /// </summary>
        private Task InitOrderBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.Buy?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.Buy, token, (ucBuyFromAccounting, access?.InsertFromAccounting),
                (ucBuyFromClients, access?.InsertFromClients), (ucBuyAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderBackSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.BackSell?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.BackSell, token, (ucBackSellFromAccounting, access?.InsertFromAccounting),
                (ucBackSellFromClients, access?.InsertFromClients), (ucBackSellAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderBackBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.BackBuy?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.BackBuy, token, (ucBackBuyFromAccounting, access?.InsertFromAccounting),
                (ucBackBuyFromClients, access?.InsertFromClients), (ucBackBuyAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderPreSellStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.PishFacotr?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.PishFactor, token, (ucPishFactorFromAccounting, access?.InsertFromAccounting),
                (ucPishFactorFromClients, access?.InsertFromClients), (ucPishFactorAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderPreBuyStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.PreBuy?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.PreBuy, token, (ucPreBuyFromAccounting, access?.InsertFromAccounting),
                (ucPreBuyFromClients, access?.InsertFromClients), (ucPreBuyAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderZayeatStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.Zayeat?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.Zayeat, token, (ucZayeatFromAccounting, access?.InsertFromAccounting),
                (ucZayeatFromClients, access?.InsertFromClients), (ucZayeatAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderAmaniVorodStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.AmaniVarede?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.AmaniVorod, token, (ucAmaniVorodFromAccounting, access?.InsertFromAccounting),
                (ucAmaniVorodFromClients, access?.InsertFromClients), (ucAmaniVorodAfterEdit, access?.StatusAfterEdit));
        }

        private Task InitOrderAmaniKhorojStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.AmaniSadere?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.AmaniKhorooj, token, (ucAmaniKhorojFromAccounting, access?.InsertFromAccounting),
                (ucAmaniKhorojFromClients, access?.InsertFromClients), (ucAmaniKhorojAfterEdit, access?.StatusAfterEdit));
        }

        /// <summary>
        /// Reception and Pardakht add a fourth picker for the status of documents created by the
        /// SMS parser.
        /// </summary>
        private Task InitReceptionStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.Reception?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.Reception, token, (ucReceptionFromAccounting, access?.InsertFromAccounting),
                (ucReceptionFromClients, access?.InsertFromClients), (ucReceptionAfterEdit, access?.StatusAfterEdit),
                (ucReceptionSmsParser, access?.StatusFromSmsParser));
        }

        private Task InitPardakhtStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.Pardakht?.SanadStatusDefaultAccess;
            return InitDefaultStatusAsync(listStatus, Document.Pardakht, token, (ucPardakhtFromAccounting, access?.InsertFromAccounting),
                (ucPardakhtFromClients, access?.InsertFromClients), (ucPardakhtAfterEdit, access?.StatusAfterEdit),
                (ucPardakhtSmsParser, access?.StatusFromSmsParser));
        }

        /// <summary>Manual vouchers and the vouchers of cheques.</summary>
        private async Task InitSanadsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            // Manual and cheque pickers are filled in sequence, so the cheque picker starts only
            // after every manual picker has finished. Each call filters the list for its own
            // document kind.
            var sanad = _user?.UserAccess?.ManualSanad?.SanadStatusDefaultAccess;
            await InitDefaultStatusAsync(listStatus, Document.Manual, token,
                (ucSanadInsert, sanad?.InsertFromAccounting), (ucSanadAfterEdit, sanad?.StatusAfterEdit));
            // The cheque kind has a single picker, fed from Check's InsertFromAccounting. Its
            // access chain is read inline with the same null propagation.
            await InitDefaultStatusAsync(listStatus, Document.Cheque, token,
                (ucSanadChequeInsert, _user?.UserAccess?.Check?.SanadStatusDefaultAccess?.InsertFromAccounting));
        }

        /// <summary>Stock counts and depot receipts.</summary>
        private async Task InitDepotsStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            // Stock-count pickers are filled first, then depot-receipt pickers, each from its own
            // module's defaults.
            var anbarGardani = _user?.UserAccess?.AnbarGardani?.SanadStatusDefaultAccess;
            await InitDefaultStatusAsync(listStatus, Document.AnbarGardani, token,
                (ucAnbarGardaniInsert, anbarGardani?.InsertFromAccounting), (ucAnbarGardaniAfterEdit, anbarGardani?.StatusAfterEdit));
            var resid = _user?.UserAccess?.Resid?.SanadStatusDefaultAccess;
            await InitDefaultStatusAsync(listStatus, Document.Resid, token,
                (ucResidInsert, resid?.InsertFromAccounting), (ucResidAfterEdit, resid?.StatusAfterEdit));
        }

        private Task InitOtherStatusReportAsync(IEnumerable<SanadStatusReportBusiness> listStatus, CancellationToken token)
        {
            var access = _user?.UserAccess?.SarNakh?.SanadStatusDefaultAccess;
            // SarNakh stores its defaults as Add and Edit rather than the InsertFromAccounting and
            // StatusAfterEdit names used by the other kinds.
            return InitDefaultStatusAsync(listStatus, Document.SarNakh, token, (ucSarNakhAdd, access?.Add), (ucSarNakhEdit, access?.Edit));
        }

        /// <summary>
        /// Hands each picker the statuses of the document kind (the kinds as UcSanadStatusAccess
        /// reads them) and the status it stands on.
        /// </summary>
        private async Task InitDefaultStatusAsync(IEnumerable<SanadStatusReportBusiness> listStatus, Document document,
            CancellationToken token, params (UcSanadStatusReportUserAccess control, int? statusId)[] pickers)
        {
            // This try covers both the filtering and every picker, so a failure in any step ends
            // the whole call.
            try
            {
                // A null listStatus gives an empty list, and null entries are skipped. ToList
                // takes one snapshot that every picker receives. For example, a list of 5 statuses
                // with 2 of this kind hands those same 2 to each picker.
                var list = listStatus?.Where(q => q != null && q.AsType == document).ToList() ?? new List<SanadStatusReportBusiness>();
                foreach (var (control, statusId) in pickers)
                {
                    // The check runs before each picker. A cancel partway through leaves the
                    // earlier pickers filled and the later ones untouched, and a cancel during an
                    // InitAsync is seen only after that call returns.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // Each picker receives the same list instance along with its own status id,
                    // which may be null.
                    await control.InitAsync(ContextGuid, statusId, list);
                }
            }
            catch (Exception ex)
            {
                // An exception from one picker skips the remaining pickers of this call. It is
                // logged and swallowed, so the returned task completes without faulting.
                Log.Error(ex, "");
            }
        }
    }
}
