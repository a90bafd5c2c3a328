/*
 * Shows the rows from clsSanadMoghayerat.GetAllAsync in a read-only grid and lets the user open
 * the selected document for editing. Loading runs on a thread-pool task, started once at Load and
 * again after each edit that returns OK, and each run gets its own 60-second token. Only the final
 * binding step is marshalled to the UI thread.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using FormCustom.Cache;
using Serilog;
using FormCustom;

namespace AccountingUi.SanadUi.SanadEdit;

public partial class FRMMoghayerat : CacheBaseForm
{
    public IMenuAccess Access { get; private set; }
    private async Task LoadDataAsync(CancellationToken token = default)
    {
        try
        {
            // Disposal and cancellation are checked again after every await, because the form can
            // close or the token can expire while the query runs.
            if (IsDisposed || token.IsCancellationRequested) return;
            var list = await clsSanadMoghayerat.GetAllAsync(ContextGuid);

            if (IsDisposed || token.IsCancellationRequested) return;
            // BeginInvoke needs a created window handle, so the loop polls every 100 ms until the
            // handle exists.
            while (!this.IsHandleCreated)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;
            }

            BeginInvoke(new System.Action(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // The data source is set on the UI thread, which replaces the previous rows in
                    // one step.
                    SpFixSanadLevelBindingSource.DataSource = list?.ToSortableBindingList();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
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
            if (DGrid.RowCount <= 0 || DGrid.CurrentRow == null)
            {
                return;
            }

            // The grid's SanadNo column supplies the id passed to the edit form; the cast requires
            // the cell to hold an int.
            var id = (int)DGrid[dgSanadNo.Index, DGrid.CurrentRow.Index].Value;
            var frm = await frmSanadNew.GetFactoryAsync(ContextGuid, id, Access);
            Utilities.CheckVisibility(this);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The list is reloaded only when the edit returned OK, so the grid reflects the
                // changes just made.
                var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
                _ = Task.Run(() => LoadDataAsync(token));
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FRMMoghayerat_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    BTNEdit.PerformClick();
                    break;
                case Keys.Escape:
                    // Setting DialogResult closes the form when it is shown modally.
                    DialogResult = DialogResult.Cancel;
                    break;
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private void FRMMoghayerat_Load(object sender, EventArgs e)
    {
        var token = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;
        _ = Task.Run(() => LoadDataAsync(token));
    }
}
