/*
 * Saves a detailed-account group under a fixed ledger coding and two bank accounts in that group,
 * then opens FRMDasteCheck for the second bank. Once the window's private bank combo holds both
 * banks, its selected value must be the bank passed in. The preselection therefore has to last
 * through the combo being filled.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Check.DasteCheck;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The cheque-book window (FRMDasteCheck) over the year's local cache.</summary>
    public class ChequeBookWindowTests
    {
        [Fact]
        public void The_window_opened_for_a_bank_shows_that_bank_once_the_banks_are_loaded()
        {
            var cache = Run(LocalStore.OpenAsync());
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "بانک ها", CodeMin = 1, CodeMax = 999, Status = true };
            Assert.False(Run(group.SaveAsync(EnSystem.Global, false, new List<Guid> { ParentDefaults.MoeinCoding.CLSMoein4 })).HasError);
            // Builds an active detailed account of type Bank in the group above, with the given
            // name and code.
            TafsilBusiness Bank(string name, long code) => new TafsilBusiness(cache.ContextGuid)
                { Guid = Guid.NewGuid(), Name = name, Code = code, TafsilGroupGuid = group.Guid, HType = HesabType.Bank, Status = true };
            var melli = Bank("ملی", 1);
            var mellat = Bank("ملت", 2);
            Assert.False(Run(melli.SaveAsync(EnSystem.Accounting)).HasError);
            Assert.False(Run(mellat.SaveAsync(EnSystem.Accounting)).HasError);

            using var window = new FRMDasteCheck(cache.ContextGuid, mellat.Guid);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // CMBBank is a private field, so it is read by reflection.
            var bank = (ComboBox)typeof(FRMDasteCheck).GetField("CMBBank", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            // The test waits for both items rather than for a selection, so the assertion runs
            // only after the banks have loaded.
            WaitFor(() => bank.Items.Count == 2);

            Assert.Equal(mellat.Guid, bank.SelectedValue);
        }
    }
}
