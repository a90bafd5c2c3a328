/*
 * Loan settings holding two Moein ids, each filled lazily from ParentDefaults.MoeinCoding when the
 * stored value is Guid.Empty.
 */
using PacketParser.DefaultsCoding;
using System;

namespace PacketParser.Settings
{
    namespace Accounting
    {
        public class VamSettings
        {
            private Guid baseMoeinGuid = Guid.Empty;
            public Guid BaseMoeinGuid
            {
                get
                {
                    // Guid.Empty means unset, so assigning it brings back the default. The default
                    // is stored on first read: CLSMoein9 here, and CLSMoein29815 for
                    // LoanMoeinGuid.
                    if (baseMoeinGuid == Guid.Empty)
                        baseMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                    return baseMoeinGuid;
                }
                set
                {
                    baseMoeinGuid = value;
                }
            }

            private Guid loanMoeinGuid = Guid.Empty;
            public Guid LoanMoeinGuid
            {
                get
                {
                    if (loanMoeinGuid == Guid.Empty)
                        loanMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29815;
                    return loanMoeinGuid;
                }
                set
                {
                    loanMoeinGuid = value;
                }
            }
        }
    }
}
