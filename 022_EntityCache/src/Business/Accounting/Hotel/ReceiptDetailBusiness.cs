/*
 * Models one room line of a hotel receipt: stay dates, nightly and extra-guest prices, tax,
 * discount and attached services, with the row total recomputed from those parts on every read.
 * Instances come only from the async factory, which links the line to its master receipt. Most
 * price setters and all service-list methods raise internal change events so a subscriber can
 * refresh totals, while SetRoomGuidAsync loads the room record and its number. Validation gathers
 * every problem into one result instead of stopping at the first, and Dispose detaches the master
 * and signals listeners once.
 */
using EntityCache.Business.Accounting.Bill;
using EntityCache.Utilities;
using Newtonsoft.Json;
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
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Hotel
{
    public class ReceiptDetailBusiness : IReceiptDetail, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid, IHasContext, IDisposable
    {
        private bool _isdisposed;
        /// <summary>
        /// Created lazily by ServiceList or the add methods; SumServes sums it, so each change here
        /// alters TotalPrice.
        /// </summary>
        private List<ProductCompactBusiness> _serviceList;
        private decimal _discount;
        private decimal _tax;
        private decimal _avarez;
        private decimal _pricePerNight;
        private decimal _extraPrice;
        private decimal _penalty;
        private decimal _sumServes;
        private int _extraCount;
        /// <summary>
        /// Cache of the placement loaded for _roomGuid; SetRoomGuidAsync refetches it only when the
        /// two guids differ.
        /// </summary>
        private PlacementBusiness _room;
        private Guid _roomGuid = Guid.Empty;

        public bool IsDisposed => _isdisposed;
        public Guid Guid { get; set; }
        public Guid RoomGuid => _roomGuid;
        [JsonIgnore]
        public int RoomNumber { get; private set; }
        [JsonIgnore]
        public int RoomBedCount => _room?.ItemCount ?? 0;
        public Guid MasterGuid { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;

        public bool Status { get; set; } = true;

        public DateTime StartDate { get; set; } = DateTime.Now;

        /// <summary>
        /// Starts as the default DateTime, which is earlier than StartDate, so the first
        /// CountStateNight read moves it to one day after StartDate.
        /// </summary>
        public DateTime EndDate { get; set; }


        public decimal TotalPrice
        {
            // Example: 3 nights at 100, ExtraPrice 20 for 2 extras, Avarez 10, Tax 15, services
            // 50, Discount 30 gives 300 + 120 + 10 + 15 + 50 - 30 = 465.
            get => ((CountStateNight * PricePerNight) + (CountStateNight * ExtraPrice * ExtraCount) + Avarez + Tax + SumServes) - Discount;
            // The total is always computed from its parts; an assigned value only raises the event.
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

        public decimal Tax
        {
            get => _tax;
            set
            {
                try
                {
                    _tax = value;
                    // The value is stored before the event, so a failing handler is only logged
                    // and the new tax still holds; with no subscriber nothing is raised.
                    OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public decimal TaxPercent { get; set; }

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

        public decimal AvarezPercent { get; set; }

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

        public decimal DiscountPercent { get; set; }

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

        public ReceiptBusiness Master { get; private set; }

        public decimal CountStateNight
        {
            get
            {
                try
                {
                    // Reading this property can change EndDate: a range that runs backwards is
                    // reset to exactly one night.
                    if (EndDate < StartDate)
                    {
                        EndDate = StartDate.AddDays(1);
                    }

                    // .Date drops the time of day, so 10 Mar 23:00 to 11 Mar 01:00 counts as 1
                    // night and two times on the same day count as 0.
                    var ret = EndDate.Date - StartDate.Date;
                    return (decimal)ret.TotalDays;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Rethrown after logging, so a failure reaches whoever read TotalPrice.
                    throw;
                }
            }
        }

        public decimal SumServes
        {
            get
            {
                // Sums Sell1 over every attached service; an empty list gives 0.
                return ServiceList.Sum(q => q.Sell1);
            }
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
        /// checked makes an overflowing sum throw OverflowException instead of wrapping; missing
        /// MetaData counts as 0 guests.
        /// </summary>
        public int CountCustomer => checked((MetaData?.AdultCount ?? 0) + (MetaData?.ChildCount ?? 0) + (MetaData?.BabyCount ?? 0));

        public byte[] EditImage => ImageResourceManager.EditImage;

        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;

        /// <summary>
        /// Never returns null; the returned collection is the backing list itself, so later
        /// additions show through it.
        /// </summary>
        public IReadOnlyCollection<ProductCompactBusiness> ServiceList =>
            _serviceList == null ? (_serviceList = new List<ProductCompactBusiness>()) : _serviceList;

        internal event Func<object, EventArgs, Task> OnServiceChanged;
        internal event Func<object, EventArgs, Task> OnRowSumChanged;
        public event Func<object, EventArgs, Task> OnDisposed;

        private ReceiptDetailBusiness()
        {
        }

        /// <summary>
        /// Builds a detail bound to master, copying its context, guid, status and modified time.
        /// </summary>
        public static async Task<ReceiptDetailBusiness> ReciptDetalFactoryAsync(string contextGuid, ReceiptBusiness master, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();
            ReceiptDetailBusiness res;
            {
                res = new ReceiptDetailBusiness();
                // This check sits outside the try, so a missing master reaches the caller instead
                // of being logged.
                if (master == null)
                {
                    throw new NullReferenceException(nameof(master));
                }

                try
                {
                    // Its result is unused; if it throws, the copying below is skipped and the
                    // detail returns without master data, because the catch only logs.
                    await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                    res.ContextGuid = master.ContextGuid;
                    res.Master = master;
                    res.MasterGuid = master.Guid;
                    res.Status = master.Status;
                    res.Modified = master.Modified;
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts pass through rather than being logged as ordinary errors.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                return res;
            }
        }

        /// <summary>
        /// A null service is ignored without events; duplicates are not checked, so the same item
        /// added twice counts twice in SumServes.
        /// </summary>
        public Task AddServesList(ProductCompactBusiness serviceRecipt)
        {
            try
            {
                if (serviceRecipt == null)
                {
                    return Task.CompletedTask;
                }

                if (_serviceList == null)
                    _serviceList = new List<ProductCompactBusiness>();
                _serviceList.Add(serviceRecipt);

                OnServiceChanged?.RaiseEvent(this, new EventArgs());
                OnRowSumChanged?.RaiseEvent(this, new EventArgs());

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task AddRangeServesList(IEnumerable<ProductCompactBusiness> listserviceRecipt, bool clearlist = false, CancellationToken token = default)
        {
            try
            {
                if (listserviceRecipt == null)
                {
                    return Task.CompletedTask;
                }

                if (_serviceList == null)
                    _serviceList = new List<ProductCompactBusiness>();
                // With clearlist the new items replace the current services; otherwise they are
                // appended.
                if (clearlist)
                {
                    _serviceList.Clear();
                }
                _serviceList.AddRange(listserviceRecipt);
                OnServiceChanged?.RaiseEvent(this, new EventArgs(), token);
                OnRowSumChanged?.RaiseEvent(this, new EventArgs(), token);

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public Task RemoveServes(Guid servesGuid, CancellationToken token = default)
        {
            try
            {
                // Matches by Guid only; an unknown Guid returns without raising events.
                var itemInList = ServiceList?.FirstOrDefault(q => q.Guid == servesGuid);
                if (itemInList == null)
                {
                    return Task.CompletedTask;
                }

                _serviceList?.Remove(itemInList);
                OnServiceChanged?.RaiseEvent(this, new EventArgs(), token);
                OnRowSumChanged?.RaiseEvent(this, new EventArgs(), token);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Collects every failed rule into one result rather than stopping at the first; an empty
        /// error list means the row may be saved.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Checked before TotalPrice is read, because TotalPrice goes through
                // CountStateNight, which would reset a backward EndDate and hide this error.
                if (StartDate > EndDate)
                {
                    ret.AddError("تاریخ وارد شده صحیح نیست");
                }

                if (RoomGuid == Guid.Empty)
                {
                    ret.AddError("لطفا یک اتاق انتخاب کنید");
                }

                // Parts that cancel out also fail here, for example a discount equal to the gross
                // amount.
                if (TotalPrice == decimal.Zero)
                {
                    ret.AddError("قیمت های وارد شده صحیح نیست ");
                }

                // TotalPrice already has Discount subtracted, so a net 465 against a discount of
                // 500 fails.
                if (TotalPrice < Discount)
                {
                    ret.AddError("قیمت های وارد شده صحیح نیست");
                }

                // Both dates must lie between 1 Jan 2010 and 1 Jan 2099.
                if (StartDate < new DateTime(2010, 1, 1) || EndDate > new DateTime(2099, 1, 1))
                {
                    ret.AddError("تاریخ های وارد شده صحیح نیست");
                }

                if (PricePerNight == decimal.Zero)
                {
                    ret.AddError("قیمت های وارد شده صحیح نیست");
                }
            }
            catch (Exception ex)
            {
                // Only logged, so the caller gets whatever errors were added before the exception.
                Log.Error(ex, "");
            }

            return ret;
        }

        /// <summary>
        /// Counts nights from StartDate, keeping its time of day: 3 with StartDate 10 Mar sets
        /// EndDate to 13 Mar; a negative value gives a backward range, which CountStateNight later
        /// turns into one night.
        /// </summary>
        public void SetCountStateNight(int value, CancellationToken token = default)
        {
            try
            {
                EndDate = StartDate.AddDays(value);
                OnRowSumChanged?.RaiseEvent(this, new EventArgs(), token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public async Task SetRoomGuidAsync(EnSystem system, Guid value, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // The guid is stored before loading, so it stays set even when the lookup fails;
                // failures are logged, not thrown.
                _roomGuid = value;
                if (_roomGuid == Guid.Empty)
                {
                    _room = null;
                    return;
                }

                // Skips the fetch when the cached room already has this guid.
                if ((_room?.Guid ?? Guid.Empty) != value)
                {
                    _room = await PlacementBusiness.GetAsync(ContextGuid, _roomGuid, token, tranName);
                }

                if (_room != null)
                {
                    // RoomNumber is updated only when a room was found.
                    RoomNumber = await _room.GetNumberAsync(system, token, tranName);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }




        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Repeat calls return at once; the first call clears Master and raises the service, sum
        /// and disposed events in that order so listeners can drop this row.
        /// </summary>
        public void Dispose(bool disposing)
        {
            try
            {
                if (_isdisposed)
                {
                    return;
                }
                _isdisposed = true;
                Master = null;

                OnServiceChanged?.RaiseEvent(this, new EventArgs());
                OnRowSumChanged?.RaiseEvent(this, new EventArgs());
                OnDisposed?.RaiseEvent(this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
