using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI.Forms.Person;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// A list window of one lookup table the contract window picks from (written for this build: the contract window
    /// opens the service states FRMKHSTMain, the account kinds FrmTypeHesabMain and the banks FRMBankMain, which no
    /// part held): the rows by name and description with the list's search; Add and Edit open the row's window where
    /// it has one, Delete deletes the row, Select (when picking) closes with OK and the row in SelectedRow.
    /// </summary>
    public class LookupListMain<T> : FrmExtList where T : class
    {
        private readonly Func<CancellationToken, Task<List<T>>> _load;
        private readonly Func<T, Form> _editor;
        private readonly Func<T, CancellationToken, Task<bool>> _delete;
        private readonly Func<T, string> _name;
        private List<T> _list = new List<T>();
        protected readonly DevComponents.DotNetBar.Controls.DataGridViewX DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();

        protected LookupListMain(string contextGuid, bool isSelect, Font font, string caption,
            Func<CancellationToken, Task<List<T>>> load, Func<T, string> name, Func<T, Form> editor,
            Func<T, CancellationToken, Task<bool>> delete) : base(contextGuid)
        {
            _load = load;
            _name = name;
            _editor = editor;
            _delete = delete;
            Text = caption;
            if (font != null) Font = font;
            DGrid.Name = "DGrid";
            // The list windows' layout (as FRMTypeEmain's): the buttons on the left, the grid beside them.
            ClientSize = PanelEx1.Size = new Size(600, 442);
            DGrid.SetBounds(147, 78, 441, 330);
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.AutoGenerateColumns = false;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = caption, AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Desc", HeaderText = "توضیحات", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            PanelEx1.Controls.Add(DGrid);
            objDGrid = DGrid;
            BtnSelect.Visible = isSelect;
            BtnAdd.Visible = BtnEdit.Visible = editor != null;
            Add_Click += async (s, e) => await EditAsync(null);
            Edit_Click += async (s, e) => { if (SelectedRow != null) await EditAsync(SelectedRow); };
            Delete_Click += async (s, e) => await DeleteAsync();
        }

        public T SelectedRow => DGrid.CurrentRow?.DataBoundItem as T;

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadAsync();
        }

        private async Task LoadAsync()
        {
            try
            {
                _list = await _load(CancellationToken.None);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            Search();
        }

        protected override void Search()
        {
            string text = TxtSearch?.Text ?? "";
            DGrid.DataSource = _list.Where(q => (_name(q) ?? "").Contains(text)).ToList();
        }

        private async Task EditAsync(T row)
        {
            using (var form = _editor(row))
                if (form.ShowDialog(this) == DialogResult.OK)
                    await LoadAsync();
        }

        private async Task DeleteAsync()
        {
            if (SelectedRow == null || FMessageBox.Show("[مایل به حذف ردیف انتخاب شده هستید ؟]", "[هشدار]",
                    FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Question,
                    FMessageBox.FMessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
            try
            {
                await _delete(SelectedRow, CancellationToken.None);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            await LoadAsync();
        }
    }
}

namespace TimeAttendanceUI.Forms.Person.Khedmat
{
    /// <summary>The service states (وضعیت خدمت), added and edited in FRMKhST.</summary>
    public class FRMKHSTMain : LookupListMain<Per_Khedmat>
    {
        public FRMKHSTMain(string contextGuid, bool isSelect, Font font)
            : base(contextGuid, isSelect, font, "وضعیت خدمت", t => Per_Khedmat.SelectAllAsync(contextGuid, "", t), q => q.Name,
                row => row == null ? new FRMKhST(contextGuid) : new FRMKhST(contextGuid, row.ID),
                (row, t) => row.DeleteAsync(t))
        {
        }
    }
}

namespace TimeAttendanceUI.Forms.Person.TypeBankHesab
{
    /// <summary>The kinds of bank account, added and edited in FRMTypeHesab.</summary>
    public class FrmTypeHesabMain : LookupListMain<BankHesabType>
    {
        public FrmTypeHesabMain(string contextGuid, bool isSelect, Font font)
            : base(contextGuid, isSelect, font, "نوع حساب", t => BankHesabType.SelectAllAsync(contextGuid, "", t), q => q.Name,
                row => row == null ? new FRMTypeHesab(contextGuid) : new FRMTypeHesab(contextGuid, row),
                (row, t) => row.DeleteAsync(t))
        {
        }
    }
}

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>The banks the contract's account is in, to pick one (no window of a bank is in the tree).</summary>
    public class FRMBankMain : LookupListMain<Bank>
    {
        public FRMBankMain(string contextGuid, Font font)
            : base(contextGuid, true, font, "بانک", t => Bank.SelectAllAsync(contextGuid, "", t), q => q.Name, null,
                (row, t) => row.DeleteAsync(t))
        {
        }

        public Bank SelectedItem => SelectedRow;
    }
}
