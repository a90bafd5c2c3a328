/*
 * Builds printable summaries of an order's payment and reception by walking their cash, bank and
 * cheque entries, and removes a linked document from the order while keeping sum-change
 * notifications in step. Both summary methods load their source once per section, keep each entry
 * with a positive price and append one text line per entry. A "<br/>" goes before every line
 * except the first. On any error they log it and return whatever text was built so far. The
 * removal method uses a semaphore so that only one caller at a time changes the linked list and
 * compares the total with the last total it reported.
 */
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using SignalRCoreConnectionCore;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Entities;
using EntityCache.Interfaces;
using Log = Serilog.Log;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, 
        IChangeIntegrity, ISanadBusiness, IOrderV5
    {
        /// <summary>
        /// Each cash, bank and cheque entry with a positive price becomes one line, joined by
        /// "&lt;br/&gt;". The payment is always loaded for EnSystem.Telviria; the system argument
        /// only changes the print text.
        /// </summary>
        public async Task<string> PaymentSummaryAsync(string tranName = "", CancellationToken token = default(CancellationToken), EnSystem system = EnSystem.Telviria)
        {
            using (var monitor = new JaegerMonitor())
            {
                string result = "";
                // The builder starts with room for 100000 characters. It is shared by all three
                // sections, so the first-line check below spans cash, bank and cheques together.
                var summary = new StringBuilder(100000);
                try
                {
                    // This loaded payment feeds the bank and cheque sections. The cash section
                    // loads the payment again for its count check and its loop.
                    var pardakht = await this.GetPardakhtAsync(EnSystem.Telviria, token, tranName);
                    if ((await this.GetPardakhtAsync(EnSystem.Telviria, token, tranName))?.Naghd?.Count > 0)
                    {
                        var pardakhtNaghd = await this.GetPardakhtAsync(EnSystem.Telviria, token, tranName);
                        foreach (var naghd in pardakhtNaghd.Naghd)
                        {
                            // A null entry gives a null price, and a null compared with 0 is
                            // false, so null entries are skipped along with zero or negative
                            // prices.
                            if (naghd?.Price > 0)
                            {
                                // The empty-builder test decides the separator. With two
                                // qualifying entries A and B, the result is "A…<br/>B…", not
                                // "<br/>A…<br/>B…".
                                if (summary.ToString() == "")
                                {
                                    summary.Append($"{await naghd.GetAndroidPrintTextAsync(system, token, tranName)}  مبلغ:{naghd.PriceString}");
                                }
                                else
                                {
                                    summary.Append($"<br/>{await naghd.GetAndroidPrintTextAsync(system, token, tranName)}  مبلغ:{naghd.PriceString}");
                                }
                            }
                        }
                    }
                    // A null payment or a null bank list fails the lifted count comparison, so
                    // this section is skipped without an exception.
                    if (pardakht?.Bank?.Count > 0)
                    {
                        foreach (var bank in pardakht.Bank)
                        {
                            if (bank?.Price > 0)
                            {
                                if (summary.ToString() == "")
                                {
                                    // Bank lines put three spaces before the amount label, where
                                    // cash lines use two.
                                    summary.Append($"{await bank.GetAndroidPrintTextAsync(system, token, tranName)}   مبلغ:{bank.PriceString}");
                                }
                                else
                                {
                                    summary.Append($"<br/>{await bank.GetAndroidPrintTextAsync(system, token, tranName)}   مبلغ:{bank.PriceString}");
                                }
                            }
                        }
                    }
                    if (pardakht?.CheckSh?.Count > 0)
                    {
                        foreach (var check in pardakht.CheckSh)
                        {
                            if (check?.Price > 0)
                            {
                                if (summary.ToString() == "")
                                {
                                    // Cheque text is its number, not the awaited print method that
                                    // cash and bank lines use.
                                    summary.Append($"چک {check.Number}    مبلغ:{check.Price:N0}");
                                }
                                else
                                {
                                    // N0 prints the price with group separators and no decimals,
                                    // using the current culture. For example, 1500000 becomes
                                    // "1,500,000" under an English culture.
                                    summary.Append($"<br/>چک {check.Number}     مبلغ:{check.Price:N0}");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An OperationCanceledException from the token is also caught here. So
                    // cancellation or a failing load returns the partial text instead of throwing.
                    Log.Error(ex, "");
                }

                // If no entry has a positive price, the result is an empty string.
                result = summary.ToString();

                return result;
            }
        }

        /// <summary>
        /// Builds the same line layout as the payment summary, but from the reception's ListNaghd,
        /// ListBank and ListCheck. Cheque lines take the check's AndroidPrintText property and
        /// PriceString, with no awaited call.
        /// </summary>
        public async Task<string> ReceptionSummaryAsync(string tranName = "", CancellationToken token = default(CancellationToken), EnSystem system = EnSystem.Telviria)
        {
            using (var monitor = new JaegerMonitor())
            {
                string result = "";
                var summary = new StringBuilder(100000);
                try
                {
                    // The reception is loaded once and serves all three sections. It is always
                    // loaded for EnSystem.Telviria, whatever system is passed in.
                    var reception = await this.GetReceptionAsync(EnSystem.Telviria, tranName, token: token);
                    if (reception?.ListNaghd?.Count > 0)
                    {
                        foreach (var naghd in reception.ListNaghd)
                        {
                            if (naghd?.Price > 0)
                            {
                                // The first line that qualifies gets no leading "<br/>". Every
                                // later line, from any section, gets one.
                                if (summary.ToString() == "")
                                {
                                    summary.Append($"{await naghd.GetAndroidPrintTextAsync(system, token, tranName)}  مبلغ:{naghd.PriceString}");
                                }
                                else
                                {
                                    summary.Append($"<br/>{await naghd.GetAndroidPrintTextAsync(system, token, tranName)}  مبلغ:{naghd.PriceString}");
                                }
                            }
                        }
                    }
                    if (reception?.ListBank?.Count > 0)
                    {
                        foreach (var bank in reception.ListBank)
                        {
                            if (bank?.Price > 0)
                            {
                                if (summary.ToString() == "")
                                {
                                    summary.Append($"{await bank.GetAndroidPrintTextAsync(system, token, tranName)}   مبلغ:{bank.PriceString}");
                                }
                                else
                                {
                                    summary.Append($"<br/>{await bank.GetAndroidPrintTextAsync(system, token, tranName)}   مبلغ:{bank.PriceString}");
                                }
                            }
                        }
                    }
                    // Null reception, null list or an empty list all skip this section.
                    if (reception?.ListCheck?.Count > 0)
                    {
                        foreach (var check in reception.ListCheck)
                        {
                            if (check?.Price > 0)
                            {
                                if (summary.ToString() == "")
                                {
                                    summary.Append($"{check.AndroidPrintText}    مبلغ:{check.PriceString}");
                                }
                                else
                                {
                                    summary.Append($"<br/>{check.AndroidPrintText}     مبلغ:{check.PriceString}");
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with an empty message. The lines appended before the
                    // failure are still returned.
                    Log.Error(ex, "");
                }

                result = summary.ToString();

                return result;
            }
        }


        /// <summary>
        /// Because the method is async void, callers cannot await it or see its exceptions. Errors
        /// are caught and logged inside, and the token only reaches the event raise.
        /// </summary>
        public async void RemoveFromLinkedSanad(Guid sanadGuid, Document sanadType, CancellationToken token = default(CancellationToken))
        {
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The semaphore is held until finally releases it. Removal and the sum
                    // comparison therefore never overlap with other code holding this semaphore.
                    await _modifiedDetListSemaphore.WaitAsync();
                    using (var monitor1 = new JaegerMonitor())
                    {
                        // The relationship business is created on first use for this context, so
                        // removal works before any link was loaded.
                        if (_linkedSanad == null) _linkedSanad = new TableRelationShipBusiness(this.ContextGuid);
                        // Only the link to the document of the given id and type is removed; with
                        // no match, nothing is removed.
                        var item = _linkedSanad?.ChildList?.FirstOrDefault(k =>
                            k.SanadGuid == sanadGuid && k.SanadType == sanadType);
                        if (item != null)
                        {
                            // Only the first match is removed. Duplicate links with the same id
                            // and type need further calls.
                            _linkedSanad.RemoveFromDets(item);
                        }

                        // The event fires only when the total has moved since the last raise. For
                        // example, with _lastSum at 1000 and a removal that drops TotalSum to 800,
                        // the event fires and _lastSum becomes 800. A later call that leaves 800
                        // raises nothing.
                        if (eventManager?.OnSumChanged_static != null && TotalSum != _lastSum)
                        {
                            // _lastSum is updated before raising the event, so handlers that call
                            // back in see the new total as already reported.
                            _lastSum = TotalSum;
                            eventManager.OnSumChanged_static.RaiseEvent(this, EventArgs.Empty, token);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    // Release runs even when the removal throws, so later callers are not blocked.
                    _modifiedDetListSemaphore?.Release();
                }
            }
        }
    }
}
