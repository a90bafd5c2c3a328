/*
 * Describes one log entry for a person on a device. It holds the device's address, serial, model
 * and port, the in/out and verify modes, a photo and the log time. The constructor tags the entry
 * with a context GUID and a fresh GUID.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Attendance;


namespace PacketParser.Attendance.Entities
{
	public class DeviceLogOnPerson : IHasJustGuid, IHasContext
	{
		public Guid Guid { get; set; }
		public string ContextGuid { get; set; }
		public string DeviceIp { get; set; }
		public string DeviceSerial { get; set; }
		public string DeviceModel { get; set; }
		public string DevicePassword { get; set; }
		public string InOut { get; set; }
		public string VerifyMode { get; set; }
		public string LogPhoto { get; set; }
		public int DeviceNo { get; set; }


		public int DevicePort { get; set; }
		public int IoMode { get; set; }


		public DeviceModelEnumType TerminalType { get; set; }
		public DateTime DateTimeLogM { get; set; }
		public long IdTraffic { get; set; }
		public int PersonNo { get; set; }


		DateTime? _fixedDateM;
		/// <summary>
		/// Log time cut to the minute by formatting and reparsing it. It is computed on first read
		/// and cached, so later changes to DateTimeLogM are not reflected.
		/// </summary>
		public DateTime FixedDateM
		{
			get
			{
				if (!_fixedDateM.HasValue)
					_fixedDateM = DateTime.Parse(DateTimeLogM.ToString("yyyy/MM/dd HH:mm"));
				return _fixedDateM.Value;
			}
		}


		public DeviceLogOnPerson(string contextGuid)
		{
			ContextGuid = contextGuid;
			Guid = Guid.NewGuid();
		}
	}
}
