/*
 * Shows one person's leave balance for one contract. The constructor stores the font and contract,
 * builds the controls, then starts LoadDataAsync under a freezing Waiter. LoadDataAsync awaits
 * Morakhasidaily.CalcLeaveBalanceAsync and fills the labels from the five items of its result:
 * used days, hourly-leave minutes, remaining days, contract and hourly-leave list. Each detail
 * button opens a child form and, once it closes, replaces _loadDataToken and reloads so the
 * figures refresh. OnLoad closes the form when the user lacks the vacation access flag or the
 * contract ID is not positive.
 */
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Taradod
{
    public partial class FrmReportMorakhasi : FormCustom.BaseForm
    {
        #region Fields & Properties

        /// <summary>
        /// لیست مرخصی های ساعتی در بازه انتخاب شده
        /// </summary>
        private List<MorakhasiSaati> _lstMorakhasiSaati;

        /// <summary>
        /// Kept only to pass on to FrmMorakhasiDailyMain from the daily-leave detail button.
        /// </summary>
        private readonly Font _font;

        /// <summary>
        /// قرارداد انتخاب شده
        /// </summary>
        private GharardadNew _xclsGharardad;

        /// <summary>
        /// Token for canceling loadData operations
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// Token for canceling search operations
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// Flag to track disposal state
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Override IsDisposed property to use our own tracking
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Override Dispose method to properly clean up resources
        /// </summary>
        /// <param name="disposing">True if called from Dispose()</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes repeated Dispose calls no-ops; any exception during cleanup is logged and
                // swallowed rather than rethrown.
                if (_isDisposed)
                {
                    return;
                }

                // Set before any cleanup, so a failure later in this block still leaves the form
                // reported as disposed through IsDisposed.
                _isDisposed = true;

                // Cancel any ongoing operations
                _loadDataToken?.Cancel();
                // Cancel runs before Dispose so a running LoadDataAsync can observe cancellation;
                // nulling the field turns later ?. calls into no-ops.
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                // Clean up components
                components?.Dispose();

                // Call base Dispose
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// These hold DateTime.Now until LoadDataAsync copies in the contract's start and finish,
        /// so a daily-leave click before loading ends passes a range of now to now.
        /// </summary>
        private DateTime _startDateSh = DateTime.Now;
        private DateTime _endDateSh = DateTime.Now;

        private string _searchString = "";

        #endregion

        #region Constructor

        /// <param name="contextGuid"></param>
        /// <param name="gharardad"></param>
        /// <param name="font"></param>
        public FrmReportMorakhasi(string contextGuid, GharardadNew gharardad, Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                _xclsGharardad = gharardad;
                // Must run before LoadDataAsync starts, because that method writes straight into
                // these labels.
                InitializeComponent();

                // Cancel any existing load operation
                _loadDataToken?.Cancel();
                // At construction the field is still null, so the Cancel above does nothing and
                // this source is the first.
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                // LoadDataAsync is called here, so it is already running when the Waiter receives
                // its task.
                new Waiter("بارگذاری داده", this, LoadDataAsync(token), false,
                    EnWaiterType.Freeze);


            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var data = await Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, _xclsGharardad, token);
                // The contract returned by the calculation, when there is one, replaces the one passed
                // in. Every later field on this form reads from the returned contract.
                _xclsGharardad = data.Item4 ?? _xclsGharardad;
                // On this path _xclsGharardad is still the passed-in contract, so the logged ID is
                // that one.
                if (data.Item4 == null)
                {
                    Utility.MessageBoxShow("قرارداد شخص پیدا نشد", ContextGuid);
                    WebErrorLog.Instance.StartLog("قرارداد شخص شناسایی نشد . علت بررسی شود \r\n " +
                                                  $"method=FrmReportMorakhasi.LoadData(),gharardadId={_xclsGharardad?.ID},line=44");
                    return;
                }
                _lstMorakhasiSaati = data.Item5;
                _startDateSh = _xclsGharardad.DateStartM;
                _endDateSh = _xclsGharardad.DateFinishM;
                LblCodeTafsil.Text = _xclsGharardad.ClsPerson.CodeTafsil.ToString();
                LblFullName.Text = _xclsGharardad.FullName;
                LblGharardadNo.Text = _xclsGharardad.No;

                LblMorakhasiOnGharardad.Text = _xclsGharardad.TotalLeaveDaysInGharardad.ToString();
                LblVacationSaved.Text = _xclsGharardad.LeaveSaved.ToString();

                // Total quota is saved days plus the contract's own days, e.g. 5 saved and 25 in
                // the contract gives 30.
                LblCanUsed.Text = (_xclsGharardad.LeaveSaved + _xclsGharardad.TotalLeaveDaysInGharardad).ToString();

                LblVacationUsed.Text = data.Item1.ToString();
                // Item2 is handled as minutes, with the remainder first and whole hours second:
                // 135 becomes "15 : 02".
                LblVacationSaatiTime.Text = (data.Item2 % 60).ToString().PadLeft(2, '0') + " : " + (data.Item2 / 60).ToString().PadLeft(2, '0');
                // The cast makes this a double division, so a LeaveMinutes of zero does not throw.
                // With 480 LeaveMinutes, 960 minutes shows "2.00".
                LblVacationSaatiDay.Text = ((data.Item2 / (double)_xclsGharardad.LeaveMinutes)).ToString("0.00");
                LblValVacationLeft.Text = data.Item3.ToString("0.00");
                // A remaining balance of zero or below colours both the value and its caption red.
                if (data.Item3 > 0)
                {
                    LblValVacationLeft.ForeColor = Color.Green;
                    LblVacationLeft.ForeColor = Color.Green;
                }
                else
                {
                    LblValVacationLeft.ForeColor = Color.Red;
                    LblVacationLeft.ForeColor = Color.Red;
                }

                // تاریخ فعلی - تاریخ شروع را بر تعداد کل مدت قرارداد تقسیم میکنیم و در سهمیه قرارداد ضرب میکنیم

                var gharardadDays = (_xclsGharardad.DateFinishM - _xclsGharardad.DateStartM).Days;
                // Elapsed days are capped at the contract length once the finish date has passed,
                // then turned into a share of the total quota. Example: a 360-day contract, 90
                // days elapsed and a quota of 30 gives 90 / 360 * 30 = 7.5. Before the start date
                // the value is negative.
                var vacation = ((DateTime.Now > _xclsGharardad.DateFinishM) ? (_xclsGharardad.DateFinishM - _xclsGharardad.DateStartM).Days : (DateTime.Now - _xclsGharardad.DateStartM).Days)
                    / (double)gharardadDays * (_xclsGharardad.LeaveSaved + _xclsGharardad.TotalLeaveDaysInGharardad);
                TxtVacationToNow.Text = vacation.ToString("N2");

                // Uses the unformatted double, so this text can show more decimals than
                // TxtVacationToNow, e.g. 7.33333333333333 against 7.33.
                LblAttention.Text = $"توجه: نامبرده طی کل مدت قرارداد" +
                                      $"  (از {_xclsGharardad.DateStartCalture}  الی  {_xclsGharardad.DateFinishCalture})" +
                                      $"  {LblCanUsed.Text} روز سهمیه" +
                                      $" مرخصی دارند اما به" +
                                      $" تناسب کارکردشان تا این لحظه فقط {vacation} روز حق استفاده از مرخصی را خواهند داشت.";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Declared async void, so the try/catch is the only thing catching errors from the child
        /// form or from the reload.
        /// </summary>
        private async void BtnDetailMorakhasi_Click(object sender, EventArgs e)
        {
            try
            {
                // The person and the contract's date range from the last load limit the daily
                // list.
                var frm = new FrmMorakhasiDailyMain(ContextGuid, _font, new List<int> { _xclsGharardad.PersonId }, _startDateSh, _endDateSh,
                    "", false);
                // Reloading after the child closes makes any leave changes made there show in this
                // form's totals.
                await frm.ShowAsync(this);
                // Cancel any existing load operation
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(token), false,
                    EnWaiterType.Freeze);


                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async void BtnDetailSaati_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the list from the most recent load; before the first load finishes it is
                // still null.
                var frm = new FrmMor_SaatiList(ContextGuid, _lstMorakhasiSaati);
                await frm.ShowAsync(this);
                // Cancel any existing load operation
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var token = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, LoadDataAsync(token), false,
                    EnWaiterType.Freeze);
                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// BtnAccept is also the form's CancelButton with DialogResult.Cancel, so Esc closes the
        /// form the same way.
        /// </summary>
        private void BtnAccept_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Checked before base.OnLoad, so Load handlers never run for a user who lacks the
            // vacation flag.
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
            {
                Close();
                return;
            }
            base.OnLoad(e);
            // Reads whichever contract the field holds at this moment: the passed-in one, or the
            // one LoadDataAsync has already returned.
            if (_xclsGharardad.ID <= 0)
            {
                Utility.MessageBoxShowByNotif(true, NotificationEnum.Error, "[شخص مورد نظر در این تاریخ قراردادی ندارد و نمیتوان مانده مرخصی را محاسبه نمود]", "");
                Close();
            }
        }
    }
}
