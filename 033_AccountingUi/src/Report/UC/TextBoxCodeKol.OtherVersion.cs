/*
 * Kol-code text box: the user picks a code from a selection dialog or from a grid filled by
 * KolBusiness. Each load runs on the thread pool with its own token from _searchToken and binds
 * the grid back on the UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Windows.Forms;
using System.Threading;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.MetaData;
using FormCustom;
using PacketParser.Utils;

namespace AccountingUi.Report.UC
{
	public class TextBoxCodeKol : BaseTxtCode
	{
		public TextBoxCodeKol() : base()
		{
		}

		public override bool IsCodeValid()
		{
			var count = _dGrid.Rows.Count;
			return false;
		}

		public override async void This_DoubleClick(object sender, EventArgs e)
		{
			var frm = new Hesab.Forms.KOL.FRMKolMain(ContextGuid);
			Utilities.CheckVisibility(this.FindForm());
			if (frm.ShowDialog(this) != DialogResult.OK) return;
			var c = KolBusiness.Get(ContextGuid, selectedGuid: frm.SelectedGuid);
			// If the lookup finds nothing, the text becomes null instead of throwing.
			this.Text = c?.Code.ToString();
			// Cancelling the previous source stops an older load from binding stale rows, and the
			// new source also cancels itself after 6000 ms.
			_searchToken?.Cancel();
			_searchToken = new CancellationTokenSource(6000);
			var tkn = _searchToken.Token;
			_ = Task.Run(() => LoadDataAsync("", tkn, Access));
		}

		public override void DGrid_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					case Keys.Return:
						// Marking Enter as handled keeps the grid from moving to the next row.
						e.Handled = true;
						if (_dGrid.Rows.Count > 0)
						{
							this.Text = _dGrid[_dgCode.Index, _dGrid.CurrentRow.Index].Value.ToString();
							this.Focus();
						}

						break;
					case Keys.Escape:
						this.Text = "";
						break;
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		public override async Task LoadDataAsync(string search, CancellationToken token, IMenuAccess menu)
		{

			try
			{
				Access = menu;
				var data = await KolBusiness.GetAllAsync(ContextGuid, search, token);

				//Wait for Handle creation
				while (!this.IsHandleCreated)
				{
					// BeginInvoke needs a window handle, so this polls every 100 ms. It gives up
					// once the control is disposed or the token is cancelled, which includes the
					// 6-second timeout.
					await Task.Delay(100);
					//it mean form clossed
					if (this.IsDisposed || token.IsCancellationRequested) return;
				}
				this.BeginInvoke(new Action(() =>
				{
					try
					{
						if (this.IsDisposed || token.IsCancellationRequested) return;
						_dGrid.DataSource = data?.ToSortableBindingList();
					}
					catch (Exception ex)
					{
						Serilog.Log.Error(ex, "");
					}
				}));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}

}
