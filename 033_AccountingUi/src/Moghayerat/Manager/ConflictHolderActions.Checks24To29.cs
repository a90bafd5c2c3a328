/*
 * Runs six consistency checks, each from its own button handler that takes a ConflictHolder
 * supplying a context id, a token, an owner window and an access value. Every handler opens a
 * Waiter on the owner, awaits one loader, logs and keeps any exception, then disposes the Waiter
 * in finally before choosing the outcome. Handlers for checks 24, 25, 27, 28 and 29 open their
 * error form when the loaded list has rows, show the caught exception's message when the load
 * failed, and otherwise call HandleSuccessAction. Check 26 loads a single object and tests its
 * counts instead, testing for an error first.
 */
using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
        /// <summary>
        /// Runs one consistency check under a progress window, then opens a form listing the
        /// problems or, if none are found, runs the success step. The outcome is handled in
        /// finally, and a failed load shows its error instead of either branch.
        /// </summary>
        public async Task btn24_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            // Starts as an empty list; a load that throws is kept in loadError and shows the error
            // instead of running the success step.
            Exception loadError = null;
            List<clsMoghayerat24> lst24 = new ();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                // If the Waiter constructor or this await throws, the assignment never happens, so
                // lst24 keeps its empty initial value and the finally block moves on to the error
                // branch.
                lst24 = await clsMoghayerat24.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed here; it reaches the user only through the
                // message box in finally, so the returned Task completes normally.
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                // The Waiter is created inside try, so it is still null here if its constructor
                // threw; disposing it first closes it before any form or message box appears.
                waiter?.Dispose();

                // A null list counts as empty, so a loader that returns null leads to
                // HandleSuccessAction rather than an error. Rows are tested before the error,
                // which works because a failed load leaves lst24 empty.
                if (lst24?.Any() ?? false)
                {
                    ShowErrorForm(new(new frmMoghayerat24(holder.ContextGuid, lst24, holder.Access), 1, ReturnedState.CloseWithOk));
                }
                else if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else
                {
                    HandleSuccessAction(holder);
                }
            }
        }

        /// <summary>
        /// Same flow as check 24, except the error form is built without holder.Access.
        /// </summary>
        public async Task btn25_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            Exception loadError = null;
            List<clsMoghayerat25> lst25 = new();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                lst25 = await clsMoghayerat25.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                waiter?.Dispose();
                if (lst25?.Any() ?? false)
                {
                    ShowErrorForm(new(new frmMoghayerat25(holder.ContextGuid, lst25), 1, ReturnedState.CloseWithOk));
                }
                else if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else
                {
                    HandleSuccessAction(holder);
                }
            }
        }

        /// <summary>
        /// Unlike the list checks, this handler tests for a load error before reading the result.
        /// </summary>
        public async Task btn26_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            // Starts as an empty instance rather than null; a failed load is kept in loadError and
            // shows the error before the success test is read.
            Exception loadError = null;
            clsMoghayerat26 htgSanadSum = new ();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                htgSanadSum = await clsMoghayerat26.GetAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                waiter?.Dispose();
                // Error comes first here because htgSanadSum keeps its fresh instance after a
                // failure, and that instance would otherwise be judged by the count test.
                if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else if (htgSanadSum is null || (htgSanadSum.SanadDetWithoutMasterCount == 0 && htgSanadSum.ViewSanadDetailCount == htgSanadSum.SanadDetCount))
                {
                    // Reached when no object came back, or when SanadDetWithoutMasterCount is zero
                    // and ViewSanadDetailCount equals SanadDetCount; for example counts 0, 10, 10
                    // succeed, while 0, 9, 10 or 1, 10, 10 open frmMoghayerat26.
                    HandleSuccessAction(holder);
                }
                else
                {
                    ShowErrorForm(new(new frmMoghayerat26(holder.ContextGuid, htgSanadSum), 1, ReturnedState.CloseWithOk));
                }
            }
        }

        /// <summary>
        /// Same flow as check 25, for clsMoghayerat27 rows.
        /// </summary>
        public async Task btn27_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            Exception loadError = null;
            List<clsMoghayerat27> lst27 = new();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                lst27 = await clsMoghayerat27.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                waiter?.Dispose();
                if (lst27?.Any() ?? false)
                {
                    // This is the only error form here wrapped with ReturnedState.CloseWithYesNo;
                    // the other handlers use CloseWithOk.
                    ShowErrorForm(new(new frmMoghayerat27(holder.ContextGuid, lst27), 1, ReturnedState.CloseWithYesNo));
                }
                else if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else
                {
                    HandleSuccessAction(holder);
                }
            }
        }

        /// <summary>
        /// Same flow as check 24, passing holder.Access to frmMoghayerat28.
        /// </summary>
        public async Task btn28_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            Exception loadError = null;
            List<clsMoghayerat28> lst28 = new();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                lst28 = await clsMoghayerat28.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                waiter?.Dispose();
                if (lst28?.Any() ?? false)
                {
                    ShowErrorForm(new(new frmMoghayerat28(holder.ContextGuid, lst28, holder.Access), 1, ReturnedState.CloseWithOk));
                }
                else if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else
                {
                    HandleSuccessAction(holder);
                }
            }
        }

        public async Task btn29_OnClick(ConflictHolder holder)
        {
            Waiter waiter = null;
            Exception loadError = null;
            List<MoghayeratChequeAvalDoreModel> lst29 = new();
            try
            {
                waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
                // Unlike the other loaders, this one goes through ChequeMOperationBusiness and
                // receives only the context id, not holder.Token.
                lst29 = await ChequeMOperationBusiness.GetAllAvalDoreMoghyerat(holder.ContextGuid);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                loadError = e;
            }
            finally
            {
                waiter?.Dispose();
                // Same ordering as the other list checks: rows first, then the caught error, then
                // success.
                if (lst29?.Any() ?? false)
                {
                    ShowErrorForm(new(new frmMoghayerat29(holder.ContextGuid, lst29), 1, ReturnedState.CloseWithOk));
                }
                else if (loadError != null)
                {
                    MessageBox.Show(loadError.Message);
                }
                else
                {
                    HandleSuccessAction(holder);
                }
            }
        }
    }
}
