/*
 * Offers a code text box whose drop-down grid lists Tafsil records of the accounting system,
 * filtered by name. Picking a record through FRMTafsil_Main stores its guid and code. It then
 * reloads the grid under a fresh search token that expires after 6000 ms. A newer load cancels the
 * older one, so only the newest result reaches the grid.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.Tafsil;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace AccountingUi.Report.UC
{
    public class TextBoxCodeTafsil : BaseTxtCode
    {
        public TextBoxCodeTafsil() : base()
        {
        }
        public override bool IsCodeValid()
        {
            int cnt = _dGrid!.Rows.Count;
            return false;
        }
        /// <summary>
        /// The handler is async void and awaits the reload below, so the method ends only after
        /// LoadDataAsync finishes.
        /// </summary>
        public override async void This_DoubleClick(object? sender, EventArgs e)
        {
            var frm = new FRMTafsil_Main(ContextGuid, Access, "", null);
            FindForm().CheckVisibility();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // The guid is stored before the record is fetched, so it stays set even if the
                // fetch fails.
                _guid = frm.SelectedGuid;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, frm.SelectedGuid, "", CancellationToken.None);
                Text = tafsil.Code.ToString();
                // Cancels any load that is still running so that its result is dropped.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(6000);
                var tkn = _searchToken.Token;

                await Task.Run(async () => await LoadDataAsync("", tkn, Access));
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
                            // Reads the code column of the current row; a null cell throws and is
                            // logged by the catch below.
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
                Access = menu;
                // The search text goes into NameSearchString; no other filter field is set here.
                var filter = new TafsilFilter()
                {
                    NameSearchString = search
                };
                var data = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting,
                                                            filter, token);
                // Waits in 100 ms steps for a window handle, which BeginInvoke needs, and stops on
                // disposal or cancellation.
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
                        // Rechecked on the UI thread in case a newer load or disposal came in
                        // between.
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
