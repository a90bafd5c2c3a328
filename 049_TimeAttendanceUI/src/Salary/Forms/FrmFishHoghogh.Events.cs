/*
 * Binds a pay slip (Fish) to the form in both directions. FillForm writes the slip into the
 * controls once on Load while handlers are held off, and each change handler then copies its boxes
 * back into the same slip object. Most handlers continue with RecalcInsuranceAndTaxAsync, which
 * has the slip rework its insurance and tax lines, rebinds both line grids, and ends in
 * RefreshAsync. Leave changes only refresh, and lock, date and description changes only store
 * their value. RefreshAsync redraws each line's pay and restarts the totals under a fresh
 * cancellation token, so a newer run, or closing the form, cancels an older one.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using Calendar = PacketParser.Calendar;
using Utilities = PacketParser.Utilities;
using PacketParser;
using TimeAttendanceDAL.Dal.Salary;
using static TimeAttendanceDAL.Enums.EnumsHoghogh;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Salary.Forms.Codeing;
using static PacketParser.Entities.WebErrorLog;

namespace TimeAttendanceUI.Salary.Forms
{
    /// <summary>
    /// The pay slip of a person's period (a new one from the attendance report, a stored one from the insurance list):
    /// the constructor and the handlers its designer pieces name. Each time line (hours, minutes, rate) writes its
    /// minutes and rate into the slip and shows the line's pay; the additions and deductions are the slip's lines;
    /// the totals are RecalcMandehAsync's; F5 or the accept button validates, saves and prints (IsValidAndSaveAsync).
    /// </summary>
    public partial class FrmFishHoghogh : FormExtention
    {
        /// <summary>
        /// The slip every handler reads from and writes into. It is the caller's object, so edits
        /// are visible to the opener.
        /// </summary>
        private readonly Fish _clsFish;
        private readonly Font _font;
        private readonly bool _isStored;
        /// <summary>
        /// Replaced on each RefreshAsync after the previous source is cancelled, so only the latest
        /// totals run is left uncancelled. It is cancelled again on close.
        /// </summary>
        private CancellationTokenSource _recalcToken;
        /// <summary>Set while FillForm writes the controls: the radio buttons' handlers, which ReleaseEvent leaves attached, wait.</summary>
        private bool _filling;

        public FrmFishHoghogh(string contextGuid, Fish fish, Font font, bool isStored) : base(contextGuid, true, true)
        {
            // A null slip is refused immediately; every other member assumes one is present.
            _clsFish = fish ?? throw new ArgumentNullException(nameof(fish));
            _font = font;
            _isStored = isStored;
            InitializeComponent();
            // A given font is applied to both the additions grid and the deductions grid; null
            // keeps the designer's font.
            if (font != null)
                DGMazaya1.Font = DGKosorat1.Font = font;
        }

        /// <summary>
        /// Hours and minutes boxes become total minutes: 2 hours and 30 minutes gives 150.
        /// </summary>
        private static int Minutes(NumericUpDown hours, NumericUpDown minutes) => (int)hours.Value * 60 + (int)minutes.Value;

        private static void ShowMinutes(NumericUpDown hours, NumericUpDown minutes, int value)
        {
            // Splits minutes back out (150 becomes 2 and 30). Each part is capped at its box's
            // Maximum, so an oversized value shows cut instead of throwing.
            hours.Value = Math.Min(hours.Maximum, value / 60);
            minutes.Value = Math.Min(minutes.Maximum, value % 60);
        }

        private static decimal Price(Control text) => text.Text.ParseToDecimal();

        /// <summary>
        /// Amounts are shown with no separators and no decimals, in invariant culture, so 1234567.6
        /// shows as "1234568" and the text parses back as a plain number.
        /// </summary>
        private static string Money(decimal value) => value.ToString("0", CultureInfo.InvariantCulture);

        private static void ShowNumber(NumericUpDown box, decimal value) =>
            box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, value));

        /// <summary>The slip's values into the controls; the handlers are detached meanwhile.</summary>
        private void FillForm()
        {
            _filling = true;
            ReleaseEvent(true);
            var person = _clsFish.ClsPerson;
            // Without a person, both name labels show dashes and the national code stays empty.
            LblName.Text = LblFName.Text = person?.FullName ?? "--------";
            LblCodeMeli.Text = person?.CodeMeli ?? "";
            LblCodeTafsil.Text = person?.CodeTafsil.ToString() ?? "-------";
            LblfromDate.Text = _clsFish.DateStartSh;
            LblTadate.Text = _clsFish.DateEndSh;
            ShowNumber(TXTFishNO, _clsFish.FishNo);
            TXTDate.Text = Calendar.MiladiToCalture(_clsFish.DateM);
            TXTDesc.Text = _clsFish.Description;
            // EditST 1 ticks the lock box; any other value leaves it clear.
            ChkLockFish.Checked = _clsFish.EditST == 1;
            RbtnMonthly.Checked = _clsFish.St == (short)EnumkarkardSt.Monthly;
            RbtnDaily.Checked = _clsFish.St == (short)EnumkarkardSt.Daily;
            RbtnSaati.Checked = _clsFish.St == (short)EnumkarkardSt.Hourly;
            RbtnEndGharardad.Checked = _clsFish.VacationST == 1;
            // VacationST 1 selects the end-of-contract option, and every other value selects end
            // of month, so exactly one of the pair is checked.
            RbtnEndMonth.Checked = _clsFish.VacationST != 1;

            // The work line shows MoazafiMin on an hourly slip and KarkerdMin otherwise.
            // Karkerd_Changed and Rb_CheckedChanged use the same choice, so the box always maps to
            // one field.
            ShowMinutes(NUHKarkerd, NUMKarkerd, _clsFish.St == (short)EnumkarkardSt.Hourly ? _clsFish.MoazafiMin : _clsFish.KarkerdMin);
            TXTKarkerdPrice.Text = Money(_clsFish.KarkerdPrice);
            ShowMinutes(NUHEzafe1, NUMEzafe1, _clsFish.EzafeMin1);
            TXTEzafePrice1.Text = Money(_clsFish.EzafePrice1);
            ShowMinutes(NUHEzafe2, NUMEzafe2, _clsFish.EzafeMin2);
            TXTEzafePrice2.Text = Money(_clsFish.EzafePrice2);
            ShowMinutes(NUHEzafe3, NUMEzafe3, _clsFish.EzafeMin3);
            TXTEzafePrice3.Text = Money(_clsFish.EzafePrice3);
            ShowMinutes(NUHShab, NUMShab, _clsFish.ShabMin);
            TXTShabPrice.Text = Money(_clsFish.ShabPrice);
            ShowMinutes(NUHNobat1, NUMNobat1, _clsFish.NobatMin1);
            TXTNobatPrice1.Text = Money(_clsFish.NobatPrice1);
            ShowMinutes(NUHNobat2, NUMNobat2, _clsFish.NobatMin2);
            TXTNobatPrice2.Text = Money(_clsFish.NobatPrice2);
            ShowMinutes(NUHNobat3, NUMNobat3, _clsFish.NobatMin3);
            TXTNobatPrice3.Text = Money(_clsFish.NobatPrice3);
            ShowMinutes(NUHJome, NUMJome, _clsFish.JomeMin);
            TXTJomePrice.Text = Money(_clsFish.JomePrice);
            ShowMinutes(NUHTatil, NUMTatil, _clsFish.TatilMin);
            TXTTatilPrice.Text = Money(_clsFish.TatilPrice);
            ShowMinutes(NUHVacation, NUMVacation, _clsFish.VacationMin);
            TXTVacationPrice.Text = Money(_clsFish.VacationPrice);
            ShowMinutes(NUH_ClocklyVacation, NUM_ClocklyVacation, _clsFish.VacationMinUsed);
            ShowNumber(NumDailyVacation, _clsFish.CountMorakhasiWithSalary);
            ShowNumber(NU_Jarime, _clsFish.JarimeRoz);
            TXTJarimePrice.Text = Money(_clsFish.JarimePrice);
            // Mission days are a double and may be fractional (2.5), so they are shown as
            // invariant text, which Mission_Changed parses back the same way.
            NU_Mission.Text = _clsFish.MissionRoz.ToString(CultureInfo.InvariantCulture);
            TXTMissionPrice.Text = Money(_clsFish.MissionPrice);
            ShowNumber(NU_Gheybat, _clsFish.GheybatRoze);
            TXTGheybatPrice.Text = Money(_clsFish.GheybatPrice);
            ShowMinutes(NUHKasr1, NUMKasr1, _clsFish.KasrMin1);
            TXTKasrPrice1.Text = Money(_clsFish.KasrPrice1);
            ShowMinutes(NUHKasr2, NUMKasr2, _clsFish.KasrMin2);
            TXTKasrPrice2.Text = Money(_clsFish.KasrPrice2);
            ShowMinutes(NUHKasr3, NUMKasr3, _clsFish.KasrMin3);
            TXTKasrPrice3.Text = Money(_clsFish.KasrPrice3);
            ShowNumber(NU_workDayBime, _clsFish.CountWorkdayBime);
            ShowNumber(NU_workDayMaliat, _clsFish.CountWorkdayMaliyat);

            LblCountKarkard.Text = _clsFish.CountKarKerd.ToString();
            LblCountKol.Text = _clsFish.CountDaysOfMonth.ToString();
            LblCountGheybat.Text = _clsFish.CountGheybat.ToString();
            LblCountMorWithHoghogh.Text = _clsFish.CountMorakhasiWithSalary.ToString();
            LblCountMorNotHoghogh.Text = _clsFish.CountMorakhasiNotSalary.ToString();
            Counttaradodnaghes.Text = _clsFish.CountNaghes.ToString();
            // Sums and line grids are drawn before handlers are reattached and _filling is
            // cleared, so redrawing cannot send values back into the slip.
            ShowSums();
            ShowLines();
            ReleaseEvent(false);
            _filling = false;
        }

        /// <summary>Each time line's pay, as the slip works it out.</summary>
        private void ShowSums()
        {
            TXTKarkerdSum.Text = Money(_clsFish.SumKarkerd);
            TXTEzafeSum1.Text = Money(_clsFish.SumEzafeKar1);
            TXTEzafeSum2.Text = Money(_clsFish.SumEzafeKar2);
            TXTEzafeSum3.Text = Money(_clsFish.SumEzafeKar3);
            TXTShabSum.Text = Money(_clsFish.SumShabKari);
            TXTNobatSum1.Text = Money(_clsFish.SumNobatKari1);
            TXTNobatSum2.Text = Money(_clsFish.SumNobatKari2);
            TXTNobatSum3.Text = Money(_clsFish.SumNobatKari3);
            TXTJomeSum.Text = Money(_clsFish.SumJomeKari);
            TXTTatilSum.Text = Money(_clsFish.SumTatilKari);
            TXTVacationSum.Text = Money(_clsFish.SumVacation);
            // Used hourly leave is shown as a time text built from its minutes, not as an amount.
            TXTVacationSumUsed.Text = Time.IntToTime(_clsFish.VacationMinUsed);
            TXTMissionSum.Text = Money(_clsFish.SumMission);
            TXTJarimeSum.Text = Money(_clsFish.SumJarime);
            TXTGheybatSum.Text = Money(_clsFish.SumGheybat);
            TXTKasrSum1.Text = Money(_clsFish.SumKasrKar1);
            TXTKasrSum2.Text = Money(_clsFish.SumKasrKar2);
            TXTKasrSum3.Text = Money(_clsFish.SumKasrKar3);
            TXTKolMazaya.Text = Money(_clsFish.SumMazaya);
            TXTKolKosorat.Text = Money(_clsFish.SumKosorat);
        }

        /// <summary>The slip's lines: the credit ones in the additions grid, the others in the deductions grid.</summary>
        private void ShowLines()
        {
            // TypeAccount 1 lines go to additions and every other value to deductions, so each
            // line appears in exactly one grid. Both grids get new lists, but the line objects are
            // shared with the slip.
            fishMDetBindingSource.DataSource = _clsFish.ListFishDet.Where(q => q.TypeAccount == 1).ToList();
            fishKDetBindingSource.DataSource = _clsFish.ListFishDet.Where(q => q.TypeAccount != 1).ToList();
        }

        /// <summary>Shows the sums and the totals again after a change of the slip.</summary>
        private async Task RefreshAsync()
        {
            // The previous totals run is cancelled before a new token is made, so an older, slower
            // run cannot finish after a newer one.
            _recalcToken?.Cancel();
            _recalcToken = new CancellationTokenSource();
            // The line sums are drawn at once, before the totals are awaited.
            ShowSums();
            await RecalcMandehAsync(_recalcToken.Token);
        }

        /// <summary>Insurance and tax lines worked out again (after a line or the insured or taxed days changed).</summary>
        private async Task RecalcInsuranceAndTaxAsync()
        {
            try
            {
                // This call gets no token, so closing the form does not cancel it; only the totals
                // run in RefreshAsync is cancellable.
                await _clsFish.CalculateInsuranceAndTaxAsync(CancellationToken.None);
                ShowLines();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }

            // This runs after a failure too, so the sums and totals are still redrawn from
            // whatever the slip holds.
            await RefreshAsync();
        }

        private async void FrmFishHoghogh_Load(object sender, EventArgs e)
        {
            try
            {
                // Only a stored slip's title gets its slip number appended.
                Text = _isStored ? $"{Text} - {_clsFish.FishNo}" : Text;
                // From here on the base form's OK_Click goes through the same guarded accept as
                // the button.
                OK_Click += BtnAccept_Click;
                FillForm();
                // The first totals run takes no token from _recalcToken, so later RefreshAsync
                // calls do not cancel it.
                await RecalcMandehAsync();
                // Printed invariant so a negative balance starts with "-", which
                // TxtVacationRemind_TextChanged turns red.
                TxtVacationRemind.Text = (await _clsFish.GetVacationRemindAaync(CancellationToken.None)).ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        private void FrmFishHoghogh_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerReadNotify.Stop();
            // Any totals run still working is cancelled so it does not write into a closing form.
            _recalcToken?.Cancel();
        }

        private void FrmFishHoghogh_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the form; every other key passes through unhandled.
            if (e.KeyCode != Keys.Escape) return;
            e.Handled = true;
            Close();
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            // OK_Click can reach this even when the button is disabled or hidden, so that state is
            // checked here and the save refused.
            if (!BtnAccept.Enabled || !BtnAccept.Visible) return;
            // Only the accept path copies the slip number from its box; BtnNotifyMe_Click saves
            // with the number the slip already has.
            _clsFish.FishNo = (int)TXTFishNO.Value;
            await IsValidAndSaveAsync(true);
        }

        private void BtnAbort_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private async void BtnNotifyMe_Click(object sender, EventArgs e) => await IsValidAndSaveAsync(false);

        private void BtnModifiedTaradod_Click(object sender, EventArgs e)
        {
            // Closes with Retry, a result separate from OK and Cancel that the opener can act on.
            DialogResult = DialogResult.Retry;
            Close();
        }

        private async void Karkerd_Changed(object sender, EventArgs e)
        {
            // Rb_CheckedChanged sets _filling while it rewrites these boxes, so the rewrite does
            // not store the shown minutes back into the other field.
            if (_filling) return;
            if (_clsFish.St == (short)EnumkarkardSt.Hourly)
                _clsFish.MoazafiMin = Minutes(NUHKarkerd, NUMKarkerd);
            else
                _clsFish.KarkerdMin = Minutes(NUHKarkerd, NUMKarkerd);
            _clsFish.KarkerdPrice = Price(TXTKarkerdPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void Rb_CheckedChanged(object sender, EventArgs e)
        {
            // A radio switch fires for the button being cleared and for the one being checked;
            // only the checked one gets through, so the recalculation runs once.
            if (_filling || sender is RadioButton { Checked: false }) return;
            // Daily is tested first, then Hourly; with neither checked the slip becomes Monthly.
            _clsFish.St = (short)(RbtnDaily.Checked ? EnumkarkardSt.Daily : RbtnSaati.Checked ? EnumkarkardSt.Hourly : EnumkarkardSt.Monthly);
            _filling = true;
            ShowMinutes(NUHKarkerd, NUMKarkerd, _clsFish.St == (short)EnumkarkardSt.Hourly ? _clsFish.MoazafiMin : _clsFish.KarkerdMin);
            _filling = false;
            await RecalcInsuranceAndTaxAsync();
        }

        private async void Rb_vacation_CheckedChanged(object sender, EventArgs e)
        {
            if (_filling || sender is RadioButton { Checked: false }) return;
            // Only the totals are refreshed here; the insurance and tax lines are not reworked.
            _clsFish.VacationST = (short)(RbtnEndGharardad.Checked ? 1 : 0);
            await RefreshAsync();
        }

        private async void EzafeKar_Changed(object sender, EventArgs e)
        {
            // All three overtime lines are read again, whichever box fired, and EzafeMin is their
            // sum: 60 + 30 + 0 minutes gives 90.
            _clsFish.EzafeMin1 = Minutes(NUHEzafe1, NUMEzafe1);
            _clsFish.EzafePrice1 = Price(TXTEzafePrice1);
            _clsFish.EzafeMin2 = Minutes(NUHEzafe2, NUMEzafe2);
            _clsFish.EzafePrice2 = Price(TXTEzafePrice2);
            _clsFish.EzafeMin3 = Minutes(NUHEzafe3, NUMEzafe3);
            _clsFish.EzafePrice3 = Price(TXTEzafePrice3);
            _clsFish.EzafeMin = _clsFish.EzafeMin1 + _clsFish.EzafeMin2 + _clsFish.EzafeMin3;
            await RecalcInsuranceAndTaxAsync();
        }

        private async void ShabKari_Changed(object sender, EventArgs e)
        {
            _clsFish.ShabMin = Minutes(NUHShab, NUMShab);
            _clsFish.ShabPrice = Price(TXTShabPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void NobatKari1_Changed(object sender, EventArgs e)
        {
            _clsFish.NobatMin1 = Minutes(NUHNobat1, NUMNobat1);
            _clsFish.NobatPrice1 = Price(TXTNobatPrice1);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void NobatKari2_Changed(object sender, EventArgs e)
        {
            _clsFish.NobatMin2 = Minutes(NUHNobat2, NUMNobat2);
            _clsFish.NobatPrice2 = Price(TXTNobatPrice2);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void NobatKari3_Changed(object sender, EventArgs e)
        {
            _clsFish.NobatMin3 = Minutes(NUHNobat3, NUMNobat3);
            _clsFish.NobatPrice3 = Price(TXTNobatPrice3);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void JomeKari_Changed(object sender, EventArgs e)
        {
            _clsFish.JomeMin = Minutes(NUHJome, NUMJome);
            _clsFish.JomePrice = Price(TXTJomePrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void TatilKari_Changed(object sender, EventArgs e)
        {
            _clsFish.TatilMin = Minutes(NUHTatil, NUMTatil);
            _clsFish.TatilPrice = Price(TXTTatilPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void Vacation_Changed(object sender, EventArgs e)
        {
            _clsFish.VacationMin = Minutes(NUHVacation, NUMVacation);
            _clsFish.VacationPrice = Price(TXTVacationPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void VacationUsed_Changed(object sender, EventArgs e)
        {
            _clsFish.VacationMinUsed = Minutes(NUH_ClocklyVacation, NUM_ClocklyVacation);
            // Hourly and daily paid leave only change the totals, so only RefreshAsync runs.
            _clsFish.CountMorakhasiWithSalary = (short)NumDailyVacation.Value;
            await RefreshAsync();
        }

        private async void Jarime_Changed(object sender, EventArgs e)
        {
            _clsFish.JarimeRoz = (int)NU_Jarime.Value;
            _clsFish.JarimePrice = Price(TXTJarimePrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void Mission_Changed(object sender, EventArgs e)
        {
            // Parsed in invariant culture: "1.5" gives 1.5, while "1,5" or any unreadable text
            // gives 0, because NumberStyles.Float has no thousands separator.
            _clsFish.MissionRoz = double.TryParse(NU_Mission.Text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var days) ? days : 0;
            _clsFish.MissionPrice = Price(TXTMissionPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void Gheybat_Changed(object sender, EventArgs e)
        {
            _clsFish.GheybatRoze = (int)NU_Gheybat.Value;
            _clsFish.GheybatPrice = Price(TXTGheybatPrice);
            await RecalcInsuranceAndTaxAsync();
        }

        private async void KasrKar_Changed(object sender, EventArgs e)
        {
            // As with overtime, all three reduction lines are read and KasrMin holds their total.
            _clsFish.KasrMin1 = Minutes(NUHKasr1, NUMKasr1);
            _clsFish.KasrPrice1 = Price(TXTKasrPrice1);
            _clsFish.KasrMin2 = Minutes(NUHKasr2, NUMKasr2);
            _clsFish.KasrPrice2 = Price(TXTKasrPrice2);
            _clsFish.KasrMin3 = Minutes(NUHKasr3, NUMKasr3);
            _clsFish.KasrPrice3 = Price(TXTKasrPrice3);
            _clsFish.KasrMin = _clsFish.KasrMin1 + _clsFish.KasrMin2 + _clsFish.KasrMin3;
            await RecalcInsuranceAndTaxAsync();
        }

        private async void NU_workDayBime_ValueChanged(object sender, EventArgs e)
        {
            // The insured day count changes the insurance line, so insurance and tax are reworked.
            _clsFish.CountWorkdayBime = (short)NU_workDayBime.Value;
            await RecalcInsuranceAndTaxAsync();
        }

        private async void NU_workDayMaliat_ValueChanged(object sender, EventArgs e)
        {
            _clsFish.CountWorkdayMaliyat = (short)NU_workDayMaliat.Value;
            await RecalcInsuranceAndTaxAsync();
        }

        /// <summary>
        /// Locking only sets EditST to 1 or 0; nothing is recalculated.
        /// </summary>
        private void ChkLockFish_CheckedChanged(object sender, EventArgs e) => _clsFish.EditST = (short)(ChkLockFish.Checked ? 1 : 0);

        private void TXTDate_TextChanged(object sender, EventArgs e)
        {
            // Only a full ten-character date text is converted; while it is being typed, DateM
            // keeps its previous value.
            if (TXTDate.Text.Trim().Length == 10)
                _clsFish.DateM = Utilities.CalendarToMiladi(TXTDate.Text);
        }

        private void TXTDesc_TextChanged(object sender, EventArgs e) => _clsFish.Description = TXTDesc.Text;

        /// <summary>A negative leave balance shows red.</summary>
        private void TxtVacationRemind_TextChanged(object sender, EventArgs e) =>
            TxtVacationRemind.ForeColor = TxtVacationRemind.Text.Trim().StartsWith("-") ? Color.Red : Color.Black;

        /// <summary>A sum box entered or left shows its whole text selected, ready for the next figure.</summary>
        private void TXT_Leave(object sender, EventArgs e) => (sender as TextBoxBase)?.SelectAll();

        /// <summary>The slip's lines the tax (LblMaliat) or the insurance (LblBime) is taken on.</summary>
        private void labelX33_Click(object sender, EventArgs e) =>
            FMessageBox.Show(string.Join("\n", _clsFish.ListFishDet.Where(q => q.Taxable).Select(q => q.Name)), LblMaliat.Text);

        /// <summary>
        /// Same listing for lines flagged Insurance; with none, the message box has no text.
        /// </summary>
        private void labelX20_Click(object sender, EventArgs e) =>
            FMessageBox.Show(string.Join("\n", _clsFish.ListFishDet.Where(q => q.Insurance).Select(q => q.Name)), LblBime.Text);

        /// <summary>The person's job (title and code) under the name.</summary>
        private async void LblName_Click(object sender, EventArgs e)
        {
            try
            {
                // Job title and job code are fetched one after the other and shown together, the
                // code in brackets.
                FMessageBox.Show($"{await _clsFish.GetJobTitleAsync(CancellationToken.None)} ({await _clsFish.GetJobCodeAsync(CancellationToken.None)})", LblName.Text);
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>The person's account code to the clipboard.</summary>
        private void LblCodeTafsil_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => Clipboard.SetText(LblCodeTafsil.Text);

        /// <summary>A new line of an account picked in the account list (additions 1, deductions 2), its amount typed in.</summary>
        private async Task AddLineAsync(short typeAccount)
        {
            try
            {
                // The account list is disposed after its dialog. Cancelling it, or closing without
                // a selection, leaves the slip unchanged.
                using var list = new FrmHesabList(ContextGuid, _font, typeAccount);
                if (list.ShowDialog(this) != DialogResult.OK || list.SelectedHesab == null) return;
                var line = new FishDetJson(ContextGuid, list.SelectedHesab);
                if (!EditLine(line)) return;
                // A new list with the line appended is assigned, so the slip's ListFishDet
                // property is set again rather than changed in place.
                _clsFish.ListFishDet = _clsFish.ListFishDet.Append(line).ToList();
                await RecalcInsuranceAndTaxAsync();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>The line's amount and description edited in FrmAccountEdit; false when cancelled.</summary>
        private bool EditLine(FishDetJson line)
        {
            using var frm = new FrmAccountEdit(ContextGuid, line);
            if (frm.ShowDialog(this) != DialogResult.OK) return false;
            // The amount goes into TmpValue and into Credit for an addition (TypeAccount 1) or
            // Debit for any other line.
            line.TmpValue = frm.AccountChange;
            if (line.TypeAccount == 1) line.Credit = frm.AccountChange;
            else line.Debit = frm.AccountChange;
            line.Description = frm.DescChange;
            return true;
        }

        private async Task EditLineAsync(BindingSource lines)
        {
            if (lines.Current is not FishDetJson line || !EditLine(line)) return;
            // The line was changed in place, so a copy of the list is assigned to set the slip's
            // property again before reworking.
            _clsFish.ListFishDet = _clsFish.ListFishDet.ToList();
            await RecalcInsuranceAndTaxAsync();
        }

        private async Task DeleteLineAsync(BindingSource lines)
        {
            if (lines.Current is not FishDetJson line) return;
            if (FMessageBox.Show(Utilities.GetTranslate("[آیا مایل به حذف این مورد هستید؟]"), "", FMessageBox.FMessageBoxButtons.YesNo,
                    FMessageBox.FMessageBoxIcon.Question, FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            // Removal is by reference, so another line with equal values stays.
            _clsFish.ListFishDet = _clsFish.ListFishDet.Where(q => !ReferenceEquals(q, line)).ToList();
            await RecalcInsuranceAndTaxAsync();
        }

        /// <summary>
        /// Account type 1 opens the account list for additions; 2, below, opens it for deductions.
        /// </summary>
        private async void BtnAddMazaya_Click(object sender, EventArgs e) => await AddLineAsync(1);

        private async void BtnAddKosorat_Click(object sender, EventArgs e) => await AddLineAsync(2);

        private async void BtnEditMazaya_Click(object sender, EventArgs e) => await EditLineAsync(fishMDetBindingSource);

        private async void BtnEditKosorat_Click(object sender, EventArgs e) => await EditLineAsync(fishKDetBindingSource);

        private async void BtnDeleteMazaya_Click(object sender, EventArgs e) => await DeleteLineAsync(fishMDetBindingSource);

        private async void BtnDelKosor_Click(object sender, EventArgs e) => await DeleteLineAsync(fishKDetBindingSource);

        private void DGMazaya1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (RowIndex −1) are ignored; a cell click opens the edit for the current
            // row.
            if (e.RowIndex >= 0) BtnEditMazaya.PerformClick();
        }

        private void DGKosorat1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) BtnEditKosorat.PerformClick();
        }

        /// <summary>
        /// Rebinding would otherwise leave a row selected; clearing it means nothing is shown
        /// selected until the user picks a row.
        /// </summary>
        private void DGMazaya1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e) => DGMazaya1.ClearSelection();

        private void DGKosorat1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e) => DGKosorat1.ClearSelection();
    }
}
