/*
 * Handles the events of a detail form whose three tabbed grids show sell, reception and back-sell
 * rows. Back-sell rows can be deleted or edited. Deleting removes the checked rows, or the current
 * row when none is checked, through the shared _cls object, then restarts the background reload
 * under a fresh cancellation token. Editing opens a factor dialog and reloads only the edited row.
 * The select menus act on the grid of the selected tab and then re-apply its highlighting, and
 * Enter in a grid triggers that grid's edit button.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.TozieList;
using PacketParser.Entities;
using PrintV6.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.TozieeList
{
	public partial class FRMTozieeList_Detail : FormCustom.AccountingBaseForm
    {
		private async void BTNBackSell_Delete_Click(object? sender, EventArgs e)
		{
			try
			{
				DGBackSell.Focus();
				if (DGBackSell.CurrentRow is null || DGBackSell.RowCount <= 0)
					return;

				if (MessageBox.Show(PacketParser.Utilities.GetTranslate("مایل به حذف سطر(های)انتخاب شده هستید ؟ "),
					PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand,
					MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign)
					== DialogResult.No)
					return;

				// Collects the GUIDs of rows whose check cell is true. The cast expects every
				// row's check cell to hold a bool.
				var listRowGuid = new List<Guid>();
				for (var i = 0; i <= DGBackSell.RowCount - 1; i++)
				{
					if ((bool)DGBackSell[DGBackSellChecked.Index, i].Value)
						listRowGuid.Add((Guid)DGBackSell[DgBackSell_GUID.Index, i].Value);
				}

				// When nothing is checked, the current back-sell is removed instead. For example,
				// zero checked rows with a row selected gives a list of one GUID.
				if ((listRowGuid.Count < 1) && (CurrentBackSell != null))
					listRowGuid.Add(CurrentBackSell.Guid);

				// Each removal is awaited in turn, so they run one after another rather than
				// concurrently.
				foreach (var guid in listRowGuid)
					await _cls.RemoveFromListAsync(guid);

				// Cancels any reload still running before starting a new one. The new token
				// cancels itself after 60000 ms. The Task.Run is not awaited, so the handler
				// returns while the reload continues.
				_backSellToken?.Cancel();
				_backSellToken = new CancellationTokenSource(60000);
				var token = _backSellToken.Token;
				Task.Run(() => LoadDataBackSellAsync(token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Toggles IsChecked on the bound item only for clicks in the check column, then paints the
		/// current row light blue when checked and white otherwise.
		/// </summary>
		private void DGBackSell_CellClick(object? sender, DataGridViewCellEventArgs e)
		{
			try
			{
				if (DGBackSell.CurrentRow is null)
					return;

				if (e.ColumnIndex != DGBackSellChecked.Index || DGBackSell.RowCount <= 0)
					return;

				if (VSellBackBindingSource is null || VSellBackBindingSource?.Current is null)
					return;

				((OrderReportBusiness)VSellBackBindingSource.Current).IsChecked =
					!((OrderReportBusiness)VSellBackBindingSource.Current).IsChecked;

				DGBackSell.CurrentRow.DefaultCellStyle.BackColor = ((OrderReportBusiness)VSellBackBindingSource.Current).IsChecked ? Color.LightBlue : Color.White;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void BTNBackSell_Edit_Click(object? sender, EventArgs e)
		{
			try
			{
				DGBackSell.Focus();
				if (DGBackSell.RowCount <= 0 || DGBackSell.CurrentRow is null || CurrentBackSell is null)
					return;


				// Gets the current cashier and the full back-sell order for the selected row
				// before building the factor dialog from them.
				var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

				var contextGuidForForm = this.ContextGuid;

				var cls = await OrderBusiness.GetAsync(ContextGuid, CurrentBackSell.Guid, Document.BackSell, true);

				var frm = new factor.FRM_Factor(cashier, contextGuidForForm, cls, this.Access, false);
				FormCustom.Utilities.CheckVisibility(this);
				// Only an OK result refreshes the grid; any other result leaves it unchanged.
				if (frm.ShowDialog(this) != DialogResult.OK)
					return;

				// Reloads just the edited row instead of the whole back-sell list.
				var identityGuids = new List<Guid>() { CurrentBackSell.Guid };
				await InsertIntoBackSellGridAsync(identityGuids);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void FRMTozieeList_Detail_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					// Escape closes the form and then disposes it.
					case Keys.Escape:
						Close();
						Dispose();
						break;
					// F5 acts as a click on BTNSabt.
					case Keys.F5:
						BTNSabt.PerformClick();
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void BTNBackSellBySell_Click(object? sender, EventArgs e)
		{
		}

		/// <summary>
		/// Checks every row of the grid on the selected tab: index 0 is sell, 1 is reception and 2
		/// is back-sell. Any other index does nothing, and an empty grid returns before
		/// highlighting.
		/// </summary>
		private void CMSelectAll_Click(object sender, EventArgs e)
		{
			try
			{
				if (TC1.SelectedTabIndex == 0)
				{
					if (DGSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGSell.RowCount - 1; i++)
						DGSell[DGSellChecked.Index, i].Value = true;

					HighlightGrid_Sell();
				}
				else if (TC1.SelectedTabIndex == 1)
				{
					if (DGReception.RowCount == 0)
						return;

					for (var i = 0; i <= DGReception.RowCount - 1; i++)
						DGReception[DGReceptionChecked.Index, i].Value = true;

					HighlightGrid_Reception();
				}
				else if (TC1.SelectedTabIndex == 2)
				{
					if (DGBackSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGBackSell.RowCount - 1; i++)
						DGBackSell[DGBackSellChecked.Index, i].Value = true;

					HighlightGrid_BackSell();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Same tab mapping as select-all, but clears every check cell.
		/// </summary>
		private void CMSelect_None_Click(object sender, EventArgs e)
		{
			try
			{
				if (TC1.SelectedTabIndex == 0)
				{
					if (DGSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGSell.RowCount - 1; i++)
						DGSell[DGSellChecked.Index, i].Value = false;

					HighlightGrid_Sell();
				}
				else if (TC1.SelectedTabIndex == 1)
				{
					if (DGReception.RowCount == 0)
						return;

					for (var i = 0; i <= DGReception.RowCount - 1; i++)
						DGReception[DGReceptionChecked.Index, i].Value = false;

					HighlightGrid_Reception();
				}
				else if (TC1.SelectedTabIndex == 2)
				{
					if (DGBackSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGBackSell.RowCount - 1; i++)
						DGBackSell[DGBackSellChecked.Index, i].Value = false;

					HighlightGrid_BackSell();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Flips each row's check cell, so every cell on the chosen grid must already hold a bool.
		/// </summary>
		private void CMSelect_Inverse_Click(object sender, EventArgs e)
		{
			try
			{
				if (TC1.SelectedTabIndex == 0)
				{
					if (DGSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGSell.RowCount - 1; i++)
						DGSell[DGSellChecked.Index, i].Value = !(bool)DGSell[DGSellChecked.Index, i].Value;

					HighlightGrid_Sell();
				}
				else if (TC1.SelectedTabIndex == 1)
				{
					if (DGReception.RowCount == 0)
						return;

					for (var i = 0; i <= DGReception.RowCount - 1; i++)
						DGReception[DGReceptionChecked.Index, i].Value = !(bool)DGReception[DGReceptionChecked.Index, i].Value;

					HighlightGrid_Reception();
				}
				else if (TC1.SelectedTabIndex == 2)
				{
					if (DGBackSell.RowCount == 0)
						return;

					for (var i = 0; i <= DGBackSell.RowCount - 1; i++)
						DGBackSell[DGBackSellChecked.Index, i].Value = !(bool)DGBackSell[DGBackSellChecked.Index, i].Value;

					HighlightGrid_BackSell();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Copies the rows of _listTasvie into an object list for the generic print form, keyed by
		/// _cls.Guid. A null or empty list still opens the print form, with no rows.
		/// </summary>
		private async void BTNPrintTasviye_A4_Click(object sender, EventArgs e)
		{
			try
			{
				var listPrintable = new List<object>();

				if (_listTasvie is {Count: > 0 })
				{
					foreach (var row in _listTasvie)
					{
						listPrintable.Add(row);
					}
				}

				await new FRMGenericPrint(ContextGuid,
					StiType.TozieeListTasvieReport, _cls.Guid, 0, listPrintable).ShowAsync(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void DGSell_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Return)
					return;

				// Marking the key handled keeps the grid from also processing Enter, so the press
				// only triggers the edit button.
				e.Handled = true;
				BTNSell_Edit.PerformClick();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void DGReception_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Return)
					return;

				e.Handled = true;
				BTNReception_Edit.PerformClick();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void DGBackSell_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Return)
					return;

				e.Handled = true;
				BTNBackSell_Edit.PerformClick();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void FRMTozieeList_Detail_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Disposes the designer's component container first. The finally block makes sure the base
		/// Dispose runs even if that throws.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				IContainer container = this.components;
				if (container != null)
				{
					container.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
