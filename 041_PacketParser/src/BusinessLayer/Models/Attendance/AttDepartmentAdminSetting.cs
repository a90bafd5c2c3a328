/*
 * Holds a flag, AcceptAutomate, and a count of minutes, AcceptAutomateMinutes.
 */
namespace PacketParser.BusinessLayer.Models.Attendance
{
    public class AttDepartmentAdminSetting
    {
        public bool AcceptAutomate { get; set; }
        public int AcceptAutomateMinutes { get; set; }
    }
}
