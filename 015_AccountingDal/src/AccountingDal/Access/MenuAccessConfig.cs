/*
 * Carries a user's AccessLevel, the list of active packages and a scale-enable flag as one
 * settable bundle.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System.Collections.Generic;

namespace AccountingDal.Access
{
    public class MenuAccessConfig
    {
        public AccessLevel UserAccess { get; set; }
        public List<Package> ActivePackages { get; set; }

        public bool IsScaleEnable { get; set; }
    }
}
