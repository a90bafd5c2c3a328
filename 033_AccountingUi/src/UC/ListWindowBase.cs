using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.UC
{
    /// <summary>
    /// What the code-built list windows share (the CRM lists, the hotel lists): a read-only grid filled from the
    /// business layer when the window opens, a button bar, and, in select style, a double click that returns the row.
    /// Columns come either from the rows' own properties (keys and nested objects hidden) or from AddBoundColumn.
    /// </summary>
    public abstract class ListWindowBase : AccountingBaseForm
    {
        protected readonly DataGridView DGrid;
        protected readonly FlowLayoutPanel Buttons;

        /// <summary>True where the window was opened to pick a row: a double click returns it with OK.</summary>
        public bool SelectStyle { get; }
        public object SelectedRow { get; private set; }

        private Func<bool, Task> _edit;

        protected ListWindowBase(string contextGuid, string title, bool selectStyle = false)
            : this(contextGuid, title, 900, 520, centerParent: false, autoColumns: true, refreshButton: true, selectStyle: selectStyle)
        {
        }

        /// <summary>
        /// autoColumns: the columns come from the rows (technical ones hidden), else the window adds them with
        /// AddBoundColumn; refreshButton: a Reload button and F5.
        /// </summary>
        protected ListWindowBase(string contextGuid, string title, int width, int height, bool centerParent = true,
            bool autoColumns = false, bool refreshButton = false, bool selectStyle = false) : base(contextGuid)
        {
            SelectStyle = selectStyle;
            DGrid = ListFormParts.NewGrid(autoColumns);
            if (autoColumns)
                DGrid.DataBindingComplete += (s, e) => HideTechnicalColumns();
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await OnRowDoubleClickAsync(); };
            Buttons = ListFormParts.NewButtonBar();
            if (refreshButton)
            {
                var refresh = ListFormParts.NewButton("بازخوانی (F5)");
                refresh.Click += async (s, e) => await ReloadAsync();
                Buttons.Controls.Add(refresh);
            }
            Controls.Add(DGrid);
            Controls.Add(Buttons);
            ListFormParts.SetLook(this, title, width, height, centerParent);
            KeyDown += async (s, e) =>
            {
                if (refreshButton && e.KeyCode == Keys.F5) { e.Handled = true; await ReloadAsync(); }
                else if (e.KeyCode == Keys.Escape) Close();
            };
        }

        /// <summary>The rows to show, read from the business layer.</summary>
        protected abstract Task<IList> ReadAsync();

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await ReloadAsync();
        }

        protected async Task ReloadAsync()
        {
            try
            {
                var rows = await ReadAsync();
                if (!IsDisposed)
                    DGrid.DataSource = rows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected T Selected<T>() where T : class => DGrid.CurrentRow?.DataBoundItem as T;

        protected Button AddButton(string text, Func<Task> onClick)
        {
            var button = ListFormParts.NewButton(text);
            button.Click += async (s, e) =>
            {
                try { await onClick(); }
                catch (Exception ex) { Log.Error(ex, ""); }
            };
            Buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// New (F2) and Edit (F3, or a double click on a row): edit(true) makes a new row, edit(false) opens the
        /// current one.
        /// </summary>
        protected void AddNewEditButtons(Func<bool, Task> edit)
        {
            _edit = edit;
            AddButton("جدید (F2)", () => edit(true));
            AddButton("ویرایش (F3)", () => edit(false));
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F2) { e.Handled = true; await edit(true); }
                else if (e.KeyCode == Keys.F3) { e.Handled = true; await edit(false); }
            };
        }

        /// <summary>
        /// Delete of the current row: asks the usual question, runs remove (a save as inactive or a removal), shows
        /// its errors and reads the list again. Nothing happens where current finds no row.
        /// </summary>
        protected async Task RemoveConfirmedAsync<T>(Func<Task<T>> current, Func<T, Task<ReturnedSaveFuncInfo>> remove)
            where T : class
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var item = await current();
                if (item == null)
                    return;
                if (MessageBox.Show(@"آیا برای حذف کردن مطمئن هستید؟", @"هشدار", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                res.AddReturnedValue(await remove(item));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            if (res.HasError)
                await this.ShowReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            await ReloadAsync();
        }

        /// <summary>
        /// Delete after the question (translated) is answered yes: an error remove answers with is shown, else the
        /// list is read again.
        /// </summary>
        protected async Task RemoveAskedAsync(string question, Func<Task<ReturnedSaveFuncInfo>> remove)
        {
            try
            {
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate(question), Text, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                var res = await remove();
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// In select style the row goes back to the caller; otherwise Edit opens it where the window has one, else
        /// nothing happens unless overridden.
        /// </summary>
        protected virtual Task OnRowDoubleClickAsync()
        {
            if (SelectStyle && DGrid.CurrentRow?.DataBoundItem is object row)
            {
                SelectedRow = row;
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (!SelectStyle && _edit != null)
                return _edit(false);
            return Task.CompletedTask;
        }

        private void HideTechnicalColumns()
        {
            foreach (DataGridViewColumn column in DGrid.Columns)
            {
                var type = Nullable.GetUnderlyingType(column.ValueType ?? typeof(object)) ?? column.ValueType ?? typeof(object);
                var shown = type == typeof(string) || type == typeof(DateTime) || type == typeof(decimal) || type == typeof(bool)
                            || type.IsEnum || (type.IsPrimitive && type != typeof(IntPtr));
                if (!shown || column.DataPropertyName == "ContextGuid" || column.DataPropertyName.EndsWith("Id"))
                    column.Visible = false;
            }
        }
    }
}
