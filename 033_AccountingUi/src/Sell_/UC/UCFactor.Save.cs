using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Sell_.UC
{
    // The sale panel's save core and sum refresh, which the kept pieces call and no piece holds.
    public partial class UCFactor
    {
        /// <summary>
        /// Saves the order (with the free-text customer of a misc sale), then prints it when asked,
        /// and resets the panel for the next invoice when the save succeeded.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveBasic(bool print, bool cash = false, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (_order == null)
                {
                    res.AddError(PacketParser.Utilities.GetTranslate("فاکتوری برای ثبت وجود ندارد"));
                    return res;
                }
                res.AddReturnedValue(await _order.SaveAsync(EnSystem.Accounting, token: token, messageSender: MessageSender));
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await SaveMotefaregheAsync(_order.Guid));
                _changed = false;

                if (print || (_print ?? false))
                {
                    _print = true;
                    await (Task)Invoke(new Func<Task>(() => PrintAsync(false)));
                }
                _print = null;
                if (!cash)
                    await (Task)Invoke(new Func<Task>(ResetFormAsync));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>Shows the order's sums (discount, total, tax, remainder) again.</summary>
        private void SetSum() => _ = Str_OnSumChanged(this, EventArgs.Empty);

        private void TXTSum_OnSumChanged(object sender, EventArgs e) => _ = Str_OnSumChanged(sender, e);
    }
}
