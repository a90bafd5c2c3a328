/*
 * Plain data holder for a sport club package: shift id, name, price, Periodic value and a GUID.
 */
using System;

namespace TimeAttendanceDAL.Dal.SportClub
{
    public class Package
    {
        public short ShiftId { get; set; }
        public string Name { get; set; }
        public decimal Price { get; set; }
        public short Periodic { get; set; }
        public Guid PackageGuid { get; set; }    

    }
}
