/*
 * Represents one reservation detail line: a placement, a people count, a start and end time and a
 * description, tied to a ReservationBusiness master within a context guid. The constructor is
 * private, so GetFactoryAsync creates every instance. SetPlacementGuidAsync then loads the
 * PlacementBusiness that PlacementTitle reads. The setters and SetPlacementGuidAsync raise
 * PropertyChanged on the UI thread through UiInvokerHolder. CheckValidationAsync gathers input
 * errors into a ReturnedSaveFuncInfo instead of throwing.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Reservation;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using Serilog;

namespace EntityCache.Business.Accounting.Reservation
{
    public class ReservationDetailBusiness : PacketParser.Entities.Serializable<ReservationDetailBusiness>, IReservationDetail, IHasJustGuid, IHasMasterGuid, IHasContext, INotifyPropertyChanged
    {
        #region Props
        private DateTime startDate;
        private DateTime endDate;
        private string description;
        #endregion  

        #region propertychanged

        public event PropertyChangedEventHandler PropertyChanged;

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        public Guid PlacementGuid { get; private set; }
        public string PlacementTitle => _placement?.Title ?? "";
        /// <summary>
        /// SetPlacementGuidAsync sets this field. Until then, or when the load returns null,
        /// PlacementTitle yields an empty string.
        /// </summary>
        private PlacementBusiness _placement;
        public int PeopleCount { get; set; }
        public DateTime StartDate
        {
            get => startDate;
            set
            {
                startDate = value;
                // Notifies StartDateSh rather than StartDate, because that formatted text is what
                // a view shows. Nothing is raised when no handler is attached or no UI invoker
                // exists.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        // PropertyChanged is checked again here because handlers may detach before
                        // the UI thread runs this lambda.
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StartDateSh)));
                    });
            }
        }

        /// <summary>
        /// Hour and Minute are not padded, so 9:05 renders as "9:5 * " followed by the calendar
        /// text for the date.
        /// </summary>
        public string StartDateSh => $"{StartDate.Hour}:{StartDate.Minute} * {Calendar.MiladiToShamsi(StartDate)}";

        public DateTime EndDate  
        {
            get => endDate;
            set
            {
                endDate = value;
                // Follows the same rule as StartDate: only EndDateSh is notified, and only when a
                // handler and a UI invoker are present.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EndDateSh)));
                    });
            }
        }
        
        public string EndDateSh => $"{EndDate.Hour}:{EndDate.Minute} * {Calendar.MiladiToShamsi(EndDate)}";

        public Guid? OrderGuid { get; set; }
        public string Description
        {
            get => description;
            set
            {
                description = value;
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Description)));
                    });
            }
        }

        public string ContextGuid { get; set; }

        public ReservationBusiness MasterItem { get; private set; }

        public byte[] AddImage => ImageResourceManager.OpenInvoiceAdd;

        public byte[] EditImage => ImageResourceManager.OpenInvoiceEdit;

        public byte[] DeleteImage => ImageResourceManager.OpenInvoiceDelete;
        #endregion

        private ReservationDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Construction is synchronous, and Task.FromResult only gives it an async shape.
        /// MasterItem is set in the initializer because its setter is private.
        /// </summary>
        public static Task<ReservationDetailBusiness> GetFactoryAsync(
            string contextGuid,
            ReservationBusiness master)
        {
            try
            {
                return Task.FromResult(new ReservationDetailBusiness(contextGuid)
                {
                    MasterItem = master
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        #region ReservationGuid

        public async Task SetPlacementGuidAsync(Guid placementGuid, EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            try
            {
                // PlacementGuid changes before the load. If GetAsync throws, the new guid sits
                // beside the old _placement, and PlacementTitle still shows the previous title.
                PlacementGuid = placementGuid;
                _placement = await PlacementBusiness.GetAsync(ContextGuid, PlacementGuid, token, tranName);
                // Only the ClientApp system gets the PlacementTitle notification; any other system
                // stores the placement silently.
                if (system != EnSystem.ClientApp)
                    return;
                if (PropertyChanged != null && UiInvokerHolder.Instance != null)
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PlacementTitle)));
                    });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        #endregion

        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            try
            {
                // Both checks run independently, so one result can carry both errors at once.
                if (PlacementGuid == Guid.Empty)
                    await res.AddErrorAsync("لطفا محل پذیرایی را انتخاب نمایید");
                // Equal times count as invalid, so a start of 10:00 and an end of 10:00 produce
                // the range error.
                if (StartDate >= EndDate)
                    await res.AddErrorAsync("لطفا بازه زمانی را صحیح وارد نمایید");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Unexpected exceptions are logged and attached to the result, so the caller still
                // receives a ReturnedSaveFuncInfo.
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #region IDisposable Support
        private bool _isDisposed;


        public event Func<object, EventArgs, Task> OnDisposed;


        public override void Dispose(bool disposing)
        {
            try
            {
                if (!_isDisposed)
                {
                    // The flag is set before OnDisposed is raised, so a handler that calls Dispose
                    // again returns at once.
                    _isDisposed = true;

                    if (OnDisposed != null)
                        PacketParser.Utilities.RaiseEvent<EventArgs>(OnDisposed, this, new EventArgs());

                    base.Dispose(disposing);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown. If raising OnDisposed fails, base.Dispose
                // is skipped.
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
