/*
 * Keeps the form's event wiring, its validate-save-print path and its summary totals in step with
 * the `_clsFish` object. `ReleaseEvent` adds or removes one handler per value group, and each
 * group is an hours box, a minutes box and a price box. `IsValidAndSaveAsync` awaits a validation
 * dialog and branches on its result. Only an accepted save with an unlocked record reaches
 * `SaveAsync` and then the print form. `RecalcMandehAsync` reads totals from `_clsFish` and writes
 * them to read-only summary boxes, colouring negative values.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.Cache;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms.ComponentModel;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendancePrint.UI;
using TimeAttendance.ValidatorAttribute.Salary;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.WebErrorLog;
using DataTable = System.Data.DataTable;
using PacketParser.Entities.Attendance;
using PacketParser.Entities;

namespace TimeAttendanceUI.Salary.Forms
{
    public partial class FrmFishHoghogh
    {
        /// <summary>
        /// Passing true removes the handlers and passing false adds them. In C#, `+=` adds the same
        /// handler again on every call, so calls must alternate or each change will fire a handler
        /// more than once. Removing a handler that is not attached does nothing, so detaching twice
        /// is harmless. While detached, values written to these controls in code do not run the
        /// recalculation handlers.
        /// </summary>
        private void ReleaseEvent(Boolean release)
        {
            try
            {
                if (release)
                {
                    /*2*/
                    ChkLockFish.CheckedChanged -= ChkLockFish_CheckedChanged;
                                                                             /*3*/
                    NUHKarkerd.ValueChanged -= Karkerd_Changed;
                    NUMKarkerd.ValueChanged -= Karkerd_Changed;
                    TXTKarkerdPrice.TextChanged -= Karkerd_Changed;
                    /*4*/
                    NUHEzafe1.ValueChanged -= EzafeKar_Changed;
                    NUMEzafe1.ValueChanged -= EzafeKar_Changed;
                    TXTEzafePrice1.TextChanged -= EzafeKar_Changed;
                    NUHEzafe2.ValueChanged -= EzafeKar_Changed;
                    NUMEzafe2.ValueChanged -= EzafeKar_Changed;
                    TXTEzafePrice2.TextChanged -= EzafeKar_Changed;
                    NUHEzafe3.ValueChanged -= EzafeKar_Changed;
                    NUMEzafe3.ValueChanged -= EzafeKar_Changed;
                    TXTEzafePrice3.TextChanged -= EzafeKar_Changed;
                    /*4.1*/
                    NUHShab.ValueChanged -= ShabKari_Changed;
                    NUMShab.ValueChanged -= ShabKari_Changed;
                    TXTShabPrice.TextChanged -= ShabKari_Changed;
                    /*5*/
                    NUHNobat1.ValueChanged -= NobatKari1_Changed;
                    NUMNobat1.ValueChanged -= NobatKari1_Changed;
                    TXTNobatPrice1.TextChanged -= NobatKari1_Changed;

                    NUHNobat2.ValueChanged -= NobatKari2_Changed;
                    NUMNobat2.ValueChanged -= NobatKari2_Changed;
                    TXTNobatPrice2.TextChanged -= NobatKari2_Changed;

                    NUHNobat3.ValueChanged -= NobatKari3_Changed;
                    NUMNobat3.ValueChanged -= NobatKari3_Changed;
                    TXTNobatPrice3.TextChanged -= NobatKari3_Changed;
                    /*6*/
                    NUHJome.ValueChanged -= JomeKari_Changed;
                    NUMJome.ValueChanged -= JomeKari_Changed;
                    TXTJomePrice.TextChanged -= JomeKari_Changed;
                    /*7*/
                    NUHTatil.ValueChanged -= TatilKari_Changed;
                    NUMTatil.ValueChanged -= TatilKari_Changed;
                    TXTTatilPrice.TextChanged -= TatilKari_Changed;
                    /*8*/
                    NU_Jarime.TextChanged -= Jarime_Changed;
                    TXTJarimePrice.TextChanged -= Jarime_Changed;
                    /*9*/
                    NU_Mission.TextChanged -= Mission_Changed;
                    TXTMissionPrice.TextChanged -= Mission_Changed;
                    /*10*/
                    NUHVacation.ValueChanged -= Vacation_Changed;
                    NUMVacation.ValueChanged -= Vacation_Changed;
                    TXTVacationPrice.TextChanged -= Vacation_Changed;
                    // The clock-based and daily vacation inputs go to `VacationUsed_Changed`,
                    // which is separate from `Vacation_Changed`, the handler used for the vacation
                    // hours, minutes and price.
                    NUH_ClocklyVacation.ValueChanged -= VacationUsed_Changed;
                    NUM_ClocklyVacation.ValueChanged -= VacationUsed_Changed;
                    NumDailyVacation.ValueChanged -= VacationUsed_Changed;
                    /*11*/
                    NU_Gheybat.ValueChanged -= Gheybat_Changed;
                    TXTGheybatPrice.TextChanged -= Gheybat_Changed;
                    /*12*/
                    NUHKasr1.ValueChanged -= KasrKar_Changed;
                    NUMKasr1.ValueChanged -= KasrKar_Changed;
                    TXTKasrPrice1.TextChanged -= KasrKar_Changed;

                    NUHKasr2.ValueChanged -= KasrKar_Changed;
                    NUMKasr2.ValueChanged -= KasrKar_Changed;
                    TXTKasrPrice2.TextChanged -= KasrKar_Changed;

                    NUHKasr3.ValueChanged -= KasrKar_Changed;
                    NUMKasr3.ValueChanged -= KasrKar_Changed;
                    TXTKasrPrice3.TextChanged -= KasrKar_Changed;
                    /*19*/
                    TxtVacationRemind.TextChanged -= TxtVacationRemind_TextChanged;

                    // Each work-day control has its own handler, unlike the grouped value controls
                    // above.
                    NU_workDayBime.ValueChanged -= NU_workDayBime_ValueChanged;
                    NU_workDayMaliat.ValueChanged -= NU_workDayMaliat_ValueChanged;
                }
                else
                {
                    /*2*/
                    ChkLockFish.CheckedChanged += ChkLockFish_CheckedChanged;
                    /*3*/
                    NUHKarkerd.ValueChanged += Karkerd_Changed;
                    NUMKarkerd.ValueChanged += Karkerd_Changed;
                    TXTKarkerdPrice.TextChanged += Karkerd_Changed;
                    /*4*/
                    NUHEzafe1.ValueChanged += EzafeKar_Changed;
                    NUMEzafe1.ValueChanged += EzafeKar_Changed;
                    TXTEzafePrice1.TextChanged += EzafeKar_Changed;
                    NUHEzafe2.ValueChanged += EzafeKar_Changed;
                    NUMEzafe2.ValueChanged += EzafeKar_Changed;
                    TXTEzafePrice2.TextChanged += EzafeKar_Changed;
                    NUHEzafe3.ValueChanged += EzafeKar_Changed;
                    NUMEzafe3.ValueChanged += EzafeKar_Changed;
                    TXTEzafePrice3.TextChanged += EzafeKar_Changed;
                    /*4.1*/
                    NUHShab.ValueChanged += ShabKari_Changed;
                    NUMShab.ValueChanged += ShabKari_Changed;
                    TXTShabPrice.TextChanged += ShabKari_Changed;
                    /*5*/
                    NUHNobat1.ValueChanged += NobatKari1_Changed;
                    NUMNobat1.ValueChanged += NobatKari1_Changed;
                    TXTNobatPrice1.TextChanged += NobatKari1_Changed;

                    NUHNobat2.ValueChanged += NobatKari2_Changed;
                    NUMNobat2.ValueChanged += NobatKari2_Changed;
                    TXTNobatPrice2.TextChanged += NobatKari2_Changed;

                    NUHNobat3.ValueChanged += NobatKari3_Changed;
                    NUMNobat3.ValueChanged += NobatKari3_Changed;
                    TXTNobatPrice3.TextChanged += NobatKari3_Changed;
                    /*6*/
                    NUHJome.ValueChanged += JomeKari_Changed;
                    NUMJome.ValueChanged += JomeKari_Changed;
                    TXTJomePrice.TextChanged += JomeKari_Changed;
                    /*7*/
                    NUHTatil.ValueChanged += TatilKari_Changed;
                    NUMTatil.ValueChanged += TatilKari_Changed;
                    TXTTatilPrice.TextChanged += TatilKari_Changed;
                    /*8*/
                    NU_Jarime.TextChanged += Jarime_Changed;
                    TXTJarimePrice.TextChanged += Jarime_Changed;
                    /*9*/
                    NU_Mission.TextChanged += Mission_Changed;
                    TXTMissionPrice.TextChanged += Mission_Changed;
                    /*10*/
                    NUHVacation.ValueChanged += Vacation_Changed;
                    NUMVacation.ValueChanged += Vacation_Changed;
                    TXTVacationPrice.TextChanged += Vacation_Changed;
                    NUH_ClocklyVacation.ValueChanged += VacationUsed_Changed;
                    NUM_ClocklyVacation.ValueChanged += VacationUsed_Changed;
                    NumDailyVacation.ValueChanged += VacationUsed_Changed;
                    /*11*/
                    NU_Gheybat.ValueChanged += Gheybat_Changed;
                    TXTGheybatPrice.TextChanged += Gheybat_Changed;
                    /*12*/
                    NUHKasr1.ValueChanged += KasrKar_Changed;
                    NUMKasr1.ValueChanged += KasrKar_Changed;
                    TXTKasrPrice1.TextChanged += KasrKar_Changed;

                    NUHKasr2.ValueChanged += KasrKar_Changed;
                    NUMKasr2.ValueChanged += KasrKar_Changed;
                    TXTKasrPrice2.TextChanged += KasrKar_Changed;

                    NUHKasr3.ValueChanged += KasrKar_Changed;
                    NUMKasr3.ValueChanged += KasrKar_Changed;
                    TXTKasrPrice3.TextChanged += KasrKar_Changed;
                    /*19*/
                    TxtVacationRemind.TextChanged += TxtVacationRemind_TextChanged;
                    NU_workDayBime.ValueChanged += NU_workDayBime_ValueChanged;
                    NU_workDayMaliat.ValueChanged += NU_workDayMaliat_ValueChanged;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. If a subscription throws partway
                // through, only the handlers before it have been added or removed.
                ErrorLogInstance.StartLog(ex);

            }
        }

        /// <summary>
        /// When `isSave` is false the method only validates: accepting results return before the
        /// save.
        /// </summary>
        private async Task IsValidAndSaveAsync(Boolean isSave, CancellationToken token = default)
        {
            try
            {
                #region EvroLor

                // The dialog result returned here alone decides whether the form stays open,
                // closes, or goes on to save.
                DialogResult dialogResult = await PayRollCheckValidation.CheckValidationAsync(ContextGuid, _clsFish, isSave, true, token);

                // The notify button is hidden and its timer stopped before branching. Branches
                // that return early turn them back on.
                btnNotifyMe.Visible = false;
                timerReadNotify.Stop();

                switch (dialogResult)
                {
                    // No or Retry keeps the form open with the notify button and timer restored.
                    case DialogResult.No:
                    case DialogResult.Retry:
                        btnNotifyMe.Visible = true;
                        timerReadNotify.Start();
                        return;
                    // Abort or Cancel also restores them, then copies the result into the form's
                    // `DialogResult` and closes the form.
                    case DialogResult.Abort:
                    case DialogResult.Cancel:
                        btnNotifyMe.Visible = true;
                        timerReadNotify.Start();
                        DialogResult = dialogResult;
                        Close();
                        return;
                    // These three results go on to save only when `isSave` is true.
                    case DialogResult.OK:
                    case DialogResult.Ignore:
                    case DialogResult.Yes:
                        if (!isSave)
                            return;
                        break;
                    // Any other result returns with the notify button hidden and the timer
                    // stopped.
                    default:
                        return;
                }

                btnNotifyMe.Visible = false;

                #endregion

                // When `EditST` is 1, change tracking is reset, a message is shown and the form
                // closes without calling `SaveAsync`.
                if (_clsFish.EditST == 1)
                {
                    ResetControlChanged();
                    FMessageBox.Show("با توجه به اینکه فیش قفل می باشد اجازه ذخیره تغییرات ندارید");
                    Close();
                    return;
                }
                // Change tracking is reset only after `SaveAsync` completes. If the save throws,
                // the catch below runs and the form still counts as changed.
                await _clsFish.SaveAsync(token);
                ResetControlChanged();

                IsFormContentsChanged = false;
                List<object> dt = _clsFish.ListFishDetForReport;
                // When `ClsGharardad` is null, "0" is passed to the print form in its place.
                var noGharardad = "0";
                if (_clsFish.ClsGharardad != null)
                    noGharardad = _clsFish.ClsGharardad.No;

                using FrmPrint frm = new FrmPrint(ContextGuid, EnumPrintShow.Fish, dt, null, _clsFish.Id,
                    noGharardad);
                // The `using` declaration disposes the print form when the method leaves this
                // block, which is after `ShowAsync` has completed.
                await frm.ShowAsync(this);
            }
            catch (Exception ex)
            {
                // Every exception is logged and swallowed here, including the
                // `OperationCanceledException` raised when `token` is cancelled, so callers cannot
                // tell a failed or cancelled save from a completed one.
                ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Nothing is changed on `_clsFish` here. The method only reads its totals and writes them
        /// into four text boxes.
        /// </summary>
        private async Task RecalcMandehAsync(CancellationToken token = default)
        {
            try
            {
                // All four values are read before any control is touched. The two awaited calls
                // run one after the other, not in parallel.
                var kolKarkard = _clsFish.GetSumKolKarkerd();
                var sumKhales = _clsFish.SumKhales;
                var includedInsurance = await _clsFish.GetIncludedInsuranceAsync(token);
                var includedTax = await _clsFish.GetIncludedTaxAsync(token);

                // The "N" format uses the current culture's group separator and two decimals. For
                // example, -1234.5 becomes "-1,234.50" under en-US.
                TXTKolKarkerd.Text = kolKarkard.ToString("N");

                // Zero counts as non-negative and shows green. Only values below zero get the pink
                // background and maroon text.
                TXTKolKarkerd.BackColor = (kolKarkard < 0 ? Color.LightPink : Color.LightGreen);
                TXTKolKarkerd.ForeColor = (kolKarkard < 0 ? Color.Maroon : Color.Black);

                TXTKolMande.Text = sumKhales.ToString("N");

                TXTKolMande.BackColor = (sumKhales < 0 ? Color.LightPink : Color.LightGreen);
                TXTKolMande.ForeColor = (sumKhales < 0 ? Color.Maroon : Color.Black);

                // The insurance and tax totals are formatted the same way but keep their existing
                // colours.
                TxtIncludedInsurance.Text = includedInsurance.ToString("N");
                TxtIncludedTax.Text = includedTax.ToString("N");
            }
            catch (Exception ex)
            {
                // A failure in any read leaves all four boxes unchanged, because every value is
                // read before the first write.
                ErrorLogInstance.StartLog(ex);
            }
        }


    }
}
