/*
 * Refreshes the invoice form's reception and totals displays from the shared _order field, on
 * request from a cancellation token. RefreshReceptionAsync resumes on the captured UI context and
 * sets the button and labels directly. RefreshSumAsync waits for the window handle, gathers the
 * figures on thread-pool continuations and posts them back to the UI thread in a single
 * BeginInvoke. Both methods return early once the form is disposed or the token is cancelled, and
 * they log exceptions instead of rethrowing them.
 */
using AccountingUi.Sell_.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using DevComponents.Editors.DateTimeAdv;
using EntityCache.Business;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Site;
using FormCustom;
using BrabeNor.ResourceManagement;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Packets.StaffPackets;
using PacketParser.Rpcs;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities;
using PacketParser.Utilities.Extentions;
using PacketParser.Utilities.Prints;
using PayamakUi;
using PayamakUi.Printing;
using PrintV6;
using PrintV6.ReportExport;
using Stimulsoft.Base.Localization;
using Stimulsoft.Base.Serializing;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Dictionary;
using Stimulsoft.Report.Export;
using Stimulsoft.Report.Print;
using System;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Enums;


namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {

        #region WorkComputer

        private async Task RefreshReceptionAsync(System.Threading.CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(RefreshReceptionAsync));

            try
            {
                if (_order == null)
                    return;
                // ConfigureAwait(true) resumes on the captured context, so the controls below can
                // be set without marshalling.
                var rec = await _order.GetReceptionAsync(system).ConfigureAwait(true);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // A reception sum of zero or less means nothing has been received yet, so the
                // button offers issuing. Any positive sum switches it to editing. This call gets
                // CancellationToken.None, so the caller's token is only checked between steps.
                var refreshReception = await _order.ReceptionSumAsync(system, CancellationToken.None, "").ConfigureAwait(true);
                if (refreshReception <= decimal.Zero)
                { BTN_AddKhazane.Text = $"{GetTranslate("صدور دریافت")}(F8)"; }
                else
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    BTN_AddKhazane.Text = $"{GetTranslate("ویرایش دریافت")}(F8)";
                }

                // A null reception shows zero.
                TXTPard_RecSum.Value = rec?.Sum ?? decimal.Zero;

                #region More info
                // UpdateLabelLocation runs on the thread pool and is not awaited, so its
                // completion and any exception are not observed here.
                Task.Run(() => UpdateLabelLocation());
                #endregion

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // When the count is zero, or the reception is null, the label shows "  -". The
                // description is read only after a non-zero count, which means rec is not null at
                // that point.
                LBLCheckSH.Text = (rec?.CountCheck ?? 0) == 0 ? "  -" : rec.CheckDesc;

                LBLNaghd.Text = (rec?.CountNaghd ?? 0) == 0 ? "  -" : rec.NaghdDesc;

                LBLHavale.Text = (rec?.CountBank ?? 0) == 0 ? "  -" : rec.BankDesc;

                // The sum is fetched again, spelled out in words by AdadToHoroof, and followed by
                // the currency unit cached for ContextGuid.
                var refreshLBLKhazaneSum = await _order.ReceptionSumAsync(system, CancellationToken.None, "")
                    .ConfigureAwait(true);
                LBLKhazaneSum.Text =
                    $"{AdadToHoroof(refreshLBLKhazaneSum)} {ClsCache.GetCache(ContextGuid).MultiLanguageConfig.CurrencyUnit}";

            }
            catch (Exception ex)
            {
                // Controls set before a failure keep their new values.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task RefreshSumAsync(System.Threading.CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(RefreshSumAsync));
            try
            {
                // BeginInvoke below needs a window handle, so this loop polls every 100 ms until
                // one exists. It always waits at least once.
                do
                {
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                } while (!IsHandleCreated);

                if (token.IsCancellationRequested)
                    return;

                // With ConfigureAwait(false), the continuations run off the UI thread. These two
                // sums use EnSystem.Factor and no token, while the before and after account
                // balances use the form's system and token.
                var p = await _order.PardakhtSumAsync(EnSystem.Factor, default,"").ConfigureAwait(false);

                var r = await _order.ReceptionSumAsync(EnSystem.Factor, default,"").ConfigureAwait(false);

                var afterAccount = await _order.GetAfterAccountAsync(system, token,"").ConfigureAwait(false);

                var beforeAccount = await _order.GetBeforeAccountAsync(system, token,"").ConfigureAwait(false);
                // The order totals are read into locals before the UI post, so the lambda does not
                // read _order again.
                var sum = _order.Sum;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var totalSum = _order.TotalSum;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var tax = _order.TotalTax;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var avarez = _order.Avarez;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                var sumKalaKhadamat = _order.SumKalaKhadamat;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the update on the UI thread without waiting. ResetTaxFlag
                // runs after every total field has been assigned.
                BeginInvoke(new Action(() =>
                {
                    TXTPard_PardSum.Value = p;
                    TXTPard_AfterSum.Value = afterAccount;
                    TXTPard_BeforeSum.Value = beforeAccount;
                    TXTPard_Sum.Value = sum;
                    TXTPard_TotalSum.Value = totalSum;
                    TXTPard_Maliyat.Value = tax;
                    TXTPard_Avarez.Value = avarez;
                    TXTPard_SumKalaAndKhadamat.Value = sumKalaKhadamat;
                    ResetTaxFlag();
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
    }
}
