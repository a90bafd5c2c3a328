/*
 * Drives a Windows Forms screen with two cheque grids, DGCheckM for received cheques and DGCheckSH
 * for paid ones, where the user ticks rows, filters and searches, and hands the chosen records
 * back to a caller. Each kind of background job has its own CancellationTokenSource, and the
 * handlers shown cancel the previous source and create a new 60-second one before starting work
 * through Task.Run or a Waiter. The selection methods read each grid's tick and guid columns and
 * fetch business objects by ContextGuid and guid. When nothing is ticked they fall back to the
 * current row. Dispose cancels every token source before disposing components and the base form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Setting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.LkService;
using FormCustom;
using FormCustom.LockService.Class;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.LkService;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Check.Check;

public partial class FRMCheck : AccountingBaseForm
{
	/// <summary>
	/// One source per kind of job, so restarting one kind of work cancels only the earlier run of
	/// that same kind.
	/// </summary>
	private CancellationTokenSource _ChequeSh_LoadToken = new CancellationTokenSource();

	private CancellationTokenSource _ChequeM_LoadToken = new CancellationTokenSource();

	private CancellationTokenSource _ChequeSh_SearchToken = new CancellationTokenSource();

	private CancellationTokenSource _ChequeM_SearchToken = new CancellationTokenSource();

	private CancellationTokenSource _loadChequeDetailToken = new CancellationTokenSource();

	private CancellationTokenSource _setUiFilterToken = new CancellationTokenSource();

	private CancellationTokenSource _refreshChequeMToken = new CancellationTokenSource();

	/// <summary>
	/// Nullable status that starts as DarJarian.
	/// </summary>
	private ENUMCheck? _st = ENUMCheck.DarJarian;

	/// <summary>
	/// Criteria for the received-cheque list. AdvanceFilter replaces it as a whole, and Uc_OnClick
	/// clears single fields of it. The private setter keeps these swaps inside this form.
	/// </summary>
	public ReceptionChequeFilter FilterChequeM
	{
		get;
		private set;
	} = new ReceptionChequeFilter();


	/// <summary>
	/// Criteria for the paid-cheque list. The private setter means only this form can replace it.
	/// </summary>
	public PardakhtChequeFilter FilterChequeSh
	{
		get;
		private set;
	} = new PardakhtChequeFilter();


	/// <summary>
	/// Reads the grid on the UI thread through BeginInvoke and waits on a TaskCompletionSource that
	/// the lambda completes in its finally block. The records therefore reach the outer method
	/// through the shared selectedlistCheckM list, not through the lambda's own return value. It
	/// returns null when nothing was found or on error.
	/// </summary>
	public async Task<List<ReceptionCheckBusiness>> CheckMGetSelectedListAsync()
	{
		List<ReceptionCheckBusiness> selectedlistCheckM;
		TaskCompletionSource<bool> tsk;
		try
		{
			selectedlistCheckM = new List<ReceptionCheckBusiness>();
			// Signalled once the UI-thread lambda has finished all of its awaits or has thrown.
			tsk = new TaskCompletionSource<bool>();
			BeginInvoke(new Func<Task<List<ReceptionCheckBusiness>>>(async () =>
			{
				try
				{
					ReceptionCheckBusiness checkMBusiness;
					List<Guid> list = new List<Guid>();
					// On an empty grid the lambda exits at once. The finally block still signals,
					// and the outer method returns null because the list stays empty.
					if (DGCheckM.RowCount == 0)
					{
						return new List<ReceptionCheckBusiness>();
					}
					for (int i = 0; i <= DGCheckM.RowCount - 1; i++)
					{
						// A null tick cell counts as unticked.
						if (DGCheckM[dgR_Checked.Index, i].Value != null && (bool)DGCheckM[dgR_Checked.Index, i].Value)
						{
							list.Add((Guid)DGCheckM[dgR_Guid.Index, i].Value);
						}
					}
					if (list.Count > 0)
					{
						foreach (Guid item in list)
						{
							// Skips guids whose records are already in the list, so ticked rows A,
							// B, A give two lookups at most.
							if (!selectedlistCheckM.Select((ReceptionCheckBusiness q) => q.Guid).Contains(item))
							{
								// A lookup that returns null is dropped, and no message is shown.
								checkMBusiness = await ReceptionCheckBusiness.GetAsync(ContextGuid, item);
								if (checkMBusiness != null)
								{
									selectedlistCheckM.Add(checkMBusiness);
								}
							}
						}
						return selectedlistCheckM?.Distinct()?.ToList();
					}
					// Reached only when no row is ticked. The current row's record is then used,
					// so pressing Enter on a single row still yields one record.
					if (selectedlistCheckM.Count == 0 && DGCheckM.RowCount > 0 && DGCheckM.CurrentRow != null && DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value != null)
					{
						checkMBusiness = await ReceptionCheckBusiness.GetAsync(ContextGuid, (Guid)DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value);
						if (checkMBusiness != null)
						{
							selectedlistCheckM.Add(checkMBusiness);
						}
					}

				}
				catch (Exception ex3)
				{
					Exception exception6 = ex3;
					Log.Error(exception6, "");

				}
				finally
				{
					// Signals in finally so the outer await completes even if a lookup throws.
					tsk.TrySetResult(result: true);
				}

				if (!(selectedlistCheckM?.Any() ?? false))
				{
					return null;
				}
				return selectedlistCheckM.Distinct().ToList();
			}));
			await tsk.Task;
			// An empty result becomes null rather than an empty list, so callers must test for
			// null.
			if (!(selectedlistCheckM?.Any() ?? false))
			{
				return null;
			}
			return selectedlistCheckM.Distinct().ToList();
		}
		catch (Exception ex3)
		{
			Exception exception6 = ex3;
			Log.Error(exception6, "");
			return null;

		}
	}

	/// <summary>
	/// Paints ticked rows Aqua and resets other rows to White. It then recomputes the count and sum
	/// of ticked rows and of all rows for the four labels. Example: rows priced 1,000, 2,000 and
	/// 3,000 with the first and third ticked give 2 items and 4,000 selected, and 3 items and 6,000
	/// in all. A null tick or price cell makes its cast throw; the error is logged and the labels
	/// keep their old text.
	/// </summary>
	private void RefreshSelectionListSh()
	{
		try
		{
			decimal sumOfAll = 0.0m;
			int selectedCount = 0;
			decimal selectedSum = 0.0m;
			DGCheckSH.MultiSelect = true;
			for (int i = 0; i <= DGCheckSH.RowCount - 1; i++)
			{
				if ((bool)DGCheckSH[DGCheckSH_Check.Index, i].Value)
				{
					DGCheckSH.Rows[i].DefaultCellStyle.BackColor = Color.Aqua;
					selectedSum += (decimal)DGCheckSH[dgP_Price.Index, i].Value;
					selectedCount++;
				}
				else if (DGCheckSH.Rows[i].DefaultCellStyle.BackColor != Color.White)
				{
					DGCheckSH.Rows[i].DefaultCellStyle.BackColor = Color.White;
				}
			}
			for (int j = 0; j <= DGCheckSH.RowCount - 1; j++)
			{
				sumOfAll += (decimal)DGCheckSH[dgP_Price.Index, j].Value;
			}
			// N0 formats with thousand separators and no decimals before the text goes through
			// GetTranslate.
			LBLSHCountOFSelected.Text = Utilities.GetTranslate($"{selectedCount:N0} فقره");
			LBLSHSelectedSum.Text = Utilities.GetTranslate($"{selectedSum:N0} ریال ");
			LBLSHCountOFAll.Text = Utilities.GetTranslate($"{DGCheckSH.RowCount:N0} فقره");
			LBLSHSumOFAll.Text = Utilities.GetTranslate($"{sumOfAll:N0} ریال ");
		}
		catch (Exception ex5)
		{
			Exception exception6 = ex5;
			Log.Error(exception6, "");
		}
	}

	/// <summary>
	/// Sets Access before SetUi so that SetUi can see the menu permissions. A failure during setup
	/// is logged and the form is still constructed.
	/// </summary>
	public FRMCheck(string contextGuid, AccountingDal.Access.Interfaces.IMenuAccess _menu)
		: base(contextGuid)
	{
		try
		{
			InitializeComponent();
			Access = _menu;
			new ToolTip().SetToolTip(picChequeMFilter, Utilities.GetTranslate("جستجوی پیشرفته (Ctrl+F)"));
			SetUi();
		}
		catch (Exception ex4)
		{
			Exception exception5 = ex4;
			Log.Error(exception5, "");

		}
	}

	/// <summary>
	/// Used when the caller supplies a list of guids. The list is stored in _checkList and the
	/// advanced-filter picture is disabled, so the user cannot widen the preset set.
	/// </summary>
	public FRMCheck(string contextGuid, List<Guid> list, AccountingDal.Access.Interfaces.IMenuAccess _menu)
		: base(contextGuid)
	{
		try
		{
			InitializeComponent();
			picChequeMFilter.Enabled = false;
			Access = _menu;
			_checkList = list;
			SetUi();
		}
		catch (Exception ex4)
		{
			Exception exception5 = ex4;
			Log.Error(exception5, "");

		}
	}

	/// <summary>
	/// Reads DGCheckSH directly without BeginInvoke, so it relies on being called on the UI thread.
	/// Each ticked row triggers its own lookup. It returns an empty list for an empty grid and null
	/// on any exception.
	/// </summary>
	public async Task<IEnumerable<PardakhtCheckShBusiness>> CheckShGetSelectedListAsync()
	{
		try
		{
			List<PardakhtCheckShBusiness> list = new List<PardakhtCheckShBusiness>();
			if (DGCheckSH.RowCount == 0)
			{
				return list;
			}
			for (int i = 0; i <= DGCheckSH.RowCount - 1; i++)
			{
				if ((bool)DGCheckSH[DGCheckSH_Check.Index, i].Value)
				{
					Guid guid = (Guid)DGCheckSH[dgP_Guid.Index, i].Value;
					PardakhtCheckShBusiness pardakhtCheckShBusiness = await PardakhtCheckShBusiness.GetAsync(ContextGuid, guid);
					if (pardakhtCheckShBusiness != null)
					{
						list.Add(pardakhtCheckShBusiness);
					}
				}
			}
			// Used only when nothing is ticked: the current row alone is returned.
			if (list.Count == 0 && DGCheckSH.RowCount > 0 && DGCheckSH.CurrentRow != null)
			{
				Guid guid = (Guid)DGCheckSH[dgP_Guid.Index, DGCheckSH.CurrentRow.Index].Value;
				PardakhtCheckShBusiness pardakhtCheckShBusiness = await PardakhtCheckShBusiness.GetAsync(ContextGuid, guid);
				if (pardakhtCheckShBusiness != null)
				{
					list.Add(pardakhtCheckShBusiness);
				}
			}
			return list;
		}
		catch (Exception ex5)
		{
			Exception exception6 = ex5;
			Log.Error(exception6, "");
			return null;

		}
	}

	private string VisitorCheck_Numbers()
	{
		return null;
	}

	/// <summary>
	/// The _isDisposed flag makes a second call return at once. Cancelling the sources lets running
	/// loads and searches see cancellation. Nulling the fields turns later ?. calls in handlers
	/// into no-ops.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		try
		{
			if (_isDisposed)
			{
				return;
			}
			_isDisposed = true;
			_ChequeSh_LoadToken?.Cancel();
			_ChequeSh_LoadToken?.Dispose();
			_ChequeSh_LoadToken = null;
			_ChequeM_LoadToken?.Cancel();
			_ChequeM_LoadToken?.Dispose();
			_ChequeM_LoadToken = null;
			_ChequeSh_SearchToken?.Cancel();
			_ChequeSh_SearchToken?.Dispose();
			_ChequeSh_SearchToken = null;
			_ChequeM_SearchToken?.Cancel();
			_ChequeM_SearchToken?.Dispose();
			_ChequeM_SearchToken = null;
			_loadChequeDetailToken?.Cancel();
			_loadChequeDetailToken = null;
			_refreshChequeMToken?.Cancel();
			_refreshChequeMToken = null;
			_refreshChequeMToken?.Cancel();
			_refreshChequeMToken = null;
			_setUiFilterToken?.Cancel();
			_setUiFilterToken = null;
			_ChequeM_SearchToken?.Dispose();
			_ChequeM_SearchToken = null;
			components?.Dispose();
			base.Dispose(disposing);
		}
		catch (Exception ex5)
		{
			Exception exception6 = ex5;
			Log.Error(exception6, "");
		}
	}

	/// <summary>
	/// RightAlign lays out the right-to-left text. On a failure the method returns No, so callers
	/// treat the question as declined.
	/// </summary>
	private DialogResult ShowMessage(string message)
	{
		try
		{
			return MessageBox.Show(message, Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
		}
		catch (Exception ex2)
		{
			Exception exception3 = ex2;
			Log.Error(exception3, "");
			return DialogResult.No;
		}
	}

	/// <summary>
	/// The sender's Name chooses which FilterChequeM field to clear. Any other non-empty name
	/// clears nothing but still restarts the filter UI and the received-cheque load. An empty name
	/// returns before any reload.
	/// </summary>
	private void Uc_OnClick(object sender, EventArgs e)
	{
		try
		{
			// The cast throws if the sender is not a UcFilterDetails; that error is caught and
			// logged.
			string name = ((Control)(UcFilterDetails)sender).Name;
			if (string.IsNullOrEmpty(name))
			{
				return;
			}
			if (!(name == "Uc_TafsilGuid"))
			{
				if (name == "Uc_DebitTafsilGuid")
				{
					FilterChequeM.DebitTafsilGuid = null;
				}
				else if (name == "Uc_IsSayadiRegistered")
				{
					FilterChequeM.IsSayadiRegistered = null;
				}
			}
			else
			{
				FilterChequeM.TafsilGuid = null;
			}
			_setUiFilterToken?.Cancel();
			// Setting 60000 ms makes the source cancel itself after 60 seconds even if no new
			// request arrives.
			_setUiFilterToken = new CancellationTokenSource(60000);
			// Copying the token into a local keeps the task bound to this source even after a
			// later click replaces the field.
			CancellationToken token = _setUiFilterToken.Token;
			Task.Run(() => SetFilterUiAsync(token));
			_ChequeM_LoadToken?.Cancel();
			_ChequeM_LoadToken = new CancellationTokenSource(60000);
			CancellationToken token2 = _ChequeM_LoadToken.Token;
			Task.Run(() => LoadData_CheckMAsync(token2));
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	/// <summary>
	/// Passes the current filter, StatusCheckM and Access to a modal dialog. Only an OK result
	/// replaces FilterChequeM and restarts the filter UI and the load; any other result leaves both
	/// untouched.
	/// </summary>
	private void AdvanceFilter()
	{
		try
		{
			frmChequeMFilter frmChequeMFilter = new frmChequeMFilter(ContextGuid, FilterChequeM, StatusCheckM, Access);
			if (frmChequeMFilter.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}
			FilterChequeM = frmChequeMFilter.Filter;
			_setUiFilterToken?.Cancel();
			_setUiFilterToken = new CancellationTokenSource(60000);
			CancellationToken token = _setUiFilterToken.Token;
			Task.Run(() => SetFilterUiAsync(token));
			_ChequeM_LoadToken?.Cancel();
			_ChequeM_LoadToken = new CancellationTokenSource(60000);
			CancellationToken token2 = _ChequeM_LoadToken.Token;
			Task.Run(() => LoadData_CheckMAsync(token2));
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	private void TCCheckSH_GotFocus(object sender, EventArgs e)
	{
		// Sending Tab moves focus past the tab strip to the next control.
		SendKeys.Send("{Tab}");
	}

	private void TCCheckSH_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			// Ignored until _fullFormLoad is set, so tab changes made during setup start no
			// search.
			if (!_fullFormLoad)
			{
				return;
			}
			DGCheckSH.Focus();
			_ChequeSh_SearchToken?.Cancel();
			_ChequeSh_SearchToken = new CancellationTokenSource(60000);
			CancellationToken token = _ChequeSh_SearchToken.Token;
			// The Waiter shows a wait message while the paid-cheque search runs with the new
			// token.
			_ = new Waiter(Utilities.GetTranslate("بارگذاری اسناد پرداختنی"), this, SearchOnCheckShAsync(token));
			RefreshSelectionListSh();
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	private void FRMCheck_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			// Escape closes with Cancel, Ctrl+F opens the advanced filter and F12 shows the
			// calculator.
			switch (e.KeyCode)
			{
			case Keys.Escape:
				e.Handled = true;
				base.DialogResult = DialogResult.Cancel;
				Close();
				break;
			case Keys.F:
				if (!e.Control)
				{
					// A plain F without Ctrl returns here, before the typing check below, so it
					// does not move focus to the search box.
					return;
				}
				AdvanceFilter();
				break;
			case Keys.F12:
				AccountingUi.Setting.ApllicationSettings.Calc.show(ContextGuid, this);
				break;
			}


			// Letter, digit and punctuation keys send focus to TXTCheckMSearch so that typing
			// starts a search. This is skipped while DGCheckM or any of the six date boxes has
			// focus.
			if (e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z || e.KeyCode == Keys.OemSemicolon || (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9) || e.KeyCode == Keys.OemCloseBrackets || e.KeyCode == Keys.Oemcomma || e.KeyCode == Keys.OemOpenBrackets || e.KeyCode == Keys.OemQuotes || e.KeyCode == Keys.OemPipe || e.KeyCode == Keys.Oemtilde)
			{
				if (!DGCheckM.Focused)
				{
					if (TXTCheckDateDay1.Focused || TXTCheckDateMonth1.Focused || TXTCheckDateYear1.Focused || TXTCheckDateDay2.Focused || TXTCheckDateMonth2.Focused || TXTCheckDateYear2.Focused)
					{
						return;
					}
					TXTCheckMSearch.Focus();
				}
			}

		}
		catch (Exception ex5)
		{
			Exception exception6 = ex5;
			Log.Error(exception6, "");
		}
	}

	private void DGCheckSH_CellClick(object sender, DataGridViewCellEventArgs e)
	{
		try
		{
			// Toggles IsChecked on the binding source's current item and then recounts the labels.
			if (e.ColumnIndex == DGCheckSH_Check.Index && DGCheckSH.RowCount > 0)
			{
				((PardakhtCheckShReportBusiness)VCheckSHBindingSource.Current).IsChecked = !((PardakhtCheckShReportBusiness)VCheckSHBindingSource.Current).IsChecked;
				RefreshSelectionListSh();
			}
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	private void DG_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			// Enter opens the paid-cheque menu at the mouse position, and Space toggles the
			// current item's tick.
			if (e.KeyCode == Keys.Return)
			{
				e.Handled = true;
				CMCheckSH.DropDown.Show(MousePosition.X, MousePosition.Y);
			}
			else if (e.KeyCode == Keys.Space && DGCheckSH.RowCount > 0)
			{
				((PardakhtCheckShReportBusiness)VCheckSHBindingSource.Current).IsChecked = !((PardakhtCheckShReportBusiness)VCheckSHBindingSource.Current).IsChecked;
				RefreshSelectionListSh();
			}
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	private async void DG_SelectionChanged(object sender, EventArgs e)
	{
		await SetCheckSH_UiAsync();
	}

	private void TCCheckKoli_GotFocus(object sender, EventArgs e)
	{
		SendKeys.Send("{Tab}");
	}

	private void TCCheckKoli_SelectedIndexChanged(object sender, EventArgs e)
	{
		try
		{
			// Opening top-level tab 0 selects inner tab 1 of TCCheckM, and opening tab 1 selects
			// inner tab 1 of TCCheckSH.
			switch (TCCheckKoli.SelectedTabIndex)
			{
			case 0:
				TCCheckM.SelectedTabIndex = 1;
				break;
			case 1:
				TCCheckSH.SelectedTabIndex = 1;
				break;
			}
		}
		catch (Exception ex3)
		{
			Exception exception4 = ex3;
			Log.Error(exception4, "");
		}
	}

	private void TCCheckM_GotFocus(object sender, EventArgs e)
	{
		SendKeys.Send("{Tab}");
	}

	private async void DGCheckM_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			ReceptionCheckBusiness checkMBusiness;
			// The _selectCheckM flag switches between modes. When browsing, Enter opens the CMA
			// menu. When picking, Enter collects records into SelectedListChequeM and closes the
			// form with OK.
			if (e.KeyCode == Keys.Return && !_selectCheckM)
			{
				e.Handled = true;
				CMA.Left = DGCheckM.Left;
				CMA.Top = DGCheckM.Top;
				CMA.Show(MousePosition.X, MousePosition.Y);
			}
			else if (e.KeyCode == Keys.Return && _selectCheckM && DGCheckM.RowCount > 0 && DGCheckM.CurrentRow != null)
			{
				// The current row's guid is recorded even when ticked rows decide the returned
				// list.
				SelectedGuidSanadM = (Guid)DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value;
				List<Guid> list = new List<Guid>();
				if (DGCheckM.RowCount > 0)
				{
					SelectedListChequeM = new List<ReceptionCheckBusiness>();
					for (int i = 0; i <= DGCheckM.RowCount - 1; i++)
					{
						if (DGCheckM[dgR_Checked.Index, i].Value != null && (bool)DGCheckM[dgR_Checked.Index, i].Value)
						{
							list.Add((Guid)DGCheckM[dgR_Guid.Index, i].Value);
						}
					}
					// Ticked rows close the form at once with their records. Unlike
					// CheckMGetSelectedListAsync, a repeated guid is fetched again here.
					if (list.Count > 0)
					{
						foreach (Guid item in list)
						{
							checkMBusiness = await ReceptionCheckBusiness.GetAsync(ContextGuid, item);
							if (checkMBusiness != null)
							{
								SelectedListChequeM.Add(checkMBusiness);
							}
						}
						base.DialogResult = DialogResult.OK;
						Close();
						return;
					}
					// With nothing ticked, the current row's record becomes the only selection.
					if (SelectedListChequeM.Count == 0 && DGCheckM.RowCount > 0 && DGCheckM.CurrentRow != null && DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value != null)
					{
						checkMBusiness = await ReceptionCheckBusiness.GetAsync(ContextGuid, (Guid)DGCheckM[dgR_Guid.Index, DGCheckM.CurrentRow.Index].Value);
						if (checkMBusiness != null)
						{
							SelectedListChequeM.Add(checkMBusiness);
						}
					}
				}
				base.DialogResult = DialogResult.OK;
				Close();
			}
			else if ((e.KeyCode == Keys.Space) & (DGCheckM.RowCount > 0) && DGCheckM.CurrentRow != null && DGCheckM.CurrentCell.ColumnIndex != dgR_Checked.Index)
			{
				// A null tick value counts as false, so the first Space press ticks the row.
				DGCheckM[dgR_Checked.Index, DGCheckM.CurrentRow.Index].Value = !((bool?)DGCheckM[dgR_Checked.Index, DGCheckM.CurrentRow.Index].Value ?? false);
			}
		}
		catch (Exception ex4)
		{
			Exception exception5 = ex4;
			Log.Error(exception5, "");
		}
	}
}
