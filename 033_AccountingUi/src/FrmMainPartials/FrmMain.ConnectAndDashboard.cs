/*
 * Connects the main form to background services and builds its start-up dashboards. The tax
 * service status control is shown and given the form's context id. The entity cache is connected
 * and check reminders are shown. Report generator menu items are added, enabled only at one
 * activation level. A dashboard control is chosen by screen resolution and handed to a
 * DashboardManager. Both dashboard paths start their long loading with Task.Run without awaiting
 * it, and resume drawing in finally blocks. The currency path runs its inner step on the UI thread
 * and cancels any earlier load before starting a new one.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using BehComponents.CashLocker;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.SignalRConnection;
using LedCashLocker;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities;
using PacketParser.Entities.Request.MessagePacket;
using AccountingUi.Check.Report;
using AccountingUi.FrmMainPartials.Dashboard;
using AccountingUi.FrmMainPartials.OccasionCalender;
using AccountingUi.Login;
using AccountingUi.LogingService;
using AccountingUi.Phoenix;
using AccountingUi.Properties;
using AccountingUi.Setting;
using AccountingUi.Setting.Func;
using PacketParser.Entities.Response;
using PacketParser.EventArgs;
using PacketParser.EventHandlers;
using PacketParser.LkService;
using PacketParser.Records;
using PacketParser.Records.Calendar;
using PacketParser.Records.OccasionCalendar;
using PacketParser.Records.RecordMessage;
using Payamak.Payamak_mnu;
using EntityCache.Business;
using EntityCache.Service;
using AccountingDal.SqlServerMaliYearClass;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Office;
using PacketParser.Enums;
using TimeAttendanceDAL.Model;
using PacketParser.Dtos;
using WeltaTix;
using PacketParser;
using AccountingUi.FrmMainPartials.Accounting.BackOfficeService;
using AccountingUi.FrmMainPartials.Accounting.VoucherAttachment.Op;
using AccountingUi.FrmMainPartials.Run.LoginPartials;

#endregion

namespace AccountingUi.FrmMainPartials
{
    public partial class FrmMain : AccountingBaseForm, IMasterBaseForm
    {
        #region فراخوانی قوانین مالیاتی

        /// <summary>
        /// Contains no await, so it runs to completion synchronously. Any exception is logged, not
        /// rethrown.
        /// </summary>
        private async Task ConnectToTaxServiceAsync()
        {
            if (IsDisposed)
                return;
            try
            {
                if (!ucTaxServiceStatus.Visible)
                    ucTaxServiceStatus.Visible = true;
                // Fills the context id only when it is empty, so a value set earlier is kept.
                if (string.IsNullOrEmpty(ucTaxServiceStatus.ContextGuid))
                    ucTaxServiceStatus.ContextGuid = ContextGuid;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion تکمیل و اتصال به سرویس دارایی

        #region Sync Data

        private async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> EntityCacheConnectAsync()
        {
            // The result is returned as is, so the caller must check its success and value.
            var result = await EntityCacheConfigCommon.ConnectAsync(ContextGuid);
            return result;
        }

        #endregion ForSMS

        #region ViewReport

        private async Task InitYadavari()
        {
            // Passes the form itself along with the context id and access data.
            await CLSYadavariCheck.ShowAsync(ContextGuid, Access, this);
        }

        #endregion

        #region ایجاد منوی Barcode Managment

        /// <summary>
        /// Adds one item per entry under CMAReportGenerator_, and every item shares
        /// CMSBarcodeManagment_X_Click. An empty list adds nothing. A null activation or value
        /// makes the level comparison false, so the items stay disabled.
        /// </summary>
        private void CreateReportGeneratorOnDesigner(IEnumerable<ReportGeneratorBusiness> list,
            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> activation)
        {
            try
            {
                foreach (var x in list)
                {
                    // The name carries the entry's Guid, e.g. "CMSBarcodeManagment_" followed by
                    // that Guid, so each item name differs by its entry.
                    var name = "CMSBarcodeManagment_" + x.Guid;
                    var barcodeManagmentMenu = new ToolStripMenuItem(text: x.Title,
                        image: Resources.Report_Gen, this.CMSBarcodeManagment_X_Click, name: name)
                    {
                        Enabled = (int?)activation?.value?.Level == (int)EnLevel_Accounting.AdvanceGlod
                    };
                    this.CMAReportGenerator_.DropDownItems.Add(barcodeManagmentMenu);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion 

        #region Dashboard

        /// <summary>
        /// Each early return first unhooks the events of the previous dashboard, so it stops
        /// updating. The picture stays visible on those paths. Because SuspendDrawing sits inside
        /// the try, the finally block runs on every return.
        /// </summary>
        private async Task InitDashboardAsync(ENSource source, CancellationToken token)
        {
            var currentcashier = cmbActiveCashier.SelectedItem as CashierBusiness;
            var currentUser = cmbActiveCash.SelectedItem as UserAccBusiness;

            try
            {
                ControlExtensions.SuspendDrawing(this);
                picContactUs.Visible = true;

                // Only the Norooz source gets a dashboard. Every other source unhooks the old one
                // and stops here.
                if (source != ENSource.Norooz)
                {
                    _dashboard?.UnHandleEvents();
                    return;
                }

                if (currentcashier is null || currentUser is null || IsDisposed)
                {
                    _dashboard?.UnHandleEvents();
                    return;
                }

                IDashboardContainer dashboardContainer = null;

                var re = new ResolutionManager();

                // The panel is cleared before the access check, so a user without dashboard access
                // is left with an empty panel.
                pnlMaster.Controls.Clear();
                if (!currentUser.UserAccess.DashboardAccess)
                {
                    _dashboard?.UnHandleEvents();
                    return;
                }
                // The contact picture is hidden only once the user is known to have dashboard
                // access.
                picContactUs.Visible = false;
                switch (re.Type)
                {
                    case EnResolution.VGA:
                        dashboardContainer = new UcDashboardVga()
                        {
                            Dock = DockStyle.Fill
                        };
                        break;
                    case EnResolution.HD:
                        dashboardContainer = new UcDashboardHd()
                        {
                            Dock = DockStyle.Fill
                        };
                        break;
                    case EnResolution.FULLHD:
                        dashboardContainer = new UcDashboardFullHd()
                        {
                            Dock = DockStyle.Fill
                        };
                        break;
                }
                if (dashboardContainer != null)
                    pnlMaster.Controls.Add(dashboardContainer.Uc);
                else
                {
                    // A resolution type other than VGA, HD or FULLHD hides the panel instead of
                    // leaving it empty.
                    pnlMaster.Visible = false;
                    _dashboard?.UnHandleEvents();
                    return;
                }

                // The new manager is stored in _dashboard, so a later call that returns early can
                // unhook its events.
                _dashboard = new DashboardManager(ContextGuid, dashboardContainer, Access);

                // Not awaited: the method returns before data loads, and exceptions from InitAsync
                // never reach the catch below.
                Task.Run
                (
                    () => InitAsync(_dashboard)
                );
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                try
                {
                    // Drawing is resumed only when the form is alive and the token is not
                    // cancelled. A cancelled token leaves the form's drawing as it was.
                    if (!IsDisposed && !token.IsCancellationRequested)
                        this.ResumeDrawing();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        private async Task InitCurrencyDashboardAsync_(CancellationToken token)
        {
            // Keeps currencies whose last price is positive and whose Guid is in the user's
            // selected list. The caller's token is checked only after this list is built.
            var listDecimal = ENCacheEntities.Service.DecimalCacheService.Instance
                .FilterAndSort(p => p.LastPrice > 0 && userCashier.UserAccess.DecimalSetting.SelectedCurrencyGuid.Contains(p.Guid))
                .Select(p => new DecimalBusiness(p));

            if (IsDisposed || token.IsCancellationRequested)
                return;
            try
            {
                if (!userCashier.UserAccess.CurrencyDashboardAccess)
                {
                    ucDcimalDoshboardMain.Visible = false;
                    return;
                }

                ucDcimalDoshboardMain.Visible = true;
                ucDcimalDoshboardMain.BringToFront();

                // Cancels any load still running from an earlier call before replacing its source.
                _tokenInitCurrencyDashboard?.Cancel();
                // The new source cancels itself after 60000 ms, that is 60 seconds. This token,
                // not the caller's, is what InitAsync receives.
                _tokenInitCurrencyDashboard = new System.Threading.CancellationTokenSource(60000);

                var tokenIn = this._tokenInitCurrencyDashboard.Token;

                // Fire-and-forget, so faults inside InitAsync are not logged by the catch below.
                Task.Run(() =>
                {
                    return ucDcimalDoshboardMain.InitAsync(ContextGuid, listDecimal, tokenIn);
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Checks disposal, cancellation and currency dashboard access. It shows the control and
        /// contact picture, then runs the inner method on the UI thread.
        /// </summary>
        private async Task InitCurrencyDashboardAsync(CancellationToken token)
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            try
            {
                if (!userCashier.UserAccess.CurrencyDashboardAccess)
                {
                    ucDcimalDoshboardMain.Visible = false;
                    return;
                }

                ucDcimalDoshboardMain.Visible = true;
                picContactUs.Visible = true;

                // Callers start this method on a pool thread (Task.Run), while the method it calls
                // sets control properties directly, so it is run on the UI thread through Invoke.
                await (Task)Invoke(new Func<Task>(() => InitCurrencyDashboardAsync_(token)));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                try
                {
                    // Same rule as in InitDashboardAsync: drawing resumes only when the form is
                    // alive and the caller's token is not cancelled.
                    if (!IsDisposed && !token.IsCancellationRequested)
                        this.ResumeDrawing();
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        #endregion

    }
}
