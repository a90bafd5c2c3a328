/*
 * Shows document-status summaries on the user form by filtering one shared status list per
 * document type and pushing each slice, with that type's default status access, into its own
 * report control. Each of the eight methods follows the same steps: filter the list and read the
 * access setting on the calling thread, poll until the form has a window handle, then queue the
 * control updates onto the UI thread with BeginInvoke. The methods share no state beyond the form
 * itself and the _user field, so callers can start them in any order or concurrently. Each passes
 * the same token, which only stops the wait for the handle.
 */
using PacketParser;
using Microsoft.AspNetCore.SignalR.Client;
using DevComponents.DotNetBar;
using Microsoft.Extensions.DependencyInjection;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.DashBoard_Charts;
using EntityCache.Manager;
using EntityCache.Setting;
using EntityCache.Share;
using FormCustom;
using JallaLio;
using Microsoft.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.Enum.Event;
using PacketParser.Helper;
using PayamakDataLayer.Manager.ClientHub;
using putCommon;
using putCommon.ServerSetting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Auth;
using EntityCache.AccessMoneyBusiness;
using EntityCache.Business.ProductPriceAccess;
using EntityCache.Business.Report;
using AccountingDal.DataClass;
using AccountingUi.DashBoard;
using AccountingUi.Sabt;
using AccountingUi.Setting;
using BackUpDLL;
using ShopMobileClient;
using AccountingUi.Settings;
using PrintV6.Custom;

namespace AccountingUi.User;

public partial class frmUserNew : AccountingBaseForm
{
    /// <summary>
    /// Refreshes the sale-invoice status control; the other seven methods below follow the same
    /// steps for their own document type and control.
    /// </summary>
    private async Task TaskRefreshSanadStatusSell(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Filtering runs before the wait so the UI delegate receives a ready list. A null
            // listStatus gives null, and an empty match gives an empty list; both are passed on to
            // the control unchanged.
            var sellStatus = listStatus?.Where(q => q.AsType == Document.ForoshFactor).ToList();
            // Null-conditional access yields null when the user, its access object or the sell
            // section is missing, and that null is handed to ShowAccess as is.
            var sellAccess = _user?.UserAccess?.Sell?.SanadStatusDefaultAccess;
            // BeginInvoke throws if the form's handle does not exist yet, so this loop polls until
            // it does, the form is disposed, or the token is cancelled.
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                // The delay does not take the token, so a cancellation is noticed up to 100 ms
                // late. For example, if the handle appears 250 ms after the call, the checks at 0,
                // 100 and 200 ms fail and the check at 300 ms breaks out after three delays.
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            // The loop can also end through disposal or cancellation, and in those cases nothing
            // is posted to the form.
            if (IsDisposed || token.IsCancellationRequested) return;

            // BeginInvoke queues the updates on the UI thread and returns without waiting. Any
            // exception thrown inside this delegate is raised on the UI thread and is not caught
            // by the surrounding try.
            BeginInvoke(new Action(() =>
            {
                // The data source is set before access is applied, so ShowAccess works on the
                // control after it has the new rows.
                sanadStatusReportControlSell.RefreshDatasource(sellStatus);
                sanadStatusReportControlSell.ShowAccess(sellAccess);
            }));
        }
        catch (Exception e)
        {
            // Exceptions are logged with Serilog and swallowed, so the returned task completes
            // normally and callers awaiting it never see the failure.
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusPreSell(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Selects pre-invoice entries; the access value comes from the PishFacotr section,
            // whose name is used as declared.
            var preSellStatus = listStatus?.Where(q => q.AsType == Document.PishFactor).ToList();
            var preSellAccess = _user?.UserAccess?.PishFacotr?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlPreSell.RefreshDatasource(preSellStatus);
                sanadStatusReportControlPreSell.ShowAccess(preSellAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusZayeat(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Same steps for the Zayeat document type and its control.
            var zayeatStatus = listStatus?.Where(q => q.AsType == Document.Zayeat).ToList();
            var zayeatAccess = _user?.UserAccess?.Zayeat?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlZayeat.RefreshDatasource(zayeatStatus);
                sanadStatusReportControlZayeat.ShowAccess(zayeatAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusAmaniVorod(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Filters on Document.AmaniVored while the access comes from the AmaniVarede section.
            var amaniVorodStatus = listStatus?.Where(q => q.AsType == Document.AmaniVored).ToList();
            var amaniVorodAccess = _user?.UserAccess?.AmaniVarede?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlAmaniVorod.RefreshDatasource(amaniVorodStatus);
                sanadStatusReportControlAmaniVorod.ShowAccess(amaniVorodAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusBackSell(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Same steps for BackSell entries and the BackSell access section.
            var backSellStatus = listStatus?.Where(q => q.AsType == Document.BackSell).ToList();
            var backSellAccess = _user?.UserAccess?.BackSell?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlBackSell.RefreshDatasource(backSellStatus);
                sanadStatusReportControlBackSell.ShowAccess(backSellAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusBackBuy(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Same steps for BackBuy entries and the BackBuy access section.
            var backBuyStatus = listStatus?.Where(q => q.AsType == Document.BackBuy).ToList();
            var backBuyAccess = _user?.UserAccess?.BackBuy?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlBackBuy.RefreshDatasource(backBuyStatus);
                sanadStatusReportControlBackBuy.ShowAccess(backBuyAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusBuy(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Purchase-invoice entries are matched on Document.KharidFactor, with access taken
            // from the Buy section.
            var buyStatus = listStatus?.Where(q => q.AsType == Document.KharidFactor).ToList();
            var buyAccess = _user?.UserAccess?.Buy?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                sanadStatusReportControlBuy.RefreshDatasource(buyStatus);
                sanadStatusReportControlBuy.ShowAccess(buyAccess);
            }));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }

    private async Task TaskRefreshSanadStatusPreBuy(CancellationToken token,
        IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Unlike the other methods, this filter casts AsType to int and compares it with 206
            // rather than naming a Document member, so it depends on that numeric value.
            var preBuyStatus = listStatus?.Where(q => (int)q.AsType == 206).ToList();
            // Access comes from the PreBuy section and may be null, just as in the other methods.
            var preBuyAccess = _user?.UserAccess?.PreBuy?.SanadStatusDefaultAccess;
            while (!IsDisposed && !token.IsCancellationRequested)
            {
                if (!IsHandleCreated) await Task.Delay(100);
                else break;
            }

            if (IsDisposed || token.IsCancellationRequested) return;

            BeginInvoke(new Action(() =>
            {
                // Fills the pre-purchase control with the entries matched on the value 206 above.
                sanadStatusReportControlPreBuy.RefreshDatasource(preBuyStatus);
                sanadStatusReportControlPreBuy.ShowAccess(preBuyAccess);
            }));
        }
        catch (Exception e)
        {
            // As in the other methods, the error is logged and the task ends without rethrowing.
            Log.Error(e, "");
        }
    }
}
