using System;
using System.Collections.Generic;
using PacketParser.Entities;
namespace PacketParser.Filters
{
	public class NoteFilter
	{
		/// <summary>
		/// Empty by default rather than null.
		/// </summary>
		public string Search { get; set; } = "";
		public DateTime? Date1 { get; set; }
		public DateTime? Date2 { get; set; }
		public Guid? CashierGuid { get; set; }
		public NotePirority? Pirority { get; set; }
		public NoteStatus? Status { get; set; }
		/// <summary>
		/// Null by default.
		/// </summary>
		public List<Guid> GroupGuids { get; set; }
	}
}
