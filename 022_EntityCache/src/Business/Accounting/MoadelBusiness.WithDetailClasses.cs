using EntityCache.Business.Accounting.Models;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace EntityCache.Business.Accounting
{
    public class MoadelBusiness : IHasContext
    {
        #region "متغیرهای محلی"
        private decimal _PreviewsPrice;
        private DateTime _StartDate;
        private DateTime _EndDate;
        private List<RasGiriDateRemModel> _ret = new List<RasGiriDateRemModel>();
        private List<MoadelDetBussiness> _list_Input = new List<MoadelDetBussiness>();
        private ENMoadel _Algoritm;
        private decimal _Moadel;
        #endregion

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public string ContextGuid { get; set; }
        public MoadelBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Sorting by DateSH orders the entries as strings, not by DateM. The whole calculation
        /// runs inside the constructor, so Ret and Moadel are filled once construction finishes.
        /// </summary>
        public MoadelBusiness(List<MoadelDetBussiness> list, DateTime StartDate, DateTime EndDate, ENMoadel algoritm)
        {
            // These placeholders are replaced from the arguments. They survive only if something
            // before those assignments throws.
            _StartDate = DateTime.Now;
            _EndDate = DateTime.Now;
            try
            {
                if (list != null)
                {
                    list = list.OrderBy(e => e.DateSH).ToList();
                }
                _list_Input = list;
                _StartDate = StartDate;
                _EndDate = EndDate;
                _Algoritm = algoritm;
                CalcData().throwExceptionIfError();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The constructor throws the returned error, so entries that still span more than
        /// 1000 days after narrowing fail the construction.
        /// </summary>
        private ReturnedSaveFuncInfo CalcData()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                int days = 0;
                decimal sum = 0;
                var diff_ = _EndDate.Subtract(_StartDate);
                // If the requested range exceeds 1000 days, it is narrowed to the span between the
                // earliest and latest entry dates. An empty input list leaves both bounds at
                // default(DateTime), which gives a zero-day span.
                if (diff_.Days > 1000)
                {
                    var date_start = _list_Input.OrderBy(e => e.DateM).Select(e => e.DateM).FirstOrDefault();
                    var date_end = _list_Input.OrderByDescending(e => e.DateM).Select(e => e.DateM).FirstOrDefault();
                    _StartDate = date_start;
                    _EndDate = date_end;
                }
                diff_ = _EndDate.Subtract(_StartDate);
                // This check runs again after narrowing, so an error is returned only when the
                // entries themselves span more than 1000 days.
                if (diff_.Days > 1000)
                {
                    ret.AddReturnedValue(ReturnedState.Err,
                        "بازه راس گیری نباید بیشتر از 1000 روز باشد. لطفا مجددا تلاش کنید");                    return ret;
                }
                // Both ends are inclusive, so the loop always runs at least once when the end is
                // not before the start. For example, the 1st to the 10th gives 10 days.
                for (int day = 0; day <= _EndDate.Subtract(_StartDate).Days; day++)
                {
                    DateTime date_ = _StartDate.AddDays(day);
                    // getPrice must be called in date order, because a day without entries returns
                    // the value stored from the last day that had entries.
                    decimal miadelRemain = getPrice(date_);
                    //اطلاعات مربوط به هر روز
                    Ret.Add(new RasGiriDateRemModel(contextGuid: this.ContextGuid) { DateM = date_, Remain = miadelRemain });
                    //تعداد روزهایی که در مجموع محاسبات منظور شده اند
                    days++;
                    //جمع باقی مانده روز ها
                    sum += miadelRemain;
                }
                // The average is rounded to whole units. Example: daily remains 100, 100 and 250
                // give 450 / 3 = 150. If the end is before the start, days stays 0 and the
                // division throws.
                _Moadel = Math.Round(sum / days, 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }

        /// <summary>
        /// This returns the remain for one day and stores it in _PreviewsPrice so that later empty
        /// days carry it forward. Before any entry has been seen, the carried value is 0.
        /// </summary>
        private decimal getPrice(DateTime date_)
        {
            try
            {
                // The lookup compares DateSH strings, so a matching entry is found only when this
                // conversion gives the same text as MiladiToShamsi for the entry's date.
                string DateSH = Calendar.MiladiToCalture(date_);
                List<MoadelDetBussiness> objRemainPrice = null;
                if (_list_Input.Where(e => e.DateSH == DateSH) != null)
                {
                    objRemainPrice = _list_Input.Where(e => e.DateSH == DateSH).ToList();
                }
                if (objRemainPrice == null || objRemainPrice.Count == 0)
                {
                    //اگر اطلاعات مربوط به تاریخ موردنظر یافت نشود
                    //قیمت روز قبلی را بر می گردانیم
                    return _PreviewsPrice;
                }
                else
                {
                    // When there are several entries and the algorithm is none of the three
                    // handled below, the previous day's value is returned unchanged.
                    if (objRemainPrice.Count == 1)
                    {
                        //اگر در تاریخ موردنظر فقط یک گردش داشته باشیم آن را به عنوان ملاک در نظر می گیریم
                        _PreviewsPrice = objRemainPrice[0].Remain;
                    }
                    else if (objRemainPrice.Count > 1 & this._Algoritm == ENMoadel.SangintarArzesh)
                    {
                        //اگر در تاریخ موردنظر بیش از یک گردش داشته باشیم
                        //گردشی را به عنوان ملاک در نظر می گیریم که بیشترین مبلغ را داشته باشد
                        _PreviewsPrice = objRemainPrice.OrderByDescending(e => e.Remain).Select(e => e.Remain).FirstOrDefault();
                    }
                    else if (objRemainPrice.Count > 1 & this._Algoritm == ENMoadel.SabokTarArzesh)
                    {
                        //اگر در تاریخ موردنظر بیش از یک گردش داشته باشیم
                        //گردشی را به عنوان ملاک در نظر می گیریم که کمترین مبلغ را داشته باشد
                        _PreviewsPrice = objRemainPrice.OrderBy(e => e.Remain).Select(e => e.Remain).FirstOrDefault();
                    }
                    else if (objRemainPrice.Count > 1 & this._Algoritm == ENMoadel.MiangingineArzesh)
                    {
                        //اگر در تاریخ موردنظر بیش از یک گردش داشته باشیم
                        decimal sum = 0;
                        //جمع قیمت ها
                        foreach (var item in objRemainPrice)
                        {
                            sum += item.Remain;
                        }
                        //میانگین قیمت ها که گرد شده باشد
                        _PreviewsPrice = Math.Round(sum / objRemainPrice.Count);
                    }
                    return _PreviewsPrice;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// This holds one entry per day in the range, in ascending date order, with each day's
        /// chosen or carried remain.
        /// </summary>
        public List<RasGiriDateRemModel> Ret
        {
            get
            {
                return _ret;
            }
        }

        public ENMoadel Algoritm
        {
            get
            {
                return _Algoritm;
            }
        }

        public decimal Moadel
        {
            get
            {
                return _Moadel;
            }
        }
    }
    /// <summary>
    /// کلاسی برای نگهداری دیتای مربوط به محاسبه معدل
    /// مبالغ باقی مانده هر روز
    /// </summary>
    public class MoadelDetBussiness : PacketParser.Entities.Interfaces.IHasContext
    {
        public DateTime DateM { get; set; }
        public decimal Debit { get; set; }
        /// <summary>
        /// بستانکار
        /// </summary>
        public decimal Credit { get; set; }
        /// <summary>
        /// باقی مانده
        /// </summary>
        public decimal Remain { get; set; }
        public string DateSH
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }
        public string Desc { get; set; }
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public string ContextGuid { get; set; }
        public MoadelDetBussiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
    /// <summary>
    /// تراکنش های حساب های کل روزنامه
    /// </summary>
    public class SanadDetRoznameKolBusiness : PacketParser.Entities.Interfaces.IHasContext
    {
        public string KolName { get; set; }
        public long CodeKol { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        public int SanadNo { get; set; }
        public DateTime DateM { get; set; }
        public string Datesh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateM);
            }
        }
        public string ContextGuid { get; set; }
        public SanadType SanadType { get; set; }
        public SanadDetRoznameKolBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// دریافت تمام تراکنش های مربوط به حساب های کل روزنامه
        /// </summary>
        public static System.Threading.Tasks.Task<List<SanadDetRoznameKolBusiness>> GetAllRoznameKolSanadDetAsync(string contextGuid, DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            // This depends on a cache already being registered for contextGuid.
            return (ClsCache.GetCache(contextGuid).CacheRepository.ISanad.GetAllSanadDetRoznameKolAsync(date1, date2, tranName, token));
        }
    }
}
