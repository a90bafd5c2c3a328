/*
 * A UserControl base that carries a context key and exposes the settings looked up for that key.
 * It also supplies a cancellation token that is canceled when the control is disposed, so async
 * work started with Token can stop.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Threading;
using System.Windows.Forms;

namespace FormCustom.Cache
{
    public class BaseUserControl : UserControl, IHasContext, INpDisposable
    {
        public virtual String ContextGuid { get; set; }

        public EnSystem system => EnSystem.Aacio;
        public AccGlobalSettings Setting => CacheBaseForm.GetSetting(ContextGuid);
        private CancellationTokenSource _disposedTokeSource = new CancellationTokenSource();
        /// <summary>
        /// After Dispose sets the source to null, Token falls back to a new token that is already
        /// canceled when IsDisposed is true.
        /// </summary>
        public CancellationToken Token => _disposedTokeSource?.Token ?? new CancellationToken(IsDisposed);

        public BaseUserControl()
        {
        }

        public BaseUserControl(String contextGuid)
        {
            ContextGuid = contextGuid;
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cancel before base.Dispose to unblock awaits early
                _disposedTokeSource?.Cancel();
                _disposedTokeSource?.Dispose();
                // Once the source is null, Token uses its fallback instead of reading a disposed
                // source.
                _disposedTokeSource = null;

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Exceptions from cancellation callbacks or from base disposal are logged, not
                // rethrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        bool INpDisposable.IsDisposed => IsDisposed;
    }
}
