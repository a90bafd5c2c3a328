/*
 * Plain accounting buy settings: an optional price level id that is null by default, and a display
 * flag that starts true.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        #region BuySettings

        public class BuySettings
        {
            public Guid? DefaultPriceLevelGuid { get; set; }
            [DefaultValue(true)]
            public bool ShowKholaseGardeshCustomer { get; set; } = true;
        }

        #endregion BuySettings
    }
}
