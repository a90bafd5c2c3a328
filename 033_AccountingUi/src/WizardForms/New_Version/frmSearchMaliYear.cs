using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using Serilog;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// The fiscal-year search of the year choice (FrmSelectMaliYear's search picture): lists the
    /// active years of SqlListMaliYears, narrowed by the typed text (year name, server or database),
    /// and closes with OK and SelectedGuid set to the year picked by double click, Enter or the
    /// select button.
    /// </summary>
    public class frmSearchMaliYear : Form
    {
        private readonly TextBox _txtSearch;
        private readonly ListBox _lstMaliYear;
        private readonly Button _btnSelect;
        private readonly Button _btnCancel;

        public Guid SelectedGuid { get; private set; } = Guid.Empty;

        public frmSearchMaliYear()
        {
            _txtSearch = new TextBox { Dock = DockStyle.Top };
            _lstMaliYear = new ListBox { Dock = DockStyle.Fill, DisplayMember = nameof(SqlMaliYears.MaliYearNameForDisplay), IntegralHeight = false };
            _btnSelect = new Button { Text = "انتخاب", Dock = DockStyle.Right, Width = 90 };
            _btnCancel = new Button { Text = "انصراف", Dock = DockStyle.Left, Width = 90, DialogResult = DialogResult.Cancel };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 32 };
            pnlButtons.Controls.Add(_btnSelect);
            pnlButtons.Controls.Add(_btnCancel);

            SuspendLayout();
            Controls.Add(_lstMaliYear);
            Controls.Add(_txtSearch);
            Controls.Add(pnlButtons);
            ClientSize = new Size(360, 300);
            Font = new Font("Tahoma", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Text = "جستجو در دوره های مالی";
            CancelButton = _btnCancel;
            ResumeLayout(false);

            _txtSearch.TextChanged += (s, e) => FillList();
            _txtSearch.KeyDown += TxtSearch_KeyDown;
            _lstMaliYear.DoubleClick += (s, e) => SelectCurrent();
            _lstMaliYear.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) SelectCurrent(); };
            _btnSelect.Click += (s, e) => SelectCurrent();
            Load += (s, e) => FillList();
        }

        /// <summary>Active years whose name, server or database holds the typed text, newest first.</summary>
        private void FillList()
        {
            try
            {
                var text = _txtSearch.Text.Trim();
                var list = SqlListMaliYears.ListMaliYearsInstance?.MaliYear?
                               .Where(p => p.ST)
                               .Where(p => text.Length == 0 ||
                                           Contains(p.MaliYearNameForDisplay, text) ||
                                           Contains(p.ServerName, text) ||
                                           Contains(p.DBName, text))
                               .OrderByDescending(p => p.CreateTime)
                               .ToList();
                _lstMaliYear.DataSource = list;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static bool Contains(string value, string text) =>
            value?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        private void TxtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Arrows move through the list while the search box keeps the focus; Enter picks.
            if (e.KeyCode == Keys.Down && _lstMaliYear.SelectedIndex < _lstMaliYear.Items.Count - 1)
                _lstMaliYear.SelectedIndex++;
            else if (e.KeyCode == Keys.Up && _lstMaliYear.SelectedIndex > 0)
                _lstMaliYear.SelectedIndex--;
            else if (e.KeyCode == Keys.Enter)
                SelectCurrent();
            else
                return;
            e.Handled = true;
        }

        /// <summary>No year in the list: the form stays open.</summary>
        private void SelectCurrent()
        {
            if (!(_lstMaliYear.SelectedItem is SqlMaliYears mali)) return;
            SelectedGuid = mali.Guid;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
