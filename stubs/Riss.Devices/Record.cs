// Stand-in for the Riss.Devices attendance terminal SDK (a device's vendor code, not served): see DeviceConnection.cs.
using System;

namespace Riss.Devices
{
    /// <summary>One punch as the terminal gives it.</summary>
    public class Record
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
