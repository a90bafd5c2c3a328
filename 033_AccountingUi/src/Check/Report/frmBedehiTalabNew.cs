/*
 * Event handlers for a report form that lists cheques and installments, including received and
 * paid cheques. Context-menu actions bounce or cash the selected received cheques. Other actions
 * open the turnover of the current row's detail account for all dates, with a limit of 30, or for
 * today, and print the ordered list along with per-type counts and sums. Each action handler
 * collects outcomes in a ReturnedSaveFuncInfo, logs and records any exception, and in finally
 * either shows the gathered errors or reloads the grid. A reload cancels the shared
 * _loadDataToken, replaces it with a source that times out after 60000 ms, and runs LoadDataAsync
 * on the thread pool with the new token, signalling any earlier load to stop.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Report.Customers;
using AccountingUi.Sandogh;
using AccountingUi.Setting.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using Utilities = PacketParser.Utilities;

#endregion



// ReSharper disable LocalizableElement

#pragma warning disable 1591

// ReSharper disable ArrangeAccessorOwnerBody



namespace AccountingUi.Check.Report

{
    public partial class frmBedehiTalabNew : AccountingBaseForm

    {
        #region Events

        /*Events*/

        /*Menu*/

        private async void CMMBargasht_Click(object sender, EventArgs e)
        {
            // res gathers the result of every per-cheque bounce call so the finally block can
            // choose between showing errors and reloading the grid.
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var frmS =
                    new Setting.FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به اعلام برگشت چکهای انتخاب شده هستید ؟"),
                        "", Utilities.GetTranslate("توجه"), DateManagment.DateM);
                FormCustom.Utilities.CheckVisibility(this);
                // Returning here still runs finally; res then has no error, so the grid is
                // reloaded even though no cheque was touched.
                if (frmS.ShowDialog(this) != DialogResult.OK)
                    return;
                // Cheques are processed one at a time, and each bounce call is awaited before the
                // next one starts.
                var list = await CheckMGetSelectedListAsync();
                foreach (var receptionCheckBusiness in list)
                {
                    // Every cheque gets its own config, but all of them share the date and
                    // document number entered once in the confirmation dialog.
                    var config = new ChequeMOperationConfig
                    {
                        ChequeGuid = receptionCheckBusiness.Guid,
                        DateM = frmS.DateM,
                        SanadNo = frmS.SanadNo
                    };
                    res.AddReturnedValue(await ChequeMOperationBusiness.BargashtZadanAsync(ContextGuid, config),
                        ReturnedState.Success, nameof(CMMBargasht_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 844);
                }
            }
            catch (Exception ex)
            {
                // The exception is both logged and added to res, so finally shows it to the user
                // instead of reloading.
                WebErrorLog.Instance.StartLog(ex, "", nameof(CMMBargasht_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs",
                    849);
                res.AddReturnedValue(ex, "", nameof(CMMBargasht_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 850);
            }
            finally
            {
                // Errors block the reload; a run with no error always refreshes the data.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(CMMBargasht_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                else
                {
                    // _loadDataToken is shared by all reloading handlers; cancelling it before
                    // replacing it stops a load that is still running from an earlier action.
                    _loadDataToken.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
#pragma warning disable 4014
                    Task.Run(() => LoadDataAsync(tkn));
#pragma warning restore 4014
                }
            }
        }

        /// <summary>
        /// Opens the turnover of the current row's detail account with no date limits, then reloads
        /// only if something was changed there.
        /// </summary>
        private async void mnuAllTurnover_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            var hasChangedInSanad = false;
            try
            {
                // With no current row the handler exits; finally still focuses the grid, and
                // because hasChangedInSanad is still false, no reload happens.
                if (Current == null)
                    return;
                // The constructor takes only the context, the detail account Guid and the access
                // object, with no dates or count.
                var gardeshManager = new clsGardeshManager(ContextGuid, Current.TafsilGuid, Access);
                res.AddReturnedValue(await gardeshManager.ShowGardeshAsync(this, CancellationToken.None),
                    ReturnedState.Success, nameof(mnuAllTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 872);
                // Read after the turnover view has closed; it decides whether the grid data may be
                // stale.
                hasChangedInSanad = gardeshManager.HasChangedInSanad;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(mnuAllTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs",
                    878);
                res.AddReturnedValue(ex, "", nameof(mnuAllTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 879);
            }
            finally
            {
                // Focus returns to the grid on every exit path, including the early return and
                // errors.
                DGrid.Focus();
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(mnuAllTurnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                else if (hasChangedInSanad && !IsDisposed)
                {
                    // The IsDisposed check above keeps a reload from starting on a form that was
                    // closed while the turnover view was open.
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    // The Waiter is created only for its effect of showing a waiting message while
                    // the reload task runs; the instance is not kept.
                    new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this,
                        Task.Run(() => LoadDataAsync(token)), false, EnWaiterType.Default, null,
                        nameof(mnuAllTurnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                }
            }
        }

        /// <summary>
        /// Same flow as the all-turnover handler; the only change is the trailing 30 passed to the
        /// turnover manager.
        /// </summary>
        private async void mnuLast30Turnover_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            var hasChangedInSanad = false;
            try
            {
                if (Current == null)
                    return;
                // The three nulls leave the optional arguments unset, and 30 fills the last
                // position.
                var gardeshManager = new clsGardeshManager(ContextGuid, Current.TafsilGuid, Access, null, null, null,
                    30);
                res.AddReturnedValue(await gardeshManager.ShowGardeshAsync(this, CancellationToken.None),
                    ReturnedState.Success, nameof(mnuLast30Turnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 902);
                hasChangedInSanad = gardeshManager.HasChangedInSanad;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(mnuLast30Turnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs",
                    908);
                res.AddReturnedValue(ex, "", nameof(mnuLast30Turnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 909);
            }
            finally
            {
                DGrid.Focus();
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(mnuLast30Turnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                else if (hasChangedInSanad && !IsDisposed)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this,
                        Task.Run(() => LoadDataAsync(token)), false, EnWaiterType.Default, null,
                        nameof(mnuLast30Turnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                }
            }
        }

        /// <summary>
        /// Same flow as the other turnover handlers, but limited to a date range that covers the
        /// current day.
        /// </summary>
        private async void mnuTodayTurnover_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            var hasChangedInSanad = false;
            try
            {
                if (Current == null)
                    return;
                // Builds a range from the start of today to its last second. Example: at 14:20 the
                // range is 00:00:00 to 23:59:59 of that same date, so "tomorrow" holds the end of
                // today.
                var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                var tomorrow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
                var gardeshManager = new clsGardeshManager(ContextGuid, Current.TafsilGuid, Access, today, tomorrow);
                res.AddReturnedValue(await gardeshManager.ShowGardeshAsync(this, CancellationToken.None),
                    ReturnedState.Success, nameof(mnuTodayTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 935);
                hasChangedInSanad = gardeshManager.HasChangedInSanad;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(mnuTodayTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs",
                    941);
                res.AddReturnedValue(ex, "", nameof(mnuTodayTurnover_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 942);
            }
            finally
            {
                DGrid.Focus();
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(mnuTodayTurnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                else if (hasChangedInSanad && !IsDisposed)
                {
                    _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var token = _loadDataToken.Token;
                    new Waiter(Utilities.GetTranslate("در حال بارگذاری اطلاعات..."), this,
                        Task.Run(() => LoadDataAsync(token)), false, EnWaiterType.Default, null,
                        nameof(mnuTodayTurnover_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                }
            }
        }

        /// <summary>
        /// Prints the current ordered rows, with summary counts and sums for four types, through
        /// the generic print form.
        /// </summary>
        private async void picPrint_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Nothing is printed when _orderedList is null or empty.
                if (!(_orderedList?.Any() ?? false)) return;
                // The summaries come from _list, while the printed rows come from _orderedList.
                // Each group filters by one Type; a null _list gives a count of 0 and a sum of
                // decimal.Zero.
                var chequeReceptionList = _list?.Where(q => (q.Type == EnBedehiTalabType.CheckM));
                var chequePardakhtList = _list?.Where(q => (q.Type == EnBedehiTalabType.CheckSh));
                var aghsatMList = _list?.Where(q => (q.Type == EnBedehiTalabType.AghsatM));
                var aghsatShList = _list?.Where(q => (q.Type == EnBedehiTalabType.AghsatSh));
                // Name/value pairs for the print form. Example: two CheckM rows priced 100 and 250
                // give ReceptionChequeCount "2" and ReceptionChequeSum equal to NpToString of 350.
                var param = new List<Tuple<string, string>>
                {
                    new Tuple<string, string>("ReceptionChequeCount", (chequeReceptionList?.Count() ?? 0).ToString()),
                    new Tuple<string, string>("ReceptionChequeSum",
                        (chequeReceptionList?.Sum(q => (q.Price)) ?? decimal.Zero).NpToString()),
                    new Tuple<string, string>("PardakhtChequeCount", (chequePardakhtList?.Count() ?? 0).ToString()),
                    new Tuple<string, string>("PardakhtChequeSum",
                        (chequePardakhtList?.Sum(q => (q.Price)) ?? decimal.Zero).NpToString()),
                    new Tuple<string, string>("AghsatMCount", (aghsatMList?.Count() ?? 0).ToString()),
                    new Tuple<string, string>("AghsatMSum",
                        (aghsatMList?.Sum(q => (q.Price)) ?? decimal.Zero).NpToString()),
                    new Tuple<string, string>("AghsatShCount", (aghsatShList?.Count() ?? 0).ToString()),
                    new Tuple<string, string>("AghsatShSum",
                        (aghsatShList?.Sum(q => (q.Price)) ?? decimal.Zero).NpToString())
                };

                var data = param;
                // The rows are copied into a new List<object>, the element type the print form
                // takes, so later changes to _orderedList do not alter the list being printed.
                var localList = new List<object>(_orderedList);
                await new PrintV6.UI.FRMGenericPrint(ContextGuid, new List<StiType> {StiType.BedehiTalabNew},
                    null, 0, localList, null, data.ToArray()).ShowAsync(this);
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                // Failures here are only logged; the user sees no message.
                WebErrorLog.Instance.StartLog(ex, "", nameof(picPrint_OnClick),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 985);
            }
        }

        /// <summary>
        /// Two dialogs run in order: first the date and document-number confirmation, then the
        /// cash-box picker, whose Guid becomes the debit detail account.
        /// </summary>
        private async void CMMNaghd_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfoWithValue<int>();
            // isCanceled stays true if either dialog is dismissed, so finally then neither reports
            // success nor reloads, unlike the bounce handler.
            var isCanceled = true;
            try
            {
                // The picker form is created before the confirmation dialog is shown.
                var frm = new FRMSandoghMain(ContextGuid, true, Access);
                var frmS = new Setting.FrmSanadNo(ContextGuid, Utilities.GetTranslate("مایل به نقد کردن چکهای انتخاب شده هستید ؟"),
                    "", Utilities.GetTranslate("توجه"), DateManagment.DateM);
                FormCustom.Utilities.CheckVisibility(this);
                if (frmS.ShowDialog(this) != DialogResult.OK)
                    return;
                // Visibility is checked again before the second modal dialog opens.
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                // Only from this point on does an error-free finally count as a completed cashing
                // run.
                isCanceled = false;
                var list = await CheckMGetSelectedListAsync();
                foreach (var receptionCheckBusiness in list)
                {
                    // All cheques share the chosen cash-box Guid, date and document number; only
                    // ChequeGuid varies.
                    var config = new ChequeMOperationConfig
                    {
                        DebitTafsilGuid = frm.Guid,
                        ChequeGuid = receptionCheckBusiness.Guid,
                        DateM = frmS.DateM,
                        SanadNo = frmS.SanadNo
                    };
                    // res carries an int value, which the success message shows as the document
                    // number.
                    res.AddReturnedValue(await ChequeMOperationBusiness.NaghdKardanAsync(ContextGuid, config),
                        ReturnedState.Success, nameof(CMMNaghd_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 1009);
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", nameof(CMMNaghd_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 1016);
                // A recorded exception makes HasError true, so the success message and the reload
                // are skipped.
                res.AddReturnedValue(ex, "", nameof(CMMNaghd_Click),
                    @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs", 1017);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم", nameof(CMMNaghd_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                else if (!isCanceled)
                {
                    // The message joins three translated pieces, with res.value placed between the
                    // leading and trailing text.
                    this.ShowMessage(
                        Utilities.GetTranslate("چک (ها) طی شماره سند") + Utilities.GetTranslate($"{res.value}") +
                        Utilities.GetTranslate("نقد گردید"),
                        "پیغام سیستم", nameof(CMMNaghd_Click),
                        @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\AccountingUi\AccountingUi\Check\Report\frmBedehiTalabNew.cs");
                    // Reloads with the same cancel-and-replace token pattern as the bounce
                    // handler, again without awaiting the task.
                    _loadDataToken.Cancel();
                    _loadDataToken = new CancellationTokenSource(60000);
                    var tkn = _loadDataToken.Token;
#pragma warning disable 4014
                    Task.Run(() => LoadDataAsync(tkn));
#pragma warning restore 4014
                }
            }
        }

        #endregion
    }
}
