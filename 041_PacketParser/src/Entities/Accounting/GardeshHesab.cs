using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Entities.Accounting
{
    /// <summary>
    /// One row of an account statement (gardesh hesab) as the data access reads it: the document
    /// it comes from, its debit, credit and the balance after it, with the detail-account rows
    /// (LstTafsiliItems) it was made of. The cache keeps it as GardeshHesabBusiness.
    /// </summary>
    public class GardeshHesab
    {
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public Guid? DepotGuid { get; set; }
        public string Description { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public List<GardeshTafsil> LstTafsiliItems { get; set; }
        public bool IsFactor { get; set; }
        public string AutoDescriptionShort { get; set; }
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
        public decimal Rem { get; set; }
        public decimal RemWithQest { get; set; }
        public Guid? DecimalGuid { get; set; }
        public string RowDesc { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public string UserName { get; set; }
        public string RemForDisplay { get; set; }
        public string RemTashkhisForDisplay { get; set; }
        public string CreditForDisplay { get; set; }
        public string DebitForDisplay { get; set; }
        public string DiscountForDisplay { get; set; }
        public string PriceForDisplay { get; set; }
        public string DescForDisplay { get; set; }
        public string vahedForDisplay { get; set; }
        public string RowSumForDisplay { get; set; }
        public string Tashkhis { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
    
        /// <summary>
        /// An account statement from its detail lines (the server's account tree, ClsHesabtree): one row per
        /// document (AsGuid; a line without one is a row of its own), in date order, with the debit and credit of
        /// its lines and the running balance after it (credit minus debit, as EntityCache's GardeshHesabBusiness
        /// counts it). The lines keep the turnover access (dalTurnover) they were given.
        /// </summary>
        public static IEnumerable<GardeshHesab> GetFromSanadDetail(PacketParser.DalInterfaces.IDalTurnover dalTurnover, IEnumerable<GardeshTafsil> items)
        {
            decimal rem = 0;
            foreach (var group in (items ?? Enumerable.Empty<GardeshTafsil>()).Where(q => q != null)
                .OrderBy(q => q.Date).ThenBy(q => q.Id2).GroupBy(q => q.AsGuid ?? q.Guid))
            {
                var lines = group.ToList();
                var first = lines[0];
                foreach (var line in lines)
                    line.DalTurnover ??= dalTurnover;
                decimal debit = lines.Sum(q => q.Debit), credit = lines.Sum(q => q.Credit);
                rem += credit - debit;
                yield return new GardeshHesab
                {
                    Date = first.Date, DateSh = first.DateSh, DepotGuid = first.DepotGuid, Description = first.Description,
                    AsGuid = first.AsGuid, AsType = first.AsType, AsTypeEnum = first.AsTypeEnum, Id2 = first.Id2,
                    SanadNO = first.SanadNO, SanadSt = first.SanadSt, Serial = first.Serial, SanadDesc = first.SanadDesc,
                    RowDesc = first.RowDesc, TafsilGuid = first.TafsilGuid, MoeinGuid = first.MoeinGuid, KolGuid = first.KolGuid,
                    UGuid = first.UGuid, depId = first.DepId, Debit = debit, Credit = credit, Rem = rem, RemWithQest = rem,
                    LstTafsiliItems = lines,
                };
            }
        }
    }
}
