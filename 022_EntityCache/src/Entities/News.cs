/*
 * Stored news item keyed by Guid. DateSh is recomputed from DateM through Calendar.MiladiToShamsi
 * on every read and is ignored, so it never reaches the table. Status defaults to true.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class News : Serializable<INews>, INews
	{
		public string Category { get; set; }

		public DateTime DateM { get; set; }

		[Ignore]
		public string DateSh => Calendar.MiladiToShamsi(DateM);

		public string FullContent { get; set; }

		public string KeyWords { get; set; }

		public string MetaDescription { get; set; }

		public string PicUrl { get; set; }

		public string QuickText { get; set; }

		public bool Status { get; set; } = true;

		public string Title { get; set; }

		public NewsType Type { get; set; }

		[PrimaryKey]
		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }
	}
}
