/*
 * Lists the stored reports in a grid and routes every action, from buttons, keys or a double
 * click, through Run. Run awaits the job and sends any exception to the error log, so no fault
 * escapes an async void handler. Selected reads the report bound to the current row. Show opens
 * FrmFilter by the report's ID, while design passes the report object itself and saves it once the
 * filter window closes. Delete and import reload the grid afterwards; export leaves it as it is.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Reports;

namespace TimeAttendanceUI.ReportProducer
{
    /// <summary>
    /// The report producer (گزارش ساز): every stored report by title and description. Show (Enter, or a double
    /// click) opens the report's filter FrmFilter and prints it; design (F7) opens the filter on the report's layout in
    /// the designer and saves the layout; delete (Del); the reports go out to and come in from the ReportsHozor folder.
    /// </summary>
    public class FrmRPTGenMain : BaseForm
    {
        /// <summary>
        /// The font given by the caller, handed on to every FrmFilter opened here.
        /// </summary>
        private readonly Font _font;
        /// <summary>
        /// AutoGenerateColumns is false, so only the title and description columns added in the
        /// constructor are shown.
        /// </summary>
        private readonly DataGridView DGrid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly FlowLayoutPanel PanelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };

        public FrmRPTGenMain(string contextGuid, Font font) : base(contextGuid)
        {
            _font = font;
            Text = "گزارش ساز";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(760, 480);
            StartPosition = FormStartPosition.CenterParent;
            // KeyPreview lets the form's KeyDown see Enter, F7, Del and Esc even while the grid
            // has the focus.
            KeyPreview = true;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RPTGen.Title), HeaderText = "عنوان" });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RPTGen.Description), HeaderText = "شرح" });
            AddButton("[نمایش (Enter)]", (s, e) => Run(ShowReportAsync));
            AddButton("[طراحی (F7)]", (s, e) => Run(DesignAsync));
            AddButton("[حذف (Del)]", (s, e) => Run(DeleteAsync));
            AddButton("[ارسال به پوشه]", (s, e) => Run(() => RPTGen.SerializeALLAsync(ContextGuid)));
            // After import the grid is reloaded so the imported reports appear in it.
            AddButton("[دریافت از پوشه]", (s, e) => Run(async () => { await RPTGen.DeserializeALLAsync(ContextGuid); await LoadDataAsync(); }));
            AddButton("[خروج (Esc)]", (s, e) => Close());
            Controls.Add(DGrid);
            Controls.Add(PanelButtons);
            DGrid.DoubleClick += (s, e) => Run(ShowReportAsync);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) Run(ShowReportAsync);
                else if (e.KeyCode == Keys.F7) Run(DesignAsync);
                else if (e.KeyCode == Keys.Delete) Run(DeleteAsync);
                else if (e.KeyCode == Keys.Escape) Close();
            };
            // The first load goes through Run as well, so a failed read is logged and the grid
            // stays empty.
            Load += (s, e) => Run(LoadDataAsync);
        }

        private void AddButton(string text, EventHandler click)
        {
            var button = new DevComponents.DotNetBar.ButtonX { Text = text, Size = new Size(110, 30) };
            button.Click += click;
            PanelButtons.Controls.Add(button);
        }

        /// <summary>
        /// Null when there is no current row or its bound item is not an RPTGen; each action then
        /// returns without doing anything.
        /// </summary>
        private RPTGen Selected => DGrid.CurrentRow?.DataBoundItem as RPTGen;

        /// <summary>
        /// Every handler calls this and does not wait for it, so two jobs can run at the same time
        /// if they are started one after another quickly.
        /// </summary>
        private async void Run(Func<Task> job)
        {
            try
            {
                await job();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// When the read gives null, an empty list is bound instead, so the grid is cleared.
        /// </summary>
        private async Task LoadDataAsync() => DGrid.DataSource = await RPTGen.GetAllAsync(ContextGuid) ?? new List<RPTGen>();

        private async Task ShowReportAsync()
        {
            if (Selected == null) return;
            // Only the ID is passed here; design, by contrast, passes the whole report object.
            var frm = new FrmFilter(ContextGuid, Selected.ID, _font);
            await frm.ShowAsync(this);
            frm.Dispose();
        }

        private async Task DesignAsync()
        {
            if (!(Selected is RPTGen rpt)) return;
            var frm = new FrmFilter(ContextGuid, rpt, _font);
            await frm.ShowAsync(this);
            frm.Dispose();
            // The report is saved after the designer window closes, whether or not anything was
            // changed in it.
            await rpt.SaveAsync();
        }

        private async Task DeleteAsync()
        {
            if (!(Selected is RPTGen rpt)) return;
            // Only Yes deletes; any other answer leaves the report and the grid unchanged.
            if (MessageBox.Show(this, "[مایل به حذف گزارش انتخاب شده هستید ؟]", "هشدار", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            await rpt.DeleteAsync();
            await LoadDataAsync();
        }
    }
}
