/*
 * Shows one UcChangeSanadStatus control per AsType group of the passed GardeshHesabBusiness list,
 * and saves them all when the user confirms. The constructor starts SetDataAsync on the thread
 * pool. It waits for the window handle, then builds the controls on the UI thread. Each control is
 * initialised in the background with its group's AsGuid values. A CancellationTokenSource owned by
 * the form, with a 60-second timeout, limits this startup work, and Dispose cancels it. On
 * confirm, every control is saved in panel order and the results are combined; the form closes
 * with OK only when no error was recorded.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using EntityCache.Business;
using FormCustom;
using FormCustom.Forms;
using FormCustom.UC;
using FormCustom.Waiting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cursors = System.Windows.Forms.Cursors;
using Application = System.Windows.Forms.Application;
using Font = System.Drawing.Font;

namespace AccountingUi.SanadStatusReport
{
    public partial class frmChangeSanadStatusReportGroup : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so that IsDisposed reports true from then on and a second
        /// Dispose call returns at once.
        /// </summary>
        private bool _isDisposed;

        public IEnumerable<GardeshHesabBusiness> ListGardesh { get; private set; }

        /// <summary>
        /// Created in the constructor and cancelled, disposed and cleared in Dispose.
        /// </summary>
        private CancellationTokenSource _setDataToken;

        /// <summary>
        /// Uses `new` rather than override, so only calls made through this type also see
        /// _isDisposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        private async Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // A null or empty list leaves the panel empty and the token unused.
                if (ListGardesh?.Any() != true) return;

                var groupedData = ListGardesh
                    .GroupBy(q => q.AsType);
                if (groupedData?.Any() != true) return;

                // This method starts from the constructor, usually before the handle exists, and
                // BeginInvoke needs a handle. It therefore polls every 100 ms and gives up once
                // the form is disposed or the 60-second token has fired.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Controls must be created and added on the UI thread. The deferred GroupBy query
                // is enumerated inside this callback.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        foreach (var item in groupedData)
                        {
                            // A null AsGuid is passed on as Guid.Empty rather than being dropped,
                            // so the count matches the group's item count.
                            var lstGuid = item.Select(q => q.AsGuid ?? Guid.Empty);
                            if (lstGuid?.Any() != true) continue;

                            var control = new UcChangeSanadStatus()
                            {
                                TitleFont = AccountingDal.Settings.ApllicationSettings.APPSettings
                                    .RegularFont,
                            };

                            // InitAsync is not awaited, so the control is added at once and may
                            // fill in later. It shares the form's token, so disposal or timeout
                            // also cancels initialisation.
                            _ = Task.Run(() => control.InitAsync(ContextGuid, item.Key, lstGuid, false, token));

                            pnlContent.Controls.Add(control);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                })); 
                
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancelling first lets the polling loop and any queued callback see cancellation
                // before the source is released.
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public frmChangeSanadStatusReportGroup(string contextGuid, IEnumerable<GardeshHesabBusiness> lst) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                this.Transelate();

                ListGardesh = lst;

                // 60_000 ms: if the handle is not ready within a minute, population stops.
                _setDataToken = new CancellationTokenSource(60_000);
                var token = _setDataToken.Token;
                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmChangeSanadStatusReportGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // Routes the keys shown on the buttons, Esc and F5, to the same handlers
                        // as the buttons.
                        btn_cancel.PerformClick();
                        break;

                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            var result = new ReturnedSaveFuncInfo();
            var waiter = new Waiter(PacketParser.Utilities.GetTranslate("درحال بروزرسانی اسناد ..."), this);
            // Disabled while the saves are awaited so a second click or F5 cannot start an
            // overlapping save.
            btnSabt.Enabled = false;
            try
            {
                try
                {
                    // Saves run one after another. An exception stops the remaining controls and
                    // is recorded in result.
                    foreach (var control in this.pnlContent.Controls)
                    {
                        if (!(control is UcChangeSanadStatus uc)) continue;

                        result.AddReturnedValue(await uc.SaveAsync(CancellationToken.None));
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    result.AddReturnedValue(ex);
                }
            }
            finally
            {
                waiter?.Dispose();
                btnSabt.Enabled = true;
                // On error the form stays open and shows the collected results, so the user can
                // try again.
                if (result.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(result);
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Cancel tells the caller that this dialog saved nothing.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
