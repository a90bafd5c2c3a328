using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PayamakDAL.Business;
using Serilog;

namespace PayamakUi.Forms.FRMPhoneBook
{
    /// <summary>
    /// The contact titles list (عناوین مخاطبین), opened from the contact form beside its title box: it lists the
    /// PhoneBook_Title rows, adds a title typed in the box below the list and removes the current one. OK (double
    /// click or the select button) hands the chosen title's id back through ID.
    /// </summary>
    public class FRMPersonTitleMain : CacheBaseForm
    {
        private readonly DataGridView DGrid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
        private readonly TextBox TxtName = new TextBox { Dock = DockStyle.Fill };
        private readonly Button BtnAdd = new Button { Text = "افزودن", Dock = DockStyle.Right };
        private readonly Button BtnDelete = new Button { Text = "حذف", Dock = DockStyle.Right };
        private readonly Button BtnSelect = new Button { Text = "انتخاب", Dock = DockStyle.Right };

        public FRMPersonTitleMain(string contextGuid) : base(contextGuid)
        {
            Text = "عناوین مخاطبین";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Width = 420; Height = 420;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PhonBookTitle.Id), HeaderText = "کد", Width = 60 });
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(PhonBookTitle.Name), HeaderText = "عنوان", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bottom.Controls.AddRange(new Control[] { TxtName, BtnAdd, BtnDelete, BtnSelect });
            Controls.Add(DGrid);
            Controls.Add(bottom);
            BtnAdd.Click += async (s, e) => await RunAsync(() => new PhonBookTitle { Name = TxtName.Text.Trim() }.Save(), TxtName.Text.Trim() != "");
            BtnDelete.Click += async (s, e) => await RunAsync(() => new PhonBookTitle(ID).Delete(), ID > 0);
            BtnSelect.Click += (s, e) => { if (ID > 0) { DialogResult = DialogResult.OK; Close(); } };
            DGrid.DoubleClick += (s, e) => BtnSelect.PerformClick();
            Load += async (s, e) => await LoadDataAsync();
        }

        /// <summary>Id of the current row; 0 when the list is empty.</summary>
        public short ID => DGrid.CurrentRow?.DataBoundItem is PhonBookTitle title ? title.Id : (short)0;

        private async Task LoadDataAsync()
        {
            var ret = await PhonBookTitle.GetAll();
            if (!IsDisposed) DGrid.DataSource = ret.value;
        }

        private async Task RunAsync(Func<bool> work, bool allowed)
        {
            try
            {
                if (!allowed) return;
                if (await Task.Run(work)) TxtName.Clear();
                await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
