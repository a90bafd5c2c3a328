/*
 * A data-only record of an issued cheque. It holds the number, due date (DateSaresid), amount and
 * bank. It also holds the bank, credit and debit account guids, the voucher it belongs to
 * (IDSanad, SanadNo), the payment date and Sayadi registration details. Unlike the other payment
 * rows, its Status is a short code with no default, so a new cheque starts at 0.
 */
using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// A cheque of our own issued in a payment (Pardakht). Status is the cheque state (EnCheckStatus as
    /// a number); Aval2re marks a cheque brought in from the start of the period, booked on the A2re
    /// accounts.
    /// </summary>
    [Serializable]
    public class WebPardakhtCheckSh : Serializable<WebPardakhtCheckSh>
    {
        public int Id { get; set; }
        public int? IDSanad { get; set; }
        /// <summary>
        /// Each new row gets a fresh Guid unless one is assigned.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime? DateUtc { get; set; }
        public DateTime DateSaresid { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public decimal Price { get; set; }
        public short Status { get; set; }
        public int Idbank { get; set; }
        public Guid BankMoeinGuid { get; set; }
        public Guid BankTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid? UserGuid { get; set; }
        public bool IsEnteghali { get; set; }
        public DateTime PardakhtDate { get; set; }
        public bool Aval2re { get; set; }
        /// <summary>
        /// The A2re guids are nullable, while the debit A2re guids below are not and default to
        /// Guid.Empty.
        /// </summary>
        public Guid? A2re_MoeinGuid { get; set; }
        public Guid? A2re_TafsilGuid { get; set; }
        public Guid DebitA2reMoeinGuid { get; set; }
        public Guid DebitA2reTafsiGuid { get; set; }
        public int SanadNo { get; set; }
        public string SayadiName { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiNationalCode { get; set; }
        public bool SayadiRegistered { get; set; }
        public PardakhtChequeShMetaData MetaData { get; set; }
        /// <summary>
        /// Ordinal is a short here, while the other payment rows use int.
        /// </summary>
        public short Ordinal { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// ShortDescription only mirrors Number, so it is kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public string ShortDescription => Number;
    }
}
