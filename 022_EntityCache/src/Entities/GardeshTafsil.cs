/*
 * Flat SQLite row keyed by Guid that carries amounts (Debit, Credit, Price, Discount, Rem),
 * quantities, document numbers and optional linked Guids. Only TafsilGuid, MoeinGuid and KolGuid
 * are indexed, so those are the columns suited to fast filtering. TafsilGuid is nullable, but
 * MoeinGuid and KolGuid are not, so those two hold Guid.Empty when never set.
 */
using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class GardeshTafsil : Serializable<IGardeshTafsil>, IGardeshTafsil
    {
		[PrimaryKey]
		public System.Guid Guid { get; set; }
		public System.DateTime Modified { get; set; }
		public System.DateTime Date { get; set; }
		public Guid? DepotGuid { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// New rows start active, with Status true.
		/// </summary>
		public bool Status { get; set; } = true;
		public Guid? AsGuid { get; set; }
		public short AsType { get; set; }
		public Document EnAsType { get; set; }
		public DocumentDet AsTypeEnum { get; set; }
		public decimal Debit { get; set; }
		public decimal Credit { get; set; }
		public int SanadNO { get; set; }
		public int SanadSt { get; set; }
		public string Serial { get; set; }
		public decimal Price { get; set; }
		public decimal Discount { get; set; }
		public int Id2 { get; set; }
		public float QT { get; set; }
		public float QT2 { get; set; }
		public decimal Bazaryab { get; set; }
		public Guid? VGuid { get; set; }
		public Guid? PrdGuid { get; set; }
		public string SanadDesc { get; set; }
		public DateTime DateMoaser { get; set; }
		public decimal Rem { get; set; }
		public Guid? DecimalGuid { get; set; }
		public string RowDesc { get; set; }
		[Indexed]
		public Guid? TafsilGuid { get; set; }
		[Indexed]
		public Guid MoeinGuid { get; set; }
		[Indexed]
		public Guid KolGuid { get; set; }
        #region CalFileds
        public Guid UGuid { get; set; }
        /// <summary>
        /// RowIndex is not stored, so it is 0 on every row loaded from the table.
        /// </summary>
        [Ignore]
        public int RowIndex { get; set; }
        public decimal DecimalPrice { get; set; }

        public double DecimalQt { get; set; }

        public Guid DetailGuid { get; set; }

        #endregion


    }
}
