/*
 * Stores an account type and a group with code 7, reloads the group and opens frmHesabGroupMain on
 * it. The test then presses OK without changing anything and reads the group back from the store,
 * expecting code 7 still. The waits on the code box let the window's loading settle before the
 * click.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.HesabGroup;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The account group window (گروه حساب) opened on a stored group and accepted unchanged.</summary>
    public class AccountGroupEditTests
    {
        [Fact]
        public void Editing_a_stored_group_and_pressing_ok_keeps_its_code()
        {
            var cache = Run(LocalStore.OpenAsync());
            var type = new HesabTypeBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "دارایی", Code = 1 };
            Assert.False(Run(HesabTypeBusiness.SaveRangeAsync(CancellationToken.None, new[] { type })).HasError);
            var stored = new HesabGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "دارایی جاری", Code = 7, TypeGuid = type.Guid };
            Assert.False(Run(stored.SaveAsync(EnSystem.Accounting)).HasError);

            var group = Run(HesabGroupBusiness.GetAsync(cache.ContextGuid, stored.Guid));
            using var form = new frmHesabGroupMain(cache.ContextGuid, group);
            // Reading Handle forces the window handle to be created before the context built over
            // the form is installed and the window is shown.
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            var code = form.Controls.Find("nudCode", true).OfType<NumericUpDown>().Single();
            // A current object and a non-zero code mean the stored group has reached the window.
            WaitFor(() => form.Current != null && code.Value != 0);
            // The type's next free code (8) would come back from the store meanwhile.
            WaitFor(() => code.Value != 7, 1000);

            // OK is pressed while the box still shows 7. The assertion below reads the group again
            // from the store, so a code rewritten during saving would show up there.
            form.Controls.Find("btnOkk", true).OfType<FormCustom.UC.UcButtons>().Single().PerformClick();
            WaitFor(() => form.DialogResult == DialogResult.OK);

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(7, Run(HesabGroupBusiness.GetAsync(cache.ContextGuid, stored.Guid)).Code);
        }
    }
}
