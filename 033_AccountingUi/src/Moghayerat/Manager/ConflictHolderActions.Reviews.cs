/*
 * Runs four separate checks for the context held by a ConflictHolder, each started by its own
 * handler. Every handler shows a waiting indicator tied to holder.Owner while it fetches a list of
 * problems for holder.ContextGuid, passing holder.Token to the fetch. An exception is logged and
 * ends the handler with neither outcome reported. A null or empty list goes to
 * HandleSuccessAction. Otherwise the list is put into a matching error form, which is passed to
 * ShowErrorForm together with the short 1 and ReturnedState.Failed.
 */
using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using FRMTafsilErrors = AccountingUi.Hesab.FRMTafsilErrors;
using TafsilErrorView = AccountingUi.EntitiesForDisplay.TafsilErrorView;
using TafsilGroupErrorView = AccountingUi.EntitiesForDisplay.TafsilGroupErrorView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AccountingUi.Moghayerat.HesabError;
using AccountingUi.Moghayerat.SanadError;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
        /// <summary>
        /// The result of TafsilErrorViewAsync is unwrapped through its value member, and that
        /// member can itself be null, so the check below also tests for null.
        /// </summary>
        public async Task btnTafsil_OnClick(ConflictHolder holder)
        {
            List<TafsilErrorView> GetErrorData;
            // The waiter covers only the fetch; because the result is checked after the using
            // block, the indicator is disposed before either the success path or the error form
            // runs.
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner, null))
            {
                GetErrorData = new List<TafsilErrorView>();
                try
                {
                    GetErrorData = (await TafsilErrorView.TafsilErrorViewAsync(holder.ContextGuid, holder.Token)).value;
                }
                catch (Exception exception)
                {
                    // Logging and returning here skips both HandleSuccessAction and ShowErrorForm,
                    // so a failed fetch leaves the holder with no reported outcome.
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            // A null value and an empty list are treated alike, as a check that found nothing.
            if (GetErrorData == null || !GetErrorData.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            // The form receives the same ContextGuid used for the fetch, along with the list just
            // loaded.
            ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new FRMTafsilErrors(holder.ContextGuid, GetErrorData), 1, ReturnedState.Failed));
        }

        /// <summary>
        /// Same flow as the handler above, but the group query is scoped to EnSystem.Accounting.
        /// </summary>
        public async Task btnTafsilGroup_OnClick(ConflictHolder holder)
        {
            List<TafsilGroupErrorView> GetErrorData;
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner, null))
            {
                GetErrorData = new List<TafsilGroupErrorView>();
                try
                {
                    GetErrorData = (await TafsilGroupErrorView.TafsilGroupErrorViewAsync(holder.ContextGuid, EnSystem.Accounting, holder.Token)).value;
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (GetErrorData == null || !GetErrorData.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmTafsilGroupError(holder.ContextGuid, GetErrorData), 1, ReturnedState.Failed));
        }

        public async Task btnSanadError_OnClick(ConflictHolder holder)
        {
            List<SanadWithoutDocumentViewModel> GetErrorData;
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner, null))
            {
                GetErrorData = new List<SanadWithoutDocumentViewModel>();
                try
                {
                    // Unlike the other three fetches, GetAllAsync yields the list directly rather
                    // than a wrapper with a value member.
                    GetErrorData = await SanadWithoutDocumentViewModel.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (GetErrorData == null || !GetErrorData.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmSanadError(holder.ContextGuid, GetErrorData), 1, ReturnedState.Failed));
        }

        /// <summary>
        /// Same flow for the status report errors, which are also scoped to EnSystem.Accounting.
        /// </summary>
        public async Task btnSanadStatusReport_OnClick(ConflictHolder holder)
        {
            List<SanadStatusReportErrorView> GetErrorData;
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner, null))
            {
                GetErrorData = new List<SanadStatusReportErrorView>();
                try
                {
                    GetErrorData = (await SanadStatusReportErrorView.GetAllErrorViewAsync(holder.ContextGuid, EnSystem.Accounting, holder.Token)).value;
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                    return;
                }
            }

            if (GetErrorData == null || !GetErrorData.Any())
            {
                HandleSuccessAction(holder);
                return;
            }
            // frmSanadStatusReportError gets the context and the errors found, in the same tuple
            // shape the other handlers use.
            ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmSanadStatusReportError(holder.ContextGuid, GetErrorData), 1, ReturnedState.Failed));
        }
    }
}
