/*
 * Shows and edits up to four marketer slots of a sales order: each slot has a name label, an
 * amount label, a "..." button that opens FRMTafsil_Main to pick a detail account, and a picture
 * that clears the slot. SetOrderAsync stores the OrderBusiness that every other member reads and
 * writes, subscribes OrderItem_OnVisitorChanged to the static OnVisitorChanged_static event of the
 * cache selected by ContextGuid, and fills all four slots. Each SetVnGuidAsync writes a Guid into
 * the order, then reads the order back to show the account name and its Bn amount. Picks and
 * clears are reported to the host through the SelectVisitor1..4 and DeleteVisitor events, and
 * Dispose removes the static subscription.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using DevComponents.DotNetBar;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.factor.UC
{
    public partial class UCBazaryab : UserControl, IHasContext
    {
        /// <summary>
        /// Receives the slot number, 1 to 4, after that slot's picture was clicked and the slot was
        /// cleared in the order and on screen.
        /// </summary>
        public event Func<int, Task> DeleteVisitor;

        /// <summary>
        /// Raised only when the selection dialog for slot 1 returns OK, after SetV1GuidAsync has
        /// already applied the chosen Guid; SelectVisitor2 to SelectVisitor4 follow the same rule
        /// for their slots.
        /// </summary>
        public event Func<Guid, Task> SelectVisitor1;

        public event Func<Guid, Task> SelectVisitor2;

        public event Func<Guid, Task> SelectVisitor3;

        public event Func<Guid, Task> SelectVisitor4;

        /// <summary>
        /// Read-only, so the order can only change through SetOrderAsync, which keeps the static
        /// event subscription paired with it.
        /// </summary>
        public OrderBusiness OrderItem
        {
            get => _orderItem;
        }

        /// <summary>
        /// Menu permissions handed to FRMTafsil_Main when a slot's button is clicked; SetOrderAsync
        /// assigns it even when the order passed is null.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        public async Task SetOrderAsync(OrderBusiness value, IMenuAccess menu)
        {
            try
            {
                Access = menu;
                // Unsubscribing before resubscribing means repeated calls leave this control
                // attached to the static event once; the subscription is on the cache's
                // OrderBusiness, not on the value passed in.
                if (_orderItem is not null)
                    EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnVisitorChanged_static -= OrderItem_OnVisitorChanged;

                _orderItem = value;
                // A null order leaves the control unsubscribed and leaves the labels showing
                // whatever they showed before.
                if (_orderItem is null) return;

                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnVisitorChanged_static += OrderItem_OnVisitorChanged;
                // Passing the order's own Guids back through the setters writes them into the
                // order again and refreshes each name label from the cache.
                await SetV1GuidAsync(value.B1TafsilGuid);
                await SetV2GuidAsync(value.B2TafsilGuid);
                await SetV3GuidAsync(value.B3TafsilGuid);
                await SetV4GuidAsync(value.B4TafsilGuid);
                V1Price = value.B1;
                V2Price = value.B2;
                V3Price = value.B3;
                V4Price = value.B4;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The event comes from the cache rather than a single order, so this handler always
        /// refreshes from this control's own OrderItem and ignores arg1. It waits for a window
        /// handle first because BeginInvoke cannot run on a control that has none.
        /// </summary>
        private async Task OrderItem_OnVisitorChanged(object arg1, EventArgs arg2)
        {
            try
            {
                // Caps the wait at 60000 ms, which allows at most about 600 polls of 100 ms before
                // the handler gives up without refreshing.
                var cts = new CancellationTokenSource(60000);
                var token = cts.Token;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // After the handle exists there is one more 100 ms pause, and the disposed and
                // timeout checks are repeated before the control is touched.
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke runs the async lambda on the UI thread, but its Task is never
                // observed, so the inner try/catch is the only place its errors are logged.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        await SetV1GuidAsync(OrderItem.B1TafsilGuid);
                        await SetV2GuidAsync(OrderItem.B2TafsilGuid);
                        await SetV3GuidAsync(OrderItem.B3TafsilGuid);
                        await SetV4GuidAsync(OrderItem.B4TafsilGuid);
                        V1Price = OrderItem.B1;
                        V2Price = OrderItem.B2;
                        V3Price = OrderItem.B3;
                        V4Price = OrderItem.B4;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        public override bool Focused
        {
            get => GroupBox1.Focused || base.Focused ||
                   BTNVisitor1.Focused || BTNVisitor2.Focused || BTNVisitor3.Focused || BTNVisitor4.Focused ||
                   LBLVisitor1.Focused || LBLVisitor2.Focused || LBLVisitor3.Focused || LBLVisitor4.Focused ||
                   LBLVisitor1Name.Focused || LBLVisitor2Name.Focused || LBLVisitor3Name.Focused || LBLVisitor4Name.Focused ||
                   LBLVisitor1Price.Focused || LBLVisitor2Price.Focused || LBLVisitor3Price.Focused || LBLVisitor4Price.Focused ||
                   Pic_V1.Focused || Pic_V2.Focused || Pic_V3.Focused || Pic_V4.Focused;
        }

        /// <summary>
        /// Selects the cache in ClsCache.GetCache and is passed to TafsilBusiness and
        /// FRMTafsil_Main; SetOrderAsync reads it to subscribe, so it needs its value before that
        /// call.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// این متد برای تنظیم و به‌روزرسانی اطلاعات ویزیتور 1 استفاده می‌شود.
        /// </summary>
        /// <param name="value">شناسه تفصیلی ویزیتور که اطلاعات آن به‌روزرسانی خواهد شد.</param>
        public async Task SetV1GuidAsync(Guid? value)
        {
            try
            {
                // Throwing inside the try means a call made before SetOrderAsync is only logged,
                // and the labels stay unchanged.
                if (_orderItem is null) throw new NullReferenceException("orderItem is not set yet!");

                await _orderItem.SetB1TafsilGuidAsync(value, EnSystem.Sell);

                // The name comes from the order's stored B1TafsilGuid after the set, not from
                // value; a null Guid is looked up as Guid.Empty, and a missing account shows empty
                // text, which is how clearing blanks the label.
                this.LBLVisitor1Name.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sell, _orderItem.B1TafsilGuid.GetValueOrDefault()))?.Name ?? "";

                // Shows the order's B1 as it stands after SetB1TafsilGuidAsync has run.
                V1Price = _orderItem.B1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// این متد برای تنظیم و به‌روزرسانی اطلاعات ویزیتور 2 استفاده می‌شود.
        /// </summary>
        /// <param name="value">شناسه تفصیلی ویزیتور که اطلاعات آن به‌روزرسانی خواهد شد.</param>
        public async Task SetV2GuidAsync(Guid? value)
        {
            try
            {
                // Unlike SetV1GuidAsync there is no explicit check, so a null order raises
                // NullReferenceException here, which is caught and logged.
                await _orderItem.SetB2TafsilGuidAsync(value, EnSystem.Sell);

                this.LBLVisitor2Name.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sell, _orderItem.B2TafsilGuid.GetValueOrDefault()))?.Name ?? "";
                V2Price = _orderItem.B2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// این متد برای تنظیم و به‌روزرسانی اطلاعات ویزیتور 3 استفاده می‌شود.
        /// </summary>
        /// <param name="value">شناسه تفصیلی ویزیتور که اطلاعات آن به‌روزرسانی خواهد شد.</param>
        public async Task SetV3GuidAsync(Guid? value)
        {
            try
            {
                await _orderItem.SetB3TafsilGuidAsync(value, EnSystem.Sell);

                this.LBLVisitor3Name.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sell, _orderItem.B3TafsilGuid.GetValueOrDefault()))?.Name ?? "";
                V3Price = _orderItem.B3;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// این متد برای تنظیم و به‌روزرسانی اطلاعات ویزیتور 4 استفاده می‌شود.
        /// </summary>
        /// <param name="value">شناسه تفصیلی ویزیتور که اطلاعات آن به‌روزرسانی خواهد شد.</param>
        public async Task SetV4GuidAsync(Guid? value)
        {
            try
            {
                await _orderItem.SetB4TafsilGuidAsync(value, EnSystem.Sell);

                this.LBLVisitor4Name.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Sell, _orderItem.B4TafsilGuid.GetValueOrDefault()))?.Name ?? "";
                V4Price = _orderItem.B4;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passing null clears the order's slot 1 account, blanks the name label and refreshes the
        /// amount label.
        /// </summary>
        public async Task ClearV1GuidAsync()
        {
            await SetV1GuidAsync(null);
        }

        public async Task ClearV2GuidAsync()
        {
            await SetV2GuidAsync(null);
        }

        public async Task ClearV3GuidAsync()
        {
            await SetV3GuidAsync(null);
        }

        public async Task ClearV4GuidAsync()
        {
            await SetV4GuidAsync(null);
        }

        /// <summary>
        /// N0 rounds to whole units and adds the current culture's group separator, so 1234567.8
        /// shows as 1,234,568 under a comma-grouping culture.
        /// </summary>
        private decimal V1Price
        {
            set => this.LBLVisitor1Price.Text = value.ToString("N0");
        }

        private decimal V2Price
        {
            set => this.LBLVisitor2Price.Text = value.ToString("N0");
        }

        private decimal V3Price
        {
            set => this.LBLVisitor3Price.Text = value.ToString("N0");
        }

        private decimal V4Price
        {
            set => this.LBLVisitor4Price.Text = value.ToString("N0");
        }

        /// <summary>
        /// Becomes true as soon as Dispose starts, because Dispose sets _isDisposed first; it hides
        /// the base member, so code holding a plain Control reference sees only base.IsDisposed.
        /// </summary>
        public new bool IsDisposed
        {
            get => base.IsDisposed || _isDisposed;
        }

        /// <summary>
        /// Invoke returns the Task of the last handler without awaiting it, so an exception a
        /// handler throws after its first await never reaches this catch.
        /// </summary>
        private void RaiseV1Event(Guid visitorTafsilGuid)
        {
            try
            {
                if (SelectVisitor1 != null)
                    SelectVisitor1?.Invoke(visitorTafsilGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void RaiseV2Event(Guid visitorTafsilGuid)
        {
            try
            {
                if (SelectVisitor2 != null)
                    SelectVisitor2?.Invoke(visitorTafsilGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void RaiseV3Event(Guid visitorTafsilGuid)
        {
            try
            {
                if (SelectVisitor3 != null)
                    SelectVisitor3?.Invoke(visitorTafsilGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void RaiseV4Event(Guid visitorTafsilGuid)
        {
            try
            {
                if (SelectVisitor4 != null)
                    SelectVisitor4?.Invoke(visitorTafsilGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Raised by the picture click handlers with their slot number after the slot has been
        /// cleared.
        /// </summary>
        private void RaiseDeleteEvent(int visitorIndex)
        {
            try
            {
                if (DeleteVisitor != null)
                    DeleteVisitor?.Invoke(visitorIndex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears slot 1 in a fixed order: account Guid and B1MoeinGuid in the order, then each
        /// line item's VisitorPrice1, then the labels through ClearV1GuidAsync, and only then
        /// notifies the host.
        /// </summary>
        private async void Pic_V1_Click(object sender, EventArgs e)
        {
            try
            {
                await _orderItem.SetB1TafsilGuidAsync(null, EnSystem.Sell);
                _orderItem.B1MoeinGuid = null;
                if (OrderItem?.ListKala?.Any() == true)
                    foreach (var detailItem in OrderItem.ListKala)
                    {
                        // Null line items count as 0 and are skipped, and only positive prices are
                        // reset, so negative values stay as they are.
                        if ((detailItem?.VisitorPrice1 ?? 0) > 0)
                        {
                            detailItem.VisitorPrice1 = 0;
                        }
                    }

                await ClearV1GuidAsync();
                RaiseDeleteEvent(1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same steps as Pic_V1_Click, applied to slot 2 and VisitorPrice2.
        /// </summary>
        private async void Pic_V2_Click(object sender, EventArgs e)
        {
            try
            {
                await _orderItem.SetB2TafsilGuidAsync(null, EnSystem.Sell);
                _orderItem.B2MoeinGuid = null;

                if (OrderItem?.ListKala?.Any() == true)
                    foreach (var detailItem in OrderItem.ListKala)
                    {
                        if ((detailItem?.VisitorPrice2 ?? 0) > 0)
                        {
                            detailItem.VisitorPrice2 = 0;
                        }
                    }

                await ClearV2GuidAsync();
                RaiseDeleteEvent(2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void Pic_V3_Click(object sender, EventArgs e)
        {
            // Progress marker written into the error log: 0 means clearing the Guid failed, 1
            // means the line loop failed, 2 means the label refresh or event failed, and 3 means
            // all steps finished.
            var frmName = 0;
            try
            {
                await _orderItem.SetB3TafsilGuidAsync(null, EnSystem.Sell);

                _orderItem.B3MoeinGuid = null;
                frmName = 1;
                if (OrderItem?.ListKala?.Any() == true)
                    foreach (var detailItem in OrderItem.ListKala)
                    {
                        if ((detailItem?.VisitorPrice3 ?? 0) > 0)
                        {
                            detailItem.VisitorPrice3 = 0;
                        }
                    }
                frmName = 2;
                await ClearV3GuidAsync();
                RaiseDeleteEvent(3);
                frmName = 3;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Line Number Is Error Is : {frmName}");
            }
        }

        /// <summary>
        /// Same steps as Pic_V1_Click, applied to slot 4 and VisitorPrice4.
        /// </summary>
        private async void Pic_V4_Click(object sender, EventArgs e)
        {
            try
            {
                await _orderItem.SetB4TafsilGuidAsync(null, EnSystem.Sell);
                _orderItem.B4MoeinGuid = null;

                if (OrderItem?.ListKala?.Any() == true)
                    foreach (var detailItem in OrderItem.ListKala)
                    {
                        if ((detailItem?.VisitorPrice4 ?? 0) > 0)
                        {
                            detailItem.VisitorPrice4 = 0;
                        }
                    }

                await ClearV4GuidAsync();
                RaiseDeleteEvent(4);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Lets a host open slot 1's selection dialog from code by running BTNVisitor1_Click as a
        /// user click would.
        /// </summary>
        public void Select_V1()
        {
            BTNVisitor1.PerformClick();
        }

        public void Select_V2()
        {
            BTNVisitor2.PerformClick();
        }

        public void Select_V3()
        {
            BTNVisitor3.PerformClick();
        }

        public void Select_V4()
        {
            BTNVisitor4.PerformClick();
        }

        /// <summary>
        /// Only builds the child controls; the buttons and pictures act on an order only after
        /// SetOrderAsync has supplied one.
        /// </summary>
        public UCBazaryab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves focus to the slot's caption label and opens FRMTafsil_Main modally; on OK the
        /// chosen Guid is applied to the order before SelectVisitor1 is raised, and on any other
        /// result nothing changes.
        /// </summary>
        private async void BTNVisitor1_Click(object sender, EventArgs e)
        {
            try
            {
                LBLVisitor1.Focus();
                var frm = new FRMTafsil_Main(ContextGuid, Access);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetV1GuidAsync(frm.SelectedGuid);
                    RaiseV1Event(frm.SelectedGuid);
                }

                // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                // here after its SelectedGuid has been read.
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as BTNVisitor1_Click for slot 2, raising SelectVisitor2.
        /// </summary>
        private async void BTNVisitor2_Click(object sender, EventArgs e)
        {
            try
            {
                LBLVisitor2.Focus();
                var frm = new FRMTafsil_Main(ContextGuid, Access);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetV2GuidAsync(frm.SelectedGuid);
                    RaiseV2Event(frm.SelectedGuid);
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as BTNVisitor1_Click for slot 3, raising SelectVisitor3.
        /// </summary>
        private async void BTNVisitor3_Click(object sender, EventArgs e)
        {
            try
            {
                LBLVisitor3.Focus();
                var frm = new FRMTafsil_Main(ContextGuid, Access);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetV3GuidAsync(frm.SelectedGuid);
                    RaiseV3Event(frm.SelectedGuid);
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as BTNVisitor1_Click for slot 4, raising SelectVisitor4.
        /// </summary>
        private async void BTNVisitor4_Click(object sender, EventArgs e)
        {
            try
            {
                LBLVisitor4.Focus();
                var frm = new FRMTafsil_Main(ContextGuid, Access);
                Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await SetV4GuidAsync(frm.SelectedGuid);
                    RaiseV4Event(frm.SelectedGuid);
                }

                frm.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
