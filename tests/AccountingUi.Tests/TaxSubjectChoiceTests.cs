/*
 * Saves a user whose tax service access refuses both the sell and the edit subject, ties a new
 * cashier to that user, and makes that cashier current. It then opens the invoice subject dialog
 * on the Edit subject and waits until the sell option is disabled. A click on the confirm button
 * must leave the window open, with a result other than OK. The dialog's private controls are read
 * by reflection from its instance fields.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.factor;
using EntityCache.Business.Accounting;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The subject dialog the orders list opens before sending invoices to the tax service.</summary>
    public class TaxSubjectChoiceTests
    {
        [Fact]
        public void A_user_who_may_send_neither_sale_nor_edit_subjects_cannot_confirm_an_edit_unchosen()
        {
            var cache = Run(LocalStore.OpenAsync());
            var user = new UserAccBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "فروشنده" };
            user.UserAccess.TaxService.SendSellSubject = false;
            user.UserAccess.TaxService.SendEditSubject = false;
            Assert.False(Run(user.SaveAsync(false)).HasError);
            var cashier = new CashierBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "رضایی", UserName = "reza", UserGuid = user.Guid };
            Assert.False(Run(cashier.SaveAsync(false)).HasError);
            Run(CashierBusiness.SetCurrentCashierAsync(cache.ContextGuid, cashier.Guid));

            using var window = new frmOrderSubject(cache.ContextGuid, EnTaxInvoiceSubject.Edit);
            _ = window.Handle;
            // Continuations of the dialog's async handlers are posted back to this thread, where
            // WaitFor and Run pump them.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            T Field<T>(string name) => (T)typeof(frmOrderSubject).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            var sell = Field<RadioButton>("rbtnSell");
            // The click below waits until the dialog has disabled the sell option, for up to the
            // default 5 s, so it acts on that state.
            WaitFor(() => !sell.Enabled);

            Field<UcButtons>("btn_sabt").PerformClick();
            // Waits only half a second for a dispose that the assertions below expect never to
            // come.
            WaitFor(() => window.IsDisposed, 500);

            Assert.False(window.IsDisposed);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
        }
    }
}
