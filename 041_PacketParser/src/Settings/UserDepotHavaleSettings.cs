/*
 * Per-user visibility flags for the filters of a depot Havale list. Only the date filter starts
 * shown; the other five start hidden.
 */
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        namespace UserSettings
        {
            #region UserDepotHavaleSettings

            public class UserDepotHavaleSettings
            {
                /// <summary>
                /// DefaultValue only records metadata. The true initializer sets the actual value,
                /// and the false flags rely on the bool default.
                /// </summary>
                [DefaultValue(true)]
                public bool DisplayFilterDate { get; set; } = true;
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
            #endregion
        }
    }
}
