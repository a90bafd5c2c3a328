/*
 * Holds one turnover row as plain settable properties, serialized through its Serializable base.
 * Amounts are kept as decimals, with a separate set of ForDisplay strings for showing them. The
 * two methods turn a GardeshHesabActions number into its display name or its enum name; on any
 * exception they log it and return Error followed by the number.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One row of an account turnover (GardeshHesab packets): the document it comes from, its debit,
    /// credit and balance, with the detail-account lines (LstTafsiliItems) it was made of.
    /// </summary>
    [Serializable]
    public class WebGardeshHesab : Serializable<WebGardeshHesab>
    {
        /// <summary>
        /// Each new row gets its own random Guid; a deserializer or caller can overwrite it.
        /// </summary>
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public bool IsFactor { get; set; }
        public string AutoDescriptionShort { get; set; }
        /// <summary>
        /// Set independently of the numeric AsType; nothing in this class derives one from the
        /// other.
        /// </summary>
        public DocumentDet AsTypeEnum { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNO { get; set; }
        public int SanadSt { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal Sood { get; set; }
        public bool Ischecked { get; set; }
        public decimal DiscountPercent { get; set; }
        public int Id2 { get; set; }
        public decimal QT { get; set; }
        public decimal QT2 { get; set; }
        public decimal Bazaryab { get; set; }
        public Guid? VGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public string SanadDesc { get; set; }
        public int? depId { get; set; }
        public string PrdInfo { get; set; }
        public DateTime DateMoaser { get; set; }
        public string DateMoaserSh { get; set; }
        public decimal Rem { get; set; }
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Callers fill the ForDisplay strings; no code here formats them from Rem, Credit, Debit
        /// or Price.
        /// </summary>
        public string RemForDisplay { get; set; }
        public string CreditForDisplay { get; set; }
        public string DebitForDisplay { get; set; }
        public string PriceForDisplay { get; set; }
        public string DescForDisplay { get; set; }
        public string vahedForDisplay { get; set; }
        public string RowSumForDisplay { get; set; }
        public string Tashkhis { get; set; }
        public string TafsilItemName { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until a caller assigns a list.
        /// </summary>
        public List<Accounting.GardeshTafsil> LstTafsiliItems { get; set; }
        public string DiscountForDisplay { get; set; }

        public string GetPacketActionName(short action)
        {
            try
            {
                // Casting a short to the enum never throws, even for an undefined number, so any
                // exception caught below comes from the GetDisplay call.
                return ((GardeshHesabActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // For action 7, a failure yields the text Error(7).
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // An undefined number such as 99 comes back as the text 99 rather than as an
                // exception.
                return ((GardeshHesabActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
