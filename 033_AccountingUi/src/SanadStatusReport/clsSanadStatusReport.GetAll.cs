/*
 * Provides two static helpers for the status of an accounting document: one lets the user move a
 * stored record to a new status through a modal form, and the other returns the statuses the
 * current user may use for a document type and action. ChangeStatusAsync loads the current status,
 * shows the picker seeded with that status's next nodes, writes the chosen Id onto the loaded
 * record and saves it. Errors go into one ReturnedSaveFuncInfo, and the finally block shows them
 * to the owner form. GetAllAsync loads every status for the document type, resolves the current
 * cashier's user, and keeps only the statuses whose Ids appear in that user's access list for the
 * action. A missing access list means no filtering is done.
 */
using PacketParser.Entities;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom.Forms;
using PayamakUi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport;

public static partial class clsSanadStatusReport
{
    /// <summary>
    /// تغییر وضعیت سند
    /// </summary>
    /// <param name="contextGuid"></param>
    /// <param name="statusId">وضعیت فعلی سند یا همون سند درخواست کننده</param>
    /// <param name="document">رسید مربوطه</param>
    /// <param name="owner"></param>
    /// <returns></returns>
    public static async Task<DialogResult> ChangeStatusAsync(string contextGuid, int? statusId, Document document, MessageSenderCacheBaseForm owner)
    {
        // Collects the errors from validation, from saving and from any caught exception, so the
        // finally block can report all of them in one place.
        var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        try
        {
            // The pattern matches both null and non-positive values: 0 or -3 return Cancel at
            // once, while 5 goes on to the lookup. Nothing has been added to res at this point, so
            // the finally block shows nothing.
            if (statusId is null or <= 0) return DialogResult.Cancel;
            // The status record supplies the Guid used to load the record to update, and the
            // MetaData whose NextNodes limit the choices in the form.
            var cur = await SanadStatusReportBusiness.GetAsync(contextGuid, statusId.Value);
            // An unknown status is recorded as an error, so the finally block shows a message even
            // though the method returns Cancel as in the other early exits.
            if (cur is null)
            {
                res.AddError("وضعیت فعلی رسید معتبر نمی باشد");
                return DialogResult.Cancel;
            }
            // When MetaData is null, the null-conditional passes null as the next-node list
            // instead of throwing.
            var frm = new frmSanadStatusReportMain(contextGuid, true, document, cur.MetaData?.NextNodes);
            // ShowDialog is modal and blocks until the form closes. Any result other than OK
            // cancels without loading or saving anything, and no message is shown.
            if (frm.ShowDialog(owner) != DialogResult.OK) return DialogResult.Cancel;

            // The record is loaded by the Guid of the current status entry, not by anything taken
            // from the form. Its StatusId is the only field changed before the save.
            var rsd = await ResidBusiness.GetAsync(contextGuid, cur.Guid);
            // The Id the user chose in the form is narrowed with an explicit short cast. In C#'s
            // default unchecked context, values outside the short range wrap and do not throw.
            rsd.StatusId = (short)frm.Current.Id;
            // The save's own result is merged into res, so a failed save shows up in HasError on
            // the next line and is displayed by the finally block.
            res.AddReturnedValue(await rsd.SaveAsync(owner));

            // The success message appears only when the save added no errors. Otherwise the error
            // display in finally is the only feedback.
            if (res.HasError) return DialogResult.Cancel;
            owner.ShowMessage("تغییر وضعیت با موفقیت انجام شد");
            return DialogResult.OK;
        }
        catch (Exception ex)
        {
            // Exceptions from any awaited call, such as a null record from the lookup above, end
            // up here. The exception is logged with an empty message, then added to res so the
            // user sees it through the finally block.
            Serilog.Log.Error(ex, "");
            res.AddReturnedValue(ex);
            return DialogResult.Cancel;
        }
        finally
        {
            // Runs on every exit path, including the early returns and the catch, and shows the
            // collected info only when it holds errors. A successful save or a cancelled dialog
            // therefore produces no extra dialog.
            if (res.HasError) await owner.ShowReturnedSavedFuncInfoAsync(res);
        }
    }

    /// <summary>
    /// کسترکت رسید
    /// فقط باید وضعیت هایی که مجوز مشاهده کردن را دارند را برگرداند
    /// </summary>
    /// <param name="contextGuid"></param>
    /// <param name="document">نوع سند یا رسید درخواست شده</param>
    /// <param name="action">نوع عمل یا دسترسی درخواست شده</param>
    /// <param name="token"></param>
    /// <returns></returns>
    public static async Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(string contextGuid, Document document, ENAction action, CancellationToken token)
    {
        try
        {
            // Loads all statuses defined for the requested document type. This is the full list
            // that the access filter below narrows down.
            var sanadList = await SanadStatusReportBusiness.GetAllAsync(contextGuid, document, true);
            // Cancellation is reported by returning null rather than by throwing, so callers must
            // handle a null result as well as an empty one.
            if (token.IsCancellationRequested) return null;

            // Throws if there is no current cashier, and the next line throws if the cashier has
            // no user. Both exceptions are logged and rethrown by the catch below, so callers see
            // them.
            var curCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token) ?? throw new ArgumentNullException("cashier");
            var user = await curCashier.GetUserAsync(token) ?? throw new ArgumentNullException("user");

            if (token.IsCancellationRequested) return null;

            // Stays null when no filter applies: a document type not handled by the switch, an
            // action other than Add, Edit or Preview, Cheque with any action but Add, or a user
            // section whose SanadStatusAccess is null. A null here returns the full status list
            // unchanged.
            IEnumerable<int> accessStatus = null;
            // Each case reads the user's access section for that document type, keeps the entries
            // whose flag matches the action (Add, Edit, or Show for Preview) and projects their
            // StatusId. For entries {1: Add, Show} and {2: Show}, Add yields [1] and Preview
            // yields [1, 2]. The query is deferred and is only evaluated at the ToList below.
            switch (document)
            {
                #region Reciept

                // Receipt documents read the Reception section of the user's access. The later
                // cases pair each document type with its own section in the same way.
                case Document.ReceiptSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Reception.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Reception.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Reception.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Reciept

                #region Payment

                // Payment documents read the Pardakht section.
                case Document.PaymentSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Pardakht.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Payment

                #region Sell

                // OrderSanad reads the Sell section and OrderBargahSanad, below, reads the Buy
                // section.
                case Document.OrderSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Sell.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Sell.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Sell.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Sell

                #region Buy

                case Document.OrderBargahSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Buy.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Buy.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Buy.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Buy

                #region BackBuy

                // The return documents use their own sections, BackBuy here and BackSell in the
                // next case, separate from Buy and Sell.
                case Document.OrderBackBuySanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.BackBuy.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion BackBuy

                #region BackSell

                case Document.OrderBackSellSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.BackSell.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.BackSell.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.BackSell.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion BackSell

                #region PishFactor

                // OrderPishFactor reads the section spelled PishFacotr.
                case Document.OrderPishFactor:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.PishFacotr.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion PishFactor

                #region PreBuy

                case Document.PreBuy:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.PreBuy.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion PreBuy

                #region Zayeat

                // Zayeat, AnbarGardani and the two Amani document types each map to the section of
                // the matching name, with the Amani types using AmaniVarede and AmaniSadere.
                case Document.Zayeat:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Zayeat.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Zayeat

                #region AnbarGardani

                case Document.AnbarGardani:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.AnbarGardani.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion AnbarGardani

                #region AmaniVorood

                case Document.AmaniVorodKala:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.AmaniVarede.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion AmaniVorood

                #region AmaniKhorooj

                case Document.AmaniKhoroojKala:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.AmaniSadere.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion AmaniKhorooj

                #region Manual

                case Document.ManualSanad:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.ManualSanad.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Manual

                #region Check

                // Only Add is mapped for Cheque. Edit and Preview leave accessStatus null, so
                // those actions get every Cheque status without filtering.
                case Document.Cheque:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Check.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    break;

                #endregion Check

                #region Resid

                // Resid reads its own section with the same three-way mapping as the other
                // document types.
                case Document.Resid:
                    if (action == ENAction.Add)
                        accessStatus = user.UserAccess.Resid.SanadStatusAccess?
                                                           .Where(q => q.Add)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Edit)
                        accessStatus = user.UserAccess.Resid.SanadStatusAccess?
                                                           .Where(q => q.Edit)
                                                           .Select(q => q.StatusId);
                    else if (action == ENAction.Preview)
                        accessStatus = user.UserAccess.Resid.SanadStatusAccess?
                                                           .Where(q => q.Show)
                                                           .Select(q => q.StatusId);
                    break;
                    #endregion Resid
            }

            // A third cancellation check, placed after the permission lookup and before the filter
            // runs.
            if (token.IsCancellationRequested) return null;

            // A null access list and an empty one differ here. Null skips filtering and returns
            // every status, while an empty list that is not null leaves no status allowed and
            // returns an empty sequence.
            if (accessStatus != null)
            {
                // Materialising once means the deferred access query runs a single time, not once
                // for each status checked by Contains.
                var allowed = accessStatus.ToList();
                // For statuses with Ids 1, 2 and 3 and an allowed list of [1, 3], only the
                // statuses 1 and 3 remain. If the business call returned null, the
                // null-conditional keeps sanadList null.
                sanadList = sanadList?.Where(q => allowed.Contains(q.Id));
            }

            if (token.IsCancellationRequested) return null;
            // The filtered sequence is returned still deferred, so the Where runs when the caller
            // enumerates it, against the already built allowed list.
            return sanadList;
        }
        catch (Exception ex)
        {
            // Unlike ChangeStatusAsync, failures are not turned into a dialog result. They are
            // logged, and the bare throw rethrows the same exception with its original stack trace
            // to the caller.
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
}
