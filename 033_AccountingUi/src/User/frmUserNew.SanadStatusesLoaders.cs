/*
 * Builds the document-status context menus for eight grids on the user form, with one async loader
 * for each document kind. Each loader filters the shared status list down to one document type and
 * reads the matching default status access from _user. It then polls every 100 ms until the window
 * handle exists, and finally posts CreateStatusContextMenu to the UI thread with that grid and its
 * SearchAsSanadStatus. A disposed form or a cancelled token ends a loader quietly, and exceptions
 * thrown inside it are logged and swallowed rather than rethrown.
 */
using AccountingDal;
using AccountingDal.Access.BaseInformation;
using AccountingDal.Access.Central.PayamakPanel;
using AccountingDal.Access.Finance;
using AccountingDal.Access.sanad;
using AccountingDal.ClassTools;
using ClientHub;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Report;
using FormCustom.Cache;
using FormCustom.Tools;
using Modem;
using PacketParser.Entities;
using Payamak_Hesabdari;
using Serilog;
using Stimulsoft.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using static AccountingDal.BaseDtoParametrs;
using static AccountingDal.Tools.DataAccess;
using static EntityCache.Business.SanadBodyBusiness;
using static EntityCache.Business.SanadHeadBusiness;
using static EntityCache.Business.SanadStatusBusiness;
using static EntityCache.Business.SortingService;
using static FormCustom.Cache.CacheBaseForm;
using static FormCustom.Tools.Chip.ChipService;

namespace AccountingUi.User
{
    public partial class frmUserNew : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Sale statuses go to grdFactor. Because the filter uses ?., a null listStatus yields a
        /// null list instead of an exception, and that null is passed on to
        /// CreateStatusContextMenu. In the same way, sellAccess is null when the user, its access
        /// object or its Sell entry is missing.
        /// </summary>
        private async Task LoadSanadStatusesSellAsync(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            // The try covers the filtering, waiting and posting, but not the body of the posted
            // delegate. That delegate runs later on the UI thread, so an exception inside
            // CreateStatusContextMenu is not caught here.
            try
            {
                // Filtering happens before the wait, so it runs on the caller's context, and
                // ToList snapshots the matching statuses at that moment.
                var sellStatus =
                    listStatus?.Where(q => q.AsType == Document.Sale).ToList();
                var sellAccess = _user?.UserAccess?.Sell?.SanadStatusDefaultAccess;

                // BeginInvoke needs a created window handle, so the loader polls until one exists.
                // There is no time limit: the loop ends only when the handle appears, the form is
                // disposed, or the token is cancelled. The token is not passed to Task.Delay, so
                // cancellation is noticed up to about 100 ms late. For example, with the handle
                // created at 250 ms, the checks at 0, 100 and 200 ms fail and the loop breaks near
                // 300 ms.
                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                // The loop can also end because of disposal or cancellation, so both are checked
                // again here, and either one ends the loader without building a menu.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke queues the menu build on the UI thread and returns at once, so the
                // task completes before the menu exists.
                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(sellStatus, grdFactor, grdFactor.SearchAsSanadStatus,
                        sellAccess);
                }));

            }
            catch (Exception e)
            {
                // The error is logged with an empty message and not rethrown, so the returned task
                // completes normally.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps as the sale loader, but for Buy statuses, the Buy default access
        /// and grdFactorKharid.
        /// </summary>
        private async Task LoadSanadStatusesBuyAsync(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var buyStatus =
                    listStatus?.Where(q => q.AsType == Document.Buy).ToList();
                var buyAccess = _user?.UserAccess?.Buy?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(buyStatus, grdFactorKharid, grdFactorKharid.SearchAsSanadStatus,
                        buyAccess);
                }));

            }
            catch (Exception e)
            {
                // As in the other loaders, the exception is logged and swallowed.
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps for BackSale statuses, using the BackSell access entry and
        /// grdFactorBarg.
        /// </summary>
        private async Task LoadSanadStatusesSellBackAsync(CancellationToken token,
    IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var backSellStatus =
                    listStatus?.Where(q => q.AsType == Document.BackSale).ToList();
                var backSellAccess = _user?.UserAccess?.BackSell?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(backSellStatus, grdFactorBarg, grdFactorBarg.SearchAsSanadStatus,
                        backSellAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps for Reception statuses, using the Reception access entry and
        /// grdReceptionSanadList.
        /// </summary>
        private async Task LoadSanadStatusesReceptionAsync(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var receptionStatus =
                    listStatus?.Where(q => q.AsType == Document.Reception)
                        .ToList();
                var receptionAccess =
                    _user?.UserAccess?.Reception?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(receptionStatus, grdReceptionSanadList,
                        grdReceptionSanadList.SearchAsSanadStatus, receptionAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps for Payment statuses, using the Pardakht access entry and
        /// grdPardakhtSanadList.
        /// </summary>
        private async Task LoadSanadStatusesPardakhtAsync(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var pardakhtStatus =
                    listStatus?.Where(q => q.AsType == Document.Payment)
                        .ToList();
                var pardakhtAccess =
                    _user?.UserAccess?.Pardakht?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(pardakhtStatus, grdPardakhtSanadList,
                        grdPardakhtSanadList.SearchAsSanadStatus, pardakhtAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps for PreInvoice statuses, using the PishFacotr access entry and
        /// grdPishFacorFactorList.
        /// </summary>
        private async Task LoadSanadStatusesPishFactorAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var pishFactorStatus = listStatus?.Where(q => q.AsType == Document.PreInvoice).ToList();
                var preSellAccess = _user?.UserAccess?.PishFacotr?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(pishFactorStatus, grdPishFacorFactorList, grdPishFacorFactorList.SearchAsSanadStatus, preSellAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same wait-then-post steps, but its type filter differs from every other
        /// loader.
        /// </summary>
        private async Task LoadSanadStatusesPreBuyAsync(CancellationToken token, IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                // Here the type is matched by casting AsType to int and comparing it with 206, not
                // by a named Document member. These statuses are paired with the PreBuy access
                // entry and grdPreFactorKharid.
                var preBuyStatus = listStatus?.Where(q => (int)q.AsType == 206).ToList();
                var preBuyAccess = _user?.UserAccess?.PreBuy?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                // A disposed form or a cancelled token stops the loader here, before anything is
                // posted to the UI thread.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    CreateStatusContextMenu(preBuyStatus, grdPreFactorKharid, grdPreFactorKharid.SearchAsSanadStatus, preBuyAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Follows the same steps for Wastage statuses, using the Zayeat access entry and
        /// grdFactorZayeat.
        /// </summary>
        private async Task LoadSanadStatusesZayeatAsync(CancellationToken token,
            IEnumerable<SanadStatusReportBusiness> listStatus)
        {
            try
            {
                var zayeatStatus =
                    listStatus?.Where(q => q.AsType == Document.Wastage)
                        .ToList();
                var zayeatAccess =
                    _user?.UserAccess?.Zayeat?.SanadStatusDefaultAccess;

                while (IsDisposed == false && token.IsCancellationRequested == false)
                {
                    if (!IsHandleCreated)
                        await Task.Delay(100);
                    else
                        break;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    // Runs on the UI thread after the handle exists. A null status list or access
                    // value reaches CreateStatusContextMenu unchanged.
                    CreateStatusContextMenu(zayeatStatus, grdFactorZayeat, grdFactorZayeat.SearchAsSanadStatus,
                        zayeatAccess);
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
