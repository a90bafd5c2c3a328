/*
 * Checks how frmListOccasionCalendar keeps the Ordinal of the occasion list it is given, changing
 * the caller's list in place. One test closes the window straight away, and the other moves an
 * entry down with Ctrl+Down twice. In both, the test reads the ordinals back from that same list
 * in its original order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Setting.OccasionCalendar;
using PacketParser.BusinessLayer.Models;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The occasion list of the SMS settings: the order its entries are kept in.</summary>
    public class OccasionCalendarOrderTests
    {
        [Fact]
        public void Closing_the_list_puts_each_unordered_occasion_after_the_ordered_ones_in_turn()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Only the first entry has an ordinal; the other two keep the default of 0.
            var list = new List<OccasionCalendarModel> { new() { Title = "نوروز", Ordinal = 1 }, new() { Title = "یلدا" }, new() { Title = "تولد" } };
            using var window = new frmListOccasionCalendar(cache.ContextGuid, list);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // Closing numbers the 0 entries after the highest existing one in list order, giving
            // 1, 2, 3.
            window.Close();

            Assert.Equal(new short[] { 1, 2, 3 }, list.Select(q => q.Ordinal));
        }

        [Fact]
        public void Ctrl_Down_pressed_twice_moves_the_same_occasion_two_places_down()
        {
            var cache = Run(LocalStore.OpenAsync());
            // The first entry starts at 1 and is the one moved.
            var list = new List<OccasionCalendarModel> { new() { Title = "نوروز", Ordinal = 1 }, new() { Title = "یلدا", Ordinal = 2 }, new() { Title = "تولد", Ordinal = 3 } };
            using var window = new frmListOccasionCalendar(cache.ContextGuid, list);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var grid = (DataGridView)window.Controls.Find("DGrid", true).Single();
            var rows = (BindingSource)grid.DataSource;
            // Waits until the grid has a current row, the first entry, for the key to act on.
            WaitFor(() => window.Current != null);
            // OnKeyDown is protected, so the key press is raised through reflection on the grid.
            var press = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            for (var i = 0; i < 2; i++)
            {
                // Each press rebinds the grid, which shows as a new DataSource. Waiting for it
                // keeps the second press from landing before the first is shown.
                var shown = rows.DataSource;
                press.Invoke(grid, new object[] { new KeyEventArgs(Keys.Control | Keys.Down) });
                WaitFor(() => rows.DataSource != shown);
            }

            // Trace: 1,2,3 becomes 2,1,3 after one press and 3,1,2 after the second, read in the
            // list's original order.
            Assert.Equal(new short[] { 3, 1, 2 }, list.Select(q => q.Ordinal));
        }
    }
}
