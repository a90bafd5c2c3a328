/*
 * Shows the settlement details of one contract and lets the user confirm them. OnLoad checks two
 * access flags, finds the detail row for the contract inside the given checkout and calls
 * FillFormAsync, which formats every value off the UI thread and then writes them to the controls
 * in one BeginInvoke. The price boxes are linked by TextChanged handlers that recompute the total.
 * EnableEvents detaches them around programmatic writes so filling the form does not start a
 * recalculation. Both accept buttons copy the edited checkout date back into the detail object and
 * close with Yes or No, so the caller can tell the two choices apart.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.Forms.Taradod;
using TimeAttendanceUI.Properties;

// ReSharper disable All

namespace TimeAttendanceUI.Forms.Checkout
{
    public partial class FrmCheckoutDetails : BaseForm
    {
        /// <summary>
        /// Picks which detail row of _checkout this form shows; it is matched against ContractId in
        /// OnLoad.
        /// </summary>
        readonly int _gharardadId;
        private CheckoutDet _checkoutDet;
        /// <summary>
        /// May be null; OnLoad then leaves _checkoutDet null and closes the form with a message.
        /// </summary>
        private readonly TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout _checkout;
        /// <summary>
        /// Kept only to hand on to the daily vacation list opened by BtnDetailMorakhasi_Click.
        /// </summary>
        private Font _font;

        #region Constructor

        public FrmCheckoutDetails(string contextGuid, Font font, int gharardadId, TimeAttendanceDAL.Dal.DALNENORCheckout.Checkout checkout)
            : base(contextGuid)
        {
            // Errors here are logged and swallowed, so the form can still be shown half-built.
            try
            {
                _font = font;

                InitializeComponent();

                _gharardadId = gharardadId;
                _checkout = checkout;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region OnLoad

        protected override async void OnLoad(EventArgs e)
        {
            // The form needs both the contract access flag and the vacation access flag; missing
            // either closes it before anything is loaded.
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Gharardad.GharardadMain)
            {
                Close();
                return;
            }

            if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationMain)
            {
                Close();
                return;
            }

            if (_checkout != null)
            {
                var checkoutDets = await _checkout.GetCheckoutDetListAsync();
                // Takes the first detail whose ContractId equals the id given to the constructor.
                _checkoutDet = checkoutDets.First(p => p.ContractId == _gharardadId);
            }

            // Covers a null _checkout as well as a detail whose contract id is zero or negative.
            if (_checkoutDet == null || _checkoutDet.Contract.ID <= 0)
            {
                Utility.MessageBoxShowByNotif(true, NotificationEnum.DidNotSelectAnyOne, "[شخص مورد نظر در این تاریخ قراردادی ندارد و نمیتوان مانده مرخصی را محاسبه نمود]");

                Close();
                return;
            }

            // Reached only after every check passes, so Load subscribers never run for a form that
            // is closing.
            base.OnLoad(e);

            await FillFormAsync();
        }

        #endregion

        #region FillFormAsync

        private async Task FillFormAsync(CancellationToken token = default(CancellationToken))
        {
            string _TbxName;
            string _TbxNationalCode;
            string _TbxCheckoutDate;
            string _TbxStartDate;
            string _TbxEndDate;
            string _TbxDurationDate;
            string _TbxVacationPrice;
            string _TbxSumRewardPrice;
            string _TbxSumSanavatPrice;
            string _TbxSumVacationPrice;
            string _TbxSumVacationDaily;
            string _TbxVacationLeft;
            string _TbxSumVacationHourly;
            string _TbxSumCheckoutPrice;
            Color _TbxVacationLeftColor;

            try
            {
                // All display strings are built here before any control is touched, so the
                // UI-thread callback below only assigns them.
                var gharardad = _checkoutDet.Contract;
                var perosn = gharardad.ClsPerson;
                _TbxName = perosn.FullName;
                _TbxNationalCode = perosn.CodeMeli;
                _TbxCheckoutDate = _checkoutDet.CheckoutDateSh;
                _TbxStartDate = Calendar.MiladiToCalture(gharardad.DateStartM);
                _TbxEndDate = Calendar.MiladiToCalture(gharardad.DateFinishM);
                _TbxDurationDate = _checkoutDet.Duration.ToString("N0");
                _TbxVacationPrice = _checkoutDet.VacationPrice.ToString("N0");
                _TbxSumRewardPrice = _checkoutDet.SumRewardPrice.ToString("N0");
                _TbxSumSanavatPrice = _checkoutDet.SumSanavatPrice.ToString("N0");
                _TbxSumVacationPrice = _checkoutDet.SumVacationPrice.ToString("N0");
                _TbxSumVacationDaily = _checkoutDet.SumVacationDaily.ToString();
                // Two decimals, e.g. 2.5 days shows as "2.50".
                _TbxVacationLeft = _checkoutDet.SumVacationLeft.ToString("0.00");
                // Left part is the remainder after whole hours, right part is the division by 60;
                // for 120 this gives "00 : 02".
                _TbxSumVacationHourly = (_checkoutDet.SumVacationHourly % 60).ToString().PadLeft(2, '0') + @" : " + (_checkoutDet.SumVacationHourly / 60).ToString().PadLeft(2, '0');
                _TbxSumCheckoutPrice = _checkoutDet.SumAll.ToString("N0");
                // Zero or a negative balance is shown in red, only a positive balance in green.
                _TbxVacationLeftColor = _checkoutDet.SumVacationLeft > 0 ? Color.Green : Color.Red;

                // BeginInvoke needs a window handle, so this polls every 100 ms until one exists,
                // giving up if the form is disposed or the token is cancelled meanwhile.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Detaches the price handlers so the assignments below do not run
                        // ReCalcFrmFieds with half-written boxes.
                        EnableEvents(false);

                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        TbxName.Text = _TbxName;
                        TbxNationalCode.Text = _TbxNationalCode;
                        TbxCheckoutDate.Text = _TbxCheckoutDate;
                        TbxStartDate.Text = _TbxStartDate;
                        TbxEndDate.Text = _TbxEndDate;
                        TbxDurationDate.Text = _TbxDurationDate;
                        TbxVacationPrice.Text = _TbxVacationPrice;
                        TbxSumRewardPrice.Text = _TbxSumRewardPrice;
                        TbxSumSanavatPrice.Text = _TbxSumSanavatPrice;
                        TbxSumVacationPrice.Text = _TbxSumVacationPrice;
                        TbxSumVacationDaily.Text = _TbxSumVacationDaily;
                        TbxVacationLeft.Text = _TbxVacationLeft;
                        TbxSumVacationHourly.Text = _TbxSumVacationHourly;
                        TbxSumCheckoutPrice.Text = _TbxSumCheckoutPrice;
                        TbxVacationLeft.ForeColor = _TbxVacationLeftColor;

                        // The designer does not wire these TextChanged handlers, so the first fill
                        // is what attaches them; later fills detach and reattach, keeping one
                        // subscription each.
                        EnableEvents();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region BtnDetailMorakhasi_Click

        private async void BtnDetailMorakhasi_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the daily vacation list for this contract's person over the contract's
                // start and finish dates.
                var frm = new FrmMorakhasiDailyMain(ContextGuid, _font, new List<int> { _checkoutDet.Contract.PersonId }, _checkoutDet.Contract.DateStartM, _checkoutDet.Contract.DateFinishM, "", false);

                await frm.ShowAsync(this);

                // Refills from the same _checkoutDet held in memory; the detail is not fetched
                // again.
                await FillFormAsync();

                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region BtnDetailSaati_Click

        private async void BtnDetailSaati_Click(object sender, EventArgs e)
        {
            try
            {
                // Passes the fifth item of the detail's Morakhasi tuple to the hourly vacation
                // list.
                var frm = new FrmMor_SaatiList(ContextGuid, _checkoutDet.Morakhasi.Item5);

                await frm.ShowAsync(this);

                await FillFormAsync();

                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region BtnAccept_Click

        private void BtnAccept_Click(object sender, EventArgs e)
        {
            SaveFrmFieldInCls();

            // Yes here and No in BtnAccept2_Click are the only difference between the two accept
            // buttons.
            DialogResult = DialogResult.Yes;
            Close();
        }

        #endregion

        #region BtnCancel_Click

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

        #region BtnAccept2_Click

        private void BtnAccept2_Click(object sender, EventArgs e)
        {
            SaveFrmFieldInCls();

            DialogResult = DialogResult.No;
            Close();
        }

        #endregion

        #region TbxVacationPrice_TextChanged

        private void TbxVacationPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Stops the writes below from re-entering this handler or the sum handlers.
                EnableEvents(false);

                // An emptied price box is reset to "0", and the vacation total with it.
                if (string.IsNullOrEmpty(TbxVacationPrice.Text))
                {
                    TbxVacationPrice.Text = TbxSumVacationPrice.Text = @"0";
                }
                else
                {
                    // Only the Daily vacation type is priced: 1000 per unit with 2.5 units left
                    // gives "2,500.00"; any other type, or a null _checkout, yields 0.
                    if (_checkout?.VacationType == VacationTypeEnum.Daily)
                    {
                        TbxSumVacationPrice.Text = (Convert.ToDouble(TbxVacationPrice.Text) * _checkoutDet.SumVacationLeft).ToString("N");
                    }
                    else
                    {
                        TbxSumVacationPrice.Text = @"0";
                    }
                }

                // Handlers are reattached before the direct recalculation, since the total was not
                // updated while they were off.
                EnableEvents();

                ReCalcFrmFieds();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region EnableEvents

        /// <summary>
        /// Calls must come in pairs: a true call without a false call before it adds a second
        /// subscription, and each handler would then run twice per change.
        /// </summary>
        private void EnableEvents(bool key = true)
        {
            try
            {
                if (key)
                {
                    TbxVacationPrice.TextChanged += TbxVacationPrice_TextChanged;

                    TbxSumRewardPrice.TextChanged += TbxSumRewardPrice_TextChanged;
                    TbxSumSanavatPrice.TextChanged += TbxSumSanavatPrice_TextChanged;
                    TbxSumVacationPrice.TextChanged += TbxSumVacationPrice_TextChanged;
                }
                else
                {
                    TbxVacationPrice.TextChanged -= TbxVacationPrice_TextChanged;

                    TbxSumRewardPrice.TextChanged -= TbxSumRewardPrice_TextChanged;
                    TbxSumSanavatPrice.TextChanged -= TbxSumSanavatPrice_TextChanged;
                    TbxSumVacationPrice.TextChanged -= TbxSumVacationPrice_TextChanged;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region ReCalcFrmFieds

        private void ReCalcFrmFieds()
        {
            try
            {
                if (TbxSumCheckoutPrice != null)
                {
                    // Total is vacation + sanavat + reward; a box whose text does not parse
                    // throws, and the exception is logged with the total left unchanged.
                    TbxSumCheckoutPrice.Text = (Convert.ToDouble(TbxSumVacationPrice.Text) + Convert.ToDouble(TbxSumSanavatPrice.Text) + Convert.ToDouble(TbxSumRewardPrice.Text)).ToString("N");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region SaveFrmFieldInCls

        private void SaveFrmFieldInCls()
        {
            try
            {
                // Only the checkout date is written back; the price boxes are not copied into
                // _checkoutDet.
                if (_checkoutDet != null)
                {
                    _checkoutDet.CheckoutDateSh = TbxCheckoutDate.Text;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region TbxSumRewardPrice_TextChanged

        /// <summary>
        /// Any change to one of the three component sums refreshes the total.
        /// </summary>
        private void TbxSumRewardPrice_TextChanged(object sender, EventArgs e)
        {
            ReCalcFrmFieds();
        }

        #endregion

        #region TbxSumSanavatPrice_TextChanged

        private void TbxSumSanavatPrice_TextChanged(object sender, EventArgs e)
        {
            ReCalcFrmFieds();
        }

        #endregion

        #region TbxSumVacationPrice_TextChanged

        private void TbxSumVacationPrice_TextChanged(object sender, EventArgs e)
        {
            ReCalcFrmFieds();
        }

        #endregion

    }
}
