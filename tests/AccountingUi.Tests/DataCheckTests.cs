/*
 * Exercises the data checks' result windows and rules over a freshly opened local store. The
 * window tests bind in-memory records to a check's window, install a WindowContext on it and wait
 * until the grid named DGrid shows them. The rule tests call the repair and validation methods
 * directly and read their results. The account test saves a group and two accounts, one of them
 * through the repository so that it skips the business save's range check, then runs the account
 * error view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Moghayerat47;
using AccountingUi.Moghayerat.Moghayerat60;
using AccountingUi.Moghayerat.SanadError;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using PacketParser.Records.Kardex;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The data checks' result windows (kardex prices, parent products) and their rules (kardex price repair, document statuses).</summary>
    public class DataCheckTests
    {
        /// <summary>
        /// Searches child controls recursively; Single throws unless exactly one DataGridView is
        /// named DGrid.
        /// </summary>
        private static DataGridView Grid(Form window) => window.Controls.Find("DGrid", true).OfType<DataGridView>().Single();

        [Fact]
        public void The_kardex_price_check_lists_each_conflict_with_its_current_and_trusted_price()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Two conflicts with different document kinds; the assertions read only the first one.
            var conflicts = new List<KardexConflictRecord>
            {
                new KardexConflictRecord { ProductName = "پیچ", ProductCode = "11", SanadType = Document.DepotTransfer, SanadGuid = Guid.NewGuid(),
                    Id2 = 7, DateM = new DateTime(2026, 12, 1), CurrentUnitPrice = 1200, TrustUnitPrice = 1500 },
                new KardexConflictRecord { ProductName = "مهره", ProductCode = "12", SanadType = Document.AnbarGardani, SanadGuid = Guid.NewGuid(),
                    Id2 = 8, DateM = new DateTime(2026, 12, 2), CurrentUnitPrice = 90, TrustUnitPrice = 100 },
            };
            using var window = new frmMoghayerat47(cache.ContextGuid, conflicts, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var grid = Grid(window);
            // The grid fills asynchronously after the window loads, so the rows are counted only
            // after this wait.
            WaitFor(() => grid.Rows.Count == 2);

            Assert.Equal(2, grid.Rows.Count);
            // Each row's DataBoundItem is a record passed in, so the prices read back are the
            // given 1200 current and 1500 trusted.
            var first = grid.Rows.Cast<DataGridViewRow>().Select(r => (KardexConflictRecord)r.DataBoundItem).First();
            Assert.Equal(1200, first.CurrentUnitPrice);
            Assert.Equal(1500, first.TrustUnitPrice);
        }

        [Fact]
        public void Repairing_kardex_prices_touches_nothing_for_no_records_or_for_kinds_it_leaves_as_they_are()
        {
            var cache = Run(LocalStore.OpenAsync());
            // A null record list must come back without an error.
            Assert.False(Run(clsMoghayerat47.FixDataAsync(cache.ContextGuid, null)).HasError);
            // A sales-invoice conflict is a kind the repair leaves as it is, so it also yields no
            // error.
            var sales = new[] { new KardexConflictRecord { SanadType = Document.SellFaktor, SanadGuid = Guid.NewGuid(), TrustUnitPrice = 10 } };
            Assert.False(Run(clsMoghayerat47.FixDataAsync(cache.ContextGuid, sales)).HasError);
        }

        [Fact]
        public void A_document_status_without_a_title_is_reported_with_its_error_and_an_inactive_one_passes()
        {
            var cache = Run(LocalStore.OpenAsync());
            // An empty name on an active status is the case expected to fail validation.
            var untitled = new SanadStatusReportBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "", Status = true };
            var inactive = new SanadStatusReportBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "بایگانی", Status = false };

            // The inactive status has a title and validates without error.
            Assert.False(Run(inactive.CheckValidationAsync(EnSystem.Accounting)).HasError);
            // The error view pairs the row with its validation result; its message must name the
            // status title field (عنوان وضعیت).
            var view = new SanadStatusReportErrorView(untitled, Run(untitled.CheckValidationAsync(EnSystem.Accounting)));
            Assert.True(view.HasError);
            Assert.Contains("عنوان وضعیت", view.ErrorMessage);
        }

        [Fact]
        public void The_account_check_passes_a_system_account_and_lists_one_whose_code_is_outside_its_group()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The group's code range is 1 to 999, so code 5 falls inside it and 5000 falls
            // outside.
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "صندوق", CodeMin = 1, CodeMax = 999, Status = true };
            // The group is stored first so that accounts referring to its Guid find it when the
            // check runs.
            Assert.False(Run(group.SaveAsync(EnSystem.Global, false, new List<Guid>())).HasError);
            TafsilBusiness Account(string name, bool system) => new TafsilBusiness(cache.ContextGuid)
                { Guid = Guid.NewGuid(), Name = name, Code = 5, System = system, TafsilGroupGuid = group.Guid, HType = HesabType.Sandouq };
            // A system account with code 5, inside the range; the check right after this must list
            // nothing.
            Assert.False(Run(Account("صندوق مرکزی", true).SaveAsync(EnSystem.Accounting)).HasError);
            Assert.Empty(Run(AccountingUi.EntitiesForDisplay.TafsilErrorView.TafsilErrorViewAsync(cache.ContextGuid, CancellationToken.None)).value);

            // An account stored with a code outside its group's range (bypassing the save's own check) is the one listed.
            var stray = Account("صندوق فروشگاه", false);
            // 5000 is above CodeMax 999.
            stray.Code = 5000;
            // Saving through the repository directly stores the out-of-range code without the
            // business-level check.
            Assert.False(Run(cache.CacheRepository.ITafsil.SaveAsync(stray, false, 10, CancellationToken.None, "")).HasError);
            var errors = Run(AccountingUi.EntitiesForDisplay.TafsilErrorView.TafsilErrorViewAsync(cache.ContextGuid, CancellationToken.None)).value;
            // Only the stray account is listed; Assert.Single returns that lone entry so its guid
            // can be compared.
            Assert.Equal(stray.Guid, Assert.Single(errors).guid);
            Assert.Contains("در محدوده کدهای گروه", errors[0].ErrorMessage);
        }

        [Fact]
        public void The_parent_product_check_lists_the_products_handed_to_it_by_depot()
        {
            var cache = Run(LocalStore.OpenAsync());
            var rows = new List<ProductInvalidParentKardexModel>
            {
                new ProductInvalidParentKardexModel { ProductGuid = Guid.NewGuid(), DepotGuid = Guid.NewGuid(), ProductName = "پیراهن", DepotName = "انبار مرکزی", Code = 501 },
            };
            using var window = new frmMoghayerat60(cache.ContextGuid, rows, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var grid = Grid(window);
            // Waits for the single handed row to appear in the grid.
            WaitFor(() => grid.Rows.Count == 1);
            var shown = (ProductInvalidParentKardexModel)grid.Rows[0].DataBoundItem;
            // The depot name shown is the one given in the row.
            Assert.Equal("انبار مرکزی", shown.DepotName);
        }
    }
}
