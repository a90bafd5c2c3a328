/*
 * Holds two tests over a fresh local store. The first saves a parent and a child ticket part and
 * checks how the part list window draws and describes them. The second makes a cashier current,
 * opens the reply window for an unsaved ticket, confirms a typed reply, and reads back the replies
 * stored for that ticket. Each test sets a window context so that window continuations return to
 * the test thread.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.SiteManagement.Ticket;
using EntityCache.Business.Accounting;
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The ticket part tree and the ticket reply window, over the local store.</summary>
    public class TicketWindowsTests
    {
        /// <summary>
        /// Unlike a filter by type, the cast throws if the single match is not a T.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
            => (T)parent.Controls.Find(name, true).Single();

        [Fact]
        public void The_part_tree_draws_each_part_under_its_parent_and_shows_the_path_of_the_selected_one()
        {
            var cache = Run(LocalStore.OpenAsync());
            var root = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "پشتیبانی", TargetGuid = Guid.NewGuid() };
            var child = new TicketPartBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "نرم افزار", ParentGuid = root.Guid, TargetGuid = root.TargetGuid };
            Assert.False(Run(root.SaveAsync(EnSystem.Accounting, 1, false)).HasError);
            Assert.False(Run(child.SaveAsync(EnSystem.Accounting, 1, false)).HasError);

            using var list = new FrmTicketPartList(cache.ContextGuid, false);
            SynchronizationContext.SetSynchronizationContext(new WindowContext(list));
            list.Show();
            var tree = Find<TreeView>(list, "treeView1");
            WaitFor(() => tree.Nodes.Count > 0);
            // Selecting the only child fills the description label, which must list the child's
            // name and then its parent's, each followed by a semicolon.
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();

            Assert.Equal("پشتیبانی", tree.Nodes[0].Text);
            Assert.Equal("نرم افزار;پشتیبانی;", Find<Label>(list, "LblDesc").Text);
            Assert.False(Find<Control>(list, "BtnSelect").Visible);
        }

        [Fact]
        public void A_reply_is_saved_under_its_ticket_to_the_tickets_target_from_the_signed_in_cashier()
        {
            var cache = Run(LocalStore.OpenAsync());
            var cashier = Guid.NewGuid();
            Run(CashierBusiness.SetCurrentCashierAsync(cache.ContextGuid, cashier));
            var ticket = new TicketBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), TargetGuid = Guid.NewGuid() };

            using var owner = new Form();
            owner.Show();
            var window = new FrmTicketDet(cache.ContextGuid, ticket);
            // The context is built from the owner, but WindowContext posts through the thread's
            // own marshal control and never through the window passed in.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(owner));
            window.Show();
            Find<Control>(window, "TxtTicketDetDesc").Text = "پاسخ داده شد";
            Find<Button>(window, "BtnOk").PerformClick();
            // Disposal is the test's sign that the confirm click has finished, and the read below
            // depends on it.
            WaitFor(() => window.IsDisposed);

            // Single fails if the confirm stored no reply, or more than one, under this ticket.
            var reply = Run(TicketDetBusiness.GetAllAsync(cache.ContextGuid, ticket.Guid)).Single();
            Assert.Equal("پاسخ داده شد", reply.Description);
            Assert.Equal(TicketTargetEnum.Cashier, reply.SourceType);
            Assert.Equal(cashier, reply.SourceGuid);
            Assert.Equal(ticket.TargetGuid, reply.TargetGuid);
        }
    }
}
