/*
 * Serves both as the tax economic-code payload and as its packet handler. The static generators
 * wrap an instance in an uncompressed TaxEconomicCodeState packet tagged with the request or
 * response action. The static API methods fetch one instance from Tax/GetTaxEconomicCode and post
 * a result wrapper to tax/SetTaxEconomicCode, reporting failures in the returned info instead of
 * throwing. DataReceived decodes incoming packets by action code and raises one of the two events,
 * until Dispose clears both events and later calls throw ObjectDisposedException.
 */
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.HttpClients;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Records.TaxService;
using PacketParser.Entities.Interfaces;
using System.Xml.Serialization;

namespace PacketParser.Records.TaxService
{
    public record WebTaxEconomicCode : INpDisposable
    {
        #region DefaultMetods
        public WebTaxEconomicCode()
        {

        }

        /// <summary>
        /// Sets TaxClientId from outside the record, which its private setter allows nowhere else.
        /// </summary>
        public WebTaxEconomicCode(string taxClientId)
        {
            TaxClientId = taxClientId;
        }
        /// <summary>
        /// Casts the raw code to OrderActions and returns the member identifier; a code with no
        /// matching member comes back as its number in text.
        /// </summary>
        public string GetPacketActionEnumName(short action)
        {
            return ((OrderActions)action).ToString();
        }
        /// <summary>
        /// Same cast, but returns the display text that Utilities.GetDisplay resolves for the
        /// member instead of its identifier.
        /// </summary>
        public string GetPacketActionName(short action)
        {
            return Utilities.GetDisplay((OrderActions)action);
        }
        /// <summary>
        /// Starts as a fresh Guid for each instance, so each new object gets its own reference id
        /// until the setter replaces it.
        /// </summary>
        private Guid _PacketRefrencedId = Guid.NewGuid();
        public Guid PacketRefrencedId
        {
            get { return _PacketRefrencedId; }
            set { _PacketRefrencedId = value; }
        }

        #endregion

        #region EventRegion
        /// <summary>
        /// Raised for request packets, carrying the whole decoded list together with the packet and
        /// connection.
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebTaxEconomicCode>, Task> OnTaxEconomicCodeStateRequest;
        /// <summary>
        /// Raised for response packets with only one decoded item, not the list.
        /// </summary>
        public event Func<object, WebTaxEconomicCode, Task> OnTaxEconomicCodeStateResponse;
        #endregion

        #region Event Generator

        /// <summary>
        /// A null item is turned into NullReferenceException, logged and rethrown, so callers still
        /// see the failure.
        /// </summary>
        public static Packet GenerateTaxEconomicCodeStateRequest(WebTaxEconomicCode item)
        {
            using var jaegerP = new JaegerMonitor(nameof(GenerateTaxEconomicCodeStateRequest));
            try
            {
                if (item == null)
                    throw new NullReferenceException();
                return Utilities.GeneratePacket(item, PacketType.TaxEconomicCodeState, (short)OrderActions.TaxEconomicCodeStateRequest, useCompress: false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

        }

        /// <summary>
        /// Mirrors the request generator, differing only in the response action code on the packet.
        /// </summary>
        public static Packet GenerateTaxEconomicCodeStateResponse(WebTaxEconomicCode item)
        {
            using var jaegerP = new JaegerMonitor(nameof(GenerateTaxEconomicCodeStateResponse));
            try
            {
                if (item == null)
                    throw new NullReferenceException();
                return Utilities.GeneratePacket(item, PacketType.TaxEconomicCodeState, (short)OrderActions.TaxEconomicCodeStateResponse, useCompress: false);
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }

        }
        #endregion

        #region Access ApiServer

        /// <summary>
        /// Posts senderUniqueId and deserializes the reply body into one instance. Cancellation and
        /// other exceptions are recorded in the returned info rather than thrown; the latter are
        /// also logged.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebTaxEconomicCode>> GetNextAsync(string senderUniqueId, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebTaxEconomicCode>();
            try
            {
                var ApiUrl = HttpHelpers.ApiUrl + "Tax/GetTaxEconomicCode";
                using var client = CacheableHttpClient.CreateClient();
                // The arguments are days, hours, minutes, seconds and milliseconds, so the default
                // 60000 gives a one-minute timeout.
                client.Timeout = new TimeSpan(0, 0, 0, 0, timeOutMilliSeconds);
                var returnApi = await HttpHelpers.PostStreamAsyncByHandleError(senderUniqueId, ApiUrl, client, token: token).ConfigureAwait(false);
                ret.AddReturnedValue(returnApi);
                // The body is read only when the post reported no error; otherwise value stays at
                // its default.
                if (!ret.HasError)
                {
                    var returnCleintProvider = Json.FromJson<WebTaxEconomicCode>(await returnApi.value.Content.ReadAsStringAsync().ConfigureAwait(false), false);
                    ret.value = returnCleintProvider;
                }
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled($"token is Cancelled!", nameof(CancellationToken));
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.Instance.StartLog(exp);
            }
            return ret;
        }

        /// <summary>
        /// Sends the whole wrapper, error state and value included; only the outcome of the post is
        /// reported back, and the response body is never read.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SetResultAsync(ReturnedSaveFuncInfoWithValue<WebTaxEconomicCode> sendResult, CancellationToken token, int timeOutMilliSeconds = 60000)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var ApiUrl = HttpHelpers.ApiUrl + "tax/SetTaxEconomicCode";
                using var client = CacheableHttpClient.CreateClient();
                client.Timeout = new TimeSpan(0, 0, 0, 0, timeOutMilliSeconds);
                var returnApi = await HttpHelpers.PostStreamAsyncByHandleError(sendResult, ApiUrl, client, token: token).ConfigureAwait(false);
                ret.AddReturnedValue(returnApi);
            }
            catch (OperationCanceledException)
            {
                // Unlike GetNextAsync, the cancellation entry is added with an empty message and
                // name.
                ret.AddErrorTokenIsCancelled($"", "");
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.Instance.StartLog(exp);
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Both branches decode the contents as a list; the request branch forwards all of it and
        /// the response branch one element. Cancellation propagates to the caller, while any other
        /// failure, including an unknown action, is logged and swallowed.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed == true)
                throw new ObjectDisposedException(GetType().Name);
            using var jaegerP = new JaegerMonitor(nameof(DataReceived));
            try
            {
                switch ((OrderActions)pack.PacketActions)
                {
                    case OrderActions.TaxEconomicCodeStateRequest:
                        List<WebTaxEconomicCode> TaxEconomicCodeRequest = Json.FromJson<List<WebTaxEconomicCode>>(pack.PacketContents, true);
                        ConnectionEventArgs<WebTaxEconomicCode> TaxEconomicCodeRequestEvent = new ConnectionEventArgs<WebTaxEconomicCode>(pack, connectionUniqueId, connection) { ConnectionData = TaxEconomicCodeRequest };
                        await Utilities.RaiseEvent(OnTaxEconomicCodeStateRequest, this, TaxEconomicCodeRequestEvent, connection.cancellationToken).ConfigureAwait(false);
                        break;

                    case OrderActions.TaxEconomicCodeStateResponse:
                        List<WebTaxEconomicCode> TaxEconomicCodeResponse = Json.FromJson<List<WebTaxEconomicCode>>(pack?.PacketContents, true);
                        // SingleOrDefault yields null for an empty or null list and throws
                        // InvalidOperationException for more than one item, which the general
                        // catch then logs.
                        await Utilities.RaiseEvent(OnTaxEconomicCodeStateResponse, this, TaxEconomicCodeResponse?.SingleOrDefault(), connection.cancellationToken).ConfigureAwait(false);
                        break;
                    default:
                        // Although thrown here, this exception is caught below and only logged, so
                        // DataReceived returns normally for unknown actions.
                        throw new NotImplementedException("نوع بسته داده جهت فاکتور به درستی وارد نشده است");
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        #region static Prop
        /// <summary>
        /// Fixed key shared by all instances; being static it is not written out with an instance.
        /// </summary>
        [JsonIgnore]
        public static string KeyName
        {
            get { return "TaxEconomicCodeResult"; }
        }
        #endregion

        #region SaveProps

        public string TaxClientId { get; private set; }

        /// <summary>
        /// These DefaultValue attributes are metadata only; they do not initialize the properties,
        /// which start as null.
        /// </summary>
        [DefaultValue("")]
        public string NameTrade { get; set; }
        [DefaultValue("")]
        public string TaxpayerStatus { get; set; }
        [DefaultValue("")]
        public string TaxpayerType { get; set; }
        [DefaultValue("")]
        public string PostalcodeTaxpayer { get; set; }
        [DefaultValue("")]
        public string AddressTaxpayer { get; set; }
        [DefaultValue("")]
        public string EconomicCode { get; set; }

        #endregion

        #region IDisposable Support
        private bool _isDisposed = false;


        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get => _isDisposed; }

        /// <summary>
        /// A second call returns early. Clearing both events releases every subscriber reference,
        /// and DataReceived rejects further packets afterwards.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed == true)
                return;
            _isDisposed = true;
            OnTaxEconomicCodeStateRequest = null;
            OnTaxEconomicCodeStateResponse = null;
        }
        #endregion
    }
}
