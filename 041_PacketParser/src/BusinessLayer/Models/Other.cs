/*
 * Plain data models for report rows and transfers covering cheques, installments, customers,
 * orders, products and accounting documents. Most are property bags whose StringLength or
 * MaxLength attributes only annotate limits. Several compute display strings on every read: Shamsi
 * dates through Calendar.MiladiToShamsi, enum names through Utilities.GetDisplay, and times built
 * from hour and minute. ChequeMOperationVersion5 checks its two states on each set.
 * ProductVahedModel looks up its tax name from settings when it is built. ProductForIndexingModel
 * builds token lists through Text.PrepareForIndexing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using PacketParser.Entities;
using Serilog;

namespace PacketParser.BusinessLayer.Models
{
    /// <summary>
    /// One recorded change of a cheque's state, from OldState to NewState, with its cashier,
    /// document number and accounts.
    /// </summary>
    public class ChequeMOperationVersion5
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }

        private ENUMCheck newState;
        public ENUMCheck NewState
        {
            get => newState;
            set
            {
                // The value is stored before validation, so a set that throws still leaves the new
                // state in the field.
                newState = value;
                CheckValidation();
            }
        }

        private ENUMCheck oldState;
        public ENUMCheck OldState
        {
            get => oldState;
            set
            {
                oldState = value;
                CheckValidation();
            }
        }

        public Guid CashierGuid { get; set; }
        public int SanadNo { get; set; }
        public short Ordinal { get; set; }
        public string Description { get; set; }
        public bool? AvalDoreTransfer { get; set; }
        public Guid ChequeGuid { get; set; }
        public Guid? MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public DateTime? TransferDate { get; set; }

        /// <summary>
        /// Runs after each state setter. If OldState already holds Mojod, setting NewState to Mojod
        /// throws InvalidOperationException, and so does the reverse order. Any other pair passes.
        /// </summary>
        private void CheckValidation()
        {
            if (NewState == ENUMCheck.Mojod && OldState == ENUMCheck.Mojod)
            {
                throw new InvalidOperationException();
            }
        }
    }

    /// <summary>
    /// Base row for summary counts and totals. Each subclass adds a Status of its own enum, so rows
    /// can be grouped per state.
    /// </summary>
    public class ChequeSummaryViewModel
    {
        public int Count { get; set; }
        public decimal Sum { get; set; }
    }

    public class ChequeMSummaryViewModel:ChequeSummaryViewModel
    {
        public ENUMCheck Status { get; set; }
    }

    public class ChequeSHSummaryViewModel:ChequeSummaryViewModel
    {
        public ENCheckSHStatus Status { get; set; }
    }

    public class AghsatMSummaryViewModel:ChequeSummaryViewModel
    {
        public EnAghsatMStatus Status { get; set; }
    }

    public class AghsatSHSummaryViewModel : ChequeSummaryViewModel
    {
        public EnAghsatShStatus Status { get; set; }
    }

    /// <summary>
    /// A card stored for a customer. Status starts true for new instances.
    /// </summary>
    public class CustomerCardModel
    {
        public Guid Guid { get; set; }
        public Guid CustomerGuid { get; set; }
        [StringLength(200)]
        public string CustomerName { get; set; }
        public long CustomerCode { get; set; }
        [StringLength(200)]
        public string CardName { get; set; }
        [StringLength(200)]
        public string CardNo { get; set; }
        [StringLength(200)]
        public string Pass { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public bool Status { get; set; } = true;
    }

    public class CustomerVisitPriodModel
    {
        public Guid TafsilGuid { get; set; }
        [StringLength(70)]
        public string TafsilName { get; set; }
        public DateTime LastVisitDateM { get; set; }
        /// <summary>
        /// Converted from LastVisitDateM on every read, so it always follows the stored date.
        /// </summary>
        public string LastVisitDateSh => Calendar.MiladiToShamsi(LastVisitDateM);
        public DateTime NextVisitDateM { get; set; }
        public string NextVisitDateSh => Calendar.MiladiToShamsi(NextVisitDateM);
        public EnVisitPeriod PriodType { get; set; }
        public string PriodTypeStr => Utilities.GetDisplay(PriodType);
        /// <summary>
        /// Joins the display name of PriodType with Term. For example, Term 3 gives "&lt;display
        /// name&gt; (3)".
        /// </summary>
        public string PriodForDisplay => $"{PriodTypeStr} ({Term})";
        public int Term { get; set; }
        // Columns of the customer-visit report: the customer's balance, codes and visitor.
        public decimal Account { get; set; }
        public long TafsilCode { get; set; }
        public string TafsilNumber { get; set; }
        public Guid? VisitorGuid { get; set; }
        public string VisitorName { get; set; }
    }

    /// <summary>
    /// One document's debit and credit, identified by AsGuid and AsType, used to compare turnover
    /// figures.
    /// </summary>
    public class GardeshDifferenceModel
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        [StringLength(500)]
        public string Description { get; set;}
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
    }

    /// <summary>
    /// Places two opening-period sums side by side for one account pair: one taken from cheques,
    /// one from accounting documents.
    /// </summary>
    public class MoghayeratChequeAvalDoreModel
    {
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        [StringLength(50)]
        public string MoeinName { get; set; }
        [StringLength(70)]
        public string TafsilName { get; set; }
        public decimal SumAvalDoreFromCheque { get; set; }
        public decimal SumAvalDoreFromSanad { get; set; }
    }


    public class OrderDetailSerialModel
    {
        public Guid OrderDetailGuid { get; set; }
        public Document OrderType { get; set; }
        public DateTime OrderDate { get; set; }
    }

    /// <summary>
    /// Validity window, use counts and limits of a discount coupon, overall and per tafsil, with
    /// its type and amount.
    /// </summary>
    public class OrderDiscountCouponModel
    {
        public Guid CouponGuid { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public int MaxUseForAll { get; set; }
        public int UseCountForAll { get; set; }
        public int MaxUseForTafsil { get; set; }
        public int UseCountForTafsil { get; set; }
        public EnDiscountType Type { get; set; }
        public decimal Amount { get; set; }
        public decimal MinOrderAghlam { get; set; }
        public decimal MinQuantityInOrder { get; set; }
        public decimal MinBuy { get; set; }
        public decimal MaxBuy { get; set; }
        public decimal MinDiscount { get; set; }
        public decimal MaxDiscount { get; set; }
    }

    /// <summary>
    /// Per-tafsil comparison of sales and sales returns: sums, counts, quantities and first and
    /// last dates.
    /// </summary>
    public class OrderMoghayeratModel
    {
        public Guid TafsilGuid { get; set; }
        [StringLength(800)]
        public string ProductName { get; set; }
        [StringLength(800)]
        public string TafsilName { get; set; }
        public decimal SellSum { get; set; }
        public int SellCount { get; set; }
        public decimal SellQuantity { get; set; }
        public DateTime? FirstSellDate { get; set; }
        /// <summary>
        /// The date is nullable here, so the nullable overload of MiladiToShamsi is used.
        /// </summary>
        public string FirstSellDateSh => Calendar.MiladiToShamsi(FirstSellDate);
        public DateTime? LastSellDate { get; set; }
        public string LastSellDateSh => Calendar.MiladiToShamsi(LastSellDate);
        public decimal BackSellSum { get; set; }
        public int BackSellCount { get; set; }
        public decimal BackSellQuantity { get; set; }
        public DateTime? FirstBackSell { get; set; }
        public string FirstBackSellSh => Calendar.MiladiToShamsi(FirstBackSell);
        public DateTime? LastBackSell { get; set; }
        public string LastBackSellSh => Calendar.MiladiToShamsi(LastBackSell);
    }

    /// <summary>
    /// Records which PercentageMode each order-line component uses: discount, four visitors, tax
    /// and avarez.
    /// </summary>
    public class OrderDetailSerializedData
    {
        public PercentageMode DiscountMode { get; set; }
        public PercentageMode Visitor1Mode { get; set; }
        public PercentageMode Visitor2Mode { get; set; }
        public PercentageMode Visitor3Mode { get; set; }
        public PercentageMode Visitor4Mode { get; set; }
        public PercentageMode TaxMode { get; set; }
        public PercentageMode AvarezMode { get; set; }
    }


    public class OrderNotPayedViewModel
    {
        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public DateTime DateSabt { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateSabt);
        public decimal TotalSum { get; set; }
    }

    /// <summary>
    /// Unlike most models here, DateSh is a stored string, not computed, and Count is a decimal.
    /// </summary>
    public class OrderSummaryViewModel
    {
        public decimal Sum { get; set; }
        public decimal Count { get; set; }
        public string DateSh { get; set; }
    }

    public class ProductAttributeRelationModel
    {
        public Guid ProductGuid { get; set; }
        public Guid AttributeValueGuid { get; set; }
        public Guid AttributeGuid { get; set; }
        [StringLength(500)]
        public string AttributeValue { get; set; }
        /// <summary>
        /// A byte array limited to 500 bytes by its attribute.
        /// </summary>
        [MaxLength(500)]
        public byte[] DeleteImage { get; set; }
    }

    /// <summary>
    /// A product's prices next to its discount and profit figures, with its group.
    /// </summary>
    public class ProductDiscountModel
    {
        public Guid Guid { get; set; }
        [StringLength(64)]
        public string IdProduct { get; set; }
        [StringLength(1000)]
        public string Name { get; set; }
        [StringLength(500)]
        public string VahedName { get; set; }
        public decimal KardexPrice { get; set; }
        public decimal Sell1 { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal Prefit { get; set; }
        public decimal PrefitPercent { get; set; }
        public Guid GroupGuid { get; set; }
    }

    public class ProductForIndexingModel
    {
        public Guid Guid { get; set; }
        [StringLength(1000)]
        public string Name { get; set; }
        [StringLength(5000)]
        public string Description { get; set; }
        /// <summary>The name shown in place of Name, where the product has one.</summary>
        public string NameForDisplay { get; set; }
        [StringLength(64)]
        public string IdProduct { get; set; }
        [StringLength(2000)]
        public string T1 { get; set; }
        [StringLength(2000)]
        public string T2 { get; set; }
        [StringLength(2000)]
        public string T3 { get; set; }
        [StringLength(2000)]
        public string T4 { get; set; }
        [StringLength(2000)]
        public string T5 { get; set; }
        [StringLength(2000)]
        public string T6 { get; set; }
        [StringLength(2000)]
        public string T7 { get; set; }
        [StringLength(2000)]
        public string T8 { get; set; }

        /// <summary>
        /// Concatenates fields in a fixed order, with two spaces after IdProduct. Null properties
        /// become empty text. For example, with Name "Tea", IdProduct "12" and the rest null, the
        /// text passed on is "Tea  12" followed by nine spaces.
        /// </summary>
        public System.Collections.Generic.List<string> FullTextIndexOnAllFields()
        {
            return Text.PrepareForIndexing(Name + " " + Description + " " + IdProduct + "  " + T1 + " " + T2 + " " + T3 + " " + T4 + " " + T5 + " " + T6 + " " + T7 + " " + T8);
        }

        /// <summary>
        /// Builds index tokens from the name and product code only.
        /// </summary>
        public System.Collections.Generic.List<string> FullTextIndexOnName_CodeFields()
        {
            return Text.PrepareForIndexing(Name + " " + IdProduct);
        }
    }

    /// <summary>
    /// Purchase prices, purchase percents, serial and scale flags, the production formula and two
    /// extra unit quantities of a product.
    /// </summary>
    public class ProductInfoModel
    {
        public bool ScaleSt { get; set; }
        public decimal BPercent1 { get; set; }
        public decimal BPercent2 { get; set; }
        public decimal BPercent3 { get; set; }
        public decimal BPercent4 { get; set; }
        public decimal Buy1 { get; set; }
        public decimal Buy2 { get; set; }
        public decimal Buy3 { get; set; }
        public bool IsSerial { get; set; }
        public Guid? TolidFormulaGuid { get; set; }
        public decimal V3Qt { get; set; }
        public decimal V4Qt { get; set; }
        public Guid? V3Guid { get; set; }
        public Guid? V4Guid { get; set; }
        public ProductMojodiSt Mojodi { get; set; }
    }

    /// <summary>
    /// A product's regular price at a given date, with its Shamsi form computed on read.
    /// </summary>
    public class ProductPriceUpdateModel
    {
        public Guid Guid { get; set; }
        public Guid ProductGuid { get; set; }
        [StringLength(500)]
        public string ProductName { get; set; }
        [StringLength(500)]
        public string ProductCode { get; set; }
        public decimal RegularPrice { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);

    }

    /// <summary>
    /// این کلاس فقط برای دانلود و ارسال واحدهای کال به وب استفاده میشود
    /// </summary>
    public class ProductVahedModel : IPrdVahed
    {
        /// <summary>
        /// The guid given to the constructor is used only to find TaxName and is not stored in
        /// TaxUnitGuid.
        /// </summary>
        public Guid Guid { get; set; }
        [StringLength(1000)]
        public string Description { get; set; }
        [StringLength(500)]
        public string Name { get; set; }
        /// <summary>
        /// Set only by LoadTaxName at construction, so changing TaxUnitGuid later does not refresh
        /// it.
        /// </summary>
        [StringLength(500)]
        public string TaxName { get; private set; }

        public ServerStatusForClient ServerStatus { get; set; }
        public bool DecimalSales { get; set; }
        public Guid? TaxUnitGuid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }


        public ProductVahedModel(PacketParser.Settings.Accounting.TaxUnits setting, Guid? guid)
        {
            LoadTaxName(setting, guid);
        }


        /// <summary>
        /// Leaves TaxName null when the guid is null or empty, when there are no settings or units,
        /// or when no unit matches. SingleOrDefault throws if two units share the Guid; that
        /// exception is logged and TaxName stays null.
        /// </summary>
        private void LoadTaxName(PacketParser.Settings.Accounting.TaxUnits setting, Guid? guid)
        {
            try
            {
                if ((guid ?? Guid.Empty) == Guid.Empty)
                {
                    return;
                }

                if (!(setting?.UnitList?.Any() ?? false))
                {
                    return;
                }

                WebTaxUnit temp = setting.UnitList.SingleOrDefault(q => q.Guid == guid.Value);

                if (temp == null)
                {
                    return;
                }
                TaxName = temp.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }
    }
    

    /// <summary>
    /// Per-tafsil installment count and total, next to that tafsil's document debit and credit
    /// sums.
    /// </summary>
    public class SanadGhestViewModel
    {
        public Guid TafsilGuid { get; set; }
        public long TafsilCode { get; set; }
        [StringLength(70)]
        public string TafsilName { get; set; }
        public int AghsatCount { get; set; }
        public decimal TotalAghsatSum { get; set; }
        public decimal SanadDebitSum { get; set; }
        public decimal SanadCreditSum { get; set; }
    }

    /// <summary>
    /// A document whose status check failed, with its own date and the error date, each shown as
    /// Shamsi date and time.
    /// </summary>
    public class SanadStatusReportErrorTimeModel
    {
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public string AsTypeForDisplay => Utilities.GetDisplay(AsType);
        public long Id2 { get; set; }
        public DateTime SanadDateM { get; set; }
        public string SanadDateSh => Calendar.MiladiToShamsi(SanadDateM);
        /// <summary>
        /// The hour and minute are not padded, so 9:05 shows as "9:5".
        /// </summary>
        public string SanadTime => $"{SanadDateM.Hour}:{SanadDateM.Minute}";

        public int StatusId { get; set; }
        public DateTime ErrorDateM { get; set; }
        public string ErrorDateSh => Calendar.MiladiToShamsi(ErrorDateM);
        public string ErrorTime => $"{ErrorDateM.Hour}:{ErrorDateM.Minute}";
        /// <summary>
        /// For example, AsType's display name followed by " (42)" when Id2 is 42.
        /// </summary>
        public string DescriptionForDisplay => $"{AsTypeForDisplay} ({Id2})";
    }

    /// <summary>
    /// A temporarily saved document: its id, type, date, number, description and status.
    /// </summary>
    public class SaveTempViewModel
    {
        public Guid Guid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        public string AsTypeStr => Utilities.GetDisplay(AsType);
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string Time => $"{DateM.Hour}:{DateM.Minute}";
        public int Id2 { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public bool Status { get; set; }
    }

    /// <summary>
    /// One currency turnover row for a tafsil: document number and date, debit, credit and Rem.
    /// </summary>
    public class TafsilCurrencyGardeshModel
    {
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        [StringLength(50)]
        public string DecimalName { get; set; }
        public Guid DecimalGuid { get; set; }//!!! برای گزارش دفتر نیازمندیم
        public Guid TafsilGuid { get; set; }
        public Guid AsGuid { get; set; }
        public Document AsType { get; set; }
        [StringLength(500)]
        public string Description { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public decimal Rem { get; set; }
    }
}
