/*
 * Per-user visibility flags for the evaluation list filters. Date starts shown, while number,
 * SanadNo, cashier and description start hidden.
 */
using System.ComponentModel;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        namespace UserSettings
        {
            public class UserEvaluationSettings
            {
                /// <summary>
                /// Only this flag needs an initializer, because DefaultValue does not set the
                /// value.
                /// </summary>
                [DefaultValue(true)]
                public bool DisplayFilterDate { get; set; } = true;
                [DefaultValue(false)]
                public bool DisplayFilterNumber { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterSanadNo { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterCashier { get; set; }
                [DefaultValue(false)]
                public bool DisplayFilterDescription { get; set; }
            }
        }
    }
}
