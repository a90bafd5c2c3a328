/*
 * A filter dialog that loads account rows in the background, then sets up a date-range control and
 * a bank/cash account selector, stacks whichever of them are visible, and opens a person-turnover
 * report for the chosen range. The constructor starts SetDataAsync, which initializes the controls
 * on the UI thread and then schedules RedrawAsync for the first layout. Expand, visibility and key
 * events also request RedrawAsync, each time replacing the shared redraw token so that an older
 * pending layout is cancelled. Dispose cancels and releases both token sources, and the background
 * loops stop once IsDisposed turns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report;
using AccountingUi.StringOperation;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using FormCustom;
using FormCustom.Cache;
using Serilog;
using Application = System.Windows.Forms.Application;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using PacketParser.BusinessLayer.ControlsServices;
using PacketParser.BusinessLayer.Models;
using static PacketParser.DateManagment;
using PacketParser.Entities;
using PacketParser.TypeDefunition;
using Screen = System.Windows.Forms.Screen;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Enums;
using EntityCache.Business.User;

namespace AccountingUi.Report.TarazeHesab
{
    public partial class frmBankSandouqFilter : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose, so background tasks see the form as disposed before the
        /// base class finishes tearing down.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Token for the initial data load. It expires after 60 seconds and is cancelled on
        /// dispose.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Token for the most recent layout request. Each new request cancels the previous one, so
        /// only the latest layout runs.
        /// </summary>
        private CancellationTokenSource _redrawToken;

        private async Task SetDataAsync(CancellationToken token)
        {
            IEnumerable<AccountTableViewModel> relation = null;
            try
            {
                // Fetched off the UI thread. Only the row count is used below, to decide whether
                // the selector is shown.
                relation = await AccountBusiness.GetAllAsync(ContextGuid, TafsilGuid, false, true, cancellationToken: token);
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a window handle, so this polls every 100 ms until the handle
                // exists and stops early on dispose or cancellation.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested )
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;


                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may close between posting the delegate and
                    // running it.
                    if (IsDisposed || token.IsCancellationRequested) return;


                    try
                    {
                        ucDateNew1.SetDate(from: DateM, to: DateM);

                        ucBankSandouqMoein1.Init(contextGuid: ContextGuid, TafsilGuid: TafsilGuid, isAllAccounts: true);

                        // The selector is shown only when there are two or more rows. With zero
                        // rows or one row it is hidden.
                        if (relation?.Any() == true && relation?.Count() > 1)
                        {
                            ucBankSandouqMoein1.Visible = true;
                        }
                        else { ucBankSandouqMoein1.Visible = false; }


                        _redrawToken?.Cancel();
                        _redrawToken = new CancellationTokenSource(60000);
                        // The layout is cancelled if a newer redraw replaces it, if the load token
                        // is cancelled on dispose, or if either 60-second timeout expires.
                        var reToken = CancellationTokenSource
                            .CreateLinkedTokenSource(_redrawToken.Token, token).Token;
                        _ = Task.Run(() => RedrawAsync(reToken));
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task RedrawAsync(CancellationToken token)
        {
            try
            {
                // The delay lets a burst of expand or visibility events cancel this token before
                // any layout is done.
                await Task.Delay(100);

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);

                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;


                this.BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed) return;

                    // With both controls visible, using the designer heights of 153 and 69: the
                    // date control goes at 6 and y becomes 165; the selector goes at 165 and y
                    // becomes 240; the panel goes at 240 and y reaches 281, then 321. On a
                    // 1080-pixel screen, Top is 540 - 160.5, which truncates to 379.
                    var y = 6;
                    if (ucDateNew1.Visible)
                    {
                        ucDateNew1.Top = y;
                        y += ucDateNew1.Height + 6;

                    }
                    if (ucBankSandouqMoein1.Visible)
                    {
                        ucBankSandouqMoein1.Top = y;
                        y += ucBankSandouqMoein1.Height + 6;

                    }
                    Panel1.Top = y;
                    y += Panel1.Height;
                    y += 40;


                    Height = y;
                    Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - y / 2.0);


                    Refresh();
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public Guid TafsilGuid { get; private set; }

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Shared by both controls' expand events. It restarts the layout with a fresh 60-second
        /// token.
        /// </summary>
        private void ucKolNew1_OnExpandChanged()
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;

                _ = Task.Run(() => RedrawAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Read by the background tasks. It reports true as soon as Dispose has begun, even before
        /// the base form is disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;


        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed calls Dispose(true) explicitly, so the framework's own later call
                // returns here without repeating the teardown.
                if (_isDisposed) return;
                _isDisposed = true;
                // Tokens are cancelled before they are disposed, so loops still holding a token
                // observe cancellation and exit.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _redrawToken?.Cancel();
                _redrawToken?.Dispose();
                _redrawToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The load runs on the thread pool, so the constructor returns before any data arrives.
        /// The controls are filled in later by SetDataAsync.
        /// </summary>
        public frmBankSandouqFilter(string contextGuid, Guid tafsilGuid, IMenuAccess access) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

            


                TafsilGuid = tafsilGuid;
                Access = access;

                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;

                _ = Task.Run(() => SetDataAsync(token));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }



        private void frmAccountBallanceFilterNew_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared by both controls. Showing or hiding either one changes the stack, so the layout
        /// is requested again.
        /// </summary>
        private void ucKolNew1_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;

                _ = Task.Run(() => RedrawAsync(token));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void btnReport_OnClick(object sender, EventArgs e)
        {
            try
            {
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, TafsilGuid);

                // When the date control is hidden or disabled, both bounds fall back to their
                // default values.
                var from = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date1 : default;

                var to = ucDateNew1.Visible && ucDateNew1.Enable ? ucDateNew1.Date2 : default;
                FormCustom.Cache.CacheBaseForm data;
                // An account filter is passed only when the selector is visible and enabled and
                // holds a non-empty id. A null id counts as empty.
                if (ucBankSandouqMoein1.Visible && ucBankSandouqMoein1.Enable && (ucBankSandouqMoein1.MoeinGuid ?? Guid.Empty) != Guid.Empty)
                {
                    data = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, from, to, true, MoeinGuid: ucBankSandouqMoein1.MoeinGuid);
                }
                else
                {
                    data = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, from, to, true);
                }
                this.CheckVisibility();
                // The report is awaited, and focus returns to this filter form once that call
                // completes.
                await data.ShowAsync(this);
                this.Focus();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmAccountBallanceFilterNew_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Enter runs the report and returns early, so it skips the month navigation and
                // relayout below.
                if (e.KeyCode == Keys.Enter)
                {
                    e.Handled = true;
                    btnReport.PerformClick();
                    return;
                }

                // Key codes 112 to 123 are F1 through F12. They are swallowed so they do not reach
                // other handlers.
                if ((int)e.KeyCode >= 112 & (int)e.KeyCode <= 123)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                }

                // Every other key, Escape included, is passed to the date control and triggers a
                // relayout before the Escape check.
                ucDateNew1.GotoMonth(e);

                _redrawToken?.Cancel();
                _redrawToken = new CancellationTokenSource(60000);
                var token = _redrawToken.Token;

                _ = Task.Run(() => RedrawAsync(token));


                if (e.KeyCode != Keys.Escape) return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
