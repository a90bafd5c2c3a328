using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.UC
{
    /// <summary>
    /// What the code-built list windows (frmTaxCurrency, FRMDecimalMain, FrmProductGroupSelectionMain, frmNoteMainNew)
    /// and the small dialogs share: their read-only grid and its bound columns, the button bar under it and the
    /// window's look; and the input dialogs' field table (a caption beside each control) and OK/Cancel bar.
    /// </summary>
    internal static class ListFormParts
    {
        /// <summary>A read-only grid filling its parent, one whole row selected at a time.</summary>
        public static DataGridView NewGrid(bool autoGenerateColumns = true) => new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            AutoGenerateColumns = autoGenerateColumns,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false,
            RightToLeft = RightToLeft.Yes
        };

        /// <summary>A column bound to the rows' property of that name, its header translated.</summary>
        public static void AddBoundColumn(this DataGridView grid, string property, string header)
            => grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = property, HeaderText = PacketParser.Utilities.GetTranslate(header), Name = property });

        /// <summary>The bar of buttons at the bottom, laid from the right.</summary>
        public static FlowLayoutPanel NewButtonBar()
            => new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };

        public static Button NewButton(string text, int width = 100)
            => new Button { Text = PacketParser.Utilities.GetTranslate(text), Width = width };

        /// <summary>The translated title, right-to-left layout, size and KeyPreview; centred on the parent where asked.</summary>
        public static void SetLook(Form form, string title, int width, int height, bool centerParent = true)
        {
            form.Text = PacketParser.Utilities.GetTranslate(title);
            form.RightToLeft = RightToLeft.Yes;
            form.RightToLeftLayout = true;
            if (centerParent)
                form.StartPosition = FormStartPosition.CenterParent;
            form.Size = new System.Drawing.Size(width, height);
            form.KeyPreview = true;
        }

        /// <summary>
        /// As SetLook, for a fixed dialog without maximise and minimise boxes; where clientArea the size is the
        /// client area's.
        /// </summary>
        public static void SetDialogLook(Form form, string title, int width, int height, bool centerParent = true,
            bool clientArea = false)
        {
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = form.MinimizeBox = false;
            SetLook(form, title, width, height, centerParent);
            if (clientArea)
                form.ClientSize = new System.Drawing.Size(width, height);
        }

        /// <summary>The input dialogs' two-column table: the captions labelWidth wide, their controls beside them.</summary>
        public static TableLayoutPanel NewFieldTable(int labelWidth)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, labelWidth));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            return table;
        }

        /// <summary>A caption (translated) and its control as the table's next row, or in that row where given.</summary>
        public static void AddRow(TableLayoutPanel table, string caption, Control control, int row = -1)
        {
            var label = new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            if (row < 0)
            {
                table.Controls.Add(label);
                table.Controls.Add(control);
            }
            else
            {
                table.Controls.Add(label, 0, row);
                table.Controls.Add(control, 1, row);
            }
        }

        /// <summary>
        /// The body of an input dialog with its OK and Cancel bar: OK and F5 run ok, Cancel closes with Cancel,
        /// Escape closes.
        /// </summary>
        public static void AddOkCancelBody(Form form, Control body, string okText, Func<Task> ok)
        {
            var buttons = NewButtonBar();
            var btnOk = NewButton(okText);
            var btnCancel = NewButton("انصراف");
            btnOk.Click += async (s, e) => await ok();
            btnCancel.Click += (s, e) => { form.DialogResult = DialogResult.Cancel; form.Close(); };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            form.Controls.Add(body);
            form.Controls.Add(buttons);
            form.KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    await ok();
                }
                else if (e.KeyCode == Keys.Escape)
                    form.Close();
            };
        }

        /// <summary>An input dialog's OK that saves: shows the save's errors and stays, or closes with OK.</summary>
        public static async Task SaveAndCloseAsync<T>(T form, Func<Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> save) where T : FormCustom.Cache.CacheBaseForm, PacketParser.Entities.Interfaces.INpDisposable
        {
            try
            {
                var res = await save();
                if (res.HasError)
                {
                    await form.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
                    return;
                }
                form.DialogResult = DialogResult.OK;
                form.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
