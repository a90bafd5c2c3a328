/*
 * Shows up to four visitor slots for one order, each with a name label looked up from the slot's
 * tafsil Guid and a price label taken from the order's B1 to B4 amounts. SetOrderAsync must run
 * first, with ContextGuid already set: it binds the order, subscribes to a static visitor-changed
 * event on the context's cached OrderBusiness and fills every slot; until then each Set method
 * throws and logs internally. The "..." buttons open a tafsil picker, store the chosen Guid on the
 * order and raise SelectVisitorN, while the picture boxes clear a slot, zero the matching item
 * prices and raise DeleteVisitor with the slot number 1 to 4. Dispose removes the static
 * subscription.
 */
using Serilog;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using System;
using System.Linq;

namespace AccountingUi.factor.UC
{
    public partial class UCBazaryab : UserControl, IHasContext
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public UCBazaryab()
        {
            InitializeComponent();
        }
        #region Events
        /// <summary>
        /// Fires when user clicks the visitor1 button.
        /// </summary>
        public event Func<Guid, Task>? SelectVisitor1;
        /// <summary>
        /// Fires when user clicks the visitor2 button.
        /// </summary>
        public event Func<Guid, Task>? SelectVisitor2;
        /// <summary>
        /// Fires when user clicks the visitor3 button.
        /// </summary>
        public event Func<Guid, Task>? SelectVisitor3;
        /// <summary>
        /// Fires when user clicks the visitor4 button.
        /// </summary>
        public event Func<Guid, Task>? SelectVisitor4;
        /// <summary>
        /// Fires when a visitor needs to be removed.
        /// </summary>
        public event Func<int, Task>? DeleteVisitor;
        #endregion
        #region Properties
        /// <summary>
        /// The current order tha should contain the order object.
        /// </summary>
        public OrderBusiness OrderItem => _orderItem!;
        /// <summary>
        /// Backing field for OrderItem; null until SetOrderAsync binds an order. OrderItem uses the
        /// null-forgiving operator, so reading it before then returns null despite its non-nullable
        /// type.
        /// </summary>
        private OrderBusiness? _orderItem;
        /// <summary>
        /// Menu access handed to every tafsil picker dialog opened by the buttons; assigned only in
        /// SetOrderAsync.
        /// </summary>
        public AccountingDal.Access.Interfaces.IMenuAccess? Access { get; private set; }

        /// <summary>
        /// MUST BE CALLED
        /// </summary>
        public async Task SetOrderAsync(OrderBusiness value, AccountingDal.Access.Interfaces.IMenuAccess menu)
        {
            try
            {
                // Stored before the null check, so a null order still updates the access passed to
                // later dialogs.
                Access = menu;
                // The previous order's handler is removed before the field is replaced, so
                // repeated calls leave at most one subscription of this handler on the context's
                // cache.
                if (_orderItem is not null)
                {
                    EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnVisitorChanged_static -= OrderItem_OnVisitorChanged;
                }
                _orderItem = value;
                // A null order leaves the labels showing whatever they held before; the Set
                // methods would then throw and log, so they are skipped.
                if (_orderItem is null)
                {
                    return;
                }
                // The event is static on the cached OrderBusiness, so it is not tied to this order
                // instance; the handler ignores its arguments and always re-reads this control's
                // own order.
                EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnVisitorChanged_static += OrderItem_OnVisitorChanged;
                // Each call writes the same Guid back to the order, looks up its name and already
                // refreshes that slot's price label.
                await SetV1GuidAsync(value.B1TafsilGuid);
                await SetV2GuidAsync(value.B2TafsilGuid);
                await SetV3GuidAsync(value.B3TafsilGuid);
                await SetV4GuidAsync(value.B4TafsilGuid);
                // Sets the four price labels again from the same order fields the Set calls just
                // used.
                this.V1Price = value.B1;
                this.V2Price = value.B2;
                this.V3Price = value.B3;
                this.V4Price = value.B4;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers never see a failure; the slots
                // may be partly filled when one occurs.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Refreshes all four slots after a visitor change raised from the cache. BeginInvoke needs
        /// a window handle, so the method polls every 100 ms until the handle exists, giving up
        /// after 60 seconds or once the control is disposed.
        /// </summary>
        private async Task OrderItem_OnVisitorChanged(object arg1, EventArgs arg2)
        {
            try
            {
                // The 60000 ms source cancels its token on a timer, bounding the wait below to
                // about one minute.
                CancellationToken token = new CancellationTokenSource(60000).Token;
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    // Uses this class's IsDisposed, which also reports true once Dispose has
                    // started, so the loop stops promptly during teardown.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                }
                // One more 100 ms pause and recheck after the handle appears, before work is
                // posted to the UI thread.
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
                // Posts the refresh to the UI thread without waiting for it; the async lambda
                // catches and logs its own errors because BeginInvoke does not observe the
                // returned Task.
                this.BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        // Reads through OrderItem at run time, so it uses whichever order is bound
                        // when the posted work executes.
                        await SetV1GuidAsync(OrderItem.B1TafsilGuid);
                        await SetV2GuidAsync(OrderItem.B2TafsilGuid);
                        await SetV3GuidAsync(OrderItem.B3TafsilGuid);
                        await SetV4GuidAsync(OrderItem.B4TafsilGuid);
                        this.V1Price = OrderItem.B1;
                        this.V2Price = OrderItem.B2;
                        this.V3Price = OrderItem.B3;
                        this.V4Price = OrderItem.B4;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));



            }
            catch (Exception ex)
            {
                // Covers only the waiting phase; failures inside the posted work are logged by the
                // inner catch.
                Log.Error(ex, "");
            }
        }
        /// <inheritdoc/>
        public override bool Focused => GroupBox1.Focused || base.Focused || BTNVisitor1.Focused || BTNVisitor2.Focused || BTNVisitor3.Focused || BTNVisitor4.Focused || LBLVisitor1.Focused || LBLVisitor2.Focused || LBLVisitor3.Focused || LBLVisitor4.Focused || LBLVisitor1Name.Focused || LBLVisitor2Name.Focused || LBLVisitor3Name.Focused || LBLVisitor4Name.Focused || LBLVisitor1Price.Focused || LBLVisitor2Price.Focused || LBLVisitor3Price.Focused || LBLVisitor4Price.Focused || Pic_V1.Focused || Pic_V2.Focused || Pic_V3.Focused || Pic_V4.Focused;
        /// <summary>
        /// Key for the entity cache and the tafsil lookups; must be set before SetOrderAsync, any
        /// Set method or any button click.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Sets the visitor1 guid
        /// </summary>
        public async Task SetV1GuidAsync(Guid? value)
        {
            // Stores the slot-1 Guid on the order, then shows the looked-up name and the order's
            // B1 amount. Slots 2 to 4 follow the same steps with their own fields and labels.
            try
            {
                if (_orderItem is null)
                {
                    // Thrown only to reach the catch below, which logs it; the caller sees a
                    // completed task and unchanged labels.
                    throw new NullReferenceException("orderItem is not set yet!");
                }
                _orderItem.B1TafsilGuid = value;
                var lbl = this.LBLVisitor1Name;
                // A null Guid is passed as Guid.Empty rather than skipped; if the lookup yields
                // null the name label becomes empty.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, _orderItem.B1TafsilGuid ?? Guid.Empty);
                lbl.Text = tafsil?.Name ?? "";
                // The price comes from B1 on the order, not from the selected tafsil, so changing
                // the Guid alone does not change the amount shown.
                this.V1Price = _orderItem.B1;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sets the visitor2 guid
        /// </summary>
        public async Task SetV2GuidAsync(Guid? value)
        {
            try
            {
                if (_orderItem is null)
                {
                    throw new NullReferenceException("orderItem is not set yet!");
                }
                _orderItem.B2TafsilGuid = value;
                var lbl = this.LBLVisitor2Name;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, _orderItem.B2TafsilGuid ?? Guid.Empty);
                lbl.Text = tafsil?.Name ?? "";
                this.V2Price = _orderItem.B2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sets the visitor3 guid
        /// </summary>
        public async Task SetV3GuidAsync(Guid? value)
        {
            try
            {
                if (_orderItem is null)
                {
                    throw new NullReferenceException("orderItem is not set yet!");
                }
                _orderItem.B3TafsilGuid = value;
                var lbl = this.LBLVisitor3Name;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, _orderItem.B3TafsilGuid ?? Guid.Empty);
                lbl.Text = tafsil?.Name ?? "";
                this.V3Price = _orderItem.B3;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sets the visitor4 guid
        /// </summary>
        public async Task SetV4GuidAsync(Guid? value)
        {
            try
            {
                if (_orderItem is null)
                {
                    throw new NullReferenceException("orderItem is not set yet!");
                }
                _orderItem.B4TafsilGuid = value;
                var lbl = this.LBLVisitor4Name;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, PacketParser.Entities.EnSystem.Accounting, _orderItem.B4TafsilGuid ?? Guid.Empty);
                lbl.Text = tafsil?.Name ?? "";
                this.V4Price = _orderItem.B4;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Clears the visitor1 guid and name.
        /// </summary>
        public async Task ClearV1GuidAsync()
        {
            // Passing null goes through the full Set path, so the name lookup still runs and the
            // price label is refreshed from B1.
            await this.SetV1GuidAsync(null);
        }
        /// <summary>
        /// Clears the visitor2 guid and name.
        /// </summary>
        public async Task ClearV2GuidAsync()
        {
            await this.SetV2GuidAsync(null);
        }
        /// <summary>
        /// Clears the visitor3 guid and name.
        /// </summary>
        public async Task ClearV3GuidAsync()
        {
            await this.SetV3GuidAsync(null);
        }
        /// <summary>
        /// Clears the visitor4 guid and name.
        /// </summary>
        public async Task ClearV4GuidAsync()
        {
            await this.SetV4GuidAsync(null);
        }
        /// <summary>
        /// Write-only property that formats an amount into its label with "N0": no decimals and
        /// current-culture group separators, so 1234567.8 shows as 1,234,568 with a comma
        /// separator. It replaces the whole designer text.
        /// </summary>
        private decimal V1Price
        {
            set
            {
                this.LBLVisitor1Price.Text = value.ToString("N0");
            }
        }
        private decimal V2Price
        {
            set
            {
                this.LBLVisitor2Price.Text = value.ToString("N0");
            }
        }
        private decimal V3Price
        {
            set
            {
                this.LBLVisitor3Price.Text = value.ToString("N0");
            }
        }
        private decimal V4Price
        {
            set
            {
                this.LBLVisitor4Price.Text = value.ToString("N0");
            }
        }
        /// <inheritdoc/>
        public new bool IsDisposed
        {
            get
            {
                // Hides the base property so the polling handler sees disposal as soon as Dispose
                // sets the flag; code holding a Control reference still gets only the base value.
                return base.IsDisposed || _isDisposed;
            }
        }
        /// <summary>
        /// Set at the start of Dispose and never cleared; it also stops Dispose from running twice.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region Raisers

        /// <summary>
        /// Raises SelectVisitor1 with the chosen Guid. The handler's Task is not awaited, so only
        /// exceptions thrown before its first await reach this catch. The other raisers follow the
        /// same pattern.
        /// </summary>
        private void RaiseV1Event(Guid visitorTafsilGuid)
        {
            try
            {
                if (this.SelectVisitor1 != null)
                {
                    SelectVisitor1?.Invoke(visitorTafsilGuid);
                }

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
                if (this.SelectVisitor2 != null)
                {

                    SelectVisitor2?.Invoke(visitorTafsilGuid);
                }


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
                if (this.SelectVisitor3 != null)
                {
                    SelectVisitor3?.Invoke(visitorTafsilGuid);
                }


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
                {
                    SelectVisitor4?.Invoke(visitorTafsilGuid);
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Raises DeleteVisitor with a 1-based slot number, so 3 means the third visitor row.
        /// </summary>
        private void RaiseDeleteEvent(int visitorIndex)
        {
            try
            {
                if (DeleteVisitor != null)
                {
                    DeleteVisitor?.Invoke(visitorIndex);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Buttons Click
        /// <summary>
        /// Picks a visitor for slot 1 via the tafsil dialog; the slot 2 to 4 buttons repeat these
        /// steps with their own controls.
        /// </summary>
        private async void BTNVisitor1_Click(object sender, EventArgs e)
        {
            try
            {
                // Moves focus to the slot's caption label before the dialog opens.
                this.LBLVisitor1.Focus();
                // Disposed when the handler exits, after the selected Guid has been read.
                using var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, this.Access, "", null, PacketParser.Entities.EnMoeinTafsilRelationLevel.Local);
                FormCustom.Utilities.CheckVisibility(this);
                // Shown modally with this control as owner; any result other than OK leaves the
                // order and labels untouched.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The order is updated before the event is raised, so SelectVisitor1 handlers
                    // already see the new Guid on OrderItem.
                    await this.SetV1GuidAsync(frm.SelectedGuid);
                    this.RaiseV1Event(frm.SelectedGuid);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void BTNVisitor2_Click(object sender, EventArgs e)
        {
            try
            {
                this.LBLVisitor2.Focus();
                using var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, this.Access, "", null, PacketParser.Entities.EnMoeinTafsilRelationLevel.Local);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await this.SetV2GuidAsync(frm.SelectedGuid);
                    this.RaiseV2Event(frm.SelectedGuid);
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void BTNVisitor3_Click(object sender, EventArgs e)
        {
            try
            {
                this.LBLVisitor3.Focus();
                using var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, this.Access, "", null, PacketParser.Entities.EnMoeinTafsilRelationLevel.Local);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await this.SetV3GuidAsync(frm.SelectedGuid);
                    this.RaiseV3Event(frm.SelectedGuid);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void BTNVisitor4_Click(object sender, EventArgs e)
        {
            try
            {
                this.LBLVisitor4.Focus();
                using var frm = new Hesab.Forms.Tafsil.FRMTafsil_Main(ContextGuid, this.Access, "", null, PacketParser.Entities.EnMoeinTafsilRelationLevel.Local);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    await this.SetV4GuidAsync(frm.SelectedGuid);
                    this.RaiseV4Event(frm.SelectedGuid);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region Pic Click
        /// <summary>
        /// Removes the slot-1 visitor: clears both Guids on the order, zeroes each item's positive
        /// VisitorPrice1, refreshes the labels and raises DeleteVisitor with 1. Items with a zero,
        /// negative or null VisitorPrice1, and null items, are left as they are.
        /// </summary>
        private async void Pic_V1_Click(object sender, EventArgs e)
        {
            try
            {
                if (_orderItem is null)
                    return;

                _orderItem.B1TafsilGuid = null;
                _orderItem.B1MoeinGuid = null;
                if (_orderItem?.ListKala?.Any() == true)
                {
                    foreach (var item in _orderItem.ListKala)
                        if ((item?.VisitorPrice1 ?? 0) > 0)
                            item.VisitorPrice1 = 0;
                }
                // Sets B1TafsilGuid to null again and refreshes the labels; B1 itself is not
                // changed here, so the price label keeps showing its current value.
                await this.ClearV1GuidAsync();
                // Raised after the order and labels are cleared, so delete handlers see the slot
                // already empty.
                this.RaiseDeleteEvent(1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void Pic_V2_Click(object sender, EventArgs e)
        {
            try
            {
                if (_orderItem is null)
                    return;

                _orderItem.B2TafsilGuid = null;
                _orderItem.B2MoeinGuid = null;
                if (_orderItem?.ListKala?.Any() == true)
                {
                    foreach (var item in _orderItem.ListKala)
                        if ((item?.VisitorPrice2 ?? 0) > 0)
                            item.VisitorPrice2 = 0;
                }
                await this.ClearV2GuidAsync();
                this.RaiseDeleteEvent(2);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async void Pic_V3_Click(object sender, EventArgs e)
        {
            // Progress marker written into the log message: 0 means the failure came before the
            // Guids were cleared, 1 during the item loop, 2 during the clear or raise, 3 after the
            // event was raised.
            int line = 0;
            try
            {
                if (_orderItem is null)
                    return;

                _orderItem.B3TafsilGuid = null;
                _orderItem.B3MoeinGuid = null;
                line = 1;
                if (_orderItem?.ListKala?.Any() == true)
                {
                    foreach (var item in _orderItem.ListKala)
                        if ((item?.VisitorPrice3 ?? 0) > 0)
                            item.VisitorPrice3 = 0;
                }
                line = 2;
                await this.ClearV3GuidAsync();
                this.RaiseDeleteEvent(3);
                line = 3;
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"The Line Number Is Error Is : {line}");
            }
        }
        private async void Pic_V4_Click(object sender, EventArgs e)
        {
            try
            {
                if (_orderItem is null)
                    return;

                _orderItem.B4TafsilGuid = null;
                _orderItem.B4MoeinGuid = null;
                if (_orderItem?.ListKala?.Any() == true)
                {
                    foreach (var item in _orderItem.ListKala)
                        if ((item?.VisitorPrice4 ?? 0) > 0)
                            item.VisitorPrice4 = 0;
                }
                await this.ClearV4GuidAsync();
                this.RaiseDeleteEvent(4);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Opens the slot-1 picker from code by running the button's Click handler, with the same
        /// dialog and event as a user click.
        /// </summary>
        public void Select_V1()
        {
            this.BTNVisitor1.PerformClick();
        }
        public void Select_V2()
        {
            this.BTNVisitor2.PerformClick();
        }
        public void Select_V3()
        {
            this.BTNVisitor3.PerformClick();
        }
        public void Select_V4()
        {
            this.BTNVisitor4.PerformClick();
        }
        /// <summary>
        /// Removes the static subscription so the cache no longer calls into a disposed control,
        /// then disposes designer components and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A second call returns at once, so the unsubscribe and base.Dispose run at most
                // once through this override.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                // The subscription exists only when an order was bound, which mirrors the check in
                // SetOrderAsync.
                if(_orderItem is not null)
                {
                    EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnVisitorChanged_static -= OrderItem_OnVisitorChanged;
                }
                if (disposing)
                {
                    this.components?.Dispose();
                }

                // Runs for both disposing and finalizer calls; any exception from the steps above
                // is logged instead of propagated.
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }

}
