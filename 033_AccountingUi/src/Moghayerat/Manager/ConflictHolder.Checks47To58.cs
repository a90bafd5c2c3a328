using AccountingDal.Fendador;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat21;
using AccountingUi.Moghayerat.Moghayerat22;
using EntityCache;
using EntityCache.Business.Customers;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer.Models.Customer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Moghayerat.Manager
{
    public partial class ConflictHolder
    {

#if OTHER_VERSION // another version of this check's handler; the one built is ConflictHolder.Checks47To50AndReviews.cs's (47-50) or ConflictHolder.cs's (the status-definition check)
        /// <summary>
        /// Loads discrepancy data first and only opens the review form when there is at least one
        /// row.
        /// </summary>
        private async Task btn47_OnClick()
        {
            // The waiter stays alive across the awaited load and the form opening, and is disposed
            // when the block exits on any path.
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                List<clsMoghayerat17> moghayerat17s = new List<clsMoghayerat17>();
                // A failed load is logged and ends the handler with neither the message nor the
                // form, instead of throwing out of the click.
                try
                {
                    moghayerat17s = await clsMoghayerat17.GetAllAsync(ContextGuid);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    return;
                }

                // The null-conditional test treats both a null result and an empty list as
                // "nothing to review".
                if (moghayerat17s?.Any() != true)
                {

                    Owner.ShowMessage(Utilities.GetTranslate("داده ای جهت بازنگری وجود ندارد"), Utilities.GetTranslate("پیغام سیستم"));

                    // Returning inside the using block still disposes the waiter, so the
                    // processing indicator is closed before the user is left on the message.
                    return;
                }
                // Only this handler passes the loaded rows into the form; the other handlers let
                // each form fetch its own data and pass the access object instead.
                ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat17(ContextGuid, moghayerat17s), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
#endif

#if OTHER_VERSION // another version of this check's handler; the one built is ConflictHolder.Checks47To50AndReviews.cs's (47-50) or ConflictHolder.cs's (the status-definition check)
        /// <summary>
        /// Opens its review form directly under the processing indicator, with no data check
        /// beforehand.
        /// </summary>
        private async Task btnSanadStatusReport_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    // Every handler hands the form over with the same role value and an OK state;
                    // only the form type and its constructor arguments differ.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat23(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
#endif

#if OTHER_VERSION // another version of this check's handler; the one built is ConflictHolder.Checks47To50AndReviews.cs's (47-50) or ConflictHolder.cs's (the status-definition check)
        private async Task btn48_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat24(ContextGuid,Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built is ConflictHolder.Checks47To50AndReviews.cs's (47-50) or ConflictHolder.cs's (the status-definition check)
        private async Task btn49_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat25(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
#endif
#if OTHER_VERSION // another version of this check's handler; the one built is ConflictHolder.Checks47To50AndReviews.cs's (47-50) or ConflictHolder.cs's (the status-definition check)
        private async Task btn50_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat26(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
#endif
        private async Task btn51_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat27(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn52_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat28(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn53_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat29(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn54_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat30(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn55_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat31(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn56_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    // This form type is named by its full namespace because its namespace is not
                    // imported at the top of the file.
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat32(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn57_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat33(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
        private async Task btn58_OnClick()
        {
            using (var waiter = new Waiter(Utilities.GetTranslate("درحال پردازش ..."), (Form)Owner))
            {
                    ShowErrorForm(new Tuple<Form, short, ReturnedState>(new frmMoghayerat34(ContextGuid, Access), (int)StaticRepo.eReport_Role.All, ReturnedState.OK));
            }
        }
    }
}
