/*
 * Per-user visibility flags for the filters of a depot receipt list. Only the date filter starts
 * shown; the other five start hidden.
 */
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        namespace UserSettings
        {
            #region UserDepotReceiptSettings

            public class UserDepotReceiptSettings
            {
                [DefaultValue(true)]
                public bool DisplayFilterDate { get; set; } = true;
                /// <summary>
                /// False flags need no initializer because false is the bool default. When flipping
                /// a flag, change the attribute and the initializer together.
                /// </summary>
                [DefaultValue(false)]
                public bool DisplayFilterSanadAffective { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterKardexAffective { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterCustomer { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterDestination { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterCashier { get; set; }
            }

            #endregion UserDepotReceiptSettings
        }
    }
}
