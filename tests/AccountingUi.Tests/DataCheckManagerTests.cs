using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Hesab.ErrorForms;
using AccountingUi.Moghayerat.Manager;
using FormCustom;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The data-check manager ConflictHolder: its list of checks, their groups, and a check run from the list.</summary>
    public class DataCheckManagerTests
    {
        [Fact]
        public void The_list_names_the_nine_reviews_then_every_coded_check_from_17_to_58_in_order()
        {
            var list = new ConflictHolder("", null, null).GetAll();

            Assert.Equal(9 + 42, list.Count);
            Assert.All(list, entry => Assert.NotNull(entry.Action));
            var codes = list.Skip(9).Select(entry => int.Parse(entry.Name.Split(' ')[1])).ToList();
            Assert.Equal(Enumerable.Range(17, 42), codes);
            Assert.Equal(list.Count, list.Select(entry => entry.Guid).Distinct().Count());
        }

        [Fact]
        public void The_groups_always_start_with_all_groups_and_the_list_forms_one_group_of_its_own()
        {
            Assert.Single(ConflictHolderGroup.GetAll(null));
            var groups = ConflictHolderGroup.GetAll(new ConflictHolder("", null, null).GetAll());
            Assert.Equal(2, groups.Count);
            Assert.Contains("کلیه گروه ها", groups[0].Name);
        }

        [Fact]
        public void A_check_run_from_the_list_shows_its_result_window_beside_the_success_page()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var owner = new AccountingBaseForm(cache.ContextGuid);
            owner.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(owner));
            var check36 = new ConflictHolder(cache.ContextGuid, null, owner).GetAll().Single(entry => entry.Name.StartsWith("کد 36"));

            Run(check36.Action());

            var aggregator = Application.OpenForms.OfType<frmParentAggregator>().Single();
            var pages = aggregator.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().ToList();
            Assert.Equal(2, pages.Count);
            Assert.IsType<frmMoghayerat36>(pages[0].Controls.OfType<Form>().Single());
            Assert.IsType<FrmSucess>(pages[1].Controls.OfType<Form>().Single());
            aggregator.Close();
        }
    }
}
