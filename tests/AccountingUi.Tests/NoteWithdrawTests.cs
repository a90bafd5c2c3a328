/*
 * Checks that closing frmNoteNew's withdraw question with its close box, rather than a button,
 * keeps the note. The test saves a note, opens it in the window and waits for its title. A timer
 * closes every visible question box, and after delete is clicked the test rereads the note's
 * status.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Note;
using EntityCache.Business.Accounting.Note;
using FormCustom;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The note window's withdrawal, which asks first.</summary>
    public class NoteWithdrawTests
    {
        [Fact]
        public void Closing_the_withdraw_question_with_its_close_box_keeps_the_note()
        {
            var cache = Run(LocalStore.OpenAsync());
            var group = new NoteGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "کارها", Status = true, Modified = DateTime.Now };
            Assert.False(Run(group.SaveAsync()).HasError);
            var note = new NoteBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Title = "تماس با بانک", Text = "", GroupGuid = group.Guid, DateM = DateTime.Now, Modified = DateTime.Now };
            Assert.False(Run(note.SaveAsync(EnSystem.Accounting, false)).HasError);

            using var window = new frmNoteNew(cache.ContextGuid, Run(NoteBusiness.GetAsync(cache.ContextGuid, note.Guid)));
            window.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            WaitFor(() => window.Controls.Find("txtTitle", true).Single().Text == note.Title);

            var asked = false;
            // This timer is not in a using, so it is disposed by hand once the wait is over.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                {
                    asked = true;
                    // Close acts like the close box: the question gets no button's answer.
                    box.Close();
                }
            };
            timer.Start();
            var delete = window.Controls.Find("btnDelete", true).OfType<FormCustom.UC.UcButtons>().Single();
            delete.PerformClick();
            // Waits up to 3000 ms for the question to be answered, the delete button to be
            // disabled and the window to be gone or hidden.
            WaitFor(() => asked && !delete.Enabled && (window.IsDisposed || !window.Visible), 3000);
            timer.Dispose();

            Assert.True(asked);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
            // The note is reread from the cache; any status other than Deleted means the
            // withdrawal did not go through.
            Assert.NotEqual(NoteStatus.Deleted, Run(NoteBusiness.GetAsync(cache.ContextGuid, note.Guid)).Status);
        }
    }
}
