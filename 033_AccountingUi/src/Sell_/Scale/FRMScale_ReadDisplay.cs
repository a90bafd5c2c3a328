/*
 * Shows live weights from the per-context ScaleWeightHolder and writes a confirmed net weight as
 * the quantity of one order line. On Load it reads the cashier's configured scale, shows the
 * holder's LastWeight and subscribes to WeightRecived, and FormClosed unsubscribes. OnWeight moves
 * events onto the UI thread. ShowWeight filters them by scale id and enables OK for positive
 * weights. AcceptAsync sets the quantity and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.ScaleUi.Services.WeightService;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Sell_.Scale
{
    /// <summary>
    /// Reads the quantity of a sale line from the scale: shows the net weight that the cashier's scale
    /// (Settings.Sell.ScaleInfoForReadWeight; any scale when none is set) sends through the
    /// ScaleWeightHolder, and on OK writes it as the line's quantity. With closeOnWeight the first
    /// weight above zero is taken at once.
    /// </summary>
    public class FRMScale_ReadDisplay : CacheBaseForm
    {
        private readonly OrderDetailBusiness _item;
        private readonly bool _closeOnWeight;
        private readonly Label _lblWeight = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 28f, FontStyle.Bold), RightToLeft = RightToLeft.No };
        private readonly Button _ok = new Button { Enabled = false, Width = 90 };
        /// <summary>
        /// Null, or an Id of 0, means weights from every scale are accepted.
        /// </summary>
        private MicroScaleInfo? _scale;
        /// <summary>
        /// The last weight shown. Only values above zero can be accepted.
        /// </summary>
        private decimal _weight;

        public FRMScale_ReadDisplay(string contextGuid, OrderDetailBusiness item, bool closeOnWeight = false) : base(contextGuid)
        {
            _item = item;
            _closeOnWeight = closeOnWeight;
            Text = PacketParser.Utilities.GetTranslate("خواندن وزن از ترازو") + (string.IsNullOrEmpty(item?.ProductName) ? "" : " - " + item.ProductName);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 160);
            _ok.Text = PacketParser.Utilities.GetTranslate("تایید");
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel, Width = 90 };
            _ok.Click += async (s, e) => await AcceptAsync();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(_ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_lblWeight);
            Controls.Add(buttons);
            AcceptButton = _ok;
            CancelButton = cancel;
            Load += async (s, e) => await LoadScaleAsync();
            // Unsubscribing stops the shared holder from calling OnWeight on a closed form.
            FormClosed += (s, e) => ScaleWeightHolder.GetInstance(ContextGuid).WeightRecived -= OnWeight;
        }

        private async Task LoadScaleAsync()
        {
            // _scale is read before LastWeight is shown, so the scale filter also applies to that
            // first value.
            _scale = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.Settings?.Sell?.ScaleInfoForReadWeight;
            var holder = ScaleWeightHolder.GetInstance(ContextGuid);
            // When no weight has arrived yet, ShowWeight ignores the null and the label stays
            // empty.
            ShowWeight(holder.LastWeight);
            holder.WeightRecived += OnWeight;
        }

        private void OnWeight(object sender, WeightEventArgs e)
        {
            // Events can still arrive after the form is disposed, and they are dropped here.
            if (IsDisposed) return;
            if (InvokeRequired)
                BeginInvoke(new Action(() => OnWeight(sender, e)));
            else
                ShowWeight(e);
        }

        private void ShowWeight(WeightEventArgs e)
        {
            // For example, with a configured scale of Id 3, an event from scale 5 is ignored,
            // while with Id 0 it is shown.
            if (e == null || (_scale != null && _scale.Value.Id != 0 && e.Sender.Id != _scale.Value.Id)) return;
            // A missing net weight counts as 0, which disables OK.
            _weight = e.NetWeight ?? 0;
            _lblWeight.Text = _weight.ToString("0.###", CultureInfo.InvariantCulture);
            _ok.Enabled = _weight > 0;
            // The call is started without awaiting it, and the dialog closes once AcceptAsync sets
            // DialogResult.
            if (_closeOnWeight && _weight > 0)
                _ = AcceptAsync();
        }

        private async Task AcceptAsync()
        {
            // A zero weight or a missing line leaves the dialog open and changes nothing.
            if (_weight <= 0 || _item == null) return;
            try
            {
                await _item.SetQuantityAsync(EnSystem.Tanzim, _weight);
                // Setting DialogResult closes the modal dialog, but only after the quantity was
                // set. On an error the message is shown and the dialog stays open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                MessageBox.Show(this, ex.Message, Text);
            }
        }
    }
}
