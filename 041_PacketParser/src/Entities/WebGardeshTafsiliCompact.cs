/*
 * Carries a shortened turnover row as a plain property bag serialized through its Serializable
 * base. It has no methods, and every value, the Guid included, comes from whoever fills it.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One turnover row of a detail account in short form: document, debit, credit and running balance.
    /// </summary>
    public class WebGardeshTafsiliCompact : Serializable<WebGardeshTafsiliCompact>
    {
        public DateTime Date { get; set; }
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        /// <summary>
        /// EnAsType and AsTypeEnum are two enum views set alongside the numeric AsType; nothing
        /// here keeps the three in step.
        /// </summary>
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
        /// <summary>
        /// QT and QT2 are float, with about seven significant digits, so 1234567.8 is stored as
        /// 1234567.75.
        /// </summary>
        public float QT { get; set; }
        public float QT2 { get; set; }
        public decimal Bazaryab { get; set; }
        public Guid? VGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public string SanadDesc { get; set; }
        public DateTime DateMoaser { get; set; }
        public decimal Rem { get; set; }
        public int RowIndex { get; set; }
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public decimal DecimalPrice { get; set; }
        /// <summary>
        /// DecimalQt is a double while QT is a float, so the two quantity fields differ in
        /// precision.
        /// </summary>
        public double DecimalQt { get; set; }
        public Guid DetailGuid { get; set; }
    }
}
