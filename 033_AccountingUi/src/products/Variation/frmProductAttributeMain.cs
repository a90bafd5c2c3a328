/*
 * The grid lists every attribute, and the side panel edits one ProductAttributeBusiness held in
 * _current. Selecting a row fetches that attribute afresh and shows it. New replaces _current with
 * an empty one. Save writes the panel back into _current, matches its values to the typed lines,
 * stores it and reloads the grid on the saved row. When the form is opened on a given attribute,
 * the panel starts on it and a successful save ends the dialog instead of reloading. Loading and
 * saving exceptions are only logged, while a save result that carries an error is shown to the
 * user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Variation
{
    /// <summary>
    /// The product attributes (خصوصیات کالا، مانند رنگ و سایز) with their values. The attribute chosen in the list is
    /// edited in the panel beside it: its name, its values one per line and its state; New (F2) starts an empty one
    /// and Save (F5) stores it with its values (a value left out of the lines is removed from the attribute).
    /// </summary>
    public class frmProductAttributeMain : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly TextBox TXTName;
        private readonly TextBox TXTValues;
        private readonly CheckBox CHKStatus;
        /// <summary>
        /// The attribute the panel edits and Save writes into. OnLoad gives it a new empty
        /// attribute before anything is loaded.
        /// </summary>
        private ProductAttributeBusiness _current;
        /// <summary>
        /// Set only by the second constructor. When it is not null, the form works as a dialog for
        /// that one attribute.
        /// </summary>
        private readonly ProductAttributeBusiness _opened;

        public frmProductAttributeMain(string contextGuid) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid();
            // The grid is bound to Row objects, so every rebind recreates the columns. The Guid
            // column, kept only to find rows again, has to be hidden each time.
            DGrid.DataBindingComplete += (s, e) => { if (DGrid.Columns[nameof(Row.Guid)] is DataGridViewColumn c) c.Visible = false; };
            // Each change of the selected row reads that attribute with its values through
            // GetAsync, not from the row. Whatever was typed into the panel is replaced.
            DGrid.SelectionChanged += async (s, e) => await ShowCurrentAsync();

            var editor = new Panel { Dock = DockStyle.Left, Width = 300, Padding = new Padding(6) };
            TXTName = new TextBox { Dock = DockStyle.Top };
            TXTValues = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
            CHKStatus = new CheckBox { Dock = DockStyle.Bottom, Text = PacketParser.Utilities.GetTranslate("فعال"), Checked = true };
            // Docking is laid out from the last control added to the first, so the Fill box is
            // added first and each caption is added just after the box it heads. Top to bottom
            // this gives: name caption, name box, values caption, values box, with the check box
            // at the bottom.
            editor.Controls.Add(TXTValues);
            editor.Controls.Add(new Label { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("مقادیر (هر مقدار در یک سطر)"), Height = 22 });
            editor.Controls.Add(TXTName);
            editor.Controls.Add(new Label { Dock = DockStyle.Top, Text = PacketParser.Utilities.GetTranslate("نام خصوصیت"), Height = 22 });
            editor.Controls.Add(CHKStatus);

            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnSave = ListFormParts.NewButton("ثبت (F5)");
            btnNew.Click += (s, e) => NewAttribute();
            btnSave.Click += async (s, e) => await SaveAsync();
            buttons.Controls.AddRange(new Control[] { btnNew, btnSave });
            Controls.Add(DGrid);
            Controls.Add(editor);
            Controls.Add(buttons);

            ListFormParts.SetLook(this, "خصوصیات کالا", 820, 520);
            // F2 and F5 do the same as the New and Save buttons. Escape closes the form without
            // saving.
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2:
                        e.Handled = true;
                        NewAttribute();
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        await SaveAsync();
                        break;
                    case Keys.Escape:
                        Close();
                        break;
                }
            };
        }

        /// <summary>
        /// Opens on one attribute (the data check of attributes, frmProductAttributeError, edits the one at fault): a
        /// save that succeeds closes the window with OK.
        /// </summary>
        public frmProductAttributeMain(string contextGuid, ProductAttributeBusiness attribute) : this(contextGuid)
        {
            _opened = attribute;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // NewAttribute runs first so _current is never null, even when no attribute is opened
            // or selected.
            NewAttribute();
            if (_opened != null)
                ShowAttribute(_opened);
            // Guid.Empty matches no row, so a plain open leaves the grid's own selection as it is.
            await LoadDataAsync(_opened?.Guid ?? Guid.Empty);
        }

        private async Task LoadDataAsync(Guid current)
        {
            try
            {
                var list = await ProductAttributeBusiness.GetAllAsync(ContextGuid, null, Token);
                if (IsDisposed)
                    return;
                // A null list binds an empty grid. Rows sort by Ordinal, then Name: an attribute
                // with Ordinal 0 comes before one with Ordinal 1, whatever their names.
                var rows = (list ?? Enumerable.Empty<ProductAttributeReportBusiness>())
                    .OrderBy(q => q.Ordinal).ThenBy(q => q.Name)
                    .Select(q => new Row { Guid = q.Guid, Name = q.Name, Slug = q.Slug, Active = q.Status })
                    .ToList();
                DGrid.DataSource = rows;
                // FindIndex gives -1 when the Guid is not in the list, and the selection is then
                // left alone. Setting CurrentCell moves the selection, so SelectionChanged reloads
                // that attribute into the panel.
                var index = rows.FindIndex(q => q.Guid == current);
                if (index >= 0)
                    DGrid.CurrentCell = DGrid.Rows[index].Cells[nameof(Row.Name)];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void NewAttribute()
        {
            // A fresh Guid is given here, so the attribute already has its key when SaveAsync
            // creates its values with it as their master.
            _current = new ProductAttributeBusiness(ContextGuid) { Guid = Guid.NewGuid(), Status = true };
            TXTName.Text = TXTValues.Text = "";
            CHKStatus.Checked = true;
            TXTName.Focus();
        }

        private async Task ShowCurrentAsync()
        {
            try
            {
                if (DGrid.CurrentRow?.DataBoundItem is not Row row)
                    return;
                // A null result, or a form closed during the read, leaves the panel as it was.
                var attribute = await ProductAttributeBusiness.GetAsync(ContextGuid, row.Guid, Token);
                if (attribute == null || IsDisposed)
                    return;
                ShowAttribute(attribute);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void ShowAttribute(ProductAttributeBusiness attribute)
        {
            try
            {
                _current = attribute;
                TXTName.Text = attribute.Name;
                CHKStatus.Checked = attribute.Status;
                // Each value's Name goes on its own line. A null DetailList shows an empty box.
                TXTValues.Text = string.Join(Environment.NewLine,
                    (attribute.DetailList ?? (IReadOnlyCollection<ProductAttributeValueBusiness>)Array.Empty<ProductAttributeValueBusiness>())
                    .Select(q => q.Name));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                if (_current == null)
                    return;
                var name = PacketParser.Text.FixString(TXTName.Text).Trim();
                // The slug is rebuilt from the name only when the name changed or no slug exists.
                // A save that keeps the name keeps the stored slug.
                if (_current.Name != name || string.IsNullOrEmpty(_current.Slug))
                    _current.Slug = PacketParser.Text.WordPressFixSlugOrSku(name);
                _current.Name = name;
                _current.Status = CHKStatus.Checked;
                _current.Modified = DateTime.Now;

                // Each line is passed through FixString and trimmed, then blanks are dropped and
                // duplicates merged. Lines "Red", " Red ", "" and "Blue" give the values Red and
                // Blue.
                var values = TXTValues.Lines.Select(q => PacketParser.Text.FixString(q).Trim())
                    .Where(q => q.Length > 0).Distinct().ToList();
                // existing is a copy taken before any removal. Removing details therefore does not
                // change the list being walked, and the add step compares against the values the
                // attribute had at the start.
                var existing = _current.DetailList?.ToList() ?? new List<ProductAttributeValueBusiness>();
                // With stored values Red and Green and typed values Red and Blue, Green is
                // removed, Blue is added as a new value with a new Guid, and Red keeps its Guid. A
                // renamed value is therefore removed and added again, not edited.
                foreach (var old in existing.Where(q => !values.Contains(q.Name)))
                    await _current.RemoveDetailAsync(old.Guid, Token);
                foreach (var value in values.Where(v => existing.All(q => q.Name != v)))
                    await _current.AddDetailAsync(ProductAttributeValueBusiness.GenerateNew(ContextGuid, value, _current.Guid), Token);

                // The attribute is stored and sent to the server. A result with an error is shown
                // and leaves the form open with the panel as typed.
                var res = await _current.SaveAsync(EnSystem.Accounting, Token, sendToServer: true);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // In single-attribute mode, setting DialogResult ends the modal dialog with OK.
                if (_opened != null)
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
                // Reloading makes the grid show a new or renamed attribute and puts the selection
                // back on it.
                await LoadDataAsync(_current.Guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// One grid row. The DisplayName attributes give the column captions.
        /// </summary>
        private sealed class Row
        {
            public Guid Guid { get; set; }
            [DisplayName("نام خصوصیت")] public string Name { get; set; }
            [DisplayName("نامک")] public string Slug { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }
    }
}
