using Newtonsoft.Json;
using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// One line of an accounting document (Sanad): the amount on the debit or credit side of a Moein
    /// account and its Tafsil accounts (TafsilGuid to TafsilGuid4), tied to the source document through
    /// AsType and AsGuid.
    /// </summary>
    [Serializable]
    public class WebSanad_Det : Serializable<WebSanad_Det>
    {
        public int ID { get; set; }
        public int SanadDetId { get; set; }
        public int AccId { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public Guid SanadGuid { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadST { get; set; }
        public string Serial { get; set; }
        public int Ordinal { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }
        public Guid? TafsilGuid4 { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal Qt { get; set; }
        public string Description { get; set; }
        public string RowDesc { get; set; }
        public string Comment { get; set; }
        public double Value { get; set; }
        public Document AsType { get; set; }
        public Guid AsGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public bool Status { get; set; } = true;

        public string ToStringJson()
        {
            return Json.ToStringJson(this);
        }
    }
}
