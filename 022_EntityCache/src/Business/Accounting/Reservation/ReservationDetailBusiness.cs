/*
 * Represents one reservation detail line: a placement with its people count, time span, order link
 * and description, owned by a ReservationBusiness master within a context guid. The constructor is
 * private, so GetFactoryAsync creates every instance. SetPlacementGuidAsync then loads the
 * PlacementBusiness that PlacementTitle and the capacity check read. The setters push
 * PropertyChanged onto the UI thread through UiInvokerHolder. CheckValidationAsync collects errors
 * and warnings into a ReturnedSaveFuncInfo, including overlaps with other details of the same
 * placement taken from the context's cache.
 */
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Reservation
{
    /// <summary>
    /// رزرو جزییات
    /// </summary>
    public class ReservationDetailBusiness : Serializable<ReservationDetailBusiness>, IReservationDetail, INotifyPropertyChanged, PacketParser.Entities.Interfaces.IHasContext
    {

        #region Methods - Constructor

        private ReservationDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion

        #region Definitions - Variables

        /// <summary>
        /// SetPlacementGuidAsync loads this field, and PlacementTitle and the capacity warning read
        /// it. While it is null, the title is empty and capacity goes unchecked.
        /// </summary>
        Bill.PlacementBusiness _placement;
        /// <summary>
        /// Lets the body of Dispose run at most once.
        /// </summary>
        bool _isDisposed = false;

        #endregion

        #region Definitions - Event

        public event Func<object, EventArgs, Task> OnDisposed;
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Definitions - properties

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// جایگاه پذیرایی
        /// </summary>
        public Guid PlacementGuid { get; private set; }
        /// <summary>
        ///  جایگاه پذیرایی
        /// </summary>
        public string PlacementTitle
        {
            get { return (_placement?.Title ?? ""); }
        }
        /// <summary>
        /// تعداد نفرات
        /// </summary>
        public int PeopleCount { get; set; }

        DateTime startDate;
        /// <summary>
        /// زمان شروع رزرو
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                // Notifies StartDateSh, the text a view shows, rather than StartDate. Nothing
                // happens without a handler, and a null UiInvokerHolder.Instance skips the call.
                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                                        {
                                            // The handler is checked again because subscribers may
                                            // leave before the UI thread runs this.
                                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StartDateSh)));
                                        });
            }
        }
        /// <summary>
        /// زمان شروع
        /// </summary>
        public string StartDateSh
        {
            // Hour and Minute are not padded, so 14:05 gives "14:5 * " followed by the text from
            // Calendar.MiladiToCalture.
            get { return $"{StartDate.Hour}:{StartDate.Minute} * {Calendar.MiladiToCalture(StartDate)}"; }
        }

        DateTime endDate;
        /// <summary>
        /// زمان پایان
        /// </summary>
        public DateTime EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                // Mirrors StartDate: only EndDateSh is notified.
                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                                        {
                                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EndDateSh)));
                                        });
            }
        }
        /// <summary>
        /// زمان پایان
        /// </summary>
        public string EndDateSh
        {
            get { return $"{EndDate.Hour}:{EndDate.Minute} * {Calendar.MiladiToCalture(EndDate)}"; }
        }
        /// <summary>
        /// سند فروش و یا حواله انبار
        /// </summary>
        public Guid? OrderGuid { get; set; }

        string description;
        /// <summary>
        /// توضیحات
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                if (PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
                    });
            }
        }
        public string ContextGuid { get; set; }

        /// <summary>
        /// رزرو جاری
        /// </summary>
        public ReservationBusiness MasterItem { get; private set; }

        #region Definitions - image

        public byte[] AddImage { get { return ImageResourceManager.OpenInvoiceAdd; } }
        public byte[] EditImage { get { return ImageResourceManager.OpenInvoiceEdit; } }
        public byte[] DeleteImage { get { return ImageResourceManager.OpenInvoiceDelete; } }

        #endregion
        #endregion

        #region Methods - creator

        /// <summary>
        /// سازنده رزرو جایگزین
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="master"></param>
        /// <returns></returns>
        public static Task<ReservationDetailBusiness> GetFactoryAsync(string contextGuid, ReservationBusiness master)
        {
            // Building the object awaits nothing, and Task.FromResult supplies the async
            // signature. Cancellation is rethrown without logging; other exceptions go to
            // WebErrorLog first.
            try
            {
                var res = new ReservationDetailBusiness(contextGuid) { MasterItem = master };
                return Task.FromResult(res);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        #region Methods - public

        public async Task SetPlacementGuidAsync(Guid placementGuid, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // The guid is stored before the load, so a failing GetAsync leaves the new
                // PlacementGuid paired with the old _placement.
                PlacementGuid = placementGuid;
                // ConfigureAwait(false) lets the rest of the method run on any thread, which is
                // why the notification below goes through RunOnUiThread.
                var plObj = await Bill.PlacementBusiness.GetAsync(ContextGuid, PlacementGuid, token, tranName).ConfigureAwait(false);
                _placement = plObj;

                //eys besiar mohem
                // aghy refresh shood placement gah ra
                if (system == EnSystem.FormWindow && PropertyChanged != null)
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlacementTitle)));
                    });
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        ///  بررسی خطاهای رزرو
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // Errors are gathered rather than returned early, so one call can report a missing
                // placement and a bad range together.
                if (PlacementGuid == Guid.Empty)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا محل پذیرایی را انتخاب نمایید")).ConfigureAwait(false);
                // Equal times are rejected, so 10:00 to 10:00 fails just as 11:00 to 10:00 does.
                if (StartDate >= EndDate)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا بازه زمانی را صحیح وارد نمایید")).ConfigureAwait(false);


                // The overlap query still runs when the range check above has already failed.
                if (PlacementGuid != Guid.Empty)
                {
                    // Fetches other details of the same placement in the range from the context
                    // cache. This detail's own Guid is filtered out so an edited reservation does
                    // not clash with itself, and a null reply counts as no overlap.
                    var exRes = (await ClsCache.GetCache(ContextGuid).CacheRepository.Reservation.GetAllDetailsInDateAsync(PlacementGuid, StartDate, EndDate, token, tranName))?.Where(x => x.Guid != Guid).ToList();
                    if (exRes != null && exRes.Any())
                    {
                        await res.AddErrorAsync($"بازه زمانی رزرو جاری با {exRes.Count()} رزرو دیگر همپوشانی دارد").ConfigureAwait(false);
                    }
                }

                //ظرفیت
                if (_placement != null && _placement.ItemCount < PeopleCount)
                {
                    await res.AddWarningAsync($"ظرفیت محل پذیرایی جاری {_placement.ItemCount} نفر است اما برای {PeopleCount} نفر رزرو شده است \r\n آیا ادامه می دهید؟").ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation becomes an entry in the result instead of propagating, unlike the
                // other methods here, which rethrow it.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Other failures are logged and attached, so the caller still gets a result.
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #region Methods - override
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                // Set before OnDisposed is raised, so a handler that calls Dispose again returns
                // immediately.
                _isDisposed = true;

                //raise event
                if (OnDisposed != null)
                    PacketParser.Utilities.RaiseEvent(OnDisposed, this, new EventArgs());
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown. If raising OnDisposed throws, base.Dispose
                // is skipped.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion        
    }
}
