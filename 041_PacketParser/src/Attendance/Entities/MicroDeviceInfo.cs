/*
 * Mutable value type holding a single short identifier; copies are independent.
 */
namespace PacketParser.Attendance.Entities
{
	public struct MicroDeviceInfo
	{
		public short Id { get; set; }
	}
}
