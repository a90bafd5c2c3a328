/*
 * Display wrapper around a ScaleInfo that shows its connection state and raises PropertyChanged
 * for bindings. The IScaleInfo properties read through to the wrapped scale and ignore writes. The
 * state is a nullable bool where null means unknown. Reading ConnectedName or ConnectionIcon while
 * the state is unknown starts a background query and returns a placeholder. Both that query and
 * the connection service's StatusChanged event update the state, and Dispose detaches the event
 * handler.
 */
using AccountingUi.Properties;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using ScaleUi_CSharp.Services;
using ScaleUi_CSharp.Services.Ui;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Entities.Ui
{
    public class UiScaleInfo : INotifyPropertyChanged, IScaleInfo, IDisposable
    {
        /// <summary>
        /// Its StatusChanged event is subscribed in the constructor and unsubscribed in Dispose.
        /// Without Dispose the service keeps calling into this object.
        /// </summary>
        private readonly ScaleInfoConnectionService service;
        /// <summary>
        /// Token source of the latest background status query. Each new query cancels the previous
        /// source.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// The read-through properties below dereference this without a null check.
        /// </summary>
        public ScaleInfo Scale { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public event Action OnItemChanges;

        /// <summary>
        /// Shows the online or offline text once the state is known, or "..." while a query is
        /// started.
        /// </summary>
        public string ConnectedName
        {
            get
            {
                if (_connected == null)
                {
                    // Cancelling only signals the token. GetConnectionStatus checks it once before
                    // querying, so a query already past that check still finishes.
                    tokenSource?.Cancel();
                    tokenSource = new CancellationTokenSource(60000);
                    CancellationToken token = tokenSource.Token;
                    // Fire-and-forget, so the getter returns at once and the result arrives
                    // through PropertyChanged. If a binding reads both properties while the state
                    // is unknown, two queries start and the first one's source is cancelled.
                    Task.Run(async () => await GetConnectionStatus(token));
                    return "...";
                }
                return _connected == true ? "آنلاین" : "آفلاین";
            }
        }

        public Bitmap ConnectionIcon
        {
            get
            {
                if (_connected == null)
                {
                    tokenSource?.Cancel();
                    tokenSource = new CancellationTokenSource(60000);
                    CancellationToken token = tokenSource.Token;
                    Task.Run(async () => await GetConnectionStatus(token));
                    // While the state is unknown the icon shows offline, whereas the text shows a
                    // placeholder.
                    return Resources.Status_Ofline;
                }
                return _connected == true ? Resources.Status_Online : Resources.Status_Ofline;
            }
        }

        #region _connected

        private ScaleInfoService propertyService;
        /// <summary>
        /// Null means unknown and makes the display getters start a query; true is online and false
        /// is offline.
        /// </summary>
        private bool? _connected;
        #endregion

        /// <summary>
        /// Getters forward to Scale and setters discard the value, so assigning through this
        /// wrapper changes nothing.
        /// </summary>
        public bool AccDate { get => Scale.AccDate; set { } }
        public bool AccDivision { get => Scale.AccDivision; set { } }
        public bool AccID { get => Scale.AccID; set { } }
        public bool AccIP { get => Scale.AccIP; set { } }
        public bool AccMemory { get => Scale.AccMemory; set { } }
        public ConnectionType ConnetcionType { get => Scale.ConnetcionType; set { } }
        public bool DeleteFlag { get => Scale.DeleteFlag; set { } }
        public string Description { get => Scale.Description; set { } }
        public string EndMessage { get => Scale.EndMessage; set { } }
        public short FactorNo { get => Scale.FactorNo; set { } }
        public int Id { get => Scale.Id; set { } }
        public int IpPortSerialSpeed { get => Scale.IpPortSerialSpeed; set { } }
        public string IpSerialPortName { get => Scale.IpSerialPortName; set { } }
        public bool IsChecked { get => Scale.IsChecked; set { } }
        public bool MngLock { get => Scale.MngLock; set { } }
        public string Model { get => Scale.Model; set { } }
        public string Name { get => Scale.Name; set { } }
        public short ScaleId { get => Scale.ScaleId; set { } }
        public bool SellJamandeh { get => Scale.SellJamandeh; set { } }
        public string Serial { get => Scale.Serial; set { } }
        public string ShopName { get => Scale.ShopName; set { } }
        public int TimerInterval { get => Scale.TimerInterval; set { } }
        /// <summary>
        /// These six are independent auto-properties of the wrapper and are not read from Scale.
        /// </summary>
        public string PcIp { get; set; }
        public int TxPort { get; set; }
        public int RxPort { get; set; }
        public EnReadWeightType ReadWeightType { get; set; }
        public string ReadWeightRequest { get; set; }
        public string ReadWeightRegex { get; set; }

        /// <summary>
        /// If subscribing throws, for example on a null service, the error is logged.
        /// propertyService is assigned again after the catch, so it is still set.
        /// </summary>
        public UiScaleInfo(ScaleInfoConnectionService service, ScaleInfo scale, ScaleInfoService propertyService)
        {
            try
            {
                this.service = service;
                Scale = scale;

                this.service.StatusChanged += Service_StatusChanged;
                this.propertyService = propertyService;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            this.propertyService = propertyService;
        }

        /// <summary>
        /// Acts only when both the scale number and the Id match this scale, and ignores events for
        /// other scales. It announces both display properties even if the status has not changed.
        /// </summary>
        private void Service_StatusChanged(object sender, PacketParser.Scale.EventArguments.ScaleConnectionEventArgs e)
        {
            try
            {
                if (Scale.ScaleId == e.Scale.ScaleNumber)
                {
                    if (Scale.Id == e.Scale.Id)
                    {
                        _connected = e.Status;
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectedName)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectionIcon)));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Detaches the status handler so the service stops calling into this object.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (service != null)
                {
                    service.StatusChanged -= Service_StatusChanged;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public MicroScaleInfo ToMicroScaleInfo()
        {
            return default(MicroScaleInfo);
        }

        /// <summary>
        /// Asks propertyService for the status, stores it, and returns the resulting state.
        /// </summary>
        public async Task<bool?> GetConnectionStatus(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    // Already cancelled, so no query is made. Unknown is reported as false here,
                    // but _connected stays null.
                    return _connected ?? false;
                }

                ReturnedSaveFuncInfoWithValue<bool> v = await propertyService.GetStatus(this);
                // Turns an error result into an exception so the catch below handles it like any
                // other failure.
                v.throwExceptionIfError();

                // Listeners are notified only on a real change, such as null to true, and not for
                // true to true.
                if (_connected != v.value)
                {
                    _connected = v.value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectedName)));
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConnectionIcon)));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The state goes back to unknown without a PropertyChanged event. A later read of
                // either display property starts a fresh query.
                _connected = null;
            }

            return _connected;
        }
    }
}
