/*
 * Fills the contract-editing form and lets the user pick the contract's person. FillFormAsync
 * turns event handlers off, loads the person by the contract's PersonId, copies each contract
 * value into its control and turns the handlers back on at the end. When no person is found, it
 * opens the selection dialog through BtnMoreP. BtnMoreP_Click shows that dialog, stores the chosen
 * person in _clsPerson and reloads the person data. Both methods log any exception instead of
 * rethrowing it.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Attendance.Entities;
using static PacketParser.Calendar;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.ComponentModel;
using System.Drawing.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceUI.Forms.Person;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// Form01
    /// </summary>
    public partial class FrmGharardad : FormExtention
    {
        #region sanad pishfarz gharardad
        /// <summary>
        /// Async void because it is an event handler; it also runs when FillFormAsync calls
        /// PerformClick, which does not wait for it to finish.
        /// </summary>
        private async void BtnMoreP_Click(object sender, EventArgs e)
        {
            try
            {
                TxtcodePerson.Focus();
                var frmSelectPersonel = new FrmSelectPersonel(ContextGuid, true, _font);
                // Waits for the selection dialog to close before reading SelectedPerson.
                // Cancelling can leave the selection null.
                await frmSelectPersonel.ShowAsync(this);
                _clsPerson = frmSelectPersonel.SelectedPerson;
                // With no selection the null-conditional gives null, so the code box is cleared.
                // LoadPersonData still runs with the null person.
                TxtcodePerson.Text = _clsPerson?.CodeTafsil.ToString();
                frmSelectPersonel.Close();
                LoadPersonData();
            }
            catch (Exception reason)
            {
               // Failures are logged and swallowed, so the form stays open with whatever was
               // already assigned.
               reason.StartLog(string.Empty);
            }
        }

        #endregion sanad pishfarz gharardad//

        /// <summary>
        /// Must run after _clsGharardad is set, because every value read here comes from it. The
        /// token is passed to each awaited data call.
        /// </summary>
        private async Task FillFormAsync(CancellationToken token)
        {
            try
            {
                // Handlers stay off while controls are filled, so loading values is not taken as
                // user edits. They are turned back on only at the end of the try block, so they
                // stay off after an exception.
                SetEvents(false);
                _clsPerson = await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetByPersonIdAsync(ContextGuid, _clsGharardad.PersonId, token);

                numberCod.Text = _clsGharardad.No;
                TXTDateRegister.Text = _clsGharardad.DateM.MiladiToCalture();
                // Detached before the dates are set so that filling both fields does not run the
                // start/end date handler halfway, with one date new and the other old.
                TXTStartDate.TextChanged -= TXTStartAndEndDate_TextChanged;
                TxtEndDate.TextChanged -= TXTStartAndEndDate_TextChanged;
                TXTStartDate.Text = _clsGharardad.DateStartM.MiladiToCalture();
                TxtEndDate.Text = _clsGharardad.DateFinishM.MiladiToCalture();

                // A contract whose person cannot be loaded makes the user choose one.
                if (_clsPerson == null)
                    BtnMoreP.PerformClick();
                else
                {
                    TxtcodePerson.Text = _clsPerson.CodeTafsil.ToString();
                    LoadPersonData();
                }

                CmbCompany.SelectedValue = _clsGharardad.CompanyId;

                CmbGharardadStatus.SelectedValue = _clsGharardad.GharardadStatus;

                CmbShift.SelectedValue = (int)_clsGharardad.ShiftId;

                TxtPeyvast.Text = _clsGharardad.Peyvast;

                TxtDesc.Text = _clsGharardad.Description;

                // A SalaryType of zero or less selects item 1.
                if (_clsGharardad.SalaryType > 0)
                    CmbSalaryType.SelectedValue = _clsGharardad.SalaryType;

                else
                    CmbSalaryType.SelectedValue = 1;


                // "N0" gives a whole number with group separators from the current culture, for
                // example 1234567.8 becomes 1,234,568 with a comma separator.
                TxtSalary.Text = _clsGharardad.SalaryPrice.ToString("N0");
                TxtSanavat.Text = _clsGharardad.Sanavat.ToString("N0");

                if (_clsGharardad.GroupSanavat > 0)
                    cmbGroupSanavat.SelectedValue = _clsGharardad.GroupSanavat;

                CmbMariage.SelectedItem = _clsGharardad.Married ? (object)CmbMarried : CmbSingle;

                ChbHaghTaahol.Checked = _clsGharardad.IsMotahel;
                // Each allowance box is checked when the contract has an account for that key.
                // Keys 1, 2 and 3 belong to the housing, child and goods boxes.
                chBxChild.Checked = _clsGharardad.GetHesabId(2) != null;
                ChbMaskan.Checked = _clsGharardad.GetHesabId(1) != null;
                chBxKLhoarBar.Checked = _clsGharardad.GetHesabId(3) != null;
                NumberCountChild.Value = _clsGharardad.CountChild;

                TxtPriceNobatkari1.Text = _clsGharardad.PriceNobatKari1.ToString("N0");
                TxtPriceNobatkari2.Text = _clsGharardad.PriceNobatKari2.ToString("N0");
                TxtPriceNobatkari3.Text = _clsGharardad.PriceNobatKari3.ToString("N0");

                TxtPriceOverTime.Text = _clsGharardad.PriceOverTime.ToString("N0");
                TxtPriceOverTime2.Text = _clsGharardad.PriceOverTime2.ToString("N0");
                TxtPriceOverTime3.Text = _clsGharardad.PriceOverTime3.ToString("N0");

                TxtPriceLeave.Text = _clsGharardad.PriceLeave.ToString("N0");
                TxtPriceNight.Text = _clsGharardad.PriceNight.ToString("N0");
                TxtPriceHoliday.Text = _clsGharardad.PriceHoliday.ToString("N0");
                TxtPriceTatil.Text = _clsGharardad.PriceTatil.ToString("N0");
                TxtPriceJarime.Text = _clsGharardad.PriceJarime.ToString("N0");

                TxtPriceLowTime.Text = _clsGharardad.PriceLowTime.ToString("N0");
                TxtPriceLowTime2.Text = _clsGharardad.PriceLowTime2.ToString("N0");
                TxtPriceLowTime3.Text = _clsGharardad.PriceLowTime3.ToString("N0");

                TxtPriceAbsent.Text = _clsGharardad.PriceAbsent.ToString("N0");
                TxtPriceMission.Text = _clsGharardad.PriceMission.ToString("N0");

                if (_clsGharardad.IsCheckoutVacation)
                    rbCheckoutVacation.Checked = true;
                else
                    rbNotCheckoutVacation.Checked = true;

                TxtLeaveDays.Text = _clsGharardad.LeaveDays.ToString();

                if ((decimal)_clsGharardad.LeaveSaved > TxtLeaveSaved.Maximum)
                    _clsGharardad.LeaveSaved = (double)TxtLeaveSaved.Maximum;
                else if ((decimal)_clsGharardad.LeaveSaved < TxtLeaveSaved.Minimum)
                    _clsGharardad.LeaveSaved = (double)TxtLeaveSaved.Minimum;
                else
                    TxtLeaveSaved.Value = (decimal)_clsGharardad.LeaveSaved;

                // The stored minutes are split into two fields. With an integer value, 135 gives 2
                // hours and 15 minutes.
                var hours=_clsGharardad.LeaveMinutes/60;
                var mins = _clsGharardad.LeaveMinutes % 60;
                // Both fields share one handler. It is detached so that setting the hours does not
                // run it while the minutes field still holds the old value, and reattached once
                // both are set.
                TxtLeavHoures.ValueChanged -= TxtLeavHoures_ValueChanged;
                TxtLeavMinutes.ValueChanged -= TxtLeavHoures_ValueChanged;
                TxtLeavHoures.Value = hours;
                TxtLeavMinutes.Value = mins;
                TxtLeavHoures.ValueChanged += TxtLeavHoures_ValueChanged;
                TxtLeavMinutes.ValueChanged += TxtLeavHoures_ValueChanged;

                if (_clsGharardad.BankId > 0)
                    CmbBank.SelectedValue = _clsGharardad.BankId;
                if (_clsGharardad.BankType > 0)
                    CmbBankType.SelectedValue = _clsGharardad.BankType;

                TxtBankNo.Text = _clsGharardad.BankNo;
                TxtShabaNo.Text = _clsGharardad.ShabaNo;

                // JobId is nullable; a null compared with > 0 is false, so only a real id triggers
                // the lookup that shows the job title.
                if (_clsGharardad.JobId > 0)
                    TxtJob.Text = (await Per_WorkTitle.GetAsync(ContextGuid, _clsGharardad.JobId.Value, token)).Name;
                if (_clsGharardad.PartId > 0)
                    CmbPart.SelectedValue = _clsGharardad.PartId;


                if (_clsGharardad.RecruitmentSt > 0)
                    CmbRecruitmentST.SelectedValue = _clsGharardad.RecruitmentSt;


                if (_clsGharardad.RecruitmentType > 0)
                    CmbRecruitmentType.SelectedValue = _clsGharardad.RecruitmentType;

                if (_clsGharardad.PlaceId > 0)
                    CmbPlace.SelectedValue = _clsGharardad.PlaceId;

                chbxTaxOption.Checked = _clsGharardad.TaxOption == TaxGharadadEnumType.معافیت_مالیاتی;

                txtInsured.Text = _clsGharardad.ZaribInsuredInsurance.ToString();

                txtEmployer.Text = _clsGharardad.ZaribEmployerInsurance.ToString();

                txtUnemployment.Text = _clsGharardad.ZaribUnemploymentInsurance.ToString();
                // Both "no insurance" and "unspecified", as well as any unknown value, select the
                // no-insurance option, so exactly one radio button is always set.
                switch (_clsGharardad.InsuranceOption)
                {
                    case InsuranceGharadadEnumType.عدم_بیمه:
                    case InsuranceGharadadEnumType.نامشخص:
                        rbNotInsurance.Checked = true;
                        break;
                    case InsuranceGharadadEnumType.حداقل_قانون_کار:
                        rbLeastLawLabor.Checked = true;
                        break;
                    case InsuranceGharadadEnumType.بر_اساس_حداقل_حقوق:
                        rbPayloadCalculations.Checked = true;
                        break;
                    default:
                        rbNotInsurance.Checked = true;
                        break;
                }


                // Hides the id column of the contract grid.
                DGGharardadID.Visible = false;

                DGCredit.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;

                // Totals are computed while handlers are still off, after all salary fields are
                // filled.
                await SumHoghMazayaAsync(token);

                SetEvents(true);
                // Added separately from SetEvents, after the shift was already selected, so
                // loading the stored shift does not fire it. Each call to this method adds the
                // handler once more.
                CmbShift.SelectedIndexChanged += CmbShift_SelectedIndexChanged;
            }
            catch (Exception reason)
            {
                reason.StartLog(string.Empty);
            }
        }
    }
}
