/*
 * Holds a single integer id for a saved log-on person.
 */
namespace PacketParser.Attendance.Entities
{
	public class LogOnPersonSaveReqult
	{
		public int LogonPersonId { get; set; }
	}
}
