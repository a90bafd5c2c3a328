/*
 * Loads this customer's scripts from the web service when the form opens, using the user name,
 * password, source and device number given to the constructor. It shows each script as a `Row` in
 * an editable grid, and the check box starts from the script's own `IsChecked`. The run button
 * runs the checked scripts one after another against the context's SQL connection string. It then
 * opens the results dialog with the same script objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.SiteManagement.Classess;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.SiteManagement
{
    /// <summary>
    /// اجرای اسکریپت ها از طریق وب سرویس: the SQL scripts the web service holds for this customer;
    /// the checked ones run on the open fiscal year's database (each reports back to the service)
    /// and their outcome shows in the results window (FrmScripts_Results).
    /// </summary>
    public class FrmScripts : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly string _userName;
        private readonly string _password;
        private readonly ENSource _source;
        private readonly long _androidIme;
        /// <summary>
        /// Starts as an empty list so it is never null before the load finishes, and is replaced by
        /// the list the service returns.
        /// </summary>
        private List<ClsScripts> _scripts = new List<ClsScripts>();

        public FrmScripts(string contextGuid, string userName, string password, ENSource source, long androidIme) : base(contextGuid)
        {
            _userName = userName;
            _password = password;
            _source = source;
            _androidIme = androidIme;
            DGrid = ListFormParts.NewGrid();
            // The grid is made editable so the check boxes can be ticked.
            DGrid.ReadOnly = false;
            var buttons = ListFormParts.NewButtonBar();
            var btnRun = ListFormParts.NewButton("اجرای انتخاب شده ها", 140);
            btnRun.Click += async (s, e) => await RunCheckedAsync();
            buttons.Controls.Add(btnRun);
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "اسکریپت های وب سرویس", 800, 480);
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var res = await ClsScripts.GetAll(_userName, _password, _source, _androidIme);
                // The form may have been closed while the service call was awaited, so it stops
                // before touching disposed controls.
                if (IsDisposed)
                    return;
                if (res == null || res.HasError)
                {
                    // A null response has no message of its own, so the fixed fallback text is
                    // shown.
                    MessageBox.Show(this, res?.ErrorMessage ?? "ارتباط با وب سرویس برقرار نشد");
                    return;
                }
                _scripts = res.value ?? new List<ClsScripts>();
                // The grid is bound to a new `List<Row>` rather than to `_scripts`.
                // `RunCheckedAsync` casts `DataSource` back to `List<Row>`, so the binding must
                // stay of that type or nothing will run.
                DGrid.DataSource = _scripts.Select(q => new Row { Item = q, Checked = q.IsChecked, Date = q.DateSh, Description = q.Description }).ToList();
                // The column generated for the `Item` property is hidden, leaving only the check,
                // date and description columns.
                if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c)
                    c.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task RunCheckedAsync()
        {
            try
            {
                // Commits a check box that is still in edit mode, so the last click is already in
                // `Row.Checked` when the rows are filtered.
                DGrid.EndEdit();
                var rows = (DGrid.DataSource as List<Row>)?.Where(q => q.Checked).ToList() ?? new List<Row>();
                if (rows.Count == 0)
                    return;
                // Scripts run in grid order, one at a time. An exception from one stops the rest
                // and skips the results window, because the outer catch only logs it.
                foreach (var row in rows)
                    await row.Item.RunScript(_userName, _password, ContextGuid.GetSqlConnectionString());
                if (IsDisposed)
                    return;
                using var frm = new FrmScripts_Results(ContextGuid, rows.Select(q => q.Item).ToList());
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public ClsScripts Item { get; set; }
            [DisplayName("انتخاب")] public bool Checked { get; set; }
            [DisplayName("تاریخ")] public string Date { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
        }
    }
}
