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
    ///     جایگاه
    /// </summary>
    public class WebPlacement : Serializable<WebPlacement>, IPlacement, IReceiver, INpDisposable
    {
        /// <summary>
        /// رویداد دریافت درخواست گزارش
        /// </summary>
        public event Func<object, HesabMoeinReadEventArgs, Task> OnReadRequest;

        /// <summary>
        /// رویداد دریافت پاسخ گزارش
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebPlacement>, Task> OnReadResponse;

        /// <summary>
        /// رویداد دریافت درخواست ذخیره
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebPlacement>, Task> OnSaveRequest;

        /// <summary>
        /// رویداد دریافت پاسخ ذخیره
        /// </summary>
        public event Func<object, SaveResponseEventArgs, Task> OnSaveResponse;

        /// <summary>
        /// رویداد دریافت پاسخ همگام سازی
        /// </summary>
        public event Func<object, ConnectionEventArgs<WebPlacement>, Task> OnSync;

        /// <summary>
        ///     شناسه
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        ///     آخرین تاریخ اصلاح
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        ///     آیا وضعیت فعال است
        /// </summary>
        public bool Status { get; set; }


        /// <summary>
        /// شناسه اصلی. برای ادمین می باشد
        /// </summary>
        public Guid? MasterGuid { get; set; }
        Guid IPlacement.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }

        /// <summary>
        ///     شماره جایگاه
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        ///     شناسه گروه جایگاه
        /// </summary>
        public Guid? GroupGuid { get; set; }
        Guid IPlacement.GroupGuid { get => GroupGuid ?? Guid.Empty; set => GroupGuid = value; }

        /// <summary>
        ///     تعداد اقلام
        /// </summary>
        public int ItemCount { get; set; }

        /// <summary>
        ///     قیمت
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        ///     قیمت اضافه
        /// </summary>
        public decimal ExtraPrice { get; set; }

        /// <summary>
        ///    عنوان
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///    شرح
        /// </summary>
        public string Description { get; set; }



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
        /// عمل اصلی سمت سرور پس از دریافت بسته
        /// </summary>
        /// <param name="pack">بسته دریافتی</param>
        /// <param name="connectionUniqueId">شناسه منحصربفرد اتصال</param>
        /// <param name="connection">اتصال</param>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            // IsDisposed is not declared in this class, so it comes from the base class or an
            // interface default.
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);
            // The monitor is disposed on every exit path, including the early returns.
            using var monitor = new JaegerMonitor();
            try
            {
                // Codes outside the handled PlacementActions cases fall to default and are dropped
                // silently.
                switch ((PlacementActions)pack.PacketActions)
                {
                    default:
                        return;

                    case PlacementActions.SaveRequest:
                        if (this.OnSaveRequest == null)
                            return;

                        await this.OnSaveRequest.RaiseEvent(this, new ConnectionEventArgs<WebPlacement>(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case PlacementActions.SaveResponse:
                        if (this.OnSaveResponse == null)
                            return;

                        await this.OnSaveResponse.RaiseEvent(this, new SaveResponseEventArgs(pack, connectionUniqueId, connection), connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case PlacementActions.ReadRequest:
                        if (this.OnReadRequest == null)
                            return;

                        // Args[1] holds the JSON read arguments written by GenerateReadRequest.
                        var readArgs = Json.FromJson<HesabMoeinReadEventArgs>(pack.Args[1]);
                        readArgs.ConnectionUniqueId = connectionUniqueId;
                        readArgs.Connection = connection;
                        await this.OnReadRequest.RaiseEvent(this, readArgs, connection.cancellationToken).ConfigureAwait(false);
                        return;

                    case PlacementActions.ReadResponse:
                        // A read response is handled only when at least one of the two handlers is
                        // subscribed.
                        if (this.OnReadResponse == null && this.OnSync == null)
                            return;

                        var eventArgs = new ConnectionEventArgs<WebPlacement>(pack, connectionUniqueId, connection);
                        // Unsynced read responses go to OnReadResponse; for synced ones OnSync wins over
                        // OnReadResponse, so only one handler fires per packet.
                        if (pack.IsSynced)
                        {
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
                // Failures are logged and swallowed, while cancellation is rethrown to the caller.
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
            return ((PlacementActions)action).ToString();
        }

        /// <summary>
        /// دستیابی به نام اکشن بسته
        /// </summary>
        /// <param name="action">اکشن بسته</param>
        public string GetPacketActionName(short action)
        {
            return ((PlacementActions)action).GetDisplay();
        }

        /// <summary>
        ///     تولید بسته درخواست ذخیره
        /// </summary>
        /// <param name="data">اقلام جهت ارسال</param>
        /// <param name="partitionId">شماره بخش</param>
        public static List<Packet> GenerateSaveRequest(IEnumerable<WebPlacement> data, int partitionId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // An empty or null list is logged and rethrown as an exception.
                if (data == null || !data.Any())
                    throw new NullReferenceException();

                // Packet type 129 (128 + 1) is the placement type, one above the hall type.
                return data?.GeneratePackets((PacketType)(128 + 1), (short)PlacementActions.SaveRequest, partitionId: partitionId);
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

                // The debug description lists at most 5 responses.
                var desc = Utilities.GenerateDebugDescription(responses
                    .Select(c => $"Guid:{c.Guid}/Success:{c.SaveResultStatus}/{c.Message}"), 5);

                return responses?.GeneratePackets((PacketType)(128 + 1), (short)PlacementActions.SaveResponse, description: desc);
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
                args.Add(((short)PlacementActions.ReadRequest).ToString());
                args.Add(new HesabMoeinReadEventArgs { Modified = modified }.ToString());

                // The packet carries a fresh Guid per request; Args[0] is the action code and
                // Args[1] the read arguments.
                return new Packet(PacketType.Placement, (short)PlacementActions.ReadRequest, null, args.ToArray(), 0, 1, Guid.NewGuid(), false, 0, "", 30000);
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
        public static List<Packet> GenerateReadResponse(IEnumerable<WebPlacement> data, bool isSync, int partitionId)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (data == null || !data.Any())
                    throw new NullReferenceException();

                // Failures here are logged and return null instead of rethrowing.
                return data?.GeneratePackets((PacketType)(128 + 1), (short)PlacementActions.ReadResponse, isSync: isSync, partitionId: partitionId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }
        #endregion
    }
}
