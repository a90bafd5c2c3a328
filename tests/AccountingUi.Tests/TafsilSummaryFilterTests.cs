/*
 * Builds the report filter form over a fresh local store, shows it, and checks how its tafsil
 * control starts: the range option checked, both range code boxes enabled, the single special code
 * box disabled.
 */
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Report.Filter_Forms;
using AccountingUi.Report.UC;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The filter the tafsil summary report (تجمیع تفصیلی) opens: date, moein range and tafsil range.</summary>
    public class TafsilSummaryFilterTests
    {
        /// <summary>
        /// Searches the whole subtree of parent; Single throws, failing the test, when the name
        /// matches no control of type T or more than one.
        /// </summary>
        private static T Box<T>(Control parent, string name) where T : Control => parent.Controls.Find(name, true).OfType<T>().Single();

        [Fact]
        public void The_tafsil_box_opens_on_its_range_option_and_takes_a_range_not_a_single_code()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = new FRMFilterForms(cache.ContextGuid, true, 1, false, 2, false, 3, false, 4, true, 5, false, 6, true, 7, null);
            form.Show();
            var tafsil = Box<UCTafsil>(form, "UcTafsil1");

            // The form is shown before this check, so the tafsil control is read in the state it
            // takes when the form opens.
            Assert.True(Box<RadioButton>(tafsil, "RBFromCode").Checked);
            Assert.True(Box<Control>(tafsil, "TXTCode1").Enabled);
            Assert.True(Box<Control>(tafsil, "TXTCode2").Enabled);
            Assert.False(Box<Control>(tafsil, "TXTSpecialCode").Enabled);
        }
    }
}
