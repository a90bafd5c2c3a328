/*
 * Record linking a detail Guid and a referenced Guid with shape information. DetList is ignored
 * and starts as an empty list, so it is never null on new objects but is never persisted.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class OrderAbad : IOrderAbad
	{
		public Document OrderType { get; set; }


		public Guid DetailGuid { get; set; }

		public Guid RefrencedGuid { get; set; }

		public bool Status { get; set; } = true;

		public ShapeInfo ShapeInfo { get; set; }
		public Guid Guid { get; set; }
		public DateTime Modified { get; set; }
		[Ignore]
		public List<AbadDet> DetList { get; set; } = new List<AbadDet>();

	}
}
