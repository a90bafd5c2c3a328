/*
 * Holds product settings as a property bag: captions for eight sell levels, three buy levels,
 * eight technical fields and the serial field, plus grid and display flags, default GUIDs and
 * nested setting objects. Caption getters fall back to fixed Persian labels whenever the stored
 * value is null or empty, so readers never get a blank caption. The list properties hand out
 * copies, so edits to a returned list reach the stored one only when it is assigned back.
 * Sell_Discount maps an EnPriceType to one of eight discount factors. WebsitePriceDiscount keeps
 * its price type away from the enum's zero value.
 */
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PacketParser.Settings.Accounting
{
   public class ProductSettings
   {
      public bool PRDSite_JustMojood { get; set; } = false;
      /// <summary>کالاها در فهرست ها با بارکد به جای کد نشان داده شوند</summary>
      public bool LoadBarcodeInsteadOfCode { get; set; }
      /// <summary>
      /// Caption backing fields start null and keep exactly what was assigned; only these fields,
      /// not the properties, show whether a caption was customized, because the getters substitute
      /// a default label.
      /// </summary>
      private string sell1Name;
      private string sell2Name;
      private string sell3Name;
      private string sell4Name;
      private string sell5Name;
      private string sell6Name;
      private string sell7Name;
      private string sell8Name;
      private string buy1Name;
      private string buy2Name;
      private string buy3Name;
      private string technicalInfo1Name;
      private string technicalInfo2Name;
      private string technicalInfo3Name;
      private string technicalInfo4Name;
      private string technicalInfo5Name;
      private string technicalInfo6Name;
      private string technicalInfo7Name;
      private string technicalInfo8Name;
      private string serial_caption;
      /// <summary>
      /// Holds whatever list was assigned, including null; the property below copies it on every
      /// read.
      /// </summary>
      private List<ProductsSpecialSettings> customListPrdForAndroid;
      public List<ProductsSpecialSettings> CustomListPrdForAndroid
      {
         // ToList builds a new list on each read, so an Add or Remove on the result changes
         // nothing stored; read, edit and assign back to change it. The copy is shallow: the items
         // are the same ProductsSpecialSettings objects, so editing an item's fields does change
         // the stored data. Null stays null.
         get => customListPrdForAndroid?.ToList();
         set => customListPrdForAndroid = value;
      }
      private List<ProductsSpecialSettings> customList;
      public List<ProductsSpecialSettings> CustomList
      {
         // Same copy-on-read rule as CustomListPrdForAndroid: list edits need a reassignment, item
         // edits do not.
         get => customList?.ToList();
         set => customList = value;
      }


      /// <summary>
      /// [DefaultValue] only describes a default and sets nothing; the backing field has no
      /// initializer, so a new instance reads the enum's zero value.
      /// </summary>
      [DefaultValue(EnPriceType.none)]
      public EnPriceType PRDSite_DefPrice
      {
         get
         {
            try
            {
               // Reading the price also recreates WebsitePriceDiscounted when it was set to null,
               // so code that reads this property first can then use WebsitePriceDiscounted
               // without a null check.
               if (WebsitePriceDiscounted == null) WebsitePriceDiscounted = new WebsitePriceDiscount();
            }
            catch (Exception ex)
            {
               // A failure is logged and the getter still returns the stored price instead of
               // throwing.
               WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return pRDSite_DefPrice;
         }
         set
         {
            try
            {
               // The value is stored before the null repair, so a failure in the repair still
               // keeps the new price.
               pRDSite_DefPrice = value;
               if (WebsitePriceDiscounted == null) WebsitePriceDiscounted = new WebsitePriceDiscount();
            }
            catch (Exception ex)
            {
               WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
         }
      }
      private EnPriceType pRDSite_DefPrice;

      /// <summary>
      /// مشخصه فنی یک
      /// </summary>
      public string TechnicalInfo1Name
      {
         // An empty string counts as unset: assigning "" or null makes the getter return the fixed
         // label again, so this property never yields null or empty.
         get { return string.IsNullOrEmpty(technicalInfo1Name) ? "مشخصه فنی یک" : technicalInfo1Name; }
         set
         {
            technicalInfo1Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی دو
      /// </summary>
      public string TechnicalInfo2Name
      {
         // Same fallback rule as TechnicalInfo1Name; each of the eight technical captions has its
         // own default label.
         get { return string.IsNullOrEmpty(technicalInfo2Name) ? "مشخصه فنی دو" : technicalInfo2Name; }
         set
         {
            technicalInfo2Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی سه
      /// </summary>
      public string TechnicalInfo3Name
      {
         get { return string.IsNullOrEmpty(technicalInfo3Name) ? "مشخصه فنی سه" : technicalInfo3Name; }
         set
         {
            technicalInfo3Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی چهار
      /// </summary>
      public string TechnicalInfo4Name
      {
         get { return string.IsNullOrEmpty(technicalInfo4Name) ? "مشخصه فنی چهار" : technicalInfo4Name; }
         set
         {
            technicalInfo4Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی پنج
      /// </summary>
      public string TechnicalInfo5Name
      {
         get { return string.IsNullOrEmpty(technicalInfo5Name) ? "مشخصه فنی پنج" : technicalInfo5Name; }
         set
         {
            technicalInfo5Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی شش
      /// </summary>
      public string TechnicalInfo6Name
      {
         get { return string.IsNullOrEmpty(technicalInfo6Name) ? "مشخصه فنی شش" : technicalInfo6Name; }
         set
         {
            technicalInfo6Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی هفت
      /// </summary>
      public string TechnicalInfo7Name
      {
         get { return string.IsNullOrEmpty(technicalInfo7Name) ? "مشخصه فنی هفت" : technicalInfo7Name; }
         set
         {
            technicalInfo7Name = value;
         }
      }

      /// <summary>
      /// مشخصه فنی هشت
      /// </summary>
      public string TechnicalInfo8Name
      {
         get { return string.IsNullOrEmpty(technicalInfo8Name) ? "مشخصه فنی هشت" : technicalInfo8Name; }
         set
         {
            technicalInfo8Name = value;
         }
      }
      public string Sell1Name
      {
         // Sell1Name to Sell8Name follow the same rule: null or empty stored text reads as that
         // level's fixed default label.
         get { return string.IsNullOrEmpty(sell1Name) ? "خرده فروشي" : sell1Name; }
         set
         {
            sell1Name = value;
         }
      }
      public string Sell2Name
      {
         get { return string.IsNullOrEmpty(sell2Name) ? "جزيي" : sell2Name; }
         set
         {
            sell2Name = value;
         }
      }
      public string Sell3Name
      {
         get { return string.IsNullOrEmpty(sell3Name) ? "كلي" : sell3Name; }
         set
         {
            sell3Name = value;
         }
      }
      public string Sell4Name
      {
         get { return string.IsNullOrEmpty(sell4Name) ? "همكار درجه1" : sell4Name; }
         set
         {
            sell4Name = value;
         }
      }
      public string Sell5Name
      {
         get { return string.IsNullOrEmpty(sell5Name) ? "همكار درجه2" : sell5Name; }
         set
         {
            sell5Name = value;
         }
      }
      public string Sell6Name
      {
         get { return string.IsNullOrEmpty(sell6Name) ? "همكار درجه3" : sell6Name; }
         set
         {
            sell6Name = value;
         }
      }
      public string Sell7Name
      {
         get { return string.IsNullOrEmpty(sell7Name) ? "فصلي" : sell7Name; }
         set
         {
            sell7Name = value;
         }
      }
      public string Sell8Name
      {
         get { return string.IsNullOrEmpty(sell8Name) ? "نمايشگاه" : sell8Name; }
         set
         {
            sell8Name = value;
         }
      }
      /// <summary>
      /// Buy1Name to Buy3Name use the same null-or-empty fallback as the sell captions.
      /// </summary>
      public string Buy1Name
      {
         get { return string.IsNullOrEmpty(buy1Name) ? "نقدي" : buy1Name; }
         set
         {
            buy1Name = value;
         }
      }
      public string Buy2Name
      {
         get { return string.IsNullOrEmpty(buy2Name) ? "يك ماهه" : buy2Name; }
         set
         {
            buy2Name = value;
         }
      }
      public string Buy3Name
      {
         get { return string.IsNullOrEmpty(buy3Name) ? "سه ماهه" : buy3Name; }
         set
         {
            buy3Name = value;
         }
      }
      public string Serial_Caption
      {
         // Serial_Caption also falls back to a fixed label on null or empty.
         get { return string.IsNullOrEmpty(serial_caption) ? "سریال" : serial_caption; }
         set
         {
            serial_caption = value;
         }
      }

      /// <summary>
      /// Unlike the captions above, this has no fallback in its getter: it starts empty and an
      /// empty value is returned as is.
      /// </summary>
      public string PRD_MessageNoPrice { get; set; } = "";
      /// <summary>
      /// Each discount factor starts at 1 through its initializer; [DefaultValue] only records that
      /// default, so the two must change together.
      /// </summary>
      [DefaultValue(1)]
      public float Sell_Discount_1 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_2 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_3 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_4 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_5 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_6 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_7 { get; set; } = 1;
      [DefaultValue(1)]
      public float Sell_Discount_8 { get; set; } = 1;

      /// <summary>
      /// Only sell2 to sell8 have their own cases; sell1 and every other value, such as none, reach
      /// the default branch and return Sell_Discount_1. Example: level sell3 with Sell_Discount_3 =
      /// 0.9 returns 0.9, and level none returns Sell_Discount_1, which is 1 unless changed.
      /// </summary>
      public float Sell_Discount(EnPriceType level)
      {
         using (new JaegerMonitor())
         {
            try
            {
               switch (level)
               {
                  case EnPriceType.sell2: return Sell_Discount_2;
                  case EnPriceType.sell3: return Sell_Discount_3;
                  case EnPriceType.sell4: return Sell_Discount_4;
                  case EnPriceType.sell5: return Sell_Discount_5;
                  case EnPriceType.sell6: return Sell_Discount_6;
                  case EnPriceType.sell7: return Sell_Discount_7;
                  case EnPriceType.sell8: return Sell_Discount_8;
                  default:
                     return Sell_Discount_1;
               }
            }
            catch (Exception ex)
            {
               WebErrorLog.ErrorLogInstance.StartLog(ex);
               // On an exception the error is logged and 0 is returned, so the caller never sees
               // the exception.
               return 0;
            }
         }
      }
      /// <summary>
      /// Nested settings objects are created by initializers, so they start non-null on a new
      /// instance.
      /// </summary>
      public BarCodeSettings BarcodeSettings { get; set; } = new BarCodeSettings();
      /// <summary>
      /// Only Sell1 and Sell2 start visible in the product grid; Sell3PRDGrid to Sell8PRDGrid start
      /// false.
      /// </summary>
      [DefaultValue(true)]
      public bool Sell1PRDGrid { get; set; } = true;
      [DefaultValue(true)]
      public bool Sell2PRDGrid { get; set; } = true;
      public bool Sell3PRDGrid { get; set; }
      public bool Sell4PRDGrid { get; set; }
      public bool Sell5PRDGrid { get; set; }
      public bool Sell6PRDGrid { get; set; }
      public bool Sell7PRDGrid { get; set; }
      public bool Sell8PRDGrid { get; set; }
      public bool Sell1PRDFactor { get; set; }
      public bool Sell2PRDFactor { get; set; }
      /// <summary>
      /// The AnbarGrid flags follow the same split: Sell1 and Sell2 start true, the rest false.
      /// </summary>
      [DefaultValue(true)]
      public bool Sell1AnbarGrid { get; set; } = true;
      [DefaultValue(true)]
      public bool Sell2AnbarGrid { get; set; } = true;
      public bool Sell3AnbarGrid { get; set; }
      public bool Sell4AnbarGrid { get; set; }
      public bool Sell5AnbarGrid { get; set; }
      public bool Sell6AnbarGrid { get; set; }
      public bool Sell7AnbarGrid { get; set; }
      public bool Sell8AnbarGrid { get; set; }
      public bool Buy1ShowPRDGrid { get; set; }
      public bool Buy2ShowPRDGrid { get; set; }
      public bool Buy3ShowPRDGrid { get; set; }
      public bool T1Enable { get; set; }
      public bool T2Enable { get; set; }
      public bool T3Enable { get; set; }
      public bool T4Enable { get; set; }
      public bool T5Enable { get; set; }
      public bool T6Enable { get; set; }
      public bool T7Enable { get; set; }
      public bool T8Enable { get; set; }
      public bool TSEnable { get; set; }
      public bool TSShow { get; set; }
      public bool TSAutoTakmil { get; set; }
      public bool PicEnable { get; set; }
      public bool PRDCode { get; set; }
      public bool AutoSellAfterBuy { get; set; }
      public bool ChandVahedi { get; set; }
      public int ProductsMainTop { get; set; }
      [DefaultValue(true)]
      public bool FullScreen { get; set; } = true;
      /// <summary>
      /// The attribute argument is cast to short so the recorded default has the same type as the
      /// property; the initializers give a new instance 800 by 600.
      /// </summary>
      [DefaultValue((short)800)]
      public short ProductsMainW { get; set; } = 800;
      [DefaultValue((short)600)]
      public short ProductsMainH { get; set; } = 600;
      /// <summary>
      /// DefaultProductGuid is not nullable and starts as Guid.Empty, while the GUIDs below are
      /// nullable and start null.
      /// </summary>
      public Guid DefaultProductGuid { get; set; }
      // Read and written by the accounting settings window (FrmSettings).
      public Guid? DefaultGroupGuid { get; set; }
      public Guid? DefaultUnitGuid { get; set; }
      public Guid? DefaultFeeProductGuid { get; set; }
      public Guid? DefaultProfitProductGuid { get; set; }
      public EnSuggestionType SuggestionType { get; set; } = EnSuggestionType.FillGaps;
      public bool ShowProductGroupNameInList { get; set; }
      /// <summary>
      /// The Resid captions get their defaults only from initializers and have no getter fallback,
      /// so assigning an empty string leaves them empty.
      /// </summary>
      [DefaultValue("مدل")]
      public string ResidT1Name { get; set; } = "مدل";
      [DefaultValue("رنگ")]
      public string ResidT2Name { get; set; } = "رنگ";
      [DefaultValue("سریال")]
      public string ResidT3Name { get; set; } = "سریال";
      [DefaultValue("معایب")]
      public string ResidT4Name { get; set; } = "معایب";
      [DefaultValue("درخواست ها")]
      public string ResidT5Name { get; set; } = "درخواست ها";
      public ProductSearchOption PRDSearchOptionDef { get; set; }
      public SearchLocation PRDSearchLocationDef { get; set; }

      /// <summary>
      /// Starts non-null; PRDSite_DefPrice also recreates it whenever it has been set to null.
      /// </summary>
      public WebsitePriceDiscount WebsitePriceDiscounted { get; set; } = new WebsitePriceDiscount();
      public ProductReportSettings Report { get; set; } = new ProductReportSettings();
      public ProductSerialSettings Serial { get; set; } = new ProductSerialSettings();
      public ProductDisplaySettings Display { get; set; } = new ProductDisplaySettings();

      [DefaultValue(true)]
      public bool SaveLastInterfaceSettings { get; set; } = true;

      [DefaultValue(true)]
      public bool PriceAndRPTLeft { get; set; } = true;
   }
   /// <summary>
   /// Website price choice: a price level, a discount flag starting true and RoundedPrice starting
   /// at 250.
   /// </summary>
   public class WebsitePriceDiscount
   {

      public EnPriceType Type { 
         // The getter turns the enum's zero value into sell1 and stores that, so Type never reads
         // as zero even right after zero is assigned; every other value passes through unchanged.
         get { if (type==0) { type = EnPriceType.sell1; } return type; }
         set { type=value; }
      }
      EnPriceType type = EnPriceType.sell1;
      [DefaultValue(true)]
      public bool IsDiscounted { get; set; } = true;
      public decimal RoundedPrice { get; set; } = 250;
   }
}
