/*
 * A filter over documents of one Document type. It has paired bounds, suffixed 1 and 2, for
 * discount, sum, price, visitor price, tax, Avarez and number. It can also narrow by optional
 * cashier, selected-list, group, Tafsil and visitor Guids, and by description, MasirAsli,
 * MasirFaree, ShahrId and NahiyeId.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Filters
{
	public class TajmieeProductFilter
	{
		#region PropertyDeclaration
		/// <summary>
		/// Document is non-nullable here, so every filter names some type, and the enum's default
		/// applies when nothing is set.
		/// </summary>
		public Document Type { get; set; }

		public DateTime? Date1 { get; set; }

		public DateTime? Date2 { get; set; }

		/// <summary>
		/// The numeric bounds are non-nullable and start at 0, so this class alone cannot
		/// distinguish an unset bound from an explicit 0.
		/// </summary>
		public decimal Discount1 { get; set; }

		public decimal Discount2 { get; set; }

		public decimal Sum1 { get; set; }

		public decimal Sum2 { get; set; }

		public decimal Price1 { get; set; }

		public decimal Price2 { get; set; }

		public decimal VisitorPrice1 { get; set; }

		public decimal VisitorPrice2 { get; set; }

		public Guid? CashierGuid { get; set; }
		public int Number1 { get; set; }

		public int Number2 { get; set; }

		/// <summary>
		/// SelectedNumbers starts as null, while the string filters start empty, so code reading it
		/// must handle null.
		/// </summary>
		public List<int> SelectedNumbers { get; set; }

		public Guid? CustomerSelectedListGuid { get; set; } = null;

		public Guid? ProductSelectedListGuid { get; set; } = null;

		public Guid? CustomerGroupGuid { get; set; } = null;

		public Guid? ProductGroupGuid { get; set; } = null;

		public string RowDescription { get; set; } = "";
		public string Description { get; set; } = "";

		public decimal Tax1 { get; set; }

		public decimal Tax2 { get; set; }

		public decimal Avarez1 { get; set; }

		public decimal Avarez2 { get; set; }

		public Guid? TafsilGuid { get; set; } = null;

		public Guid? VisitorGuid { get; set; } = null;

		public string MasirAsli { get; set; } = "";

		public string MasirFaree { get; set; } = "";

		public int ShahrId { get; set; }

		public int NahiyeId { get; set; }
		#endregion
	}
}
