/*
 * Entity Framework entity for the Scale_DibalSale table, keyed by Guid, that stores a sale record
 * both as raw text (Raw, RawDate, RawTime) and as typed columns. Most line values come in pairs
 * suffixed 1 and 2, next to record-wide totals, rounding, section numbers and a Parsed flag.
 * Modified is floored at twenty years before now.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Scale;


namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    [Table("Scale_DibalSale")]
    public class Scale_DibalSale : IScale_DibalSale
    {
        #region Parameters Table of Scale_DibalSale

        [NotMapped]
        private DateTime _modified;
        [Key]
        public Guid Guid { get; set; }
        /// <summary>
        /// MaxLength caps Raw at 250 characters, and RawDate, RawTime, Key and Key2 share the same
        /// limit.
        /// </summary>
        [MaxLength(250)]
        public string Raw { get; set; }
        public DateTime Date { get; set; }
        [MaxLength(250)]
        public string RawDate { get; set; }
        [MaxLength(250)]
        public string RawTime { get; set; }
        /// <summary>
        /// Amount, Price, Discount and Weight are decimal pairs. Their sign, operation, VAT, code
        /// and animal fields are kept in matching short or int pairs with the same 1/2 suffix.
        /// </summary>
        public decimal Amount1 { get; set; }
        public decimal Amount2 { get; set; }
        public decimal Price1 { get; set; }
        public decimal Price2 { get; set; }
        public decimal Discount1 { get; set; }
        public decimal Discount2 { get; set; }
        public short AmountSign1 { get; set; }
        public short AmountSign2 { get; set; }
        public short AnimalLink1 { get; set; }
        public short AnimalLink2 { get; set; }
        public short AnimalNumber1 { get; set; }
        public short AnimalNumber2 { get; set; }
        public int ClientKey { get; set; }
        public short FactorNumber { get; set; }
        public short OperationType1 { get; set; }
        public short OperationType2 { get; set; }
        public bool Parsed { get; set; }
        public short Rounding { get; set; }
        public short RoundingSign { get; set; }
        public short SectionMessageNumber { get; set; }
        public short SectionNumber { get; set; }
        public int Seller { get; set; }
        public short TotalDiscount { get; set; }
        public short TotalSum { get; set; }
        public short TotalSumSign { get; set; }
        public short VatType1 { get; set; }
        public short VatType2 { get; set; }
        public decimal Weight1 { get; set; }
        public decimal Weight2 { get; set; }
        /// <summary>
        /// Key is an ordinary string column. The primary key is Guid, which is marked with [Key].
        /// </summary>
        [MaxLength(250)]
        public string Key { get; set; }
        [MaxLength(250)]
        public string Key2 { get; set; }
        public short Group { get; set; }
        public int Code1 { get; set; }
        public int Code2 { get; set; }

        #endregion
        #region IHasModified

        public DateTime Modified
        {
            get => _modified;
            set
            {
                // Values older than now minus twenty years are raised to that bound.
                var ret = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
                _modified = ret;
            }
        }

        public bool Status { get; set; }

        #endregion
    }
}
