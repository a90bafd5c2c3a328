/*
 * Keeps the user form's kardex access list in step with the group-commodity selection, and fills
 * four status-access controls from one list of status reports. Each async loader filters that list
 * by document type and reads the user's default status access for one section. It then waits for
 * the window handle and queues the control update on the UI thread with BeginInvoke. Before and
 * after waiting, each loader checks disposal and the cancellation token, and it checks the token
 * again inside the queued delegate. Every method logs and swallows its exceptions.
 */
using PacketParser.Access;

using AccountingDal;
using AccountingUi.CustomMessageBox;
using AccountingUi.Forms.Help;
using AccountingUi.Helpers;
using AccountingUi.Report;
using AccountingUi.Report.SanadReports;
using AccountingUi.Service;
using ClientHubStandard;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Docs;
using EntityCache.Business.Global;
using EntityCache.Business.Options;
using EntityCache.Business.PaySys;
using EntityCache.Business.Report;
using EntityCache.Business.Security;
using EntityCacheStandard.InformationData;
using FormCustom;
using PacketParser.Dtos.Accounting;
using PacketParser.Entities;
using PayamakDAL;
using PayamakSettings;
using PayamakUi.Message;
using Serilog;
using StimulsoftReports.BaseData.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDal;
using static TimeAttendanceDal.Time.DataCollector;
using StimulsoftReports.BaseData.Securiy;
using PresentationClassic.Helpers;

namespace AccountingUi.User;

public partial class frmUserNew : AccountingBaseForm
{
    /// <summary>
    /// This is an async void event handler, so the catch block is the only place its exceptions are
    /// handled. Unchecking removes the current group's entry; checking adds an entry for the
    /// current group.
    /// </summary>
    private async void UC_PermissionKardex_OnAccessTypeChanged(object sender, EventArgs e)
    {
        try
        {
            if (!UC_Groupping.IsChecked)
            {
                // The removal is keyed only by the current group Guid, even when that Guid is
                // default.
                ucKardexAccessList1.RemoveData(UC_Groupping.CurrentGroupGuid);
            }
            else
            {
                // A default Guid means no group is selected, so nothing is added.
                if (UC_Groupping.CurrentGroupGuid != default)
                {
                    var groupCommodity = await PrdGroupBusiness.GetAsync(ContextGuid, UC_Groupping.CurrentGroupGuid);
                    // If the group lookup finds nothing, the method returns without adding an
                    // entry.
                    if (groupCommodity is null)
                    {
                        return;
                    }

                    // The entry is keyed by the fetched group's Guid, labelled with its name, and
                    // typed as a group-commodity access.
                    var kardexAccess =
                        new clsKardexAccess(groupCommodity.Guid, $"گروه کالای {groupCommodity?.Name}",
                     EnKardexAccessType.GroupCommodityAccess);
                    ucKardexAccessList1.AddData(kardexAccess);

                }
            }
        }
        catch (Exception exception)
        {
            // The exception is logged with an empty message and not rethrown.
            Log.Error(exception, "");
        }
    }

    private async Task LoadSarNakhStatusAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // A null listStatus gives a null list here, and no matches give an empty list; either
            // one is passed on to LoadData unchanged.
            var sarNakhStatus = listStatus?.Where(q => (int)q.AsType == 213)?.ToList();
            // If any link in the chain is null, a null access value is passed to LoadData.
            var sarNakhAccess = _user?.UserAccess?.SarNakh?.SanadStatusDefaultAccess;

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke needs a window handle, so the loop polls every 100 ms. It has no time
            // limit and ends only when the handle exists, the form is disposed or the token is
            // cancelled.
            while (this.IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            // BeginInvoke queues the delegate and returns at once, so this Task can finish before
            // LoadData runs. Exceptions thrown inside LoadData occur on the UI thread, outside
            // this try block.
            this.BeginInvoke(new Action(() =>
            {
                // Cancellation can happen between queueing and running, so the token is checked
                // again here.
                if (token.IsCancellationRequested)
                    return;
                this.UCSanadStatusAccessList1.LoadData(sarNakhStatus, sarNakhAccess);
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task LoadPardakhtStatusAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Keeps only the statuses whose type is Document.Pardakht; the rest of the method
            // follows the same wait-and-invoke pattern.
            var pardakhtStatus = listStatus?.Where(q => q.AsType == Document.Pardakht)?.ToList();
            var pardakhtAccess = _user?.UserAccess?.Pardakht?.SanadStatusDefaultAccess;

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            while (this.IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            this.BeginInvoke(new Action(() =>
            {
                if (token.IsCancellationRequested)
                    return;
                this.pardakhtAccess1.LoadData(pardakhtStatus, pardakhtAccess);
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task LoadReceptionStatusAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // Keeps only the statuses whose type is Document.VosolUnsigned.
            var receptionStatus = listStatus?.Where(q => q.AsType == Document.VosolUnsigned)?.ToList();
            var receptionAccess = _user?.UserAccess?.Reception?.SanadStatusDefaultAccess;

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            while (this.IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            this.BeginInvoke(new Action(() =>
            {
                if (token.IsCancellationRequested)
                    return;
                this.ReceptionAccess.LoadData(receptionStatus, receptionAccess);
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }

    private async Task LoadSanadStatusAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
    {
        try
        {
            // This loader serves two controls, one for SanadNormal statuses and one for
            // ChequeManage statuses, each with its own default access.
            var sanadStatus = listStatus?.Where(q => q.AsType == Document.SanadNormal)?.ToList();
            var sanadChequeStatus = listStatus?.Where(q => q.AsType == Document.ChequeManage)?.ToList();
            var sanadAccess = _user?.UserAccess?.ManualSanad?.SanadStatusDefaultAccess;
            var sanadChequeAccess = _user?.UserAccess?.Check?.SanadStatusDefaultAccess;

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            while (this.IsHandleCreated == false)
            {
                await Task.Delay(100);
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;
            }

            if (this.IsDisposed || token.IsCancellationRequested)
                return;

            this.BeginInvoke(new Action(() =>
            {
                if (token.IsCancellationRequested)
                    return;
                // Both controls are filled in the same UI callback, so either both load or, if
                // cancelled, neither does.
                this.ucSanadStatusAccessList1.LoadData(sanadStatus, sanadAccess);
                this.UC_SanadStatusAccessList1.LoadData(sanadChequeStatus, sanadChequeAccess);
            }));
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }
    }
}
