/*
 * Builds a day-by-day balance series over a date range from dated entries and averages it. The
 * computing constructor sorts the entries, stores the range and algorithm, then runs CalcData.
 * CalcData walks every day from start to end, asks GetPrice for that day's value, appends it to
 * Ret and divides the sum by the day count to set Moadel. GetPrice keeps the last value it found
 * in _previewsPrice, so a day with no entries repeats the previous value. Because of that shared
 * state, days must be requested in ascending order, as CalcData does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EntityCache.Business.Accounting.Models;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DataLayerModels.Intrfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace EntityCache.Business.Accounting
{
    public class MoadelBusiness : IHasContext
    {
        /// <summary>
        /// Carried-forward value returned for days without entries; it starts at zero, so days
        /// before the first matching entry add 0 to the average.
        /// </summary>
        private decimal _previewsPrice = default;
        private DateTime _startDate, _endDate;
        private ENMoadel _algoritm;
        private List<RasGiriDateRemModel> _ret = new List<RasGiriDateRemModel>();
        private List<MoadelDetBussiness> _list_Input = new List<MoadelDetBussiness>();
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
                return _algoritm;
            }
        }

        /// <summary>
        /// Average of the daily values; it stays zero when the contextGuid-only constructor is
        /// used, since nothing is calculated then.
        /// </summary>
        public decimal Moadel { get; private set; } = 0;

        public int TotalDays
        {
            get
            {
                return _ret?.Count ?? 0;
            }
        }

        /// <summary>
        /// Splits the day count into whole 30-day blocks and a remainder and parses them as a
        /// "blocks/remainder" string; for example, 45 entries give "1/15".
        /// </summary>
        public decimal TotalMonth
        {
            get
            {
                return (_ret?.Count ?? 0) > 0 ? PacketParser.Utilities.ParseToDecimal($"{(_ret.Count / 30)}/{_ret.Count % 30}") : 0;
            }
        }

        public string ContextGuid { get; set; }

        public MoadelBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }

        /// <summary>
        /// Runs the whole calculation during construction; the caller's list keeps its order, since
        /// OrderBy(...).ToList() makes a new sorted list.
        /// </summary>
        public MoadelBusiness(List<MoadelDetBussiness> list, DateTime startDate, DateTime endDate, ENMoadel algoritm)
        {
            try
            {
                _startDate = DateTime.Now;
                _endDate = DateTime.Now;

                if (list != null)
                    list = list.OrderBy(e => e.DateSH).ToList();

                _list_Input = list;

                _startDate = startDate;
                _endDate = endDate;

                _algoritm = algoritm;

                CalcData().throwExceptionIfError();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private ReturnedSaveFuncInfo CalcData()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var d = _endDate.Subtract(_startDate);

                // A span over 1000 days is replaced by the earliest and latest DateM among the
                // entries; the error below is returned only if that narrowed span is still over
                // 1000 days.
                if (d.Days > 1000)
                {
                    _startDate = _list_Input.OrderBy(q => q.DateM).Select(q => q.DateM).FirstOrDefault();
                    _endDate = _list_Input.OrderByDescending(q => q.DateM).Select(q => q.DateM).FirstOrDefault();
                }

                d = _endDate.Subtract(_startDate);

                // The constructor throws this error.
                if (d.Days > 1000)
                {
                    ret.AddError("بازه راس گیری نباید بیشتر از 1000 روز باشد. لطفا مجددا تلاش کنید");
                    return ret;
                }

                var numDay = 0;
                decimal sumPrice = 0;

                // The loop is inclusive and yields d.Days + 1 entries: a 1 Jan to 3 Jan range
                // gives d.Days = 2 and three days.
                for (var i = 0; i <= d.Days; i++)
                {
                    var dt = _startDate.AddDays(i);
                    var price = GetPrice(dt);

                    this.Ret.Add(new RasGiriDateRemModel(ContextGuid) { DateM = dt, Remain = price });
                    numDay++;
                    sumPrice += price;
                }

                // Rounds to whole units: daily values of 100, 100 and 250 give 450 / 3 = 150.
                Moadel = Math.Round(sumPrice / numDay, 0);
            }
            catch (Exception e)
            {
                Log.Error(e ,"");
                throw;
            }
            return ret;
        }

        private decimal GetPrice(DateTime date_)
        {
            try
            {
                var ship = PacketParser.Calendar.MiladiToCalture(date_);

                // Entries are matched to the day by comparing their DateSH with the string that
                // MiladiToCalture returns for that date.
                var mylist_ = _list_Input?.Where(q => q.DateSH == ship).ToList();
                if ((mylist_ == null) || (!mylist_.Any()))
                    return _previewsPrice;

                if (mylist_.Count == 1)
                {
                    _previewsPrice = mylist_[0].Remain;
                }
                else if (mylist_.Count > 1 & _algoritm == ENMoadel.حسابداری)
                {
                    _previewsPrice = mylist_.OrderByDescending(q => q.Remain).Select(q => q.Remain).First();
                }
                else if (mylist_.Count > 1 & _algoritm == ENMoadel.تراز)
                {
                    _previewsPrice = mylist_.OrderBy(q => q.Remain).Select(q => q.Remain).First();
                }
                else if (mylist_.Count > 1 & _algoritm == ENMoadel.مشکد)
                {
                    decimal price = 0;
                    foreach (var item in mylist_)
                    {
                        price += item.Remain;
                    }

                    // Math.Round without a mode rounds midpoints to even: entries of 10 and 15
                    // average 12.5 and give 12.
                    _previewsPrice = Math.Round(price / mylist_.Count);
                }


                return _previewsPrice;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
