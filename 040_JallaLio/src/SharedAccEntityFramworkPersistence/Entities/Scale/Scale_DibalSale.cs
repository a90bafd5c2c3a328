/*
 * Maps a Scale_DibalSale row that keeps one sale record in two forms: raw text (Raw, RawDate,
 * RawTime) and typed fields, many of them in numbered pairs such as Amount1/Amount2 and
 * Price1/Price2. The class sets no field from another, so Date, the numeric fields and the Parsed
 * flag hold whatever the caller assigns. As in the other scale entities, Modified is clamped to no
 * earlier than twenty years before local now.
 */
namespace SharedAccEntityFramworkPersistence.Entities.Scale
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Scale;

    [Table("Scale_DibalSale")]
    public class Scale_DibalSale : IScale_DibalSale
    {
        /// <summary>
        /// Not set by any constructor, so Modified reads as DateTime.MinValue until it is assigned.
        /// </summary>
        [NotMapped]
        private DateTime _modified;

        [Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Raw, RawDate and RawTime are separate strings, each limited to 250 characters by
        /// MaxLength.
        /// </summary>
        [MaxLength(250)]
        public string Raw { get; set; }

        public DateTime Date { get; set; }

        [MaxLength(250)]
        public string RawDate { get; set; }

        [MaxLength(250)]
        public string RawTime { get; set; }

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

        /// <summary>
        /// Plain stored flag; nothing in this class sets it when the typed fields are filled.
        /// </summary>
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

        [MaxLength(250)]
        public string Key { get; set; }

        [MaxLength(250)]
        public string Key2 { get; set; }

        public short Group { get; set; }

        public int Code1 { get; set; }

        public int Code2 { get; set; }

        public DateTime Modified
        {
            get { return _modified; }
            set
            {
                // Comparison uses DateTime ticks, so the Kind of the incoming value is ignored
                // when it is checked against this local-time floor.
                DateTime smallestAllowed = DateTime.Now.AddYears(-20);
                // Example: a value 25 years back becomes Now.AddYears(-20); a value one year back
                // is stored unchanged.
                DateTime res = value < smallestAllowed ? smallestAllowed : value;
                this._modified = res;
            }
        }

        public bool Status { get; set; }
    }
}
