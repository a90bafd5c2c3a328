/*
 * Groups a department's attendance SMS settings and admin settings into one metadata object.
 */
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;

namespace PacketParser.Entities.MetaData.Attendance
{
    public class AttDepartmentMetaData
    {
        public AttDepartmentAdminSms AdminSms { get; set; }
        public AttDepartmentAdminSetting AdminSetting { get; set; }
    }
}
