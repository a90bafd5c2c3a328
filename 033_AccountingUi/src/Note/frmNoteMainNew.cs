using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Note;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Note
{
    /// <summary>
    /// The notes that match a filter (those of one document from the order window), newest first:
    /// title, text, date, due date, priority and status.
    /// </summary>
    public class frmNoteMainNew : AccountingBaseForm
    {
        private readonly NoteFilter _filter;
        private readonly DataGridView DGrid;

        public frmNoteMainNew(string contextGuid, NoteFilter filter) : base(contextGuid)
        {
            _filter = filter ?? new NoteFilter();
            Text = PacketParser.Utilities.GetTranslate("یادداشت ها");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Width = 800;
            Height = 450;
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
            DGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersVisible = false
            };
            AddColumn(nameof(NoteBusiness.Title), "عنوان");
            AddColumn(nameof(NoteBusiness.Text), "متن");
            AddColumn(nameof(NoteBusiness.DateM), "تاریخ");
            AddColumn(nameof(NoteBusiness.DateSarResidM), "سررسید");
            AddColumn(nameof(NoteBusiness.Pirority), "اولویت");
            AddColumn(nameof(NoteBusiness.Status), "وضعیت");
            Controls.Add(DGrid);
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private void AddColumn(string property, string header)
        {
            DGrid.Columns.Add(new DataGridViewTextBoxColumn
            {
                DataPropertyName = property,
                Name = property,
                HeaderText = PacketParser.Utilities.GetTranslate(header)
            });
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
