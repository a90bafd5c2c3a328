/*
 * Builds a right-to-left result window with a title label on top, a read-only full-row grid and a
 * hidden batch-fix button at the bottom. Rows come from the constructor or later from LoadRows,
 * and SetRows binds them from any thread. SetFix registers a per-row fix and shows the button.
 * FixAllAsync then runs that fix over every bound row in turn and closes with OK when none failed;
 * otherwise it shows the collected messages.
 */
using AccountingDal.Access.Interfaces;
using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// پایه پنجره‌های مغایرت که بازسازی اطلاعات باز می‌کند: عنوان مغایرت و جدول ردیف‌هایی که
    /// بررسی برگردانده است. اگر ردیف‌ها اصلاح‌شدنی باشند، دکمه اصلاح دسته‌ای هر ردیف را اصلاح می‌کند.
    /// </summary>
    public class frmMoghayeratListBase : AccountingBaseForm
    {
        protected readonly Label lblTitle = new Label();
        protected readonly DataGridView DGrid = new DataGridView();
        private readonly Button btnGroupUpdate = new Button();
        /// <summary>
        /// Null until SetFix is called, and FixAllAsync does nothing while it is null.
        /// </summary>
        private Func<object, Task<ReturnedSaveFuncInfo>> _fix;

        public IMenuAccess Access { get; protected set; }

        protected frmMoghayeratListBase(string contextGuid, string title, IList rows, IMenuAccess access = null) : base(contextGuid)
        {
            Access = access;
            // Only the first title line becomes the caption: for "[A]\r\n[B]" the split gives
            // "[A]\r", which is trimmed to "[A]", while the label shows both lines.
            Text = title.Split('\n')[0].Trim();
            RightToLeft = RightToLeft.Yes;
            ClientSize = new Size(887, 450);
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = Color.IndianRed;

            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 67;
            lblTitle.Font = new Font("B Titr", 14.25F, FontStyle.Bold);
            lblTitle.TextAlign = ContentAlignment.TopCenter;
            lblTitle.Text = title;

            DGrid.Dock = DockStyle.Fill;
            DGrid.ReadOnly = true;
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;

            btnGroupUpdate.Dock = DockStyle.Bottom;
            btnGroupUpdate.Text = "[اصلاح دسته ای]";
            btnGroupUpdate.Visible = false;
            btnGroupUpdate.Click += async (s, e) => await FixAllAsync();

            // Docked controls are laid out last-added first, so the label and button take their
            // edges before the grid fills the space left.
            Controls.Add(DGrid);
            Controls.Add(btnGroupUpdate);
            Controls.Add(lblTitle);
            SetRows(rows);
        }

        /// <summary>ردیف‌ها را در جدول می‌گذارد؛ از هر رشته‌ای صدا زده شود.</summary>
        protected void SetRows(IList rows)
        {
            if (IsDisposed) return;
            // Off the UI thread, the call is re-posted to the UI thread and this call returns at
            // once.
            if (InvokeRequired) { BeginInvoke(new Action(() => SetRows(rows))); return; }
            DGrid.DataSource = rows;
        }

        /// <summary>ردیف‌ها را از بررسی خود پنجره می‌خواند و در جدول می‌گذارد (پنجره‌ای که بی ردیف باز شده).</summary>
        protected async void LoadRows<T>(Func<Task<System.Collections.Generic.List<T>>> load)
        {
            // LoadRows is async void, so a failing load is only logged and the grid keeps its old
            // rows.
            try
            {
                SetRows(await load());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>اصلاح یک ردیف را معرفی می‌کند و دکمه اصلاح دسته‌ای را نشان می‌دهد.</summary>
        protected void SetFix<T>(Func<T, Task<ReturnedSaveFuncInfo>> fix)
        {
            // Wraps the typed fix for the untyped loop. A row not of type T throws
            // InvalidCastException, which FixAllAsync catches and logs.
            _fix = row => fix((T)row);
            btnGroupUpdate.Visible = true;
        }

        private async Task FixAllAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                btnGroupUpdate.Enabled = false;
                // The rows are copied first, so the loop works on a snapshot of the bound data.
                var rows = (DGrid.DataSource as IList)?.Cast<object>().ToList();
                // This early return still runs finally, which re-enables the button.
                if (_fix == null || rows == null || rows.Count == 0) return;
                foreach (var row in rows)
                    res.AddReturnedValue(await _fix(row));
                if (!res.HasError)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                // Reached only when some row failed, so the window stays open.
                await this.ShowInvokedReturnedSavedFuncInfoAsync(res, "پیغام سیستم");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Skipped once the window is disposed.
                if (!IsDisposed) btnGroupUpdate.Enabled = true;
            }
        }
    }
}
