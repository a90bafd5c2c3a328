/*
 * Handles the cash button of the factor control in one of two ways. If the button caption contains
 * the translated edit text, it reopens the order's reception (for Sell) or pardakht (otherwise) in
 * a frmKhazane dialog and writes the results back into the order. Otherwise it checks the button,
 * grid rows and customer, then saves the reception in one of two ways chosen by a local setting.
 * Any exception is logged and stored in the returned info. The finally block then re-enables the
 * button, clears the order's reception or pardakht after an error, and shows any recorded
 * messages.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser;
using DevComponents.DotNetBar;
using PacketParser.Entities.Interfaces;
using AccountingUi.Sell_;
using AccountingUi.Khazane;
using EntityCache.Business;
using EntityCache.Business.Customers;
using FormCustom;
using FormCustom.Forms;
using PacketParser.Settings.Accounting;
using PacketParser.BusinessLayer;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Sell_.UC
{
    public partial class UCFactor : UserControl, INpDisposable
    {
        private async Task<ReturnedSaveFuncInfo> SaveCashAsync(bool updateCode, Guid tafsilGuid, CancellationToken token)
        {
            // Collects errors, warnings and information from every path; the finally block reads
            // it to decide on clean-up and on showing a message.
            var returnedInfo = new ReturnedSaveFuncInfo();
            try
            {
                SetParentFocus();
                // FixString is applied to both sides, so the caption and the translated text are
                // normalised the same way before the Contains check.
                if (PacketParser.Text.FixString(BTNNaghd.Text).Contains(PacketParser.Text.FixString(Utilities.GetTranslate("ویرایش"))))
                {
                    if (_order.FactorType == Document.Sell)
                    {
                        var recep = await _order.GetReceptionAsync().ConfigureAwait(false);
                        recep.ChangeStatus = EntityChangeSt.Edited;
                        // Captured before the dialog opens; the removal after the dialog uses this
                        // value rather than re-reading recep.Guid.
                        var guid = recep.Guid;
                        // FactorSum is 0 when the total textbox is empty, otherwise its parsed
                        // value.
                        var khazane = new frmKhazane(ContextGuid, recep, Access, factorForm: true)
                        {
                            FactorSum = TXTTotalSum.Text == "" ? 0 : Utilities.ParseToDecimal(TXTTotalSum.Text)
                        };
                        if (khazane.ShowDialog(this) == DialogResult.OK)
                        {
                            _order.SetReception(recep);
                            TXTReceptionSum.Value = await _order.ReceptionSumAsync(EnSystem.Factor).ConfigureAwait(false);

                            var relationShip = await _order.GetLinkedSanadAsync(EnSystem.Factor).ConfigureAwait(false);

                            // With no linked sanad, the reception is simply linked; otherwise any
                            // existing reception child is removed first, so the link is rebuilt
                            // with the edited Sum.
                            if (relationShip == null)
                            {
                                await _order.AddToLinkedSanadsAsync(recep.Guid, Document.Reception, recep.Sum).ConfigureAwait(false);
                            }
                            else
                            {
                                var control = relationShip.ChildList?.FirstOrDefault(q => q.SanadType == Document.Reception);
                                if (control != null)
                                {
                                    _order.RemoveFromLinkedSanad(recep.Guid, Document.Reception);
                                }

                                await _order.AddToLinkedSanadsAsync(recep.Guid, Document.Reception, recep.Sum).ConfigureAwait(false);
                            }

                            // If the edited reception has no detail rows, the link just added is
                            // removed again, so an emptied reception ends up unlinked.
                            if (recep.DetailList?.Any() != true)
                            {
                                _order.RemoveFromLinkedSanad(guid, Document.Reception);
                            }

                            khazane.Dispose();
                        }
                    }
                    else
                    {
                        var pardakht = await _order.GetPardakhtAsync().ConfigureAwait(false);
                        pardakht.ChangeStatus = EntityChangeSt.Edited;
                        var khazane = new frmKhazane(ContextGuid, pardakht, Access, factorForm: false)
                        {
                            FactorSum = TXTTotalSum.Text == "" ? 0 : Utilities.ParseToDecimal(TXTTotalSum.Text)
                        };
                        if (khazane.ShowDialog(this) == DialogResult.OK)
                        {
                            TXTReceptionSum.Value = await _order.PardakhtSumAsync(EnSystem.Factor).ConfigureAwait(false);
                        }
                        // Runs whatever the dialog returns, taking the dialog's item; `as` yields
                        // null when the item is not a PardakhtBusiness.
                        _order.SetPardakht(khazane.KhazaneItem as PardakhtBusiness);
                        khazane.Dispose();
                    }
                    // The edit path returns here, so it never sets _reset.
                    return returnedInfo;
                }

                // BTNNaghd is disabled just below while a save runs, so a disabled button also
                // blocks a second concurrent call.
                if (!BTNNaghd.Enabled || DGrid.RowCount <= 0)
                {
                    return returnedInfo;
                }

                BTNNaghd.Enabled = false;

                // Guid.Empty means no tafsil is set. For an IsEtebari customer no cash reception
                // is made, and the call returns with no message.
                if (_order.GetTafsilGuid() != Guid.Empty)
                {
                    var cus = await CusBusiness.GetAsync(ContextGuid, _order.GetTafsilGuid()).ConfigureAwait(false);
                    if (cus?.IsEtebari == true)
                    {
                        BTNNaghd.Enabled = true;
                        return returnedInfo;
                    }
                }

                // A true setting uses the form-based reception and merges its result; otherwise
                // the direct save gets the token, and its result is not kept.
                if ((await LocalSettingBusiness.GetSettingAsync(ContextGuid).ConfigureAwait(false)).Factors.Sell_Resturan_ReceptionNaghdForm)
                {
                    returnedInfo.AddReturnedValue(await Rception_FormAsync().ConfigureAwait(false));
                }
                else
                {
                    await Reception_Naght2SandoghAsync(token);
                }

                // Reached only when the non-edit save finishes without throwing.
                _reset = true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Adding the exception makes HasError true, which the finally block relies on.
                returnedInfo.AddReturnedValue(ex);
            }
            finally
            {
                BTNNaghd.Enabled = true;
                // After an error on an order in Seted status, the reception (Sell) or pardakht
                // (any other type) is cleared.
                if (returnedInfo.HasError && _order.ChangeStatus == EntityChangeSt.Seted)
                {
                    if (_order.FactorType == Document.Sell)
                    {
                        _order.SetReception(null);
                    }
                    else
                    {
                        _order.SetPardakht(null);
                    }
                }
                // The message is shown only when something was recorded.
                if (returnedInfo.HasError || returnedInfo.HasWarning || returnedInfo.HasInformation)
                {
                    this.ShowReturnedSavedFuncInfoForUserControl(returnedInfo, Utilities.GetTranslate("خطا در ذخیره فاکتور فروشگاهی"));
                }
            }
            return returnedInfo;
        }
    }
}
