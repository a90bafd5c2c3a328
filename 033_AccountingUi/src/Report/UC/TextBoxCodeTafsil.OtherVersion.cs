/*
 * Tafsil-code text box with the same dialog-or-grid flow. It loads its list from TafsilBusiness
 * for the Accounting system and passes the search text as a name filter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Windows.Forms;
using System.Threading;
using AccountingDal.Access.Interfaces;
using AccountingDal.Models.Accounting;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.MetaData;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Utils;

namespace AccountingUi.Report.UC
{
	public class TextBoxCodeTafsil : BaseTxtCode
	{
		public TextBoxCodeTafsil() : base()
		{
		}

		public override bool IsCodeValid()
		{
			var count = _dGrid.Rows.Count;
			return false;
		}

		public override async void This_DoubleClick(object sender, EventArgs e)
		{
			// The dialog gets the current Access and is limited to the JustTafsil relation level.
			var frm = new FRMTafsil_Main(ContextGuid, Access, relationLevel: EnMoeinTafsilRelationLevel.JustTafsil);
			Utilities.CheckVisibility(this.FindForm());
			if (frm.ShowDialog(this) != DialogResult.OK) return;
			// The selected Guid is taken straight from the dialog, before the record is fetched
			// for its code.
			_guid = frm.SelectedGuid;
			var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, frm.SelectedGuid, "");
			this.Text = tafsil.Code.ToString();

			_searchToken?.Cancel();
			_searchToken = new CancellationTokenSource(6000);
			var tkn = _searchToken.Token;
			// The handler awaits the load, so it resumes once the fetch completes and the grid
			// binding has been posted, not once the binding has run.
			await Task.Run(() => LoadDataAsync("", tkn, Access));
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
				// The search string is applied only through NameSearchString.
				TafsilFilter filter = new TafsilFilter()
				{
					NameSearchString = search
				};
				var data = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, filter, token);

				//Wait for Handle creation
				while (!this.IsHandleCreated)
				{
					await Task.Delay(100);
					//it mean form clossed
					if (this.IsDisposed || token.IsCancellationRequested) return;
				}
				this.BeginInvoke(new Action(() =>
				{
					try
					{
						if (this.IsDisposed || token.IsCancellationRequested) return;
						// A null result sets the grid's DataSource to null instead of throwing.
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
				// Any exception from the fetch or the handle wait is logged and swallowed, so the
				// awaiting handler never sees it.
				Serilog.Log.Error(ex, "");
			}
		}


	}

}
