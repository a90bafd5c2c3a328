/*
 * Wraps a list of GUID strings for a batch request.
 */
using System.Collections.Generic;
namespace PacketParser.Attendance.Entities
{
	public class AckBatchRequestEntity
	{
		public List<string> Guids { get; set; }
	}
}
