using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Voucher line report row. The Kol, Moein and Tafsil accounts are loaded on first access from
    /// the row's context, and each one is then cached for the life of the row.
    /// </summary>
    public class SanadDetReportBusiness : IHasContext
    {
        #region 1- Properties

        Guid _kolGuid = Guid.Empty;
        MoeinBusiness _moein = null;
        KolBusiness _kol = null;
        TafsilBusiness _tafsil = null;

        public int RowIndex { get; set; }

        public MoeinBusiness Moein
        {
            get
            {
                // An empty Moein id means no lookup at all, so the property stays null. A failed
                // lookup also leaves it null, so the next access tries again.
                if (_moein == null && MoeinGuid != Guid.Empty)
                {
                    _moein = MoeinBusiness.Get(ContextGuid, MoeinGuid);
                }


                return _moein;
            }
            set => _moein = value;
        }

        public KolBusiness Kol
        {
            get
            {
                if (_kol == null && KolGuid != Guid.Empty)
                {
                    _kol = KolBusiness.Get(ContextGuid, KolGuid);
                }

                return _kol;
            }
        }

        public TafsilBusiness Tafsil
        {
            get
            {
                if (_tafsil == null && TafsilGuid != Guid.Empty)
                {
                    _tafsil = TafsilBusiness.Get(ContextGuid, TafsilGuid);

                }
                return _tafsil;
            }
            set => _tafsil = value;
        }

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Unlike Kol, this goes to the store on every read rather than using the cached field. It
        /// returns an empty string when no account is found.
        /// </summary>
        public string KolName { get { return KolBusiness.Get(ContextGuid, KolGuid)?.Name ?? ""; } }


        /// <summary>
        /// گرفتن شناسه حساب کل
        /// <remarks>
        ///با استفاده از شناسه حساب معین استفاده میکند در صورت خالی بودن 
        /// کلاس حسابداری در سمت سرویس فرض خالی بودن شناسه حساب معین را بر می گرداند 
        /// </remarks>
        /// </summary>
        public Guid KolGuid
        {
            get
            {
                // With no explicit value, the Kol id is taken from the Moein account on first read
                // and then kept. If the Moein lookup returns null, the id stays empty.
                if (_kolGuid == Guid.Empty && MoeinGuid != Guid.Empty)
                    _kolGuid = Moein?.KolGuid ?? Guid.Empty;

                return _kolGuid;
            }
            set
            {
                // An explicit value set here wins over the Moein-derived one. Setting Guid.Empty
                // brings derivation back on the next read.
                _kolGuid = value;
            }
        }

        public long CodeKol
        {
            // A missing account shows as code 0, so 0 cannot be told apart from a real account
            // with code 0.
            get { return (Kol?.Code ?? 0); }
        }

        public long CodeMoein
        {
            get { return (Moein?.Code ?? 0); }
        }

        public long CodeTafsil
        {
            get { return (Tafsil?.Code ?? 0); }
        }

        /// <summary>
        /// شناسه حساب  معین
        /// </summary>
        public Guid MoeinGuid { get; set; }

        public string MoeinName { get { return Moein?.Name ?? ""; } }


        /// <summary>
        ///  شناسه حساب  تفصیلی
        /// </summary>
        public Guid TafsilGuid { get; set; }

        public string TafsilName { get { return Tafsil?.Name ?? ""; } }

        /// <summary>
        /// شناسه کاربر که این سطر مالی را ایجاد کرده است
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        /// نام کاربری که سطر مالی را ایجاد کرده است
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        ///بدهکار 
        /// </summary>
        public decimal Debit { get; set; }

        /// <summary>
        ///بستانکار 
        /// </summary>
        public decimal Credit { get; set; }


        /// <summary>
        /// برای اینکه این رکورد به کدام دکمه مالی تعلق دارد از این قسمت استفاده می شود
        /// هنگام ویرایش اگر این فیلد خالی نباشد یعنی تراکشن مستقیم هست یعنی با افتاون دکمه مالی ایجاد شده و امکان ویرایش سطر بصورت مستقیم نیست
        /// </summary>
        public Guid DecimalGuid { get; set; }

        /// <summary>
        /// تعداد فاکتور
        /// </summary>
        public float Qt { get; set; }


        /// <summary>
        /// شناسه حسابداری
        /// </summary>
        public Guid MasterGuid { get; set; }

        /// <summary>
        /// شماره سند
        /// </summary>
        public string SanadNo { get; set; }


        [Obsolete]
        public int AsId { get; set; }

        /// <summary>
        /// نوع بعدی که سند را تولید کرده است
        /// </summary>
        public short AsType { get; set; }

        /// <summary>
        /// شناسه سند بعدی که سند را تولید کرده است
        /// </summary>
        public Guid AsGuid { get; set; }


        /// <summary>
        /// توضیحات
        /// </summary>
        public string Description { get; set; } = "";

        /// <summary>
        /// مانده سند
        /// </summary>
        public decimal Remain { get; set; }

        /// <summary>
        /// نمایش مانده سند به صورت بدون نمایش منفی
        /// </summary>
        public string RemForDisplay { get { return Math.Abs(Remain).ToString("N0"); } }

        /// <summary>
        /// نمایش مانده سند به صورت منفی یا مثبت
        /// </summary>
        public string Tashkhis { get { return PacketParser.Utilities.AccountTashkhis(Remain); } }

        /// <summary>
        /// بانک ها
        /// در گزارش بانک ها که معمولا کنترل نمي شود که ريزحساب هر سطر چه قدر است
        /// برای اين منظور در اين پراپرتی ذخيره ميشود در بانک گزارش حساب بانک ها نشان داده ميشود
        /// در بقيه موارد ما تفصيلی را وصل نمي کنيم و فقط از روی کل می توانیم گزارش بانک بگیریم
        /// </summary>
        public bool IsChecked { get; set; }

        /// <summary>
        /// تاریخ سند
        /// </summary>
        public string DateSh { get; set; }

        [Obsolete("Use Account Table", true)]
        public decimal CurrentTafsilAccount
        {
            get { return Tafsil?.Account ?? 0m; }
        }

        public string ContextGuid { get; set; }
        public DateTime DateM { get; set; }

        /// <summary>
        /// Sets the line's Moein account and loads it at once, within the given transaction.
        /// </summary>
        public async Task SetMoeinAsync(Guid moeinGuid, string tranName, CancellationToken token)
        {
            MoeinGuid = moeinGuid;
            _moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid, tranName, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Sets the line's Tafsil account and loads it at once, within the given transaction.
        /// </summary>
        public async Task SetTafsilAsync(EnSystem system, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            TafsilGuid = tafsilGuid;
            _tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, tafsilGuid, token, tranName).ConfigureAwait(false);
        }

        #endregion

        #region 1-   Ctor

        public SanadDetReportBusiness(string contextGuid)
        {
           
            ContextGuid=contextGuid;
        }

    #region Utilities

    /// <summary>
    /// یک لیست را می گیرد و با ارسال متد لیست بودن مانده سند هم محاسبه می شود
    /// </summary>
    /// <remarks>
    /// خاصیت مانده سند یکسان هست اما به علت اینکه نتیجه سند کاملا بالانس هست مانده سند نتایج متفاوتی دارد که موقع نمایش باید متفاوت نتیجه گیری شوند
    /// </remarks>
    /// <param name="list"></param>
    public static void UpdateList(IEnumerable<SanadDetReportBusiness> list)
        {
            try
            {
                var remain = 0m;

                if (list != null)
                {
                    foreach (var item in list)
                    {
                        // RowIndex 1 marks the start of a new group, so the balance restarts
                        // there. For example, rows (credit 100), (debit 30), then RowIndex 1
                        // (debit 50) give 100, 70, -50.
                        if (item.RowIndex == 1)
                            remain = 0;

                        remain = (remain + item.Credit - item.Debit);
                        item.Remain = remain;
                    }
                }

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
                throw;
            }
        }
        /// <summary>
        /// Returns Guid.Empty without querying the database unless the cache source is Acc. Errors
        /// are logged and rethrown.
        /// </summary>
        public static async Task<Guid> AsId_To_AsGuidAsync(string contextGuid,int asId, Document asType, CancellationToken token = default, string tranName = "")
        {
            Guid returnValue = Guid.Empty;
            try
            {
                if (ClsCache.GetCache(contextGuid).Source !=ENSource.Acc) return returnValue;
                
                returnValue=await ClsCache.GetCache(contextGuid).CacheRepository.ISanad.AsId_To_AsGuidAsync(asId, asType, token, tranName);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
                throw;
            }         
            return returnValue;
        }

        #endregion;
        #endregion
    }
}
