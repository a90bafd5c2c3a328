/*
 * Resolves the display names of the credit and debit tafsil accounts set in FilterChequeM, then
 * waits until the form's window handle exists before posting a callback to the UI thread with
 * BeginInvoke. Each lookup runs only for a non-empty Guid, so with no filter both names stay
 * empty.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using FormCustom;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Check.Check;

partial class FRMCheck
{
    /// <summary>
    /// متد ناهمگام برای تنظیم فیلترهای پیش فرض
    /// </summary>
    private async Task SetFilterUiAsync(CancellationToken token)
    {
        string creditTafsilName;
        string debitTafsilName;
        try
        {
            // Reset filter names
            creditTafsilName = "";
            debitTafsilName = "";

            // Fetch credit tafsil name asynchronously
            if ((FilterChequeM?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
            {
                var credit = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(
                    ContextGuid, system, FilterChequeM.TafsilGuid ?? Guid.Empty);

                // A missing record yields an empty name rather than null.
                creditTafsilName = credit?.Name ?? "";
            }

            // Fetch debit tafsil name asynchronously
            if ((FilterChequeM?.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
            {
                var debit = await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(
                    ContextGuid, system, FilterChequeM.DebitTafsilGuid ?? Guid.Empty);

                debitTafsilName = debit?.Name ?? "";
            }

            // Ensure the Visual Studio Designer does not crash
            while (!IsHandleCreated)
            {
                // Non-blocking delay before UI update
                await Task.Delay(100);
                // Polls every 100 ms until the handle is created, leaving early if the form is
                // disposed or the token is cancelled; cancellation is only checked, never thrown.
                if (IsDisposed)
                {
                    return;
                }

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }

            // Checked again after the loop, because the loop body is skipped when the handle
            // already exists.
            if (IsDisposed)
            {
                return;
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            // Safe UI update
            BeginInvoke(new Action(() =>
            {


            }));
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
        }
    }
}
