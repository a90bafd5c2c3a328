/*
 * Runs every base-data step of the fiscal-year transfer at once and gathers their messages in
 * TransferWaiter.ReturnedResult. The destination cache is opened first; if that fails, every
 * waiter item is completed as false and no step starts. Each step completes its own waiter item.
 * Items with no step are completed at once, so a step awaiting another item does not block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
        /// <summary>
        /// Runs the whole base-data transfer: opens the new year's cache, then starts every step at
        /// once (each waits through TransferWaiter for the steps it needs) and returns when all have
        /// ended, with the messages of all of them. A step this class does not hold is completed as
        /// failed with a message, so nothing waits for it forever and the result shows it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferDataAsync()
        {
            // This is the shared TransferWaiter.ReturnedResult, not a new object, and the steps
            // add to it too, so the return holds every message.
            var result = TransferWaiter.ReturnedResult;
            try
            {
                var init = await InitNewCacheAsync(default);
                result.AddReturnedValue(init);
                if (init.HasError)
                {
                    // Completing every item releases anything that awaits a TaskStatus, even
                    // though no step runs.
                    foreach (var item in AllWaiterItems())
                        item.TaskStatus.TrySetResult(false);
                    return result;
                }

                var steps = new Dictionary<clsTransferWaiterItem, Func<Task<ReturnedSaveFuncInfo>>>
                {
                    [TransferWaiter.PrdGroup] = TransferProductGroupAsync,
                    [TransferWaiter.ProductPriceLevel] = TransferProductPriceLevelAsync,
                    [TransferWaiter.TaxClass] = TransferTaxClassAsync,
                    [TransferWaiter.ProductAttribute] = TransferProductAttributesAsync,
                    [TransferWaiter.FileInfo] = TransferFileInfoAsync,
                    [TransferWaiter.Barcode] = TransferBarcodesAsync,
                    [TransferWaiter.DiscountCoupon] = TransferDiscountCouponAsync,
                    [TransferWaiter.TolidFormula] = TransferTolidFormulaAsync,
                    [TransferWaiter.Kol] = TransferKolAsync,
                    [TransferWaiter.Moein] = TransferMoeinAsync,
                    [TransferWaiter.Customers] = TransferCustomersAsync,
                    [TransferWaiter.ChequeMMojod] = TransferCheckAshkhasMojodAsync,
                    [TransferWaiter.ChequeMVagozar] = TransferCheckAshkhasVagozarAsync,
                    [TransferWaiter.ChequeMKharjShode] = TransferCheckAshkhasKharjAsync,
                    [TransferWaiter.ChequeMEntezami] = TransferCheckAshkhasEntezamiAsync,
                    [TransferWaiter.ChequeShPardakhtani] = TransferCheckShakhsiPardakhtaniAsync,
                    [TransferWaiter.ChequeShEntezami] = TransferCheckShakhsiEntezamiAsync,
                };

                // Example: Tafsil and Product have no entry, so they complete as false here, and
                // TransferTolidFormulaAsync, which awaits both, goes on.
                foreach (var item in AllWaiterItems().Where(q => !steps.ContainsKey(q)))
                {
                    var missing = new ReturnedSaveFuncInfo();
                    missing.AddError("این بخش در این نسخه منتقل نمی شود");
                    item.Result.AddReturnedValue(missing);
                    item.TaskStatus.TrySetResult(false);
                }

                // Task.Run puts each step on the thread pool so they run side by side.
                await Task.WhenAll(steps.Values.Select(step => Task.Run(step)));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                result.AddReturnedValue(ex);
            }
            return result;
        }

        /// <summary>
        /// Reflection over clsTransferWaiter's public properties, so a new item property is picked
        /// up without other changes.
        /// </summary>
        private IEnumerable<clsTransferWaiterItem> AllWaiterItems() =>
            typeof(clsTransferWaiter).GetProperties()
                .Where(p => p.PropertyType == typeof(clsTransferWaiterItem))
                .Select(p => (clsTransferWaiterItem)p.GetValue(TransferWaiter));
    }
}
