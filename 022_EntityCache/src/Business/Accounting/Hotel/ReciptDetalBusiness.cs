/*
 * Models one room line of a hotel receipt. It keeps the stay dates, the nightly and extra-guest
 * prices, the charges, the discount and a list of service products. TotalPrice and CountStateNight
 * are recomputed from those values on every read. Every setter that affects the sum, and the
 * methods that add or remove services, raise OnRowSumChanged; the service methods also raise
 * OnServesChanged, so a subscriber can refresh totals. Room details are loaded from the context's
 * room repository by SetRoomGuidAsync. CheckValidationAsync collects error messages without
 * throwing.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Hotel;
using PacketParser.Entities.MetaData.Hotel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters;
using PacketParser.Filters.Hotel;
using Newtonsoft.Json;
using EntityCache.Utilities;

namespace EntityCache.Business.Accounting.Hotel
{
    public class ReciptDetalBusiness : IReciptDetal
    {
        /// <summary>
        /// ContextGuid picks the ClsCache context that SetRoomGuidAsync uses to load the room.
        /// </summary>
        public ReciptDetalBusiness(string contextGuid) => ContextGuid = contextGuid;
        public Guid Guid { get; set; }
        /// <summary>
        /// This is read-only; SetRoomGuidAsync is the only way to change it, which also keeps _room
        /// in step.
        /// </summary>
        public Guid RoomGuid => _roomGuid;

        /// <summary>
        /// This and the next two values come from the loaded _room, so they read 0 or "" until
        /// SetRoomGuidAsync has found a room.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int RoomNumber => _room?.Number ?? 0;

        [Newtonsoft.Json.JsonIgnore]
        public string RoomType => _room?.TypeForDisplay ?? "";

        [Newtonsoft.Json.JsonIgnore]
        public int RoomBedCount => _room?.BedCount ?? 0;

        public Guid MasterGuid { get; set; }
        public DateTime EndDate { get; set; }
        public decimal TotalPrice
        {
            // For example, 3 nights at 100 with ExtraPrice 20 and ExtraCount 2 gives 300 + 120;
            // adding Avarez 10, Tax 15 and services 50, then subtracting Discount 25, yields 470.
            get => CountStateNight * PricePerNight + CountStateNight * ExtraPrice * ExtraCount
                + Avarez + Tax + SumServes - Discount;
            // The getter always recomputes the total from its parts; an assigned value only
            // raises the event.
            set
            {
                try
                {
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Tax, Avarez, ExtraCount, ExtraPrice, Discount, PricePerNight and Penalty all store the
        /// value and then raise OnRowSumChanged; a handler exception is logged, and the stored
        /// value stays.
        /// </summary>
        public decimal Tax
        {
            get => _tax;
            set
            {
                try
                {
                    _tax = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// The percent values are plain storage and raise no event; TotalPrice reads only the
        /// amounts.
        /// </summary>
        public decimal TaxPercent
        {
            get; set;
        }

        public decimal Avarez
        {
            get => _avarez;
            set
            {
                try
                {
                    _avarez = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public decimal AvarezPercent
        {
            get; set;
        }
        public int ExtraCount
        {
            get => _extraCount;
            set
            {
                try
                {
                    _extraCount = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public decimal ExtraPrice
        {
            get => _extraPrice;
            set
            {
                try
                {
                    _extraPrice = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public decimal Discount
        {
            get => _discount;
            set
            {
                try
                {
                    _discount = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public decimal DiscountPercent
        {
            get; set;
        }
        public string ContextGuid { get; set; }

        public decimal PricePerNight
        {
            get => _pricePerNight;
            set
            {
                try
                {
                    _pricePerNight = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public decimal Penalty
        {
            get => _penalty;
            set
            {
                try
                {
                    _penalty = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        public ReceiptDetailMetaData MetaData { get; set; }

        /// <summary>
        /// Nights are counted by calendar date, not by elapsed hours: a stay from 22:00 one day to
        /// 08:00 two days later counts as 2.
        /// </summary>
        public decimal CountStateNight
        {
            get
            {
                try
                {
                    // Reading this has a side effect: an EndDate before StartDate is rewritten to
                    // one day after StartDate, so the count is then 1 and is never negative.
                    if (EndDate < StartDate)
                        EndDate = StartDate.AddDays(1);

                    return (decimal)(EndDate.Date - StartDate.Date).TotalDays;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }

        public decimal SumServes
        {
            // The getter sums Sell1 over ServesList, so the sum follows the list; the setter's
            // stored value is not read back here.
            get => ServesList.Sum(q => q.Sell1);
            set
            {
                try
                {
                    _sumServes = value;
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Any count missing from MetaData, or MetaData itself being null, counts as 0.
        /// </summary>
        public int CountCustomer => (MetaData?.AdultCount ?? 0) + (MetaData?.ChildCount ?? 0) + (MetaData?.BabyCount ?? 0);

        public byte[] EditImage => ImageResourceManager.EditImage;
        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;
        /// <summary>
        /// The list is created on first read, so it is never null. Callers get a read-only view, so
        /// changes must go through AddServesList or RemoveServes, which raise the events.
        /// </summary>
        public IReadOnlyCollection<ProductCompactBusiness> ServesList
        {
            get
            {
                if (_servesList == null)
                    _servesList = new List<ProductCompactBusiness>();
                return _servesList;
            }
        }
        List<ProductCompactBusiness> _servesList = null;
        #region Property
        decimal _sumServes = 0;
        int _extraCount = 0;
        decimal _discount;
        decimal _tax;
        decimal _avarez;
        Guid _roomGuid = Guid.Empty;
        decimal _pricePerNight;
        decimal _extraPrice;
        decimal _penalty;
        RoomBusiness _room = null;
        #endregion
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        public DateTime StartDate { get; set; } = DateTime.Now;
        #region Event
        /// <summary>
        /// Both events are raised through RaiseEvent with this row as the sender.
        /// </summary>
        internal event Func<object, EventArgs, Task> OnServesChanged;
        internal event Func<object, EventArgs, Task> OnRowSumChanged;
        #endregion


        public Task AddServesList(ProductCompactBusiness servesRecipt)
        {
            try
            {
                // A null service is ignored without raising any event.
                if (servesRecipt == null)
                    return Task.CompletedTask;

                if (_servesList == null)
                    _servesList = new List<ProductCompactBusiness>();

                // The same product may be added more than once; each entry adds its Sell1 to
                // SumServes.
                _servesList.Add(servesRecipt);
                // OnServesChanged is raised before OnRowSumChanged, so list subscribers see the
                // change before total subscribers.
                OnServesChanged?.RaiseEvent(this, new EventArgs());
                OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task RemoveServes(Guid servesGuid)
        {
            try
            {
                // Only the first entry with a matching Guid is removed. If there is no match, or
                // the list was never created, nothing changes and no event is raised.
                var findItem = _servesList?.FirstOrDefault(q => q.Guid == servesGuid);
                if (findItem == null)
                    return Task.CompletedTask;

                _servesList.Remove(findItem);
                OnServesChanged?.RaiseEvent(this, new EventArgs());
                OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Every check runs and adds its own message, so one call reports all problems. An
        /// exception is logged and the result is returned with the errors gathered so far.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Checks run in the order written. TotalPrice is read several times, and each read
                // recomputes it through CountStateNight.
                if (StartDate > EndDate)
                    res.AddError("تاریخ وارد شده صحیح نیست");
                if (RoomGuid == Guid.Empty)
                    res.AddError("لطفا یک اتاق انتخاب کنید");
                if (TotalPrice == 0)
                    res.AddError("قیمت های وارد شده صحیح نیست ");
                if (TotalPrice < Discount)
                    res.AddError("قیمت های وارد شده صحیح نیست");
                if (StartDate < new DateTime(2010, 1, 1) && EndDate > new DateTime(2099, 1, 1))
                    res.AddError("تاریخ های وارد شده صحیح نیست");
                if (PricePerNight == 0)
                    res.AddError("قیمت های وارد شده صحیح نیست");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return res;
        }
        /// <summary>
        /// This sets the length of stay by moving EndDate; for example, StartDate plus 3 gives
        /// CountStateNight 3.
        /// </summary>
        public void SetCountStateNight(int value)
        {
            try
            {
                EndDate = StartDate.AddDays(value);
                OnRowSumChanged?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task SetRoomGuidAsync(Guid value, string tranName = "")
        {
            try
            {
                _roomGuid = value;
                // An empty Guid clears the room, so RoomNumber, RoomType and RoomBedCount fall
                // back to 0 or "".
                if (_roomGuid == Guid.Empty)
                {
                    _room = null;
                    return;
                }
                // The repository is queried only when the cached room has a different Guid, so
                // setting the same room again costs nothing.
                if ((_room?.Guid ?? Guid.Empty) != value)
                    _room = await RoomBusiness.GetAsync(ContextGuid, _roomGuid, tranName);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so _roomGuid keeps the new value while
                // _room may still hold the previous room.
                Log.Error(ex, "");
            }
        }
    }
}
