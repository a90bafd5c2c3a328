/*
 * Offers a code text box whose drop-down grid lists Moein records and remembers the Kol guid of
 * the chosen one. Setting KolGuid, or picking a record through FRMKolMoein, cancels the previous
 * search token. It then starts a background reload under a new token that expires after 6000 ms.
 * LoadDataAsync fills the grid on the UI thread only while that token is still live and the
 * control is not disposed.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MoeinBusiness = EntityCache.Business.Accounting.MoeinBusiness;
namespace AccountingUi.Report.UC
{
    public class TextBoxCodeMoein : BaseTxtCode
    {
        /// <summary>
        /// Stays empty until a record is picked or KolGuid is set to a non-empty value.
        /// </summary>
        protected Guid _kolGuid = Guid.Empty;
        public TextBoxCodeMoein() : base()
        {
        }

        public Guid KolGuid
        {
            get
            {
                return _kolGuid;
            }
            set
            {
                // An empty guid is ignored: the stored value stays and no reload starts.
                if (value == Guid.Empty)
                    return;
                _kolGuid = value;
                // Cancelling first makes any earlier load that is still running discard its
                // result.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(6000);
                var tkn = _searchToken.Token;
                _ = Task.Run(async () => await LoadDataAsync("", tkn, Access));
            }
        }

        public override bool IsCodeValid()
        {
            // When the grid holds exactly one row, that row's code cell is copied into Text.
            if (_dGrid!.Rows.Count == 1)
                Text = _dGrid[_dgCode!.Index, 0].Value.ToString();
            return false;
        }

        /// <summary>
        /// The handler is async void, so it returns at the await and the UI stays responsive while
        /// the record loads.
        /// </summary>
        public override async void This_DoubleClick(object? sender, EventArgs e)
        {
            var frm = new FRMKolMoein(ContextGuid, true, "", false, null, null);
            FindForm().CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                var moein = await MoeinBusiness.GetAsync(ContextGuid, frm.SelectedMoeinGuid, "", CancellationToken.None);
                _guid = moein.Guid;
                Text = moein.Code.ToString();
                // This writes the field rather than KolGuid, so the setter's reload does not fire;
                // a single reload is started below instead.
                _kolGuid = moein.KolGuid;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(6000);
                var tkn = _searchToken.Token;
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
                            // Reads the code column of the current row; the catch logs any
                            // failure, such as a null cell.
                            Text = _dGrid[_dgCode!.Index, _dGrid.CurrentRow!.Index].Value.ToString();
                            if (!string.IsNullOrEmpty(Text))
                            {
                                _closeFlag = true;
                                _dGrid.Visible = false;
                            }
                            Focus();
                        }
                        break;
                    case Keys.Escape:
                        // Escape clears the code but leaves the grid as it is.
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
                Access = menu;
                var data = await MoeinBusiness.GetAllAsync(ContextGuid, search, null, null, token, true);
                // BeginInvoke needs a window handle, so the load polls every 100 ms until one
                // exists and stops early on disposal or cancellation.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(() =>
                {
                    try
                    {
                        // Rechecked on the UI thread, since a newer load may have cancelled this
                        // one after it was queued.
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // A null result clears the grid.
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
