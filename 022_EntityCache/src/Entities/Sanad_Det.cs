/*
 * Stores one voucher line as a SQLite-net row: Moein and Tafsil account Guids, a debit or credit
 * amount, quantity, serial, SanadNo, and a Document type with a Guid in AsType and AsGuid.
 */
namespace EntityCache.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using SQLite;
    public class Sanad_Det : PacketParser.Entities.ISanad_Det
    {
        /// <summary>
        /// Not stored and has no initializer, so a loaded row reads false here.
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public System.Guid MoeinGuid { get; set; }
        public System.Guid? TafsilGuid { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public Nullable<System.Guid> DecimalGuid { get; set; }
        public decimal Qt { get; set; }
        public string Description { get; set; }
        public Document AsType { get; set; }
        public System.Guid AsGuid { get; set; }
        public int SanadNo { get; set; }
        public string Serial { get; set; }
        /// <summary>
        /// Each new instance gets a fresh key, so inserting without assigning Guid does not
        /// collide; loading replaces it with the stored key.
        /// </summary>
        [PrimaryKey]
        public System.Guid Guid { get; set; } = System.Guid.NewGuid();
    }
}
