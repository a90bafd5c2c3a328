using FormCustom.Cache;
using Serilog;
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.UC
{
    /// <summary>
    /// What the code-built list windows of the CRM menus share (لیست‌های تماس، ویزیت، تیکت): a read-only grid filled
    /// from the business layer when the window opens, a button bar, and, in select style, a double click that returns
    /// the row. Columns come from the rows' own properties; keys and nested objects are hidden.
    /// </summary>
    public abstract class ListWindowBase : CacheBaseForm
    {
        protected readonly DataGridView DGrid;
        protected readonly FlowLayoutPanel Buttons;

        /// <summary>True where the window was opened to pick a row: a double click returns it with OK.</summary>
        public bool SelectStyle { get; }
        public object SelectedRow { get; private set; }

        protected ListWindowBase(string contextGuid, string title, bool selectStyle = false) : base(contextGuid)
        {
            SelectStyle = selectStyle;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) => HideTechnicalColumns();
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await OnRowDoubleClickAsync(); };
            Buttons = ListFormParts.NewButtonBar();
            var refresh = ListFormParts.NewButton("بازخوانی (F5)");
            refresh.Click += async (s, e) => await ReloadAsync();
            Buttons.Controls.Add(refresh);
            Controls.Add(DGrid);
            Controls.Add(Buttons);
            ListFormParts.SetLook(this, title, 900, 520, centerParent: false);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5) { e.Handled = true; await ReloadAsync(); }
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

        /// <summary>In select style the row goes back to the caller; otherwise nothing happens unless overridden.</summary>
        protected virtual Task OnRowDoubleClickAsync()
        {
            if (SelectStyle && DGrid.CurrentRow?.DataBoundItem is object row)
            {
                SelectedRow = row;
                DialogResult = DialogResult.OK;
                Close();
            }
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
