/*
 * Paging values Skip and Count, plus optional nullable filters on modified date, device, person
 * and acknowledgement.
 */
using System;
namespace PacketParser.Attendance.Entities
{
	public class LogonPersonelSearchFilter
	{
		public int Skip { get; set; }
		public int Count { get; set; }
		public DateTime? ModifiedDate { get; set; }
		public int? DeviceNo { get; set; }
		public int? PersonNo { get; set; }
		public bool? IsAcknowledged { get; set; }
	}
}
