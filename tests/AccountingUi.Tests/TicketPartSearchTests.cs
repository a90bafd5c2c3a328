/*
 * Saves a root ticket part and two children that share its target, opens the part list window, and
 * waits until the tree shows the root with both children. It then types a search text. The tree
 * must keep only the child whose name holds that text, and the record count label must read a
 * count of 2.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.SiteManagement.Ticket;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The search box of the ticket part tree.</summary>
    public class TicketPartSearchTests
    {
        [Fact]
        public void Typing_in_the_search_box_keeps_the_matching_parts_and_counts_the_ones_shown()
        {
            var cache = Run(LocalStore.OpenAsync());
            var root = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "پشتیبانی", TargetGuid = Guid.NewGuid() };
            var software = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "نرم افزار", ParentGuid = root.Guid, TargetGuid = root.TargetGuid };
            var hardware = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "سخت افزار", ParentGuid = root.Guid, TargetGuid = root.TargetGuid };
            Assert.False(Run(root.SaveAsync(EnSystem.Accounting, 1, false)).HasError);
            Assert.False(Run(software.SaveAsync(EnSystem.Accounting, 1, false)).HasError);
            Assert.False(Run(hardware.SaveAsync(EnSystem.Accounting, 1, false)).HasError);

            using var list = new FrmTicketPartList(cache.ContextGuid, false);
            SynchronizationContext.SetSynchronizationContext(new WindowContext(list));
            list.Show();
            var tree = (TreeView)list.Controls.Find("treeView1", true).Single();
            // The tree fills asynchronously, and waiting for both children makes the search run
            // over the whole tree rather than part of a load.
            WaitFor(() => tree.Nodes.Count > 0 && tree.Nodes[0].Nodes.Count == 2);
            // The assertions follow with no wait, so the filtering that the text change sets off
            // must complete during this assignment.
            list.Controls.Find("TxtSearch", true).Single().Text = "نرم";

            // Only the second level is compared: of the root's children, just the one whose name
            // contains the search text may remain.
            Assert.Equal(new[] { "نرم افزار" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("رکوردها : 2", list.Controls.Find("LblRecCount", true).Single().Text);
        }
    }
}
