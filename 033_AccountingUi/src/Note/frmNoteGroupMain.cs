/*
 * Lists the note groups sorted by name and lets the user pick a group or add and edit groups.
 * ReadAsync wraps each group in a Row whose Name column the grid shows, and Current maps the
 * selected Row back to its group. The choose button, Enter and a double click all go through
 * Select, which closes with OK only when a row is selected. New and edit open frmNoteGroup and
 * reload the list only after it returns OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Note;
using Serilog;

namespace AccountingUi.Note
{
    /// <summary>
    /// The note groups: picks one (Enter, a double click or "انتخاب" closes with OK and Current);
    /// New (F2) and Edit (F3) open the group window (frmNoteGroup) and the list reloads after it.
    /// Written from its caller (frmNoteNew).
    /// </summary>
    public class frmNoteGroupMain : ListWindowBase
    {
        /// <summary>
        /// Current is null when no row is selected, which both Select and EditAsync check before
        /// acting.
        /// </summary>
        public NoteGroupBusiness Current => Selected<Row>()?.Item;

        public frmNoteGroupMain(string contextGuid) : base(contextGuid, "گروه یادداشت ها", 500, 420, autoColumns: true)
        {
            AddButton("انتخاب", () => { Select(); return Task.CompletedTask; });
            AddNewEditButtons(EditAsync);
            // Enter is marked handled and picks the current row the same way a double click does.
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.Handled = true; Select(); } };
        }

        protected override Task OnRowDoubleClickAsync()
        {
            Select();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The new modifier hides the inherited Control.Select of the same name, so calls here pick
        /// a group instead of focusing the window.
        /// </summary>
        private new void Select()
        {
            // With no selection nothing happens and the window stays open.
            if (Current == null) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A null result from GetAllAsync becomes an empty sequence, so the grid comes out empty
        /// instead of failing.
        /// </summary>
        protected override async Task<IList> ReadAsync()
            => ((await NoteGroupBusiness.GetAllAsync(ContextGuid)) ?? Enumerable.Empty<NoteGroupBusiness>())
                .OrderBy(q => q.Name)
                .Select(q => new Row { Item = q, Name = q.Name })
                .ToList();

        private async Task EditAsync(bool isNew)
        {
            try
            {
                // A new group is created for this context, while an edit works on the selected
                // group; with no selection the method returns without opening a window.
                var item = isNew ? new NoteGroupBusiness(ContextGuid) : Current;
                if (item == null) return;
                using (var frm = new frmNoteGroup(ContextGuid, item))
                {
                    // Cancelling the group window skips the reload, and frm is disposed before any
                    // reload.
                    if (await frm.ShowAsync(this) != DialogResult.OK) return;
                }
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public NoteGroupBusiness Item { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
        }
    }
}
