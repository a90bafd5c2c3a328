using AccountingDal.Fendador;
using clsMoghayerat37 = AccountingDal.Fendador.clsMoghayerat37;
using clsMoghayerat38 = AccountingDal.Fendador.clsMoghayerat38;
using clsMoghayerat39 = AccountingDal.Fendador.clsMoghayerat39;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat36;
using AccountingUi.Moghayerat.Moghayerat37;
using AccountingUi.Moghayerat.Moghayerat38;
using AccountingUi.Moghayerat.Moghayerat39;
using AccountingUi.Moghayerat.Moghayerat40;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolderActions
    {
#if OTHER_VERSION // another version of check 36's action; the one built is ConflictHolderActions.Checks30To36.cs's
        /// <summary>
        /// Runs check 36: shows a wait indicator over the holder's owner while the mismatched
        /// records are fetched, then reports success or opens the listing form. Methods 37 to 42
        /// follow the same steps for their own check.
        /// </summary>
        public async Task btn36_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            // Starts as an empty list so the outcome step in finally always has a list to test.
            List<clsMoghayerat36> list = new List<clsMoghayerat36>();
            var failed = false;
            try
            {
                list = await clsMoghayerat36.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller's task completes
                // normally, and the outcome step below shows neither result.
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                // The indicator is closed before the outcome step, so it is gone by the time a
                // success notice or the listing form appears.
                waiter?.Dispose();
                // A null result counts the same as an empty one: no mismatches.
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    // This check's form also takes the holder's Access value, unlike the other
                    // checks. It is paired with ReturnedState.NonDuplicated.
                    ShowErrorForm(new(new frmMoghayerat36(holder.ContextGuid, list, holder.Access), 1, ReturnedState.NonDuplicated));
                }
            }
        }
#endif
        public async Task btn37_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat37> list = new List<clsMoghayerat37>();
            var failed = false;
            try
            {
                list = await clsMoghayerat37.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    // Checks 37, 39 and 40 pass ReturnedState.Duplicated, while 36, 38, 41 and 42
                    // pass NonDuplicated. Keep each pairing when editing a check.
                    ShowErrorForm(new(new frmMoghayerat37(holder.ContextGuid, list), 1, ReturnedState.Duplicated));
                }
            }
        }
        public async Task btn38_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat38> list = new List<clsMoghayerat38>();
            var failed = false;
            try
            {
                list = await clsMoghayerat38.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(new(new frmMoghayerat38(holder.ContextGuid, list), 1, ReturnedState.NonDuplicated));
                }
            }
        }
        //Moghayerat39
        public async Task btn39_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat39> list = new List<clsMoghayerat39>();
            var failed = false;
            try
            {
                list = await clsMoghayerat39.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(new(new frmMoghayerat39(holder.ContextGuid, list), 1, ReturnedState.Duplicated));
                }
            }
        }
        //Moghayerat40
        public async Task btn40_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat40> list = new List<clsMoghayerat40>();
            var failed = false;
            try
            {
                list = await clsMoghayerat40.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(new(new frmMoghayerat40(holder.ContextGuid, list), 1, ReturnedState.Duplicated));
                }
            }
        }
        //Moghayerat41
        public async Task btn41_OnClick(ConflictHolder holder)
        {
            var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner);
            List<clsMoghayerat41> list = new List<clsMoghayerat41>();
            var failed = false;
            try
            {
                list = await clsMoghayerat41.GetAllAsync(holder.ContextGuid, holder.Token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                failed = true;
            }
            finally
            {
                waiter?.Dispose();
                if (!failed && (list == null || !list.Any()))
                {
                    HandleSuccessAction(holder);
                }
                else if (!failed)
                {
                    ShowErrorForm(new(new frmMoghayerat41(holder.ContextGuid, list), 1, ReturnedState.NonDuplicated));
                }
            }
        }
        //Moghayerat42
        public async Task btn42_OnClick(ConflictHolder holder)
        {
            // Unlike the other checks, the indicator here is released by the using block. It is
            // disposed only after the finally block, so it is still open while the success notice
            // or the form is shown.
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                List<clsMoghayerat42> list = new List<clsMoghayerat42>();
                var failed = false;
                try
                {
                    list = await clsMoghayerat42.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    failed = true;
                }
                finally
                {
                    // This check has no null test, so a null result from GetAllAsync would throw
                    // here.
                    if (!failed && !list.Any())
                    {
                        HandleSuccessAction(holder);
                    }
                    else if (!failed)
                    {
                        ShowErrorForm(new(new frmMoghayerat42(holder.ContextGuid, list), 1, ReturnedState.NonDuplicated));
                    }
                }
            }
        }
    }
}
