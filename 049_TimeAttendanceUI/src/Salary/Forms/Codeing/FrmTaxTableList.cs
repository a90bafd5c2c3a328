/*
 * Lists one year's tax brackets in a read-only grid and reloads it from the database on Load and
 * whenever the year box changes. Add and Edit open FrmTaxTable (Edit with the selected row's Id)
 * and reload the grid only when that form returns OK. Delete asks for confirmation first, then
 * removes the bracket and reloads. Every action takes its bracket from the grid's current row
 * through SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendanceUI.Salary.Forms.Codeing
{
    /// <summary>
    /// The monthly salary tax table of a year (the main window's tax table button): its brackets, from price to
    /// price with the percentage; add and edit open FrmTaxTable, delete removes the chosen bracket.
    /// </summary>
    public class FrmTaxTableList : BaseForm
    {
        /// <summary>
        /// The year is a Persian calendar year, limited here to 1300–1500.
        /// </summary>
        private readonly NumericUpDown NumYear = new NumericUpDown { Name = "NumYear", Minimum = 1300, Maximum = 1500, Dock = DockStyle.Top };
        private readonly DataGridView DGrid = new DataGridView
        {
            Name = "DGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly FlowLayoutPanel PanelButtons = new FlowLayoutPanel { Name = "PanelButtons", Dock = DockStyle.Bottom, Height = 34 };
        private readonly Button BTNADD = new Button { Name = "BTNADD", Text = "اضافه", AutoSize = true };
        private readonly Button BTNEdit = new Button { Name = "BTNEdit", Text = "ویرایش", AutoSize = true };
        private readonly Button BTNDelete = new Button { Name = "BTNDelete", Text = "حذف", AutoSize = true };

        /// <summary>
        /// Null when the grid has no current row, for example an empty year; Edit and Delete then
        /// do nothing.
        /// </summary>
        private TaxTable SelectedItem => DGrid.CurrentRow?.DataBoundItem as TaxTable;

        public FrmTaxTableList(string contextGuid, Font font) : base(contextGuid)
        {
            Name = nameof(FrmTaxTableList);
            Text = "جدول مالیات بر درآمد حقوق";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new Size(760, 480);
            DGrid.Font = font;
            // The format argument goes into each column's cell style. "N0" shows whole amounts
            // with group separators (1500000 as "1,500,000"), and null keeps the default
            // formatting.
            AddColumn(nameof(TaxTable.Year), "سال", null);
            AddColumn(nameof(TaxTable.FromPrice), "از مبلغ", "N0");
            AddColumn(nameof(TaxTable.ToPrice), "تا مبلغ", "N0");
            AddColumn(nameof(TaxTable.TaxPercentage), "درصد مالیات", null);
            AddColumn(nameof(TaxTable.StartDateCalture), "از تاریخ", null);
            AddColumn(nameof(TaxTable.EndDateCalture), "تا تاریخ", null);
            AddColumn(nameof(TaxTable.Description), "توضیحات", null);
            PanelButtons.Controls.AddRange(new Control[] { BTNADD, BTNEdit, BTNDelete });
            Controls.Add(DGrid);
            Controls.Add(NumYear);
            Controls.Add(PanelButtons);
            // The year is set before ValueChanged is attached, so this does not start a load; the
            // Load handler does the first one.
            NumYear.Value = new PersianCalendar().GetYear(DateTime.Now);
            NumYear.ValueChanged += async (s, e) => await LoadDataAsync();
            BTNADD.Click += async (s, e) => await OpenAsync(new FrmTaxTable(ContextGuid));
            // Edit opens FrmTaxTable with the selected bracket's Id, and only when a row is
            // current.
            BTNEdit.Click += async (s, e) => { if (SelectedItem != null) await OpenAsync(new FrmTaxTable(ContextGuid, SelectedItem.Id)); };
            BTNDelete.Click += BTNDelete_Click;
            Load += async (s, e) => await LoadDataAsync();
        }

        /// <summary>
        /// The nested DefaultCellStyle initializer sets Format on the column's existing style
        /// object instead of creating a new one.
        /// </summary>
        private void AddColumn(string property, string header, string format) =>
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = header, Name = property, DefaultCellStyle = { Format = format } });

        private async Task LoadDataAsync()
        {
            try
            {
                // Brackets are fetched for the year shown, cast to short to match the query.
                DGrid.DataSource = await TaxTable.GetAllAsync(ContextGuid, (short)NumYear.Value, default);
            }
            catch (Exception ex)
            {
                // After a failure the grid is bound to an empty list, so no rows from the previous
                // year stay on screen.
                DGrid.DataSource = new List<TaxTable>();
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task OpenAsync(FormCustom.Cache.CacheBaseForm frm)
        {
            // The list reloads only when the child form closes with OK, so a cancelled add or edit
            // leaves the grid as it is.
            if (await frm.ShowAsync(this) == DialogResult.OK)
                await LoadDataAsync();
            frm.Dispose();
        }

        private async void BTNDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The confirmation defaults to No (Button2), so pressing Enter does not delete.
                if (SelectedItem == null ||
                    MessageBox.Show(this, "براي حذف کردن مطمئن هستيد؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return;
                // The bracket is deleted first and the grid reloaded afterwards, so the removed
                // row disappears from view.
                await SelectedItem.DeleteAsync();
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
