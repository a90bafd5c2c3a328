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
		/// <summary>
		/// The document a note is linked to, and its kind; null (or Document.None) leaves it off.
		/// </summary>
		public Guid? AsGuid { get; set; }
		public Document? AsType { get; set; }
		/// <summary>
		/// Bounds of the due date, both inclusive; null leaves a bound off.
		/// </summary>
		public DateTime? DateSarresidFrom { get; set; }
		public DateTime? DateSarresidTo { get; set; }
	}
}
