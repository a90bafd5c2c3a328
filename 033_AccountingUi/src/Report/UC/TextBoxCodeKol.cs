/*
 * Offers a code text box whose drop-down grid lists Kol records. Each load cancels the previous
 * search token and makes a new one that expires after 6000 ms, so only the latest load may fill
 * the grid. Double-clicking lets the user pick a record through FRMKolMain. Pressing Enter in the
 * grid copies the current row's code into the text and hides the grid.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.KOL;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace AccountingUi.Report.UC
{
    public class TextBoxCodeKol : BaseTxtCode
    {
        public TextBoxCodeKol() : base()
        {
        }
        public override bool IsCodeValid()
        {
            int cnt = _dGrid!.Rows.Count;
            return false;
        }

        public override void This_DoubleClick(object? sender, EventArgs e)
        {
            var frm = new FRMKolMain(ContextGuid, "");
            FindForm().CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The record is fetched synchronously by the chosen guid; when no record comes
                // back, Kol? sets Text to null.
                KolBusiness Kol = KolBusiness.Get(ContextGuid, frm.SelectedGuid, CancellationToken.None, "");
                Text = Kol?.Code.ToString();
                // Cancelling the old source makes a load that is still running drop its result,
                // because LoadDataAsync tests the token before it fills the grid.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(6000);
                var tkn = _searchToken.Token;

                // Fire and forget: the handler returns before the grid is refilled.
                _ = Task.Run(async () => await LoadDataAsync("", tkn, Access));
            }
        }
        public override void DGrid_KeyDown(object? sender, KeyEventArgs e)
        {
            try
            {

                switch (e.KeyCode)
                {
                    case Keys.Return:
                        e.Handled = true;
                        if (_dGrid!.Rows.Count > 0)
                        {
                            Text = _dGrid[_dgCode!.Index, _dGrid.CurrentRow!.Index].Value.ToString();
                            if (!string.IsNullOrEmpty(Text))
                            {
                                // The grid closes only when a non-empty code was taken; focus
                                // returns to the box either way.
                                _closeFlag = true;
                                _dGrid.Visible = false;
                            }
                            Focus();
                        }
                        break;
                    case Keys.Escape:
                        Text = "";
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override async Task LoadDataAsync(string search, CancellationToken token, IMenuAccess menu)
        {
            try
            {
                // Kept so that later reloads started by this control reuse the same access value.
                Access = menu;
                var data = await KolBusiness.GetAllAsync(ContextGuid, search,
                                                         token);
                // BeginInvoke needs a window handle, so the load polls every 100 ms until one
                // exists and gives up if the control is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                BeginInvoke(() =>
                {
                    try
                    {
                        // Rechecked on the UI thread, since a newer load or disposal may have
                        // happened after this call was queued.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        _dGrid!.DataSource = data?.ToSortableBindingList();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
