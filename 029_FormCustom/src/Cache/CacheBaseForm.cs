using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.Cache
{
    /// <summary>
    /// Base of the desktop's forms: carries the context (one open company/database) the form works on,
    /// the settings of that context and a token that is cancelled when the form is disposed.
    /// Written from its users (BaseForm, BaseUserControl and the forms that derive from it).
    /// </summary>
    public class CacheBaseForm : Form, IHasContext, ICacheBaseForm, INpDisposable
    {
        private static readonly ConcurrentDictionary<string, AccGlobalSettings> _settings =
            new ConcurrentDictionary<string, AccGlobalSettings>();

        private CancellationTokenSource _disposedTokenSource = new CancellationTokenSource();

        public virtual string ContextGuid { get; set; }

        /// <summary>The cache (the fiscal-year context) the form works in.</summary>
        public global::EntityCache.ClsCache Cache => global::EntityCache.ClsCache.GetCache(ContextGuid);

        public virtual string ConnectionString { get; set; }

        public bool DataIsValid { get; set; } = true;

        public EnSystem system => EnSystem.Aacio;

        public AccGlobalSettings Setting => GetSetting(ContextGuid);

        public CancellationToken Token => _disposedTokenSource?.Token ?? new CancellationToken(IsDisposed);

        public CacheBaseForm()
        {
        }

        public CacheBaseForm(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The time-attendance windows (049) open with startLog false: no user log is written for the opening.
        /// </summary>
        public CacheBaseForm(string contextGuid, bool startLog) : this(contextGuid)
        {
        }

        /// <summary>The settings of a context; a context not yet loaded gets the default settings.</summary>
        public static AccGlobalSettings GetSetting(string contextGuid)
        {
            return _settings.GetOrAdd(contextGuid ?? "", _ => new AccGlobalSettings());
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                _disposedTokenSource?.Cancel();
                _disposedTokenSource?.Dispose();
                _disposedTokenSource = null;
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Ends with the form's DialogResult when it closes; callers that show the form modeless
        /// (Show) await it.
        /// </summary>
        public TaskCompletionSource<DialogResult> DialogResultTask { get; } = new TaskCompletionSource<DialogResult>();

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            DialogResultTask.TrySetResult(DialogResult);
        }

        /// <summary>
        /// Shows the form as a dialog of owner; the task ends with the dialog's result. A form hosted in a panel (not top
        /// level, as a wizard's page) is shown in place, and the task ends when it closes.
        /// </summary>
        public Task<DialogResult> ShowAsync(IWin32Window owner = null)
        {
            if (!TopLevel)
            {
                Show();
                return DialogResultTask.Task;
            }
            return Task.FromResult(owner == null ? ShowDialog() : ShowDialog(owner));
        }

        bool INpDisposable.IsDisposed => IsDisposed;
    }
}
