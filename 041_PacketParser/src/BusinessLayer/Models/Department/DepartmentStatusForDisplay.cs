/*
 * Wraps an EnDepartmentStatus. Its text comes out through a property named
 * AccountingPortalForDisplay, which returns Utilities.GetDisplay of DepartmentStatus.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class DepartmentStatusForDisplay
    {
        public EnDepartmentStatus DepartmentStatus { get; set; }
        public string AccountingPortalForDisplay => Utilities.GetDisplay(DepartmentStatus);

        public DepartmentStatusForDisplay(EnDepartmentStatus departmentStatus)
        {
            DepartmentStatus = departmentStatus;
        }
    }
}
