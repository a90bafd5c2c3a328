/*
 * Saves a copy of each contract in a caller-supplied list as a new contract, with a sequential
 * number, new start, end and registration dates, and optionally recalculated salary rates and
 * refreshed benefit and deduction amounts. The constructor fills default dates and starts
 * LoadDataAsync under a Waiter, which fetches the next contract number and totals the months of
 * the persons' earlier contracts. Accept, through the button or OK_Click wired in OnLoad, runs
 * ValidObjAsync and then rewrites and saves every contract in turn. Accept cancels any load still
 * running because both share _loadDataToken, and the checkbox handlers only show warnings.
 */
using FormCustom;
using System;
using System.Collections.Generic;
using TimeAttendanceUI.Properties;
using TimeAttendanceDevices;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Settings;
using PacketParser.Entities;
using PacketParser;
using static PacketParser.Utilities;
using System.Linq;
using TimeAttendanceDAL.Dal.Salary;
using System.Threading;
using System.Threading.Tasks;
using FormCustom.Waiting;
using Serilog;

namespace TimeAttendanceUI.Forms.Gharardads
{
    public partial class FrmCopyGharardads : FormCustom.FormExtention
    {
        /// <summary>
        /// Holds the caller's list by reference, so accept changes the caller's own contract
        /// objects in place.
        /// </summary>
        private List<GharardadNew> _lstGharardads;
        /// <summary>
        /// Shared by loading and saving: BtnAccept_Click cancels it, which stops a load still in
        /// progress, and then replaces it.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        /// <summary>
        /// Set at the very start of Dispose, so a second Dispose call returns at once and the async
        /// load can see the form is closing.
        /// </summary>
        private bool _isDisposed;
        private string _searchString = "";

        /// <summary>
        /// Hides the base property so it reports true as soon as Dispose begins; LoadDataAsync
        /// checks it before touching controls.
        /// </summary>
        public new bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        public FrmCopyGharardads(string contextGuid, List<GharardadNew> plst) : base(contextGuid, true, true)
        {
            _lstGharardads = plst;
            InitializeComponent();
            try
            {
                // Keeps the first five characters of today's calendar date and appends 01/01; for
                // a yyyy/mm/dd string this gives the first day of the current year.
                TXTStartDate.Text = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateTime.Now).Substring(0, 5) + "01/01";
                // Same prefix with 12/29, giving day 29 of month 12 of the current year.
                TxtEndDate.Text = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateTime.Now).Substring(0, 5) + "12/29";
                TXTDateRegister.MiladiDate = DateTime.Now;
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var tokenLoad = _loadDataToken.Token;
                // LoadDataAsync is called here and runs up to its first await before the Waiter
                // gets the task, which can be before the window handle exists.
                new Waiter("بارگذاری داده", this, LoadDataAsync(tokenLoad));

            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Routes the base form's OK action to the same handler as the accept button.
            OK_Click += BtnAccept_Click;
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested) return;
                var numbercode = await GharardadNew.NextGharardadAsync(ContextGuid, token);
                numberCod.Value = numbercode;

                // Reads every contract of the listed persons from thirty years back to five years
                // ahead; the result feeds only the month total.
                var lst = await GharardadNew.GetAllAsync(ContextGuid, _lstGharardads.Select(p => p.PersonId).ToList(), DateTime.Now.AddYears(-30), DateTime.Now.AddYears(5), token);
                var sanavatMontth = 0;
                if (lst != null)
                {
                    foreach (var item in lst)
                    {
                        // Each contract counts whole days divided by 30, truncated on its own; for
                        // example 365 days adds 12 and 59 days adds 1.
                        sanavatMontth = sanavatMontth + ((int)(item.DateFinishM - item.DateStartM).TotalDays / 30);
                    }
                }

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up if the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the queued delegate can run after the form has
                        // closed or the load was cancelled.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        numberCod.Value = numbercode;
                        // With no earlier months the label keeps its designer text.
                        if (sanavatMontth > 0)
                        {
                            lblSanavat.Text = $"سنوات قراردادهای قبل = {sanavatMontth} ماه";
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception exc)
                    {
                        Log.Error(exc, "");
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }
        //------------------------------------------
        private async Task<bool> ValidObjAsync(CancellationToken token = default(CancellationToken))
        {
            // Validation starts false whenever the accept button is disabled or hidden, and each
            // failed check below shows only its own message.
            bool valid = BtnAccept.Enabled && BtnAccept.Visible;
            try
            {
                if (valid && numberCod.Text.Trim() == "")
                {
                    Utility.MessageBoxShowError("[لطفا شماره شروع قرارداد ها را وارد کنید]", ContextGuid);
                    tabControl1.SelectedTabIndex = 0;
                    numberCod.Focus();
                    valid = false;
                }


                if (valid)
                {

                    // The next number is read again from the store, so a number must be at least
                    // that value; if the next number is 120, then 119 fails and 120 passes.
                    var res = ((decimal)(numberCod.Value) < await GharardadNew.NextGharardadAsync(ContextGuid, token));
                    if (res)
                    {
                        Utility.MessageBoxShowError("[شماره شروع قرارداد ها بایستی از آخرین شماره قرارداد بزرگتر باشد]", ContextGuid);
                        tabControl1.SelectedTabIndex = 0;
                        numberCod.Focus();
                        valid = false;
                    }
                }
                string res1 = "";
                // Gathers the number of every old contract whose finish date is on or after the
                // new start date; the loop runs even when an earlier check failed, but the message
                // is shown only while still valid.
                foreach (var gha in _lstGharardads)
                {

                    if (TXTStartDate?.Text != null && gha != null && gha.DateFinishM != null && gha.DateFinishM >= TXTStartDate.Text.CalendarToMiladi())
                    {
                        res1 += gha.No + ";";
                    }
                }
                if (valid && res1 != "")
                {
                    Utility.MessageBoxShowError("[تاریخ پایان تعدادی از قرارداد ها ] ( " + res1.TrimEnd(';') + " ) [از تاریخ شروع قراردادهای جدید بزرگتر است. تاریخ شروع و پایان قراردادها را بررسی نمائید]", ContextGuid);
                    tabControl1.SelectedTabIndex = 0;
                    TXTStartDate?.Focus();
                    valid = false;
                }

                if (TXTStartDate != null && valid)
                {
                    // The end date must be at least 29 days after the start; a start of January 1
                    // needs an end of January 30 or later.
                    var ddd = TXTStartDate.MiladiDate.AddDays(29);
                    if (TxtEndDate.MiladiDate < ddd)
                    {
                        Utility.MessageBoxShowError("[تاریخ پایان قراردادها حداقل باید یک ماه از تاریخ شروع بزرگتر باشد]", ContextGuid);
                        tabControl1.SelectedTabIndex = 0;
                        TxtEndDate.Focus();
                        valid = false;
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception during validation counts as invalid, so nothing is saved.
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                valid = false;
            }
            return valid;
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {

            try
            {
                List<FishHesab> lstHesabs = null;
                // A fresh token covers validation, the account lookup, the settings reads and
                // every save.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                if (!await ValidObjAsync(token)) return;
                if (chbMazayaKosorat.Checked)
                {
                    // The account list is loaded only when benefit and deduction amounts are to be
                    // refreshed.
                    lstHesabs = await FishHesab.SelectAllAsync(ContextGuid, true, token);
                }
                // Numbers rise by one per contract in list order; starting at 120, three contracts
                // get 120, 121 and 122.
                var gNo = (int)numberCod.Value;
                foreach (var gharardad in _lstGharardads)
                {

                    // The ID is cleared and number and dates replaced on the same object before it
                    // is passed to SaveAsync.
                    gharardad.ID = 0;
                    gharardad.No = gNo.ToString();
                    gharardad.DateStartM = TXTStartDate.MiladiDate;
                    gharardad.DateFinishM = TxtEndDate.MiladiDate;
                    gharardad.DateM = TXTDateRegister.MiladiDate;


                    if (chbBaseSalary.Checked)
                    {
                        gharardad.SalaryType = 2;
                        // Keeps the old salary before SetSalaryPrice replaces it, because the
                        // hourly rate below is derived from the old value.
                        var price = gharardad.SalaryPrice;

                        // Settings are read again for every contract inside the loop.
                        var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
                        var laborLaw = setting.LaborLaw;
                        gharardad.SetSalaryPrice(Convert.ToDecimal((int)laborLaw.DailyWage));
                        // Hourly rate = old price × 60 / LeaveMinutes, truncated to a whole
                        // number; price 480000 with 480 minutes gives 60000.
                        decimal hourPrice = Convert.ToDecimal((int)(price * 60 / gharardad.LeaveMinutes));
                        gharardad.PriceOverTime = gharardad.PriceOverTime2 = gharardad.PriceOverTime3 = hourPrice * laborLaw.OvertimeCoefficient;
                        gharardad.PriceLowTime = gharardad.PriceLowTime2 = gharardad.PriceLowTime3 = hourPrice;

                        // Only rates already above zero are replaced, so a zero rate stays zero; a
                        // ZaribFriday of 40 gives hourPrice × 1.4.
                        if (gharardad.PriceHoliday > 0) gharardad.PriceHoliday = hourPrice * ((decimal)(setting.ZaribFriday + 100) / 100);
                        if (gharardad.PriceTatil > 0) gharardad.PriceTatil = hourPrice * ((decimal)(setting.ZaribTatil + 100) / 100);
                        if (gharardad.PriceNight > 0) gharardad.PriceNight = hourPrice * (decimal)1.35;
                        if (gharardad.PriceMission > 0) gharardad.PriceMission = hourPrice * (decimal)1.2;
                        if (gharardad.PriceAbsent > 0) gharardad.PriceAbsent = price;
                        if (gharardad.PriceLeave > 0) gharardad.PriceLeave = hourPrice;
                        if (gharardad.PriceNobatKari1 > 0) gharardad.PriceNobatKari1 = hourPrice * (decimal)1.1;
                        if (gharardad.PriceNobatKari2 > 0) gharardad.PriceNobatKari2 = hourPrice * (decimal)1.15;
                        if (gharardad.PriceNobatKari3 > 0) gharardad.PriceNobatKari3 = hourPrice * (decimal)1.225;
                    }

                    if (chbMazayaKosorat.Checked)
                    {
                        // Each detail line whose HesabId matches an account gets that account's
                        // amount in both fields; lines with no match keep their old values.
                        foreach (var det in gharardad.ListGharardadDet)
                        {
                            var hesab = lstHesabs?.FirstOrDefault(q => q.Id == det.HesabId);
                            if (hesab != null)
                            {
                                det.nValue = hesab.Account;
                                det.Account = hesab.Account;
                            }
                        }
                    }

                    gharardad.LeaveSaved = 0;
                    // Contracts are saved one at a time; if one throws, the ones before it stay
                    // saved, the rest are skipped and the form stays open.
                    await gharardad.SaveAsync(token);
                    gNo++;
                }
                // Clears the form's change tracking before it closes.
                ResetControlChanged();
                Close();
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        private void chbBaseSalary_CheckValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbBaseSalary.Checked)
                {
                    // Only an informational message; the checkbox stays checked.
                    Utility.MessageBoxShow("[در صورتیکه مطمئن هستید مبالغ حقوق قانون کار در منوی امکانات -گزینه تنظیمات نرم افزار -صفحه تنظیمات اطلاعات حقوقی، بر اساس سال جاری بروز شده است تمدید قرارداد را ادامه دهید ]", ContextGuid);
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        private void chbMazayaKosorat_CheckValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbMazayaKosorat.Checked)
                {
                    Utility.MessageBoxShow("[اگر مطمئن هستید مبالغ پایه مزایا و کسورات را در منوی تعاریف زیر منوی تعریف حسابها بروزرسانی نموده اید تمدید قرارداد را ادامه دهید]", ContextGuid);
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        private void chbShift_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!chbShift.Checked)
                    return;
                Utility.MessageBoxShowError("[تمدید شیفت بصورت نرم افزاری ممکن است باعث تداخل شیفت ها شود لذا بایستی بصورت دستی شیفت ها را تمدید نمائید \r\n و بعد از تمدید قراردادها، شیفت قراردادها را بصورت دستی برای تک تک قراردادها اصلاح نمائید]", ContextGuid);
                // Unchecking raises this handler again, which returns at once because the box is
                // now unchecked.
                chbShift.Checked = false;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
    }
}
