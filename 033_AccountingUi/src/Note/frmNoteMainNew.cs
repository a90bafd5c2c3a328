using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Note;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Note
{
    /// <summary>
    /// The notes that match a filter (those of one document from the order window, or all of them from the main
    /// window's notebook), newest first:
    /// title, text, date, due date, priority and status.
    /// </summary>
    public class frmNoteMainNew : AccountingBaseForm
    {
        private readonly NoteFilter _filter;
        private readonly DataGridView DGrid;

        /// <summary>Every note (the notebook of the main window's menu).</summary>
        public frmNoteMainNew(string contextGuid) : this(contextGuid, null)
        {
        }

        public frmNoteMainNew(string contextGuid, NoteFilter filter) : base(contextGuid)
        {
            _filter = filter ?? new NoteFilter();
            ListFormParts.SetLook(this, "یادداشت ها", 800, 450);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.RowHeadersVisible = false;
            DGrid.AddBoundColumn(nameof(NoteBusiness.Title), "عنوان");
            DGrid.AddBoundColumn(nameof(NoteBusiness.Text), "متن");
            DGrid.AddBoundColumn(nameof(NoteBusiness.DateM), "تاریخ");
            DGrid.AddBoundColumn(nameof(NoteBusiness.DateSarResidM), "سررسید");
            DGrid.AddBoundColumn(nameof(NoteBusiness.Pirority), "اولویت");
            DGrid.AddBoundColumn(nameof(NoteBusiness.Status), "وضعیت");
            Controls.Add(DGrid);
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private async Task LoadDataAsync(CancellationToken token = default)
        {
            try
            {
                var list = await NoteBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, _filter, token);
                DGrid.DataSource = list?.OrderByDescending(p => p.DateM).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
