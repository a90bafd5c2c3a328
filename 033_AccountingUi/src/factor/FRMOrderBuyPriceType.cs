/*
 * Builds a fixed-size dialog entirely in code around one drop-down list bound to value/text pairs
 * made from BuyTypes. Its Load handler fetches the customer's role asynchronously and preselects
 * that role's price type, and PriceType reads the current selection back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.factor
{
    /// <summary>
    /// Asked when a purchase invoice (buy, buy return, purchase costs) opens: which price its lines take
    /// (the last buy from everyone or from this supplier, the average, a buy level...). It starts at the
    /// supplier's role's price type; OK leaves the choice in PriceType.
    /// </summary>
    public class FRMOrderBuyPriceType : CacheBaseForm
    {
        /// <summary>
        /// Only these values can be offered; their order is the list order, with none first.
        /// </summary>
        private static readonly EnPriceType[] BuyTypes =
        {
            EnPriceType.none, EnPriceType.BuyLastFromAll, EnPriceType.BuyLastFromCus, EnPriceType.BuyAverage,
            EnPriceType.Buy1, EnPriceType.Buy2, EnPriceType.Buy3, EnPriceType.Avale2re
        };

        private readonly ComboBox _cmb;

        public FRMOrderBuyPriceType(string contextGuid, CusCompactBusiness cus) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("نوع فی خرید");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(300, 90);
            var lbl = new Label { Dock = DockStyle.Top, Height = 24, Text = cus == null ? "" : $"{cus.Name} {cus.Family}".Trim() };
            _cmb = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Text", ValueMember = "Value" };
            _cmb.DataSource = BuyTypes.Select(t => new { Value = t, Text = t.GetDisplay() }).ToList();
            var ok = new Button { Dock = DockStyle.Bottom, Text = PacketParser.Utilities.GetTranslate("تایید"), DialogResult = DialogResult.OK };
            // The hidden button gives Escape a target, so Escape closes the dialog with Cancel.
            var cancel = new Button { DialogResult = DialogResult.Cancel, Visible = false };
            // WinForms docks from the back of the z-order first, so the label, added after the
            // combo, sits above it.
            Controls.AddRange(new Control[] { ok, _cmb, lbl, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Load += async (s, e) =>
            {
                // Without a customer no role is fetched, so the selection falls back to none.
                var role = cus == null ? null : await cus.GetRoleAsync();
                var initial = role?.PriceType ?? EnPriceType.none;
                // A role price type outside BuyTypes would match no item, so it is replaced by
                // none.
                _cmb.SelectedValue = BuyTypes.Contains(initial) ? initial : EnPriceType.none;
            };
        }

        /// <summary>
        /// Returns none whenever the selection does not hold an EnPriceType value.
        /// </summary>
        public EnPriceType PriceType => _cmb.SelectedValue is EnPriceType t ? t : EnPriceType.none;
    }
}
