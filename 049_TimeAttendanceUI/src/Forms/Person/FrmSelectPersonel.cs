using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using Serilog;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// The person list (Person.GetAllAsync): the search box filters it by name or code. Opened to pick
    /// (the contract, the agreed deduction, the department's manager), a double click or Select (Enter)
    /// closes with OK and SelectedPerson; the main window opens it to browse.
    /// </summary>
    public class FrmSelectPersonel : CacheBaseForm
    {
        private readonly DevComponents.DotNetBar.Controls.TextBoxX TxtSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
        private readonly DataGridView DGrid = new DataGridView();
        internal readonly DevComponents.DotNetBar.ButtonX BtnSelect = new DevComponents.DotNetBar.ButtonX();
        private List<TimeAttendanceDAL.Dal.DALNENORPerson.Person> _listData = new List<TimeAttendanceDAL.Dal.DALNENORPerson.Person>();
        private readonly CancellationTokenSource _loadDataToken = new CancellationTokenSource();

        public FrmSelectPersonel(string contextGuid, Font font) : this(contextGuid, false, font) { }

        public FrmSelectPersonel(string contextGuid, bool pIsSelect, Font font) : base(contextGuid, false)
        {
            Font = font ?? new Font("Tahoma", 8.25F);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            ClientSize = new Size(560, 420);
            Text = "انتخاب پرسنل";
            TxtSearch.Dock = DockStyle.Top;
            TxtSearch.TextChanged += (s, e) => ShowList();
            DGrid.Dock = DockStyle.Fill;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DGrid.Columns.Add("DGCode", "کد");
            DGrid.Columns.Add("DGName", "نام و نام خانوادگی");
            DGrid.CellDoubleClick += (s, e) => Select_Click(s, e);
            BtnSelect.Text = "انتخاب(Enter)";
            BtnSelect.Dock = DockStyle.Bottom;
            BtnSelect.Visible = pIsSelect;
            BtnSelect.Click += Select_Click;
            Controls.Add(DGrid);
            Controls.Add(TxtSearch);
            Controls.Add(BtnSelect);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) Close();
                else if (e.KeyCode == Keys.Enter && BtnSelect.Visible) Select_Click(s, e);
            };
            Load += async (s, e) => await LoadDataAsync(_loadDataToken.Token);
        }

        public TimeAttendanceDAL.Dal.DALNENORPerson.Person SelectedPerson { get; private set; }

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _listData = await TimeAttendanceDAL.Dal.DALNENORPerson.Person.GetAllAsync(ContextGuid, null, true, token);
                if (IsDisposed) return;
                ShowList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>The persons whose name or code holds the search text, by code.</summary>
        private void ShowList()
        {
            var text = TxtSearch.Text.Trim();
            DGrid.Rows.Clear();
            foreach (var person in _listData.Where(q => text == "" || (q.FullName ?? "").Contains(text)
                                                         || q.CodeTafsil.ToString().Contains(text)))
                DGrid.Rows[DGrid.Rows.Add(person.CodeTafsil, person.FullName)].Tag = person;
        }

        private void Select_Click(object sender, EventArgs e)
        {
            if (!BtnSelect.Visible || DGrid.CurrentRow?.Tag is not TimeAttendanceDAL.Dal.DALNENORPerson.Person person) return;
            SelectedPerson = person;
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            _loadDataToken.Cancel();
            base.Dispose(disposing);
        }
    }
}
