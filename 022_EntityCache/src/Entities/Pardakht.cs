/*
 * Stores a payment header: who and where it came from, dates, linked account Guids, voucher number
 * and state, and the total with a per-method breakdown. It also keeps balances before and after
 * and delivery bookkeeping, with ServerStatus indexed. The per-method detail lists are kept in
 * memory only and are not written with the row.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
	public class Pardakht : Serializable<IPardakht>, IPardakht, IDeliverableEntity
	{
		public string AndroidIme { get; set; }

		/// <summary>
		/// Excluded from JSON and XML payloads, but without [Ignore] it is still a column in the
		/// local table.
		/// </summary>
		[JsonIgnore]
		[XmlIgnore]
		public ENSource Source { get; set; }

		public string FullName { get; set; }

		public string CpuSerial { get; set; }

		public DateTime Date { get; set; }

		public DateTime DateSabt { get; set; }

		/// <summary>
		/// Converts DateSabt, not Date, whereas Reception.DateSh converts Date.
		/// </summary>
		public string DateSh => Calendar.MiladiToShamsi(this.DateSabt);

		public string Description { get; set; }

		public string HddSerial { get; set; }

		/// <summary>
		/// Unique, so a second payment with the same Id2 fails on insert. This includes two rows
		/// both left at the default 0.
		/// </summary>
		[Unique]
		public int Id2 { get; set; }

		public Guid MoeinGuid { get; set; }

		public Guid TafsilGuid { get; set; }

		public Guid UserGuid { get; set; }

		public string Ip { get; set; }

		public bool IsRead { get; set; }

		public string LkSerial { get; set; }

		public string HostRefrenced { get; set; }

		public int SanadNo { get; set; }

		public SanadSt SanadSt { get; set; }

		public decimal Sum { get; set; }

		public decimal SumCheckM { get; set; }

		public decimal SumCheckSh { get; set; }

		public decimal SumEnteghal { get; set; }

		public decimal SumBank { get; set; }

		public decimal SumNaghd { get; set; }

		[PrimaryKey]
		public Guid Guid { get; set; }

		public DateTime Modified { get; set; }

		#region IHasDelivery
		/// <summary>
		/// Indexed so payments can be selected by delivery state.
		/// </summary>
		[Indexed]
		public ServerStatusForClient ServerStatus { get; set; }
		public DateTime? DeliveryDate { get; set; }


		public int DeliveryId { get; set; }

		public string DeliveryMessage { get; set; }

		public string DeliveryShortMessage { get; set; }

		/// <summary>
		/// Three states: null until set, then true or false.
		/// </summary>
		public Nullable<bool> DeliveryStatus { get; set; }

		#endregion

		public bool Status { get; set; } = true;

		public decimal AfterAccount { get; set; }

		public decimal BeforeAccount { get; set; }

		/// <summary>
		/// New payments start as non-temporary.
		/// </summary>
		public bool IsTemp { get; set; } = false;

		/// <summary>When the payment was transferred to the other database; null until then.</summary>
		public DateTime? TransferDate { get; set; }

		/// <summary>
		/// The result depends only on act, not on any data of this payment.
		/// </summary>
		public string AutoTitle(ENAction act)
		{
			return PacketParser.Utilities.GetDisplay(act);
		}


		#region CalFields
		/// <summary>
		/// These detail lists are not stored with the row. They start empty and remain empty after
		/// a load unless filled separately.
		/// </summary>
		[Ignore]
		public List<Details.PardakhtBank> Bank { get; set; } = new List<Details.PardakhtBank>();

		[Ignore]
		public List<Details.PardakhtCheckM> CheckM { get; set; } = new List<Details.PardakhtCheckM>();

		[Ignore]
		public List<Details.PardakhtCheckSh> CheckSh { get; set; } = new List<Details.PardakhtCheckSh>();
		[Ignore]
		public List<Details.PardakhtNaghd> Naghd { get; set; } = new List<Details.PardakhtNaghd>();
		[Ignore]
		public List<Sanad_Det> Enteghal { get; set; } = new List<Sanad_Det>();

		#endregion CalFields

    }
}
