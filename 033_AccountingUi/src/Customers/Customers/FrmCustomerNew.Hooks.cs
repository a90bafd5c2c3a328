using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.Customers.Customers
{
    // What the person window's pieces call and no part held: the customer settings they read as SettingProperty,
    // the restriction radios' permission, the buttons' short-cut hints and the person's count-priced flag.
    public partial class FrmCustomerNew
    {
        private CustomerSettings SettingProperty => LocalSettingBusiness.GetSetting(ContextGuid).Customers;

        // The radios of a restriction can be changed only by one who may save the person.
        private void EnableControls(Control parent, Control.ControlCollection controls)
        {
            foreach (Control control in controls)
                control.Enabled = btn_sabt.Enabled;
            parent.Enabled = btn_sabt.Enabled;
        }

        // Each button's short-cut key shows as its hint.
        private void HelpButtonHander()
        {
            var tip = new ToolTip(components);
            foreach (var button in new[] { btn_sabt, btn_cancel, BTNGroup, BTNTitle, BTNMasir })
                if (!string.IsNullOrEmpty(button.ShortCut))
                    tip.SetToolTip(button, button.ShortCut);
        }

        // The person's group ledger (moein) keeps the count-priced flag that btn_sabt_OnClick writes from CHTedadi.
        private async Task<bool> IsMuchPriceTypeAsync()
        {
            var group = await CusGroupBusiness.GetAsync(ContextGuid, Str?.GroupGuid ?? Guid.Empty);
            var tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, group?.TafsilGroupGuid ?? Guid.Empty);
            if (tafsilGroup == null) return false;
            var moein = await MoeinBusiness.GetAsync(ContextGuid, await tafsilGroup.GetMoeinGuidAsync());
            return moein?.Tedadi ?? false;
        }
    }

    /// <summary>A visit period as the person window's period combo lists it.</summary>
    public class VisitPeriodModel
    {
        public VisitPeriodModel(EnVisitPeriod value)
        {
            Value = value;
            Name = value.GetDisplay();
        }

        public EnVisitPeriod Value { get; }
        public string Name { get; }
    }

    /// <summary>The customer display: the person the person window last showed.</summary>
    public class FrmDisplay : Form
    {
        public static CusBusiness CurrentCustomer { get; set; }
    }
}
