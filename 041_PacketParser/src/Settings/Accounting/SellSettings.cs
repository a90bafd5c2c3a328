/*
 * Holds sales options: price suggestion bounds for eight sell levels, tax and avarez percentages
 * with their account GUIDs, toggles for the customer KholaseGardesh summary, and restaurant flags.
 * It is a property bag with no logic, so every value is used exactly as stored, with no range or
 * consistency check.
 */
using System;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
   public class SellSettings
   {
      /// <summary>
      /// فقط کالاهایی نمایش داده  شوند که کدشان با متن جستجو شروع شود
      /// </summary>
      public bool FactorByCode { get; set; }

      /// <summary>
      /// SegestSellPriceQT and SegestSellPrice are separate flags, both starting false.
      /// </summary>
      public bool SegestSellPriceQT { get; set; }
      public bool SegestSellPrice { get; set; }
      /// <summary>
      /// [DefaultValue] records the default only; the initializer is what makes a new instance
      /// start true.
      /// </summary>
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomer { get; set; } = true;
      /// <summary>
      /// A min and max pair for each sell level, sell1 to sell8. They are decimals that start at 0,
      /// and nothing here checks that min stays at or below max.
      /// </summary>
      public decimal Sell1MinSegest { get; set; }
      public decimal Sell1MaxSegest { get; set; }
      public decimal Sell2MinSegest { get; set; }
      public decimal Sell2MaxSegest { get; set; }

      public decimal Sell3MinSegest { get; set; }
      public decimal Sell3MaxSegest { get; set; }
      public decimal Sell4MinSegest { get; set; }
      public decimal Sell4MaxSegest { get; set; }
      public decimal Sell5MinSegest { get; set; }
      public decimal Sell5MaxSegest { get; set; }
      public decimal Sell6MinSegest { get; set; }
      public decimal Sell6MaxSegest { get; set; }

      public decimal Sell7MinSegest { get; set; }
      public decimal Sell7MaxSegest { get; set; }
      public decimal Sell8MinSegest { get; set; }
      public decimal Sell8MaxSegest { get; set; }
      [DefaultValue(true)]
      public bool SelectDefMotefareghe { get; set; } = true;

      /// <summary>
      /// A double starting at 0; this class sets no range, so any value, even a negative one, is
      /// kept.
      /// </summary>
      public double TaxPercent { get; set; }
      /// <summary>
      /// The account GUIDs are nullable and start null until assigned.
      /// </summary>
      public Guid? TaxTafsilGuid { get; set; }
      public Guid? TaxMoeinGuid { get; set; }

      public double AvarezPercent { get; set; }
      public Guid? AvarezTafsilGuid { get; set; }
      public Guid? AvarezMoeinGuid { get; set; }

      /// <summary>
      /// All KholaseGardeshCustomer toggles start true, so a new instance shows every part of the
      /// summary.
      /// </summary>
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerExceptionMotafareghe { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerSumOfSell { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerAvgSell3Month { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerSumOfCheckBargashti { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerCountOfCheckBargashti { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerCountOfCheckPasNashode { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerSumOfCheckPasShode { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerSumOfCheckPasNaShode { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerCountOfCheckPasShode { get; set; } = true;
      [DefaultValue(true)]
      public bool ShowKholaseGardeshCustomerDateAndLastSell { get; set; } = true;


      public Guid? KerayeMoeinGuid { get; set; }
      public Guid? KerayeTafsilGuid { get; set; }

      /// <summary>
      /// The restaurant flags start false except Sell_Resturan_AlbaghiVajh, which starts true.
      /// </summary>
      [DefaultValue(false)]
      public bool Sell_Resturan_PRDManfi { get; set; }

      [DefaultValue(false)]
      public bool Sell_Resturan_DisplayTableNO { get; set; }

      /// <summary>
      /// کلید ثبت فاکتور بدون وارد کردن شماره میز غیر فعال شود
      /// </summary>
      [DefaultValue(false)]
      public bool Sell_Resturan_NoSabtWithoutTableNO { get; set; }

      /// <summary>
      /// تعداد نفرات
      /// </summary>
      [DefaultValue(false)]
      public bool Sell_Resturan_CountPersons { get; set; }


      /// <summary>
      /// A double starting at 1, so fractional quantities can be stored.
      /// </summary>
      [DefaultValue(1)]
      public double OrderSellDefaultQT { get; set; } = 1;

      /// <summary>
      /// در صورت سفارش منفی در فاکتور تولیدی نیز باقی بگذارد
      /// </summary>
      public bool AddTolidAfterNegativeOrder { get; set; }

      /// <summary>
      /// Sell_Resturan_AlbaghiVajh
      /// </summary>
      [DefaultValue(true)]
      public bool Sell_Resturan_AlbaghiVajh { get; set; } = true;

      /// <summary>
      /// اقلامی که به فاکتور افزوده می شوند (پیوستن سفارش) قیمت اصلی کالا را بگیرند
      /// </summary>
      public bool AddOriginalPriceToOrder { get; set; }

      /// <summary>
      /// مالیات ارزش افزوده برای مشتری حقیقی هم حساب شود
      /// </summary>
      [DefaultValue(true)]
      public bool CustomerTaxEnable { get; set; } = true;
   }
}
