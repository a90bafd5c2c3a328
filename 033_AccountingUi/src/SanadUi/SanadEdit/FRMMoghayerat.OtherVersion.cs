/*
 * Lists the rows returned by clsSanadMoghayerat.GetAllAsync in a grid and lets the user open the
 * selected document for editing, reloading the list after an edit is confirmed. Loading starts off
 * the UI thread on Load and after each confirmed edit, each time with its own token that cancels
 * after 60 seconds. The result is bound back on the UI thread through BeginInvoke.
 */
namespace AccountingUi.SanadUi.SanadEdit
{
    using AccountingDal.Access.Interfaces;
    using FormCustom;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class FRMMoghayerat : FormCustom.Cache.CacheBaseForm
    {
        public IMenuAccess Access { get; private set; }

        private async Task LoadDataAsync(CancellationToken token = default)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                var list = await clsSanadMoghayerat.GetAllAsync(ContextGuid);
                // ۳. مطمئن شویم فرم قابل دسترس است
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    await Task.Delay(100);

                // The loop above polls every 100 ms until the handle exists, because BeginInvoke
                // needs one; with a 60-second token that is at most about 600 polls before this
                // check returns.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // ۴. بایند کردن داده به BindingSource روی thread UI
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // GetAllAsync returns an empty list on failure, so an error clears the
                        // grid rather than leaving old rows.
                        SpFixSanadLevelBindingSource.DataSource = list?.ToSortableBindingList();
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        public FRMMoghayerat(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            InitializeComponent();
            Access = menu;
        }

        private async void BTNEdit_Click(object sender, EventArgs e)
        {
            try
            {
                if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null) return;
                // The cell value is unboxed to int, so the SanadNo column must hold an int;
                // anything else is caught and logged below.
                var sanadNo = (int)DGrid[dgSanadNo.Index, DGrid.CurrentRow.Index].Value;
                var frm     = await frmSanadNew.GetFactoryAsync(ContextGuid, sanadNo, Access);
                this.CheckVisibility();
                // Only an OK result triggers a reload; the reload task is not awaited, and
                // LoadDataAsync logs its own errors.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    var token = new CancellationTokenSource(60_000).Token;
                    Task.Run(() => LoadDataAsync(token));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRMMoghayerat_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        // KeyPreview is set in the designer, so Enter reaches the form even while
                        // the grid has focus.
                        BTNEdit.PerformClick();
                        break;
                    case Keys.Escape:
                        // Setting DialogResult closes the form when it was opened with ShowDialog.
                        DialogResult = DialogResult.Cancel;
                        break;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void FRMMoghayerat_Load(object sender, EventArgs e)
        {
            var token = new CancellationTokenSource(60_000).Token;
            Task.Run(() => LoadDataAsync(token));
        }
    }
}
