/*
 * Moein-code text box that works like the Kol box and loads its list from MoeinBusiness. It also
 * has a KolGuid property, and setting it starts a reload. Picking a Moein stores both its own Guid
 * and its Kol Guid.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Windows.Forms;
using System.Threading;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.MetaData;
using FormCustom;
using PacketParser.Utils;

namespace AccountingUi.Report.UC
{
	public class TextBoxCodeMoein : BaseTxtCode
	{
		protected Guid _kolGuid = Guid.Empty;

		public TextBoxCodeMoein() : base()
		{
		}

		public Guid KolGuid
		{
			get => _kolGuid;
			set
			{
				// An empty Guid is ignored: the stored value stays and no reload starts.
				if (value == Guid.Empty) return;
				_kolGuid = value;
				_searchToken?.Cancel();
				// Each reload cancels the shared token source before replacing it, so a stale load
				// that finishes later sees its token cancelled and skips binding.
				_searchToken = new CancellationTokenSource(6000);
				var tkn = _searchToken.Token;
				_ = Task.Run(() => LoadDataAsync("", tkn, Access));
			}
		}


		public override bool IsCodeValid()
		{
			// When exactly one row is left in the grid, that row's code column is copied into the
			// text.
			if (_dGrid.Rows.Count == 1) this.Text = _dGrid[_dgCode.Index, 0].Value.ToString();
			return false;
		}

		public override async void This_DoubleClick(object sender, EventArgs e)
		{
			var frm = new FRMKolMoein(ContextGuid, true, "", false);
			Utilities.CheckVisibility(this.FindForm());
			if (frm.ShowDialog(this) != DialogResult.OK) return;
			var c = await MoeinBusiness.GetAsync(ContextGuid, frm.SelectedMoeinGuid, "");
			// The Guid and Kol Guid come from the fetched record, not the dialog, so they match
			// the code written to the text.
			_guid = c.Guid;
			this.Text = c.Code.ToString();
			_kolGuid = c.KolGuid;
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
						e.Handled = true;
						if (_dGrid.Rows.Count > 0)
						{
							// Enter copies the code column of the current row into the text and
							// gives focus back to the box. Escape clears the text.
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
				var data = await MoeinBusiness.GetAllAsync(ContextGuid, search, token: token);

				//Wait for Handle creation
				while (!this.IsHandleCreated)
				{
					await Task.Delay(100);
					//it mean form clossed
					if (this.IsDisposed || token.IsCancellationRequested) return;
				}
				// The fetch may finish on a pool thread, so binding is posted to the UI thread,
				// which checks disposal and cancellation again first.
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
