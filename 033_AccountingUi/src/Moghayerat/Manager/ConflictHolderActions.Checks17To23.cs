/*
 * Runs conflict checks 17 through 23 for a ConflictHolder, with one private async handler per
 * check. Each handler fetches that check's conflicts for holder.ContextGuid while a Waiter is
 * shown over holder.Owner. Once the Waiter is closed, it calls HandleSuccessAction when nothing
 * was found, or hands a validation form to ShowErrorForm when conflicts exist. An exception from
 * the fetch is logged through WebErrorLog and ends the handler with neither outcome. The handlers
 * share no state beyond the holder passed in.
 */
using AccountingDal.Fendador;
using clsMoghayerat22 = AccountingUi.Moghayerat.Moghayerat22.clsMoghayerat22;
using clsMoghayerat23 = AccountingDal.Fendador.clsMoghayerat23;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using AccountingUi.Moghayerat.Moghayerat23;
using EntityCache.Business.Customers;
using FormCustom.Cache;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Customer;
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
        /// <summary>
        /// Fetches check 17 with the holder's context and token. The rows found are passed into
        /// frmMoghayerat17, so the form is built from exactly what was fetched.
        /// </summary>
        private async Task btn17_OnClick(ConflictHolder holder)
        {

            // Starts as an empty list. A logged failure returns before either the success path
            // or the conflict form.
            List<clsMoghayerat17> data = new();
            // The using block disposes the Waiter as soon as the fetch ends, including on the
            // early return from the catch. Neither outcome below runs while it is still shown.
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    data = await clsMoghayerat17.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    // After logging, the handler returns. The caller sees neither success nor a
                    // conflict form for this check.
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            // A null result counts as no conflicts: data?.Any() yields null, ?? turns it into
            // false, and the negation makes it true, so HandleSuccessAction runs.
            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // The tuple carries the form, the short value 1 and ReturnedState.Validation
                // together to ShowErrorForm. This handler does nothing more once it is handed
                // over.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat17(holder.ContextGuid, data), 1, ReturnedState.Validation));
            }
        }

        /// <summary>
        /// Same shape as check 17, but the rows come from customer role data.
        /// </summary>
        private async Task btn18_OnClick(ConflictHolder holder)
        {

            List<CustomerRoleConflictModel> data = new();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    // Unlike the other checks, this fetch goes through CustomerRoleBusiness and
                    // passes no token.
                    data = await CustomerRoleBusiness.GetAllMoghayeratAsync(holder.ContextGuid);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // This form receives both the fetched rows and holder.Access.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat18(holder.ContextGuid, data, holder.Access), 1, ReturnedState.Validation));
            }
        }

        /// <summary>
        /// Same flow as check 17, using clsMoghayerat19 for the fetch and frmMoghayerat19 for the
        /// display.
        /// </summary>
        private async Task btn19_OnClick(ConflictHolder holder)
        {

            List<clsMoghayerat19> data = new();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    data = await clsMoghayerat19.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // Only the context and the fetched rows reach the form; access is not passed.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat19(holder.ContextGuid, data), 1, ReturnedState.Validation));
            }
        }

        /// <summary>
        /// Same flow as check 17, using the check 20 fetch and form.
        /// </summary>
        private async Task btn20_OnClick(ConflictHolder holder)
        {

            List<clsMoghayerat20> data = new();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    data = await clsMoghayerat20.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // As with checks 17 and 19, the form gets the rows but not holder.Access.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat20(holder.ContextGuid, data), 1, ReturnedState.Validation));
            }
        }

        private async Task btn21_OnClick(ConflictHolder holder)
        {

            // This check only asks whether any conflicts exist. A fetch failure returns before
            // either path runs.
            var result = false;
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    // Only a boolean comes back, so frmMoghayerat21 is built from the context and
                    // access alone, without any rows.
                    result = await clsMoghayerat21.HasMoghayeratAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!result)
            {
                HandleSuccessAction(holder);
            }
            else
            {
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat21(holder.ContextGuid, holder.Access), 1, ReturnedState.Validation));
            }
        }

        /// <summary>
        /// Fetches with the aliased UI-side clsMoghayerat22 type.
        /// </summary>
        private async Task btn22_OnClick(ConflictHolder holder)
        {

            List<clsMoghayerat22> data = new();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    // Here the list serves only the emptiness test. The form below is not given
                    // it.
                    data = await clsMoghayerat22.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // frmMoghayerat22 receives the context and holder.Access but not data.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat22(holder.ContextGuid, holder.Access), 1, ReturnedState.Validation));
            }
        }

        /// <summary>
        /// Fetches with the aliased DAL-side clsMoghayerat23 type and reports conflicts like check
        /// 18.
        /// </summary>
        private async Task btn23_OnClick(ConflictHolder holder)
        {

            List<clsMoghayerat23> data = new();
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), holder.Owner))
            {
                try
                {
                    data = await clsMoghayerat23.GetAllAsync(holder.ContextGuid, holder.Token);
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp);
                    return;
                }
            }

            if (!(data?.Any() ?? false))
            {
                HandleSuccessAction(holder);
            }
            else
            {
                // This form gets both the fetched rows and holder.Access.
                ShowErrorForm(new Tuple<CacheBaseForm, short, ReturnedState>(new frmMoghayerat23(holder.ContextGuid, data, holder.Access), 1, ReturnedState.Validation));
            }
        }

    }
}
