/*
 * Maps one record of the Acc_Pardakht table, holding before and after balances, per-kind sums,
 * accounting links by Guid, client machine details and delivery-tracking fields. Its three date
 * properties share one setter rule that replaces any value older than twenty years with the
 * current local time. Mapped navigation collections link the record to its bank, cash and cheque
 * rows, instalments, bills and invoices. The NotMapped lists Bank, CheckM, CheckSh, Naghd and
 * Enteghal start empty and are separate from the mapped PardakhtBankItem, PardakhtNaghdItem and
 * related collections, so filling them changes nothing in the database by itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Aghsat;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;

namespace JallaLio.Entities
{
    [Table("Acc_Pardakht")]
    public class Pardakht :IPardakht
    {
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// New instances start active unless the caller sets this to false.
        /// </summary>
        public bool Status { get; set; } = true;
        public ENSource Source { get; set; }

        private DateTime _modified;
        public DateTime Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                // Unlike the floor used by OrderAbad and ProductGroup, a value older than twenty
                // years is replaced with the current time: assigning DateTime.MinValue stores
                // DateTime.Now at the moment of assignment. The threshold and the replacement are
                // both read from DateTime.Now, so both are local time.
                _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            }
        }


        public decimal AfterAccount { get; set; }
        public decimal BeforeAccount { get; set; }
        public bool IsTemp { get; set; }
        public string AndroidIme { get; set; }
        [Required]
        public string FullName { get; set; }
        public string CpuSerial { get; set; }

        private DateTime _date;
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                // Same rule as Modified, so an unset date never reaches the database as
                // DateTime.MinValue.
                _date = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            }
        }
        private DateTime _dateSabt;
        public DateTime DateSabt
        {
            get
            {
                return _dateSabt;
            }
            set
            {
                // Same rule again, applied separately, so Date and DateSabt can each be replaced
                // with slightly different current times.
                _dateSabt = value < DateTime.Now.AddYears(-20) ? DateTime.Now : value;
            }
        }
        [Required]
        public string Description { get; set; }
        public string HddSerial { get; set; }
        public int Id2 { get; set; }

        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid UserGuid { get; set; }

        public string Ip { get; set; }

        public bool IsRead { get; set; }
        public string LkSerial { get; set; }
        
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }

        public decimal Sum { get; set; }
        public decimal SumCheckM { get; set; }
        public decimal SumCheckSh { get; set; }
        public decimal SumEnteghal { get; set; }
        public decimal SumBank { get; set; }
        public decimal SumNaghd { get; set; }

        public DateTime? TransferDate { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public short StatusId { get; set; }
        public string MetaData { get; set; }
        /// <summary>
        /// Required on a nullable DateTime makes EF Core map a non-nullable column, so the CLR
        /// value may be null in memory but must be set before saving.
        /// </summary>
        [Required]
        public DateTime? DateUtc { get; set; }
        public DateTime? DateMoaser { get; set; }
        
        /// <summary>
        /// Both extra Tafsil links are optional, and the null initializers only restate the
        /// default.
        /// </summary>
        public Guid? TafsilGuid2 { get; set; } = null;
        public Guid? TafsilGuid3 { get; set; } = null;

        /// <summary>
        /// Navigation properties are not virtual, so they are filled only when a query includes
        /// them or loads them explicitly.
        /// </summary>
        public Order OrderItem { get; set; }
        public ICollection<PardakhtBank> PardakhtBankItem { get; set; }
        public ICollection<PardakhtNaghd> PardakhtNaghdItem { get; set; }
        public ICollection<PardakhtCheckM> PardakhtCheckMItem { get; set; }
        public ICollection<PardakhtCheckSh> PardakhtCheckShItem { get; set; }
        public ICollection<AghsatSh> AghsatShakhsi { get; set; }

        public ICollection<Lottery> Lotteries { get; set; }
        public ICollection<Vam> Vam { get; set; }
        public Tafsil TafsilItem { get; set; }
        public Tafsil TafsilItem2 { get; set; }
        public Tafsil TafsilItem3 { get; set; }
        public Moein MoeinItem { get; set; }
        public Cashier CashierItem { get; set; }
        public ICollection<BillMaster> BillMaster { get; set; }
        public ICollection<OpenInvoice> OpenInvoices { get; set; }

        /// <summary>
        /// NotMapped working lists, initialised empty so callers can add to them without a null
        /// check. None of them is persisted.
        /// </summary>
        [NotMapped]
        public List<PardakhtBank> Bank { get; set; } = new List<PardakhtBank>();
        [NotMapped]
        public List<PardakhtCheckM> CheckM { get; set; } = new List<PardakhtCheckM>();
        [NotMapped]
        public List<PardakhtCheckSh> CheckSh { get; set; } = new List<PardakhtCheckSh>();
        [NotMapped]
        public List<PardakhtNaghd> Naghd { get; set; } = new List<PardakhtNaghd>();
        /// <summary>
        /// Enteghal holds Sanad_Det rows, unlike the other four lists, which hold the same types as
        /// the mapped Pardakht*Item collections.
        /// </summary>
        [NotMapped]
        public List<Sanad_Det> Enteghal { get; set; } = new List<Sanad_Det>();
    }
}
