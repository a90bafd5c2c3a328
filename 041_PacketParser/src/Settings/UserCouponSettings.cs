/*
 * Per-user visibility flags for the coupon list filters. Date, generator, expiration and mode
 * start shown; the other filters start hidden.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        namespace UserSettings
        {
            #region UserCouponSettings

            public class UserCouponSettings
            {
                /// <summary>
                /// Each DefaultValue attribute only records the default; the initializer actually
                /// sets the value, so the two must be changed together.
                /// </summary>
                [DefaultValue(true)]
                public bool DisplayFilterDate { get; set; } = true;
                /// <summary>
                /// Obsolete with error set to true, so any source reference to this property fails
                /// to compile. The property still exists on the type and keeps its true
                /// initializer.
                /// </summary>
                [Obsolete("", true)]
                [DefaultValue(true)]
                public bool DisplayFilterType { get; set; } = true;
                [DefaultValue(false)]
                public bool DisplayFilterUsageStatus { get; set; }
                [DefaultValue(true)]
                public bool DisplayFilterGenerator { get; set; } = true;
                [DefaultValue(false)]
                public bool DisplayFilterServerStatus { get; set; }
                [DefaultValue(true)]
                public bool DisplayFilterExpiration { get; set; } = true;
                [DefaultValue(true)]
                public bool DisplayFilterMode { get; set; } = true;
                [DefaultValue(false)]
                public bool DisplayFilterCashier { get; set; }
            }

            #endregion UserCouponSettings
        }
    }
}
