/*
 * Tests the voucher link window's receipt calculation when the target line has no amount and one
 * of the picked receipt rows is already referenced elsewhere. The receipt picker and any message
 * box open modally during the private CalculateAsync, so a WinForms timer answers the picker and
 * dismisses the messages while that call runs. Afterwards the test checks that the window was not
 * closed with OK, that the voucher still has one line, and that the line's description is still
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.DepotReceipt;
using AccountingUi.SanadUi.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using FormCustom;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>Linking depot receipts to a voucher line (the voucher grid's link window).</summary>
    public class DepotReceiptLinkTests
    {
        [Fact]
        public void A_later_receipt_already_priced_elsewhere_leaves_the_line_without_amount_unchanged()
        {
            var cache = Run(LocalStore.OpenAsync());
            var sanad = new SanadBusiness(cache.ContextGuid);
            // Adds the one voucher line that the link window targets through its Guid.
            var line = Run(sanad.AddToListSanadAsync(Guid.NewGuid(), Document.AccTafsili, EnSystem.ClientSide));
            var receipt = new DepotReceiptBusiness(cache.ContextGuid) { DateM = new DateTime(2025, 8, 23) };
            // Two receipt rows picked for the line, which has no amount; the second was already priced in another voucher.
            var picked = new List<DepotReceiptDetailBusiness>
            {
                new DepotReceiptDetailBusiness(cache.ContextGuid, receipt) { Guid = Guid.NewGuid(), Ordinal = 1, Description = "رسید اول" },
                new DepotReceiptDetailBusiness(cache.ContextGuid, receipt) { Guid = Guid.NewGuid(), Ordinal = 2, Description = "رسید دوم", ReferenceGuid = Guid.NewGuid() },
            };

            using var window = new frmSanadLink(cache.ContextGuid, sanad, line.Guid);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // The picker returns the two rows; any message is closed.
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var filter in Application.OpenForms.OfType<frmDepotReceiptFilter>().Where(f => f.Visible).ToList())
                {
                    // Hands the picker the two rows and sets OK, which ends its modal loop as if
                    // the user had confirmed.
                    typeof(frmDepotReceiptFilter).GetProperty(nameof(frmDepotReceiptFilter.SelectedItems)).SetValue(filter, picked);
                    filter.DialogResult = DialogResult.OK;
                }
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                    ((Button)box.CancelButton).PerformClick();
            };
            timer.Start();
            // CalculateAsync is private, so it is invoked by reflection and its returned Task is
            // run to completion; Receipt selects the receipt path.
            Run((Task)typeof(frmSanadLink).GetMethod("CalculateAsync", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { EnDepotReceiptType.Receipt }));

            Assert.NotEqual(DialogResult.OK, window.DialogResult);
            // Still one line, so no lines were added for the picked rows.
            Assert.Single(sanad.ListSanad_Det);
            Assert.True(string.IsNullOrEmpty(line.RowDesc), line.RowDesc);
        }
    }
}
