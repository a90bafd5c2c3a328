/*
 * Replaces the inherited combo with a multi-column checked list of every coupon mode, so several
 * modes can be chosen at once. The list's checks are the only state, and CouponModeList reads and
 * writes them.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The coupon filter's mode box: the coupon modes (normal, birthday, gift...) ticked in a list.
    /// </summary>
    public class UcCouponMode : UcComboFilterNew
    {
        private readonly CheckedListBox lstModes = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, MultiColumn = true };

        public UcCouponMode() : base("[حالت کوپن]")
        {
            cmbItems.Visible = false;
            panel5.Controls.Add(lstModes);
            // Each item pairs the mode with its display text, and DisplayMember "Value" shows the
            // text while the getter reads the key.
            foreach (EnCouponMode mode in Enum.GetValues(typeof(EnCouponMode)))
                lstModes.Items.Add(new KeyValuePair<EnCouponMode, string>(mode, mode.GetDisplay()));
            lstModes.DisplayMember = "Value";
        }

        public List<EnCouponMode> CouponModeList
        {
            // The order follows the list (enum order), not the order of ticking.
            get => lstModes.CheckedItems.Cast<KeyValuePair<EnCouponMode, string>>().Select(q => q.Key).ToList();
            set
            {
                // A null value clears every check, and modes missing from the value are unchecked.
                for (var i = 0; i < lstModes.Items.Count; i++)
                    lstModes.SetItemChecked(i, value?.Contains(((KeyValuePair<EnCouponMode, string>)lstModes.Items[i]).Key) == true);
            }
        }
    }
}
