using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Cashier
{
    /// <summary>
    /// The customer groups (the cashier's default group is picked among them): lists the active groups,
    /// adds one by name (F2); OK (Enter, a double click) closes with OK so the caller reloads its groups.
    /// Written from its caller (frmCashierNew.ViewCashierGroup).
    /// </summary>
    public class FrmGroupMot : AccountingBaseForm
    {
        private readonly EnSystem _system;
        private readonly DataGridView DGrid;

        public CusGroupBusiness Current => (DGrid.CurrentRow?.DataBoundItem as Row)?.Item;

        public FrmGroupMot(string contextGuid, EnSystem system) : base(contextGuid)
        {
            _system = system;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Accept(); };
            var buttons = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            btnOk.Click += (s, e) => Accept();
            btnNew.Click += async (s, e) => await AddAsync();
            buttons.Controls.AddRange(new Control[] { btnOk, btnNew });
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "گروه های اشخاص", 500, 420);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter: e.Handled = true; Accept(); break;
                    case Keys.F2: e.Handled = true; await AddAsync(); break;
                    case Keys.Escape: Close(); break;
                }
            };
            Load += async (s, e) => await LoadDataAsync();
        }

        private void Accept()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await CusGroupBusiness.GetAllAsync(ContextGuid, _system, true, false);
                if (IsDisposed) return;
                DGrid.DataSource = (list ?? Enumerable.Empty<CusGroupBusiness>())
                    .Where(q => q.Guid != Guid.Empty)
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task AddAsync()
        {
            try
            {
                var txtName = new TextBox { Dock = DockStyle.Fill };
                using var frm = new Form();
                var table = ListFormParts.NewFieldTable(100);
                ListFormParts.AddRow(table, "نام گروه", txtName);
                ListFormParts.AddOkCancelBody(frm, table, "ثبت", () => { frm.DialogResult = DialogResult.OK; frm.Close(); return Task.CompletedTask; });
                ListFormParts.SetDialogLook(frm, "گروه جدید", 340, 130);
                if (frm.ShowDialog(this) != DialogResult.OK || string.IsNullOrWhiteSpace(txtName.Text)) return;
                var group = new CusGroupBusiness(ContextGuid) { Name = txtName.Text.Trim(), Status = true };
                var ret = await group.SaveAsync(_system, true, 0);
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, PacketParser.Utilities.GetTranslate("خطا در ثبت گروه"));
                    return;
                }
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            public CusGroupBusiness Item { get; set; }
            [DisplayName("نام گروه")] public string Name { get; set; }
        }
    }
}
