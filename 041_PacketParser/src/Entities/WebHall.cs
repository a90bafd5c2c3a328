namespace PacketParser.Entities
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Serialization;
    using Newtonsoft.Json;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Entities.Interfaces.Accounting.Hotel;
    using PacketParser.EventArgs;

    /// <summary>
    /// مشخصات سالن
    /// </summary>
    public class WebHall : Serializable<WebHall>, IHall, IReceiver, INpDisposable
    {
        /// <summary>
        /// رویداد دریافت درخواست گزارش
        /// </summary>
        public event Func<object, HesabMoeinReadEventArgs, Task> OnReadRequest;

        /// <summary>
        /// رویداد دریافت پاسخ گزارش
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebHall>, Task> OnReadResponse;

        /// <summary>
        /// رویداد دریافت درخواست ذخیره
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebHall>, Task> OnSaveRequest;

        /// <summary>
        /// رویداد دریافت پاسخ ذخیره
        /// </summary>
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        /// <summary>
        /// رویداد دریافت پاسخ همگام سازی
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebHall>, Task> OnSync;

        /// <summary>
        /// شناسه
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// عنوان
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// شناسه اصلی. برای ادمین می باشد
        /// </summary>
        public Guid? MasterGuid { get; set; }

        /// <summary>
        /// آخرین تاریخ اصلاح
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// وضعیت سرور
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// زمان آخرین وضعیت تحویل
        /// </summary>
        public DateTime? DeliveryDate { get; set; }

        /// <summary>
        /// شناسه باربر تحویل دهنده
        /// </summary>
        public int DeliveryId { get; set; }

        /// <summary>
        /// شرح آخرین وضعیت تحویل
        /// </summary>
        public string DeliveryMessage { get; set; }

        /// <summary>
        /// شرح مختصر آخرین وضعیت تحویل
        /// </summary>
        public string DeliveryShortMessage { get; set; }

        /// <summary>
        /// آدرس هاست دستگاه مبدا بسته
        /// </summary>
        public string HostRefrenced { get; set; }

        /// <summary>
        /// آیا حذف گردیده است
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; set; }

        /// <summary>
        /// آیا وضعیت فعال دارد
        /// </summary>
        public bool Status { get; set; } = true;



        /// <summary>
        /// عمل اصلی سمت سرور پس از دریافت بسته
        /// </summary>
        /// <param name="pack">بسته دریافتی</param>
        /// <param name="connectionUniqueId">شناسه منحصربفرد اتصال</param>
        /// <param name="connection">اتصال</param>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // Handlers must not run on a disposed hall; Dispose sets this flag and clears every
            // handler.
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The monitor is disposed on every exit path, including the early returns and the
            // logged exceptions below.
            using var monitor = new JaegerMonitor();
            try
            {
                // The short action code is cast straight to HallActions; codes outside the handled
                // cases fall to default and are dropped silently.
                switch ((HallActions)pack.PacketActions)
                {
                    default:
                        return;

                    case HallActions.SaveRequest:
                        // With no subscriber the packet is ignored and no reply is built.
                        if (this.OnSaveRequest == null)
                            return;

                        await this.OnSaveRequest.RaiseEvent(this, new ConnectionEventArgs<WebHall>(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case HallActions.SaveResponse:
                        if (this.OnSaveResponse == null)
                            return;

                        await this.OnSaveResponse.RaiseEvent(this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case HallActions.ReadRequest:
                        if (this.OnReadRequest == null)
                            return;

                        // Args[1] holds the JSON read arguments, matching GenerateReadRequest
                        // where Args[0] is the action code and Args[1] the arguments.
                        var readArgs = Json.FromJson<HesabMoeinReadEventArgs>(pack.Args[1]);
                        // The connection details are set after deserializing, because the JSON
                        // carries only the request fields.
                        readArgs.ConnectionUniqueId = connectionUniqueId;
                        readArgs.Connection = connection;
                        await this.OnReadRequest.RaiseEvent(this, readArgs, connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case HallActions.ReadResponse:
                        // A read response is handled only when at least one of the two handlers is
                        // subscribed.
                        if (this.OnReadResponse == null && this.OnSync == null)
                            return;

                        var eventArgs = new ConnectionEventArgs<WebHall>(pack, connectionUniqueId, connection);
                        // Unsynced read responses are passed to OnReadResponse.
                        if (pack.IsSynced)
                        {
                            // OnSync takes precedence; OnReadResponse runs only when no sync
                            // handler is subscribed, so at most one of them fires per packet.
                            if (this.OnSync != null)
                                await this.OnSync.RaiseEvent(this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                            else if (this.OnReadResponse != null)
                                await this.OnReadResponse.RaiseEvent(this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                        }
                        else if (this.OnReadResponse != null)
                            await this.OnReadResponse.RaiseEvent(this, eventArgs, connection.cancellationToken).ConfigureAwait(false);
                        return;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Other failures are logged and swallowed so the receive loop keeps going, while
                // cancellation is rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Static 

        /// <summary>
        /// دستیابی به نام اکشن بسته
        /// </summary>
        /// <param name="action">اکشن بسته</param>
        public string GetPacketActionEnumName(short action)
        {
            return ((HallActions)action).ToString();
        }

        /// <summary>
        /// دستیابی به نام اکشن بسته
        /// </summary>
        /// <param name="action">اکشن بسته</param>
        public string GetPacketActionName(short action)
        {
            return ((HallActions)action).GetDisplay();
        }

        /// <summary>
        ///     تولید بسته درخواست ذخیره
        /// </summary>
        /// <param name="data">اقلام جهت ارسال</param>
        /// <param name="partitionId">شماره بخش</param>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebHall> data, int partitionId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // An empty or null list is logged and rethrown as an exception instead of yielding
                // an empty packet list.
                if (data == null || !data.Any())
                    throw new NullReferenceException();

                // Packet type 128 is the hall type used for save and read responses;
                // GenerateReadRequest uses PacketType.Hall instead.
                return data?.GeneratePackets((PacketType)128, (short)HallActions.SaveRequest, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        ///     تولید بسته پاسخ ذخیره
        /// </summary>
        /// <param name="responses">پاسخ ها</param>
        public static List<Packet> GenerateSaveResponse(IEnumerable<SaveResponse> responses)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (responses == null || !responses.Any())
                    throw new NullReferenceException();

                // The debug description lists at most 5 responses, each as Guid, save status and
                // message.
                var desc = Utilities.GenerateDebugDescription(responses.Select(c => $"Guid:{c.Guid}/Success:{c.SaveResultStatus}/{c.Message}"), 5);
                return responses?.GeneratePackets((PacketType)128, (short)HallActions.SaveResponse, description: desc);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        ///     تولید بسته درخواست گزارش
        /// </summary>
        /// <param name="modified">تاریخ اصلاح</param>
        public static Packet GenerateReadRequest(DateTime modified)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var args = new List<string>();
                args.Add(((short)HallActions.ReadRequest).ToString());
                args.Add(new HesabMoeinReadEventArgs { Modified = modified }.ToString());

                // The packet carries a fresh Guid per request and the value 30000, which is passed
                // straight to the Packet constructor.
                return new Packet(PacketType.Hall, (short)HallActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 30000);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        ///     تولید بسته پاسخ گزارش
        /// </summary>
        /// <param name="data">اقلام جهت ارسال</param>
        /// <param name="isSync">بروزسانی وضعیت برای اقلام این بخش</param>
        /// <param name="partitionId">شماره بخش</param>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebHall> data, bool isSync, int partitionId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (data == null || !data.Any())
                    throw new NullReferenceException();

                // Unlike the save methods, failures here are logged and null is returned, so
                // callers must check for null.
                return data?.GeneratePackets((PacketType)128, (short)HallActions.ReadResponse, isSync: isSync, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        #endregion

        public override void Dispose()
        {
            try
            {
                // A repeated Dispose call returns early, so disposing more than once is harmless.
                if (this.IsDisposed)
                    return;

                this.IsDisposed = true;

                if (this.OnReadRequest != null)
                    this.OnReadRequest = null;
                if (this.OnReadResponse != null)
                    this.OnReadResponse = null;
                if (this.OnSaveRequest != null)
                    this.OnSaveRequest = null;
                if (this.OnSaveResponse != null)
                    this.OnSaveResponse = null;
                if (this.OnSync != null)
                    this.OnSync = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
