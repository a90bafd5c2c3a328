/*
 * ConnectionData describes one open client connection: who the user is, the device, version and
 * database, byte totals, compression mode and the web context it belongs to. The two-argument
 * constructor stores the cancellation token and context. The parameterless one leaves both unset.
 * Dispose runs at most once. It clears the identity fields to empty values, then hands off to the
 * base Serializable disposal. The display properties turn the byte counters into short text such
 * as "1/5Kb".
 */
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    public class ConnectionData : Serializable<ConnectionData>, IDisposable
    {
        private bool _isDisposed = false;
        public DateTime ConnectionStartTime { get; set; } = DateTime.Now;
        /// <summary>
        /// Set only by the two-argument constructor; otherwise it stays as the default token.
        /// </summary>
        private CancellationToken _cancellationToken;
        public ConnectionData(CancellationToken cancellationToken,WebContextHolder context)
        {
            _cancellationToken = cancellationToken;
            Context = context;
        }
        public ConnectionData()
        {

        }
        public void Dispose()
        {
            Dispose(true);

        }
        public override void Dispose(bool disposing)
        {
            // Any exception in the body is logged, not rethrown, so Dispose never fails toward the
            // caller.
            using (new JaegerMonitor("Dispose"))
            {
                try
                {
                    if (_isDisposed)
                        return;
                    // The flag is set before the fields are reset, so even if a later step throws,
                    // a second call returns at the guard above.
                    _isDisposed = true;
                    Source = ENSource.None;
                    UserId = 0;
                    UserAccGuid = System.Guid.Empty;
                    UserDepGuid = System.Guid.Empty;
                    DepId = 0;
                    CustomerTafsilGuid = System.Guid.Empty;
                    UserAccId = 0;
                    HashId = 0L;
                    LkSerial = 0L;
                    Ip = "";
                    AndroidIme = 0L;
                    Version = "";
                    DbGuid = System.Guid.Empty;
                    // Byte totals, ClientVersion, CompressedMode and Context are not reset; only
                    // the identity fields above are cleared before the base disposal.
                    base.Dispose(disposing);
                }
                catch (Exception exc)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exc);
                }
            }
          
        }
        /// <summary>
        /// Counts as disposed if either this class or the base class has been disposed.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public new bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }
        private ENSource source;

        public ENSource Source
        {
            get
            {
                return source;
            }
            set
            {
                // Only WordPressDebug is refused; every other value, including the None set by
                // Dispose, is stored.
                if (value == ENSource.WordPressDebug)
                    throw new Exception("connection source fill with wordpress debug!!!!!!");
                source = value;
            }
        }
        public int UserId { get; set; }
        public Guid UserAccGuid { get; set; }
        public Guid UserDepGuid { get; set; }
        public short DepId { get; set; }
        public Guid CustomerTafsilGuid { get; set; }
        public short UserAccId { get; set; }     
        
        public long TotalSendBytes { get; set; }
        public long TotalRecivedBytes { get; set; }
        /// <summary>
        /// Derived on each read from the byte counter; assignments are accepted and discarded.
        /// </summary>
        public string TotalSendForDisplay { get => FormatBytes(TotalSendBytes); set { } }
        public string TotalRecivedForDisplay { get => FormatBytes(TotalRecivedBytes); set { } }
        /// <summary>
        /// جهت اتصالات باز
        /// تا موفقیت خاتمه ارسال بسته
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public CancellationToken cancellationToken { get => _cancellationToken;  }
        /// <summary>
        /// شماره باز شدن کانکشن
        /// </summary>
        public long HashId { get; set; }
        /// <summary>
        /// شماره یکتای کاربر در اکتیو سی
        /// </summary>
        public string Guid { get; set; }
        public long LkSerial { get; set; }
        public string Ip { get; set; }
        public long AndroidIme { get; set; }
        public string Version { get; set; }
        public Guid DbGuid { get; set; }
        public short ClientVersion { get; set; }
        public ENCompressedMode CompressedMode { get; set; }
        [JsonIgnore,XmlIgnore]
        public WebContextHolder Context { get; set; }
        /// <summary>
        /// Reads through Context, so Context must be set; the two-argument constructor sets it, the
        /// parameterless one does not.
        /// </summary>
        [JsonIgnore, XmlIgnore]
        public string ContextGuid { get => Context.Guid; }
        /// <summary>
        /// Formatted ToKb , Mb or... 
        /// </summary>
        /// <param name="sizeInBytes"></param>
        /// <returns></returns>
        private string FormatBytes(long sizeInBytes)
        {
            try
            {
                // Example: 500 gives "500Bytes"; 1536 divides to 1.5, and when the current culture
                // renders it as "1.5" the point becomes "/" and the result is "1/5Kb"; 1048576
                // gives "1Mb".
                if (sizeInBytes < 1024)
                {
                    return sizeInBytes.ToString() + "Bytes";
                }
                else if (sizeInBytes < 1048576)
                {
                    return Math.Round((double)(((double)sizeInBytes) / 1024), 2).ToString().Replace(".", "/").Replace("/00", "") + "Kb";
                }
                else
                {
                    return Math.Round((double)(((double)sizeInBytes) / 1048576), 2).ToString().Replace(".", "/").Replace("/00", "") + "Mb";
                }
            }
            catch (Exception exc)
            {
                // A failure is logged with the input size and yields an empty string instead of an
                // exception.
                WebErrorLog.ErrorLogInstance.StartLog(exc, $"InputData:{sizeInBytes}");
                return "";
            }
        }
    }
}
