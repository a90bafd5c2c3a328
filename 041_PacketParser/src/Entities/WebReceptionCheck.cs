/*
 * Holds one received cheque with its bank, number, amount, due date and state, the account guids
 * it is booked to, its Sayadi registration details and metadata. Through IHasStatus, it also
 * reports whether the cheque counts as active.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cheque received in a receipt (Reception). Status is the cheque state; a cheque counts as
    /// active (IHasStatus) once it is cashed. Aval2re marks a cheque brought in from the start of the
    /// period.
    /// </summary>
    [Serializable]
    public class WebReceptionCheck : Serializable<WebReceptionCheck>, IReceptionCheck
    {
        public int Id { get; set; }
        /// <summary>
        /// A new cheque gets its own Guid as soon as it is created.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public string BankName { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public ENUMCheck Status { get; set; }
        public string Description { get; set; }
        public string HesabNum { get; set; }
        public string Number { get; set; }
        public bool Personal { get; set; }
        public long PoshtNomreh { get; set; }
        public decimal Price { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid? A2re_PardazandeTafsilGuid { get; set; }
        public Guid? A2re_PardazandeMoeinGuid { get; set; }
        public DateTime? A2re_ReceptionDate { get; set; }
        public bool Aval2re { get; set; }
        public int Ordinal { get; set; }
        public DateTime? DateUtc { get; set; }
        public Guid? UserGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditA2reMoeinGuid { get; set; }
        public Guid? CreditA2reTafsilGuid { get; set; }
        public bool IsEnteghali { get; set; }
        public int SanadId { get; set; }
        public int? SanadNo { get; set; }
        public string SayadiName { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiNationalCode { get; set; }
        public bool SayadiRegistered { get; set; }
        public ReceptionChequeMetaData MetaData { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// ShortDescription shows the cheque number and is not serialized.
        /// </summary>
        [JsonIgnore]
        public string ShortDescription => Number;
        /// <summary>
        /// Explicit interface member: code that sees the cheque as IHasStatus gets true only for
        /// vosolshode, while Status keeps the full state. A cheque in any other state still counts
        /// in WebReception.SumCheck unless it is bargashti or batelshode.
        /// </summary>
        bool IHasStatus.Status => Status == ENUMCheck.vosolshode;
    }
}
