/*
 * Opens a dialog for the current order and then relabels the grid's cost columns, and it refocuses
 * the grid after order-detail changes. When the dialog closes with OK, the header and visibility
 * of each of the five cost columns come from _order's tafsil guids and totals. Both focus handlers
 * share _focusGridToken, so a newer call cancels the focus work of an older one. Each handler
 * waits for the control's handle, picks the current row or the last row by Ordinal, and posts the
 * scroll and focus work to the UI thread.
 */
#nullable disable
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
    public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable
    {

		private async Task HazineKharidAsync()
		{
			using var marker = new JaegerMonitor();
			try
			{
				var form = await FRMHazine.GetFactoryAsync(ContextGuid, _order, Access);
				Utilities.CheckVisibility(this);
				// The form is shown without blocking and is owned by the containing form; awaiting
				// DialogResultTask is what holds the method until the user closes it.
				form.Show(FindForm());
				var result = await form.DialogResultTask.Task;
				if (result == DialogResult.OK)
				{
					var colHazine1 = Columns[DgHazine1.Index];
					// A null guid is passed as Guid.Empty, and if the lookup yields no name the
					// numbered fallback label is used, e.g. header "هزینه1".
					colHazine1.HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid1 ?? Guid.Empty)?.Name ?? "هزینه1";
					// Only a positive total shows the column, so TotalHazine1 = 0 hides it.
					Columns[DgHazine1.Index].Visible = _order.TotalHazine1 > 0;

					var colHazine2 = Columns[DgHazine2.Index];
					colHazine2.HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid2 ?? Guid.Empty)?.Name ?? "هزینه2";
					Columns[DgHazine2.Index].Visible = _order.TotalHazine2 > 0;

					var colHazine3 = Columns[DgHazine3.Index];
					colHazine3.HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid3 ?? Guid.Empty)?.Name ?? "هزینه3";
					Columns[DgHazine3.Index].Visible = _order.TotalHazine3 > 0;

					var colHazine4 = Columns[DgHazine4.Index];
					colHazine4.HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid4 ?? Guid.Empty)?.Name ?? "هزینه4";
					Columns[DgHazine4.Index].Visible = _order.TotalHazine4 > 0;

					var colHazine5 = Columns[DgHazine5.Index];
					colHazine5.HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid5 ?? Guid.Empty)?.Name ?? "هزینه5";
					Columns[DgHazine5.Index].Visible = _order.TotalHazine5 > 0;
				}

			}
			catch (Exception e)
			{
				// Any failure, including building the dialog, is logged and swallowed, and the
				// columns keep their earlier headers.
				Log.Error(e, "");
			}
		}
		 
		private async Task GridOrder2Async(EntityCache.Business.OrderDetailBusiness e)
		{
			try
			{
				// Events for a detail of another order are ignored.
				if (e is null || e.MasterOrder != _order)
					return;

				var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
				_focusGridToken?.Cancel();
				// Cancelling the old source stops a pending focus from an earlier call; the new
				// one cancels itself after 60000 ms.
				_focusGridToken = new CancellationTokenSource(60000);
				var focusGridToken = _focusGridToken.Token;

				// BeginInvoke needs a window handle, so this polls every 100 ms and gives up if
				// the control is disposed first.
				while (!IsHandleCreated)
				{
					if (IsDisposed) return;
					await Task.Delay(100);
				}

				if (IsDisposed) return;
				var focusedItem = Current;

				if (Status == EntityChangeSt.Deleted) focusedItem = null;

				// The fallback is the row with the highest Ordinal, e.g. ordinals 1, 2, 3 give row
				// 3; an empty or null list leaves null.
				if (focusedItem is null)
					focusedItem = _order?.ListKala?
						.OrderBy(q => q.Ordinal)?
						.ToSortableBindingList()?
						.LastOrDefault();

				BeginInvoke(new Action(() =>
				{
					try
					{
						// The posted action runs later, so visibility and disposal are checked
						// again here.
						if (!Visible || IsDisposed) return;
						var lastVisibleDefaultColumn = Utilities.GetLastVisibleColumn(this);

						FirstDisplayedScrollingColumnIndex = _firstVisibleIndex;
						try
						{
							Utilities.FocusGridRow(this, focusedItem, lastVisibleDefaultColumn, focusGridToken);
						}
						catch
						{
							// If focusing fails at the saved scroll column, it retries from column
							// 0; a second failure goes to the catch below.
							FirstDisplayedScrollingColumnIndex = 0;
							Utilities.FocusGridRow(this, focusedItem, lastVisibleDefaultColumn, focusGridToken);
						}

						ShowCellProperties();
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}

				}));

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async Task OrderOnOnListChange(EntityCache.Business.OrderDetailBusiness e)
		{
			try
			{
				var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

				_focusGridToken?.Cancel();
				_focusGridToken = new CancellationTokenSource(60000);
				var focusGridToken = _focusGridToken.Token;

				// Unlike GridOrder2Async, there is no check on e's order, and the row is chosen
				// before the handle wait.
				var focusedItem = Current;

				if (Status == EntityChangeSt.Deleted) focusedItem = null;

				if (focusedItem is null)
					focusedItem = _order?.ListKala?
						.OrderBy(q => q.Ordinal)?
						.ToSortableBindingList()?
						.LastOrDefault();

				while (!IsHandleCreated)
				{
					if (IsDisposed) return;
					await Task.Delay(100);
				}

				if (IsDisposed) return;

				BeginInvoke(new Action(() =>
				{
					try
					{
						if (!Visible || IsDisposed) return;
						var lastVisibleDefaultColumn = Utilities.GetLastVisibleColumn(this);

						FirstDisplayedScrollingColumnIndex = _firstVisibleIndex;
						try
						{
							Utilities.FocusGridRow(this, focusedItem, lastVisibleDefaultColumn, focusGridToken);
						}
						catch
						{
							FirstDisplayedScrollingColumnIndex = 0;
							Utilities.FocusGridRow(this, focusedItem, lastVisibleDefaultColumn, focusGridToken);
						}

						ShowCellProperties();
					}
					catch (Exception ex)
					{
						Log.Error(ex);
					}


				}));

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
