/*
 * Three small dialogs that edit one invoice line, each building its controls in code.
 * LineAmountForm holds the shared flow. Its text box starts from the typed keys or the current
 * amount, and OK parses that text. The subclass's ApplyAsync then writes the amount to the line
 * before the dialog closes with OK. FRMPRDName_Change instead sets the printed product name
 * directly in its click handler.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor
{
    /// <summary>
    /// Asks one amount for an invoice line (FrmPrice: its unit price; FrmQuantity: its quantity), starting
    /// from the keys already typed in the grid's cell. OK writes the amount to the line (when one is given)
    /// and leaves it in Value.
    /// </summary>
    public abstract class LineAmountForm : CacheBaseForm
    {
        private readonly TextBox _txt;
        protected readonly OrderDetailBusiness Detail;

        protected LineAmountForm(string contextGuid, OrderDetailBusiness det, string title, decimal current, string initial) : base(contextGuid)
        {
            Detail = det;
            Text = PacketParser.Utilities.GetTranslate(title);
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 90);
            var lbl = new Label { Text = det?.ProductName ?? "", AutoSize = false, Dock = DockStyle.Top, Height = 24 };
            _txt = new TextBox { Dock = DockStyle.Top, TextAlign = HorizontalAlignment.Center, RightToLeft = RightToLeft.No };
            // Typed keys win over the current amount, and the fallback uses "0.####" invariant, so
            // 12.5000 shows as "12.5" and 1.23456 as "1.2346".
            _txt.Text = string.IsNullOrEmpty(initial) ? current.ToString("0.####", CultureInfo.InvariantCulture) : initial;
            // With DialogResult None the click does not close the form by itself, and AcceptAsync
            // sets OK only after a valid parse and write.
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), Dock = DockStyle.Bottom, DialogResult = DialogResult.None };
            // The hidden button exists only so that CancelButton lets Escape close the dialog with
            // Cancel.
            var cancel = new Button { DialogResult = DialogResult.Cancel, Visible = false };
            ok.Click += async (s, e) => await AcceptAsync();
            // Docked controls are laid out from the end of the collection backwards, so the label
            // takes the top edge and the text box sits under it.
            Controls.AddRange(new Control[] { ok, _txt, lbl, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // The caret goes to the end, so further keys extend the prefix typed in the grid.
            Shown += (s, e) => { _txt.Focus(); _txt.SelectionStart = _txt.TextLength; };
        }

        public decimal Value { get; private set; }

        private async Task AcceptAsync()
        {
            try
            {
                // Both the ASCII comma and the Arabic thousands separator are stripped, so
                // "1,250,000" parses as 1250000.
                var text = _txt.Text.Replace(",", "").Replace("٬", "").Trim();
                // Non-numeric or negative text is selected whole so the next key replaces it, and
                // the dialog stays open; zero is accepted.
                if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var value) || value < 0)
                {
                    _txt.SelectAll();
                    _txt.Focus();
                    return;
                }
                // Value is set even with no line, so FrmPrice with a null line still returns a
                // bare amount.
                Value = value;
                if (Detail != null)
                    await ApplyAsync(Detail, value);
                // If ApplyAsync throws, the catch only logs it, so the dialog stays open although
                // Value already holds the new amount.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected abstract Task ApplyAsync(OrderDetailBusiness det, decimal value);
    }

    /// <summary>The unit price of an invoice line (or a bare amount, with no line).</summary>
    public class FrmPrice : LineAmountForm
    {
        /// <summary>
        /// The line's current price, or 0 with no line, is the fallback text.
        /// </summary>
        public FrmPrice(string contextGuid, OrderDetailBusiness det, string initial = "")
            : base(contextGuid, det, "فی", det?.Price ?? 0, initial) { }

        public decimal Price => Value;

        protected override Task ApplyAsync(OrderDetailBusiness det, decimal value) => det.SetPriceAsync(EnSystem.WinApplication, value);
    }

    /// <summary>The quantity of an invoice line.</summary>
    public class FrmQuantity : LineAmountForm
    {
        public FrmQuantity(string contextGuid, OrderDetailBusiness det, string initial = "")
            : base(contextGuid, det, "مقدار", det?.Quantity ?? 0, initial) { }

        public decimal Quantity => Value;

        protected override Task ApplyAsync(OrderDetailBusiness det, decimal value) => det.SetQuantityAsync(EnSystem.WinApplication, value);
    }

    /// <summary>The name an invoice line prints for its product (Shift+A in the grid).</summary>
    public class FRMPRDName_Change : CacheBaseForm
    {
        /// <summary>
        /// Blank or whitespace text keeps the old name, yet OK still closes the dialog with
        /// DialogResult.OK.
        /// </summary>
        public FRMPRDName_Change(string contextGuid, OrderDetailBusiness det) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("نام کالا در فاکتور");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(360, 66);
            var txt = new TextBox { Dock = DockStyle.Top, Text = det?.ProductName ?? "" };
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید"), Dock = DockStyle.Bottom };
            var cancel = new Button { DialogResult = DialogResult.Cancel, Visible = false };
            ok.Click += (s, e) =>
            {
                if (det != null && !string.IsNullOrWhiteSpace(txt.Text))
                    det.ProductName = txt.Text.Trim();
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { ok, txt, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
