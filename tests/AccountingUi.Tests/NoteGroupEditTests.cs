/*
 * Checks that unticking the subgroup box of a subgroup and pressing OK saves it with no parent.
 * The test saves a parent and a child under it, then opens the dialog on the child as reread from
 * the cache. It waits for the dialog to show the child's parent, changes the box, saves, and reads
 * the group back.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Note;
using EntityCache.Business.Accounting.Note;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The note group dialog's edit of a group's place in the two-level hierarchy.</summary>
    public class NoteGroupEditTests
    {
        [Fact]
        public void Unticking_the_subgroup_box_of_a_subgroup_saves_it_as_a_top_level_group()
        {
            var cache = Run(LocalStore.OpenAsync());
            var parent = new NoteGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "کارها", Status = true, Modified = DateTime.Now };
            Assert.False(Run(parent.SaveAsync()).HasError);
            // ParentGuid makes this group a subgroup of the first.
            var child = new NoteGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "تماس ها", Status = true, Modified = DateTime.Now, ParentGuid = parent.Guid };
            Assert.False(Run(child.SaveAsync()).HasError);

            using var dialog = new frmNoteGroup(cache.ContextGuid, Run(NoteGroupBusiness.GetAsync(cache.ContextGuid, child.Guid)));
            dialog.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(dialog));
            var subgroup = dialog.Controls.Find("CB_GRP_Farei", true).OfType<CheckBox>().Single();
            var parents = dialog.Controls.Find("CMBGP", true).OfType<ComboBox>().Single();
            // The box ticked and the combo holding the parent's Guid together show the dialog has
            // loaded the hierarchy.
            WaitFor(() => subgroup.Checked && parent.Guid.Equals(parents.SelectedValue));

            // Unticking is the only change; the combo still shows the parent when OK is pressed.
            subgroup.Checked = false;
            dialog.Controls.Find("btnOK", true).OfType<Button>().Single().PerformClick();
            WaitFor(() => dialog.DialogResult == DialogResult.OK);

            Assert.Equal(DialogResult.OK, dialog.DialogResult);
            // The group is reread from the cache, and Guid.Empty there means no parent, which
            // makes it a top-level group.
            Assert.Equal(Guid.Empty, Run(NoteGroupBusiness.GetAsync(cache.ContextGuid, child.Guid)).ParentGuid);
        }
    }
}
