/*
 * Stored link entry keyed by Guid, with a parent reference by both ParentGuid and ParentId,
 * display fields (Title, Icon, Style, Target, Category) and an Order value.
 */
using System;
using System.ComponentModel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class HyperLink : Serializable<IHyperLink>, IHyperLink
	{
		public string Category { get; set; }

		public bool Enable { get; set; }

		public string Icon { get; set; }

		public short Order { get; set; }

		public Guid ParentGuid { get; set; }

		public int ParentId { get; set; }

		public string Style { get; set; }

		public string Target { get; set; }

		public string Title { get; set; }

		public string Url { get; set; }

		public int Id { get; set; }

		[PrimaryKey]
		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }

		/// <summary>
		/// DefaultValue only describes the default to tools and serializers. The initializer is
		/// what actually makes new instances true.
		/// </summary>
		[DefaultValue(true)]
		public bool Status { get; set; } = true;
	}
}
