/*
 * Stores a receipt header: origin machine and user, dates, linked account Guids, voucher number,
 * the total and its split by method, balances before and after, and delivery bookkeeping. The
 * check, cash, transfer and entry detail lists are kept in memory only and are not written with
 * the row.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using EntityCache.Entities.Details;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;

namespace EntityCache.Entities
{
	public class Reception : Serializable<IReception>, IReception, IDeliverableEntity
	{
        
        /// <summary>
        /// Three states: null until set, then true or false.
        /// </summary>
        public Nullable<bool> DeliveryStatus { get; set; }
		public bool IsChecked { get; set; } = false;

		public ENSource Source { get; set; }

		public string AndroidIme { get; set; }

		public string CpuSerial { get; set; }

		public DateTime Date { get; set; }

		public DateTime DateSabt { get; set; }

		/// <summary>
		/// Converts Date, not DateSabt, unlike Pardakht.DateSh.
		/// </summary>
		public string DateSh => Calendar.MiladiToShamsi(this.Date);

		public string Description { get; set; }

		public string HddSerial { get; set; }

		/// <summary>
		/// Unique, so a second receipt with the same Id2 fails on insert. This includes two rows
		/// both left at the default 0.
		/// </summary>
		[Unique]
		public int Id2 { get; set; }

		public string FullName { get; set; }

		public Guid TafsilGuid { get; set; }

		public Guid UserGuid { get; set; }

		public Guid MoeinGuid { get; set; }

		public short IdUser { get; set; }

		public string Ip { get; set; }

		public string LkSerial { get; set; }

		public string HostRefrenced { get; set; }

		public int SanadNo { get; set; }

		/// <summary>
		/// Held as a short here, whereas Pardakht uses the SanadSt enum.
		/// </summary>
		public short SanadSt { get; set; }

		public decimal Sum { get; set; }

		public decimal SumNaghd { get; set; }

		public decimal SumBank { get; set; }

		public decimal SumCheck { get; set; }

		public decimal SumEnteghal { get; set; }

		public decimal AfterAccount { get; set; }

		public decimal BeforeAccount { get; set; }

		/// <summary>
		/// Has no initializer, unlike Pardakht, so new receipts start with Status false.
		/// </summary>
		public bool Status { get; set; }

		public DependencyType DependencyType { get; set; }

		#region IHasDelivery

		public int DeliveryId { get; set; }

		public string DeliveryMessage { get; set; }

		public string DeliveryShortMessage { get; set; }

		public DateTime? DeliveryDate { get; set; }

		public Guid DeliveryGuid { get; set; }
		#endregion
		[PrimaryKey]
		public Guid Guid { get; set; }
		public DateTime Modified { get; set; }
		public bool IsTemp { get; set; } = false;
		/// <summary>
		/// Indexed so receipts can be selected by delivery state.
		/// </summary>
		[Indexed]
		public ServerStatusForClient ServerStatus { get; set; }
		public PaymentMethod PaymentMethod { get; set; }

		#region CalFileds
		/// <summary>
		/// These lists start empty and are not persisted, so they stay empty after a load unless
		/// filled separately.
		/// </summary>
		[Ignore]
		public List<ReceptionCheck> ListCheck { get; set; } = new List<ReceptionCheck>();

		[Ignore]
		public List<ReceptionNaghd> ListNaghd { get; set; } = new List<ReceptionNaghd>();

		[Ignore]
		public List<ReceptionHavale> ListBank { get; set; } = new List<ReceptionHavale>();

		[Ignore]
		public List<Sanad_Det> ListEnteghal { get; set; } = new List<Sanad_Det>();

		#endregion CalFields
	}
}
