/*
 * Internal plain record holding a message, a count, a status, a Guid and a modification time. It
 * carries no SQLite attributes.
 */
using System;
using PacketParser.Entities.Interfaces.Accounting;

namespace EntityCache.Entities
{
	internal class Naghz : INaghz
	{
		public string Message { get; set; }

		public short Count { get; set; }

		public bool Status { get; set; }

		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }
	}
}
