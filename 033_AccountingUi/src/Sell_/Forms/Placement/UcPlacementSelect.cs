using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Bill.Reports;

namespace AccountingUi.Sell_.Forms.Placement
{
    /// <summary>
    /// One place (table, room) in the place picker frmPlacementSelect: its title and capacity, ticked to choose it
    /// (the tick is the place's IsChecked, which the picker's OK reads).
    /// </summary>
    public class UcPlacementSelect : UserControl
    {
        private readonly CheckBox chkPlacement = new CheckBox { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleRight, CheckAlign = ContentAlignment.MiddleRight };

        public string ContextGuid { get; private set; }
        public PlacementReportsBusiness Placement { get; private set; }

        public UcPlacementSelect()
        {
            Size = new Size(220, 64);
            Margin = new Padding(6);
            BorderStyle = BorderStyle.FixedSingle;
            RightToLeft = RightToLeft.Yes;
            Controls.Add(chkPlacement);
            chkPlacement.CheckedChanged += (s, e) => { if (Placement != null) Placement.IsChecked = chkPlacement.Checked; };
        }

        public void Init(string contextGuid, PlacementReportsBusiness placement)
        {
            ContextGuid = contextGuid;
            Placement = placement;
            chkPlacement.Text = $"{placement.Number} - {placement.TitleForDisplay} ({placement.ItemCount})";
            chkPlacement.Checked = placement.IsChecked;
        }
    }
}
