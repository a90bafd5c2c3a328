using System;
using PacketParser;

namespace BridaDor.bussiness
{
   /// <summary>
   /// Holds the transaction type codes used in bookkeeping entries.
   /// </summary>
   public class ClsType2
    {
        public ClsType2(){ }
        /// <summary>
        /// Values are stored as short. Codes are grouped by thousands into receipts 1xxx, payments
        /// 2xxx, sales 3xxx, purchases 4xxx, opening 5xxx, returned cheques 6xxx, purchase returns
        /// 7xxx, sale returns 8xxx and returned own cheques 9xxx. The 1100–1900, 2000, 2100 and
        /// 5000 codes sit inside those ranges but are separate operations, so do not classify a
        /// code by its leading digit.
        /// </summary>
        public enum Type : short
        {
            DaryaftN = 1001,///دریافت نقدی	
            DaryaftCH = 1002,///دریافت چک
            DaryaftH = 1003,///دریافت حوالهی بانک
            PardakhtN = 2001,///پرداخت نقدی	
            PardakhtChSH = 2002,///پرداخت چک صاحب حساب
            PardakhtChAshkhas = 2003,///پرداخت چک صاحب عنوان
            PardakhtBank = 2004,///پرداخت بانک

            SellPRD = 3000,///فروش کالا	
            SellService = 3001,///فروش خدمت
            SellDiscount = 3002,///تخفیف فاکتور فروش
            SellKeraye = 3003,///کرایه حمل مژنده
            SellBazaryab = 3004,///بازاریاب
            SellMaliyat = 3005,///مالیات 

            BuyPRD = 4000,///خرید کالا	
            BuyDiscount = 4001,///تخفیف فاکتور خرید
            BuyKeraye = 4003,///کرایه حمل مژنده
            BuyMaliyat = 4005,///مالیات
            /// <summary>
            /// Unlike its neighbours, this code and BargashtSellBazarY have no description.
            /// </summary>
            BuyHFactorBuy = 4006,

            HDarAval2re = 5001,///حواله درآولاخره دریافت
            HParAval2re = 5002,///حواله پر آولاخره پرداخت
            Aval2reBank = 5003,///اولاخروزارشی بانک
            Aval2reSandogh = 5004,///اولاخروزارشی صندوق
            ChParAval2re = 5005,///چک پر آولاخره
            ChDarAval2re = 5006,///چک در آولاخره
            MojodiAval2re = 5007,///موجودی آولاخره

            BargashtChDarAval2re = 6001,///برگشت چک درآولاخره
            BargashtChdarTol2re = 6002,///برگشت چک درتولاخره
            
            BargashtBuyPRD = 7000,///برگشت خرید کالا
            BargashtBuyDiscount = 7002,///برگشت تخفیف فاکتور خرید
            BargashtBuyKeraye = 7003,///برگشت کرایه

            BargashtSellPRD = 8000,///برگشت فروش کالا
            BargashtSellDiscount = 8002,///برگشت تخفیف فاکتور فروش
            BargashtSellKeraye = 8003,///برگشت کرایه
            BargashtSellBazarY = 8004,

            ChSHBargashtiAval2re = 9001,///چک صاحب حساب برگشتی درآولاخره
            ChSHBargashtiTol2re = 9002,///چک صاحب حساب برگشتی درتولاخره

            PardakhtCheckSH = 1100,///پرداخت چک صاحب حساب
            VajheCheckN = 1200,///وجه چک
            EnteghalVajhBeinBank = 1300,///انتقال وجه بین بانک
            EnteghalVajhBeinSandogh = 1400,///انتقال وجه بین صندوق
            KasrKarmozdAzBank = 1500,///کسر کارمزد از بانک
            VarizVajheNBeBank = 1600,///واریز وجه نقد به بانک
            VarizSoodBeBank = 1700,///واریز سود به بانک
            BardasshtNAzBank = 1800,///برداشت نقدی از بانک
            ElamVosolCh = 1900,///اعلام وصول چک
            SanadHesabdari = 5000,///سند حساب‌داری
            Tolid = 2000,///تولید
            Zayeat=2100,///ضایعات
            /// <summary>
            /// Zero marks the absence of a type.
            /// </summary>
            None = 0,
        }
    }
}
