/*
 * Checks that answering No to deleting a saved note leaves FRMNote open. The test saves a group
 * and a note, reloads the note from the cache as the dashboard hands it over, and waits until its
 * title is shown. A timer answers No on any message box that appears, and the test then clicks
 * delete.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Note;
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The note window's delete, as the dashboard's note list opens it, when the user answers No.</summary>
    public class NoteDeleteAnswerTests
    {
        [Fact]
        public void Answering_No_to_deleting_a_saved_note_keeps_the_note_window_open()
        {
            var cache = Run(LocalStore.OpenAsync());
            var group = new NoteGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "کارها", Status = true, Modified = DateTime.Now };
            Assert.False(Run(group.SaveAsync()).HasError);
            var note = new NoteBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Title = "تماس با بانک", Text = "", GroupGuid = group.Guid, DateM = DateTime.Now, Modified = DateTime.Now };
            // The note is reread from the cache below, so the window gets the saved form of the
            // note.
            Assert.False(Run(note.SaveAsync(EnSystem.Accounting, false)).HasError);

            using var window = new FRMNote(cache.ContextGuid, Run(NoteBusiness.GetAsync(cache.ContextGuid, note.Guid)));
            window.Show();
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            // The title appearing in TxtTitle shows the window's load has finished.
            WaitFor(() => window.Controls.Find("TxtTitle", true).Single().Text == note.Title);

            var asked = false;
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The question is found by its form's type name, skipping the note window itself.
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != window && f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    asked = true;
                    // Setting DialogResult on a modally shown form closes it with that answer.
                    box.DialogResult = DialogResult.No;
                }
            };
            timer.Start();
            window.Controls.Find("BTNDelete", true).OfType<Button>().Single().PerformClick();
            // Waits up to 3000 ms until the question was asked and no message box is left.
            WaitFor(() => asked && Application.OpenForms.Cast<Form>().All(f => !f.GetType().Name.Contains("MessageBox")), 3000);
            // Gives the window up to 500 ms to close after the answer; the asserts then require
            // that it stayed open.
            WaitFor(() => window.IsDisposed || !window.Visible, 500);

            Assert.True(asked);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
            Assert.False(window.IsDisposed);
        }
    }
}
