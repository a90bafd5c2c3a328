/*
 * Lists the product units in a grid and edits one of them in a side panel. _current is the unit
 * being edited: NewUnit sets it to a blank unit, a grid selection replaces it through ShowCurrent,
 * and Fill copies it into the inputs. SaveAsync copies the inputs back into _current, saves it,
 * and reloads the grid with the same unit selected again. In select mode only units with status
 * true are requested, and picking a row sets SelectedGuid and closes the form with OK.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Product.ProductsVahed
{
    /// <summary>
    /// The product units (واحدهای کالا): each unit with its description, whether it sells in fractions and its state.
    /// The unit chosen in the list is edited in the panel beside it; New (F2) starts an empty one and Save (F5) stores
    /// it (a unit is never removed, it is made inactive). Opened to pick one (selectMode), Enter or a double click
    /// closes with OK and SelectedGuid holds the unit.
    /// </summary>
    public class FRMProductsVahedMain : CacheBaseForm
    {
        private readonly bool _selectMode;
        private readonly DataGridView DGrid;
        private readonly TextBox TXTName;
        private readonly TextBox TXTDescription;
        private readonly CheckBox CHKDecimalSales;
        private readonly CheckBox CHKStatus;
        private PrdVahedBusiness _current;

        public Guid SelectedGuid { get; private set; }

        public FRMProductsVahedMain(string contextGuid, bool selectMode = false) : base(contextGuid)
        {
            _selectMode = selectMode;
            DGrid = ListFormParts.NewGrid();
            // Row.Item holds the business object behind each row, so its column is hidden once
            // binding creates it. The pattern match skips the step when that column is absent.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn c) c.Visible = false; };
            DGrid.SelectionChanged += (s, e) => ShowCurrent();
            // Header cells report RowIndex -1, so double-clicking a header selects nothing.
            DGrid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0 && _selectMode) SelectCurrent(); };

            var editor = new Panel { Dock = DockStyle.Left, Width = 260, Padding = new Padding(6) };
            TXTName = new TextBox { Dock = DockStyle.Top };
            TXTDescription = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 60 };
            CHKDecimalSales = new CheckBox { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("فروش اعشاری") };
            CHKStatus = new CheckBox { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("فعال"), Checked = true };
            // Top-docked controls are laid out from the last one added. The name label added last
            // therefore sits at the top, and the status box added first sits at the bottom.
            editor.Controls.Add(CHKStatus);
            editor.Controls.Add(CHKDecimalSales);
            editor.Controls.Add(TXTDescription);
            editor.Controls.Add(new Label { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("توضیحات"), Height = 22 });
            editor.Controls.Add(TXTName);
            editor.Controls.Add(new Label { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("نام واحد"), Height = 22 });

            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            var btnSelect = ListFormParts.NewButton("انتخاب");
            btnSelect.Visible = selectMode;
            btnNew.Click += (s, e) => NewUnit();
            btnSave.Click += async (s, e) => await SaveAsync();
            btnSelect.Click += (s, e) => SelectCurrent();
            buttons.Controls.AddRange(new Control[] { btnSelect, btnNew, btnSave });
            Controls.Add(DGrid);
            Controls.Add(editor);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "واحدهای کالا", 760, 480, centerParent: selectMode);
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        e.Handled = true;
                        NewUnit();
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        await SaveAsync();
                        break;
                    // Enter picks a unit only while the grid has focus, so pressing Enter in the
                    // editor's boxes never closes the form.
                    case Keys.Enter when _selectMode && DGrid.Focused:
                        e.Handled = true;
                        SelectCurrent();
                        break;
                    case Keys.Escape:
                        // Escape closes without setting DialogResult to OK, so SelectedGuid keeps
                        // its default empty Guid.
                        Close();
                        break;
                }
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The editor gets a blank unit before the list arrives. Binding the grid can then
            // select a row, which replaces it through ShowCurrent.
            NewUnit();
            await LoadDataAsync(Guid.Empty);
        }

        private async Task LoadDataAsync(Guid current)
        {
            try
            {
                // Select mode passes true for the status argument; otherwise null is passed.
                var list = await PrdVahedBusiness.GetAllAsync(ContextGuid, _selectMode ? true : null);
                // The form may have closed while the query ran, and its grid must not be touched
                // after that.
                if (IsDisposed)
                    return;
                // A null result binds as an empty list. Rows are sorted by unit name.
                var rows = (list ?? Enumerable.Empty<PrdVahedBusiness>())
                    .OrderBy(q => q.Name)
                    .Select(q => new Row { Item = q, Name = q.Name, Description = q.Description, DecimalSales = q.DecimalSales, Active = q.Status })
                    .ToList();
                DGrid.DataSource = rows;
                var index = rows.FindIndex(q => q.Item.Guid == current);
                // FindIndex returns -1 when no row has that Guid, and the grid selection is then
                // left as binding set it. Setting CurrentCell raises SelectionChanged, which loads
                // the found unit into the editor.
                if (index >= 0)
                    DGrid.CurrentCell = DGrid.Rows[index].Cells[nameof(Row.Name)];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void NewUnit()
        {
            // A fresh Guid is assigned so that after saving, LoadDataAsync can find and reselect
            // this unit.
            _current = new PrdVahedBusiness(ContextGuid) { Guid = Guid.NewGuid(), Status = true };
            Fill(_current);
            TXTName.Focus();
        }

        private void ShowCurrent()
        {
            // With no current row, for example an empty list, the editor keeps what it shows.
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            _current = row.Item;
            Fill(_current);
        }

        private void Fill(PrdVahedBusiness unit)
        {
            TXTName.Text = unit.Name;
            TXTDescription.Text = unit.Description;
            CHKDecimalSales.Checked = unit.DecimalSales;
            CHKStatus.Checked = unit.Status;
        }

        private async Task SaveAsync()
        {
            try
            {
                if (_current == null)
                    return;
                // Only the name is normalised and trimmed; the description is stored as typed.
                _current.Name = PacketParser.Text.FixString(TXTName.Text).Trim();
                _current.Description = TXTDescription.Text;
                _current.DecimalSales = CHKDecimalSales.Checked;
                _current.Status = CHKStatus.Checked;
                _current.Modified = DateTime.Now;
                var res = await _current.SaveAsync(EnSystem.Accounting, sendToServer: true);
                if (res.HasError)
                {
                    // On failure the grid is not reloaded, so the typed values stay in the editor
                    // for another try.
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Reloading with the saved Guid selects the saved unit again, including a unit
                // that was new.
                await LoadDataAsync(_current.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SelectCurrent()
        {
            if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                return;
            SelectedGuid = row.Item.Guid;
            // DialogResult is set before Close, so a ShowDialog caller sees OK and reads
            // SelectedGuid.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// A flat view of one unit for the grid. The DisplayName attributes supply the column
        /// headers.
        /// </summary>
        private sealed class Row
        {
            public PrdVahedBusiness Item { get; set; }
            [DisplayName("نام واحد")] public string Name { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
            [DisplayName("فروش اعشاری")] public bool DecimalSales { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
