using PacketParser;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// One row of an account statement (gardesh hesab) gathered per document: the document's date,
    /// number and description with the debit and credit it put on the account, the balance after
    /// it (Rem) and the detail-account lines (TafsiliItems) it was made of.
    /// </summary>
    public class GardeshHesabBusiness : IHasGuid, IHasContext
    {
        public GardeshHesabBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public DateTime DateMoaser { get; set; }
        public string DateMoaserSh { get; set; }
        public Guid? DepotGuid { get; set; }
        public int? depId { get; set; }
        public string Description { get; set; }
        public string AutoDescriptionShort { get; set; }
        public string SanadDesc { get; set; }
        public string RowDesc { get; set; }
        /// <summary>
        /// The document (factor, receipt, payment...) the row comes from, and its kind.
        /// </summary>
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public DocumentDet AsTypeEnum { get; set; }
        public bool IsFactor { get; set; }
        public int Id2 { get; set; }
        public int SanadNO { get; set; }
        public int SanadSt { get; set; }
        public string Serial { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal Sood { get; set; }
        public decimal Bazaryab { get; set; }
        public decimal QT { get; set; }
        public decimal QT2 { get; set; }
        /// <summary>
        /// Balance of the account after this row; RemWithQest also counts the open instalments.
        /// </summary>
        public decimal Rem { get; set; }
        public decimal RemWithQest { get; set; }
        public Guid? VGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public string PrdInfo { get; set; }
        public Guid? DecimalGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid KolGuid { get; set; }
        public Guid UGuid { get; set; }
        public string UserName { get; set; }
        public string TafsilItemName { get; set; }
        public long TafsilItemCode { get; set; }
        public bool Ischecked { get; set; }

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

        /// <summary>
        /// The stored detail lines of the row and the same lines as business objects.
        /// </summary>
        public List<GardeshTafsil> LstTafsiliItems { get; set; }
        public List<GardeshTafsilBusiness> TafsiliItems { get; set; } = new List<GardeshTafsilBusiness>();
        public IDalTurnover DalTernover { get; set; }

        /// <summary>
        /// Gathers the detail lines of an account statement per document (AsGuid; lines without one
        /// stay rows of their own), in date order: each row sums the debit and credit of its lines
        /// and carries the running balance (credit minus debit, as the lines count it). Rows whose
        /// document is in checkedList come back ticked.
        /// </summary>
        public static Task<List<GardeshHesabBusiness>> GetGardeshTajmieiAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> items,
            IEnumerable<CheckedSaveBusiness> checkedList = null, CancellationToken token = default)
        {
            var result = new List<GardeshHesabBusiness>();
            var checkedGuids = new HashSet<Guid>(checkedList?.Where(q => q != null).Select(q => q.DetailGuid) ?? Enumerable.Empty<Guid>());
            var groups = (items ?? Enumerable.Empty<GardeshTafsilBusiness>())
                .Where(q => q != null)
                .OrderBy(q => q.Date).ThenBy(q => q.Id2)
                .GroupBy(q => q.AsGuid ?? q.Guid);
            decimal rem = 0;
            foreach (var group in groups)
            {
                token.ThrowIfCancellationRequested();
                var lines = group.ToList();
                var first = lines[0];
                var debit = lines.Sum(q => q.Debit);
                var credit = lines.Sum(q => q.Credit);
                rem += credit - debit;
                result.Add(new GardeshHesabBusiness(contextGuid)
                {
                    Guid = group.Key,
                    Modified = lines.Max(q => q.Modified),
                    Date = first.Date,
                    DateSh = Calendar.MiladiToCalture(first.Date),
                    DateMoaser = first.DateMoaser,
                    DateMoaserSh = Calendar.MiladiToCalture(first.DateMoaser),
                    DepotGuid = first.DepotGuid,
                    Description = first.Description,
                    AutoDescriptionShort = first.DescForDisplay,
                    DescForDisplay = first.DescForDisplay,
                    SanadDesc = first.SanadDesc,
                    RowDesc = first.RowDesc,
                    AsGuid = first.AsGuid,
                    AsType = first.AsType,
                    AsTypeEnum = first.AsTypeEnum,
                    Id2 = first.Id2,
                    SanadNO = first.SanadNO,
                    SanadSt = first.SanadSt,
                    Serial = first.Serial,
                    Debit = debit,
                    Credit = credit,
                    Price = lines.Sum(q => q.Price),
                    Discount = lines.Sum(q => q.Discount),
                    Sood = lines.Sum(q => q.Sood),
                    Bazaryab = lines.Sum(q => q.Bazaryab),
                    QT = (decimal)lines.Sum(q => q.QT),
                    QT2 = (decimal)lines.Sum(q => q.QT2),
                    Rem = rem,
                    RemWithQest = rem,
                    TafsilGuid = first.TafsilGuid,
                    MoeinGuid = first.MoeinGuid,
                    KolGuid = first.KolGuid,
                    UGuid = first.UGuid,
                    TafsilItemName = first.TafsilItemName,
                    TafsilItemCode = first.TafsilItemCode,
                    DebitForDisplay = debit.ToString("N0"),
                    CreditForDisplay = credit.ToString("N0"),
                    RemForDisplay = Math.Abs(rem).ToString("N0"),
                    RemTashkhisForDisplay = rem < 0 ? "بد" : rem > 0 ? "بس" : "بی حساب",
                    Tashkhis = rem < 0 ? "بد" : rem > 0 ? "بس" : "بی حساب",
                    Ischecked = first.AsGuid.HasValue && checkedGuids.Contains(first.AsGuid.Value),
                    TafsiliItems = lines
                });
            }
            return Task.FromResult(result);
        }
    }
}
