/*
 * Asks for a number of lottery winners and runs the draw. OK rejects a count of zero or less, asks
 * LotteryScoreBusiness to start the lottery, then loads each returned lottery, marks it
 * QoreKeshiShode and saves it. Errors from every step go into one ReturnedSaveFuncInfo and are
 * shown to the user. On success the dialog closes and opens FRMListLottery modally with the same
 * context and access. F5 triggers OK and Escape closes.
 */
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using SmartAssembly.Attributes;
using Utilities = PacketParser.Utilities;




namespace AccountingUi.Lottery
{
    [DoNotObfuscate]
    public partial class FRMSelectLottery : AccountingBaseForm
    {

        private bool _isDisposed;
        /// <summary>
        /// Kept only so it can be passed on to FRMListLottery after a successful draw.
        /// </summary>
        public IMenuAccess Access { get; private set; }
        public FRMSelectLottery(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            InitializeComponent();
            Access = menu;
            // The handler is attached here and removed again in Dispose.
            FormClosed += FRMSelectLottery_FormClosed;
        }
        private void FRMSelectLottery_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void BTNOK_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The return still runs the finally block, which sees the error and shows it
                // instead of going on.
                if (TXTCount.Value <= 0)
                {
                    res.AddError(EnSystem.Accounting, Utilities.GetTranslate("تعداد برندگان قرعه کشی مشخص نشده است"));
                    return;
                }

               // Any error recorded inside StartLotteryAsync makes res.HasError true, so the list
               // form is not opened.
               res.AddReturnedValue(await StartLotteryAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    // Success path: the dialog result is set and the form closes, then the list
                    // dialog opens with this form as its owner.
                    DialogResult = DialogResult.OK;
                    Close();
                    var frm = new FRMListLottery(ContextGuid, this.Access);
                   
                    frm.ShowDialog(this);

                }
            }

        }

        private void FRMSelectLottery_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        Close();
                        break;
                    case Keys.F5:
                        // Uses PerformClick so F5 goes through the same validation as the button.
                        BTNOK.PerformClick();
                        break;

                   

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }

        }

        private void BTNCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private async Task<ReturnedSaveFuncInfo> StartLotteryAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The count is parsed from TXTCount.Text, not taken from Value; for example, Value
                // 3 shows "3", which parses to 3.
                var result = await LotteryScoreBusiness.StartLottery(ContextGuid,TXTCount.Text.ParseToInt());
                // A null or empty result saves nothing and adds no error, so the caller treats it
                // as success.
                if (result != null && result.Any())
                {
                    foreach (var lotteryguid in result)
                    {
                        var lottery = await LotteryScoreBusiness.GetAsync(ContextGuid, lotteryguid);
                        lottery.Status = LotteryStatus.QoreKeshiShode;
                        // A save result with errors is added to res and the loop goes on. An
                        // exception stops the loop and is recorded by the catch.
                        res.AddReturnedValue(await lottery.SaveAsync());
                    }
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        #region " Disposed "
        [DoNotObfuscate]
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _isDisposed; }
            
        }
        /// <summary>
        /// The guard stops the FormClosed call and any later Dispose from running twice, and the
        /// handler is detached first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;

                _isDisposed = true;
                FormClosed -= FRMSelectLottery_FormClosed;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        #endregion
    }

}
