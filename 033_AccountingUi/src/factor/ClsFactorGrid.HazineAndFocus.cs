using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using FormCustom;
using AccountingUi.Factor.Assistance;
using Serilog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace AccountingUi.factor
{
  public partial class ClsFactorGrid : UserControl, ISupportInitialize, IHasContext, INpDisposable, IDisposable
  {
    private async Task HazineKharidAsync()
    {
      using (JaegerMonitor monitor = new JaegerMonitor("HazineKharidAsync", "D:\\Projects\\NPACC\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\ClsFactorGrid.cs", 60000))
      {
        try
        {
          FRMHazine form = await FRMHazine.GetFactoryAsync(ContextGuid, _order, Access);
          this.CheckVisibility();
          // The form is shown modeless with the parent form as owner, and its result arrives
          // through DialogResultTask.
          form.Show(FindForm());
          Task<DialogResult> dialogResultTask = form.DialogResultTask.Task;
          if ((await dialogResultTask) == DialogResult.OK)
          {
            // Each cost column takes the name of its tafsil, or the translated default when the
            // guid is null or the lookup gives no name. A column is shown only when its total is
            // above zero.
            this.Columns[DgHazine1.Index].HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid1 ?? Guid.Empty)?.Name ?? PacketParser.Utilities.GetTranslate("هزینه1");
            this.Columns[DgHazine1.Index].Visible = _order.TotalHazine1 > 0M;
            this.Columns[DgHazine2.Index].HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid2 ?? Guid.Empty)?.Name ?? PacketParser.Utilities.GetTranslate("هزینه2");
            this.Columns[DgHazine2.Index].Visible = _order.TotalHazine2 > 0M;
            this.Columns[DgHazine3.Index].HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid3 ?? Guid.Empty)?.Name ?? PacketParser.Utilities.GetTranslate("هزینه3");
            this.Columns[DgHazine3.Index].Visible = _order.TotalHazine3 > 0M;
            this.Columns[DgHazine4.Index].HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid4 ?? Guid.Empty)?.Name ?? PacketParser.Utilities.GetTranslate("هزینه4");
            this.Columns[DgHazine4.Index].Visible = _order.TotalHazine4 > 0M;
            this.Columns[DgHazine5.Index].HeaderText = TafsilBusiness.Get(ContextGuid, _order.HazineTafsilGuid5 ?? Guid.Empty)?.Name ?? PacketParser.Utilities.GetTranslate("هزینه5");
            this.Columns[DgHazine5.Index].Visible = _order.TotalHazine5 > 0M;
          }
        }
        catch (Exception ex)
        {
          // Errors are logged and not rethrown, so callers always see the task complete.
          Log.Error(ex, "");
        }
      }
    }

    // FocusGrid/FocusGridOld belong to another version of the grid (its SelectedOrderDetail/CheckForTotals and a delay setting none of this one holds); nothing calls them.
#if false
    private async Task FocusGrid(OrderDetailBusiness e)
    {
      try
      {
        // Ignore lines that are null or belong to another order.
        if (e == null || e.MasterOrder != _order)
          return;
        AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
        // Cancel any earlier pending focus request so that only the latest one selects a line. The
        // new token also cancels itself after 60 seconds.
        this._focusGridToken?.Cancel();
        this._focusGridToken = new CancellationTokenSource(60000);
        CancellationToken focusGridToken1 = this._focusGridToken.Token;
        // BeginInvoke needs a window handle, so poll every 100 ms until it exists, and give up if
        // the control is disposed first.
        while (!this.IsHandleCreated)
        {
          if (this.IsDisposed)
            return;
          await Task.Delay(100);
        }
        if (this.IsDisposed)
          return;
        OrderDetailBusiness focusedItem = Current;
        // A line marked for deletion must not keep focus, so fall back to the line with the
        // highest Ordinal, or to null when the order has no lines.
        if (Status == EntityChangeSt.ForDeleted)
          focusedItem = (OrderDetailBusiness) null;
        if (focusedItem == null)
        {
          SortableBindingList<OrderDetailBusiness> sortableBindingList = _order?.ListKala?.OrderBy<OrderDetailBusiness, int>((Func<OrderDetailBusiness, int>) (q => q.Ordinal)).ToSortableBindingList();
          focusedItem = sortableBindingList != null ? sortableBindingList.LastOrDefault<OrderDetailBusiness>() : (OrderDetailBusiness) null;
        }
        BeginInvoke((Action) (() =>
        {
          CancellationToken focusGridToken = focusGridToken1;
          OrderDetailBusiness detailBusiness = focusedItem;
          if (!IsHandleCreated)
            return;
          // The wait runs on the UI thread and lasts until twice ShowDialogByDelayMS has passed
          // since the token's start tick; a setting of 300 gives 600 ms. A newer FocusGrid call
          // cancels this token, so an older queued callback leaves by throwing and never sets the
          // selection.
          for (; Environment.TickCount - focusGridToken.GetStartTick() < setting.ShowDialogByDelayMS * 2; Thread.Sleep(10))
          {
            if (focusGridToken.IsCancellationRequested)
            {
              focusGridToken.ThrowIfCancellationRequested();
              return;
            }
          }
          if (IsHandleCreated)
          {
            try
            {
              this.SelectedOrderDetail = detailBusiness;
              this.CheckForTotals();
            }
            catch (Exception ex)
            {
              Log.Error(ex, "focus grid");
            }
          }
        }));
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }

    /// <summary>
    /// This variant has no null or owning-order check and picks the line before waiting for the
    /// handle.
    /// </summary>
    private async Task FocusGridOld(OrderDetailBusiness e)
    {
      try
      {
        AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
        this._focusGridToken?.Cancel();
        this._focusGridToken = new CancellationTokenSource(60000);
        CancellationToken focusGridToken1 = this._focusGridToken.Token;
        OrderDetailBusiness focusedItem = Current;
        if (Status == EntityChangeSt.ForDeleted)
          focusedItem = (OrderDetailBusiness) null;
        if (focusedItem == null)
          focusedItem = _order?.ListKala?.OrderBy<OrderDetailBusiness, int>((Func<OrderDetailBusiness, int>) (q => q.Ordinal)).LastOrDefault<OrderDetailBusiness>();
        while (!this.IsHandleCreated)
        {
          if (this.IsDisposed)
            return;
          await Task.Delay(100);
        }
        if (!this.IsDisposed)
        {
          BeginInvoke((Action) (() =>
          {
            CancellationToken focusGridToken = focusGridToken1;
            OrderDetailBusiness detailBusiness = focusedItem;
            if (!IsHandleCreated)
              return;
            for (; Environment.TickCount - focusGridToken.GetStartTick() < setting.ShowDialogByDelayMS * 2; Thread.Sleep(10))
            {
              if (focusGridToken.IsCancellationRequested)
              {
                focusGridToken.ThrowIfCancellationRequested();
                return;
              }
            }
            if (IsHandleCreated)
            {
              try
              {
                this.SelectedOrderDetail = detailBusiness;
                this.CheckForTotals();
              }
              catch (Exception ex)
              {
                Log.Error(ex, "focus grid");
              }
            }
          }));
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }
#endif
  }
}
