using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Filters
{
	/// <summary>
	/// Note search criteria; a null value means that criterion is not applied.
	/// </summary>
	public class NoteFilter
	{
		public DateTime? Date1 { get; set; }
		public DateTime? Date2 { get; set; }
		public Guid? CashierGuid { get; set; }

		/// <summary>
		/// Empty by default, not null.
		/// </summary>
		public string Search { get; set; } = "";

		public NotePirority? Pirority { get; set; }
		/// <summary>
		/// وضعیت
		/// </summary>
		public NoteStatus? Status { get; set; }

		/// <summary>
		/// <para>
		/// فیلتر بر اساس لیست گروه تسک ها
		/// </para>
		/// </summary>
		public List<Guid> GroupGuids { get; set; }
	}
}
