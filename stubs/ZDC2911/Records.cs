// Stand-in for the ZDC2911 attendance terminal SDK (a device's vendor code, not served): only what the code uses, the
// punch record type that RecordAllDevice.GetAllFromZdc2911 converts. No terminal is driven by it.
using System;

namespace ZDC2911
{
    /// <summary>One punch as the terminal gives it.</summary>
    public class Records
    {
        /// <summary>Device number.</summary>
        public int DN { get; set; }
        /// <summary>Person (enrol) number.</summary>
        public int DIN { get; set; }
        public DateTime Clock { get; set; }
        /// <summary>Verify mode (finger, card, password...).</summary>
        public int Verify { get; set; }
        /// <summary>In/out mode.</summary>
        public int MDIN { get; set; }
    }
}
