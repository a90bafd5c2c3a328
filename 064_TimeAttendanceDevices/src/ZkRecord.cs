using System;

namespace TimeAttendanceDevices
{
    /// <summary>One punch of a ZK terminal, as RecordAllDevice.GetAllFromZk converts it.</summary>
    public class ZkRecord
    {
        public string sdwEnrollNumber { get; set; }
        public int iMachineNumber { get; set; }
        public DateTime DateM { get; set; }
        public int idwInOutMode { get; set; }
    }
}
