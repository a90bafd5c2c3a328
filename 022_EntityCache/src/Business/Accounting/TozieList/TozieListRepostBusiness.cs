/*
 * Report row describing one TozieList master: its key, number, date, driver and vehicle fields,
 * cashier key and name, and a count with a decimal total for each of sells, back sells and
 * receptions. Every value is a plain settable property except ContextGuid, which only the
 * constructor sets, and DateSh and Time, which are derived from DateM whenever read.
 */
using System;

namespace EntityCache.Business.Accounting.TozieList
{
	using System;
	using global::PacketParser.Entities;
	using global::PacketParser.Entities.Interfaces;
	using global::PacketParser.Entities.Interfaces.Accounting.TozieList;
	using Filters;
	using Serilog;
	using global::PacketParser;

	public class TozieListRepostBusiness : IHasContext
	{
		/// <summary>
		/// Model Guid
		/// </summary>
		public Guid Guid { get; set; }

		/// <summary>
		///  Ticket Number
		/// </summary>
		public int Number
		{ get; set; }
		/// <summary>
		/// Creation Date
		/// </summary>
		public DateTime DateM { get; set; }

		/// <summary>
		/// Creation Date ShamsiDate YYYY/MM/DD
		/// </summary>
		public string DateSh { get { return Calendar.MiladiToShamsi((DateM)); } }

		/// <summary>
		/// Creation Time 
		/// </summary>
		public string Time { get { return DateM.ToShortTimeString(); } }
		public string DriverName { get; set; }
		public string DriverMobile1 { get; set; }
		public string DriverMobile2 { get; set; }
		public string CarNumber { get; set; }
		public string Description { get; set; }
		public Guid CashierGuid { get; set; }
		public string CashierName { get; set; }
		public string ContextGuid { get; private set; }
		/// <summary>
		/// Counts pair with sums by name, for example SellCount with SellSum; whoever builds the
		/// row fills both.
		/// </summary>
		public int SellCount { get; set; }
		public decimal SellSum { get; set; }
		public int BackSellCount { get; set; }
		public decimal BackSellSum { get; set; }
		public int ReceptionCount { get; set; }
		public decimal ReceptionSum { get; set; }

		public TozieListRepostBusiness(string contextGuid)
		{
			ContextGuid = contextGuid;
		}
	}
}
