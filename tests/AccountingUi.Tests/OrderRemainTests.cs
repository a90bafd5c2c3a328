/*
 * Checks the figures in frmOrderRemainManager for a sales invoice whose party also owes
 * installments from an earlier group. The test saves three installments in two groups for one
 * party, then opens the window on an order tied to the invoice's group. It waits for the invoice's
 * total before reading both labels.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Factor.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The invoice's remaining-balance window (frmOrderRemainManager), as the invoice's save opens it.</summary>
    public class OrderRemainTests
    {
        private static T Find<T>(Control window, string name) where T : Control => (T)window.Controls.Find(name, true).Single();

        [Fact]
        public void The_invoices_own_installments_are_not_counted_again_among_the_partys_other_unpaid_installments()
        {
            var cache = Run(LocalStore.OpenAsync());
            var party = Guid.NewGuid();
            // The party is kept by the installments' group: this invoice's group of two, and an earlier group of one.
            var invoiceGroup = new AghsatM_GroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), TafsilGuid = party };
            var earlierGroup = new AghsatM_GroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), TafsilGuid = party };
            // Id2 numbers the three installments 1, 2 and 3.
            var id2 = 0;
            foreach (var (group, price) in new[] { (invoiceGroup, 300m), (invoiceGroup, 300m), (earlierGroup, 100m) })
            {
                var installment = new AghsatMBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Id2 = ++id2, Price = price };
                // SetGroup ties the installment to its group, and through it to the party.
                installment.SetGroup(group);
                Assert.False(Run(cache.CacheRepository.AghsatMRepository.SaveAsync(installment, 0, CancellationToken.None)).HasError);
            }
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.SalesInvoice, TafsilGuid = party, AghsatGuid = invoiceGroup.Guid };
            // The order is not saved; the window reads the installments through its AghsatGuid and
            // TafsilGuid.
            using var window = new frmOrderRemainManager(cache.ContextGuid, order, null);
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var invoiceInstallments = Find<Label>(window, "lblAghsatSum");
            // The label starts at 0 and changes once the installments are loaded.
            WaitFor(() => invoiceInstallments.Text != "0");

            // 300 + 300 from the invoice's own group.
            Assert.Equal("600", invoiceInstallments.Text);
            // Only the earlier group's 100 counts. Were the invoice's own installments counted
            // again, it would show 700.
            Assert.Equal("100", Find<Label>(window, "lblInstallments").Text);
        }
    }
}
