/*
 * Shows the progress of a master sync in a window. Description messages go into one grid, and
 * error, warning and information messages go into the other. Start and end times go into the two
 * labels. Every update is handed to a background task that polls every 500 ms until the window
 * handle exists, then moves the change onto the UI thread with Invoke; the token it carries
 * expires after 60 seconds. GetInstance caches one form per context key, and the form is passed to
 * the result object and the aggregator it creates.
 */
using EntityCache;
using EntityCache.Interfaces.Sync;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.SignalRConnection
{
    public partial class frmMasterConnectionSyncStatus : CacheBaseForm, IMasterSendData2Server, IReturnedSaveFuncInfo
    {
        #region Fields
        /// <summary>
        /// There is one token source for each kind of update. The Description, StartSync and
        /// EndSync setters cancel their previous source before replacing it, so only their latest
        /// pending update survives; the message methods replace _retToken without cancelling it.
        /// </summary>
        private CancellationTokenSource _descToken=new CancellationTokenSource();
        private CancellationTokenSource _retToken=new CancellationTokenSource();
        private CancellationTokenSource _startSyncToken=new CancellationTokenSource();
        private CancellationTokenSource _endSyncToken=new CancellationTokenSource();
        private string _message;
        private DateTime _startSync;
        /// <summary>
        /// This is nullable so that an unset end time can show as "-"; the start time has no such
        /// state.
        /// </summary>
        private DateTime? _endSync;
        /// <summary>
        /// Built with this form. ResetResults swaps it for a new one, and Result returns whichever
        /// one is current.
        /// </summary>
        private ReturnedSaveFuncInfo res;
        #endregion
        #region Properties
        public MasterSendData2ServerAggregator MasterSendData2ServerInstance { get; private set; }
        #endregion
        #region Constructors
        /// <summary>
        /// The controls are created first, then the result object and the aggregator are built,
        /// each given this form.
        /// </summary>
        public frmMasterConnectionSyncStatus(string contextGuid):base(contextGuid)
        {


            InitializeComponent();
            res = new ReturnedSaveFuncInfo(this);
            MasterSendData2ServerInstance = new MasterSendData2ServerAggregator(this);
        }
        public void ResetResults()
        {
            res = new ReturnedSaveFuncInfo(this);
        }
        /// <summary>
        /// Returns the form cached for contextGuid, creating and caching one on the first request.
        /// Any exception, such as one from the constructor, is logged and gives null, so callers
        /// must check the result.
        /// </summary>
        public static frmMasterConnectionSyncStatus GetInstance(string contextGuid)
        {
            try
            {
                if (_instances.TryGetValue(contextGuid, out var instance))
                {
                    return instance;
                }
                instance = new frmMasterConnectionSyncStatus(contextGuid);
                _instances.TryAdd(contextGuid, instance);
                return instance;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                return null;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Queues errorMessage as a row in the message grid and returns without waiting for it, so
        /// the returned task is already complete before the row appears. Null or empty text is
        /// ignored. Errors, warnings and information all land in the same grid with nothing to mark
        /// their kind.
        /// </summary>
        public async Task AddErrorAsync(string errorMessage, string key = "")
        {
            try
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    return;
                }
                // Each message keeps its own token, so an earlier message still waiting for the
                // window handle is added too. The token expires after 60000 ms, so a message is
                // dropped if the window is not ready within a minute.
                _retToken = new CancellationTokenSource(60000);
                var tkn = _retToken.Token;
                Task.Run(() => LoadRetuernedSaveFuncInfoToGridAsync(errorMessage, tkn));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            
        }
        public async Task AddWarningAsync(string warningMessage, string key = "")
        {
            try
            {
                if (string.IsNullOrEmpty(warningMessage))
                {
                    return;
                }
                // As with errors, a new message leaves a pending one in place.
                _retToken = new CancellationTokenSource(60000);
                var tkn = _retToken.Token;
                Task.Run(() => LoadRetuernedSaveFuncInfoToGridAsync(warningMessage, tkn));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Follows the same path as errors and warnings: a fresh 60-second token, then a background
        /// task that adds the row.
        /// </summary>
        public async Task AddInformationAsync(string message, string key = "")
        {
            try
            {
                if (string.IsNullOrEmpty(message))
                {
                    return;
                }
                _retToken = new CancellationTokenSource(60000);
                var tkn = _retToken.Token;
                Task.Run(()=>LoadRetuernedSaveFuncInfoToGridAsync(message,tkn));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Waits for the window handle, then adds message as a new row on the UI thread. Invoke
        /// needs a created handle, so the wait has to come first. With the 60000 ms token and 500
        /// ms polls, that is at most about 120 checks before the message is dropped. Exceptions
        /// inside and outside the UI call are logged, not rethrown.
        /// </summary>
        private async Task LoadRetuernedSaveFuncInfoToGridAsync(string message,CancellationToken token)
        {
            try
            {
                while (!IsDisposed&&!token.IsCancellationRequested&&!this.IsHandleCreated)
                {
                    await Task.Delay(500);
                }
                // Stops here if the loop ended because of disposal or expiry rather than because
                // the handle was created.
                if (IsDisposed || token.IsCancellationRequested) return;
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        // This is checked again on the UI thread because the form can be disposed,
                        // or the token can expire, between the first check and the marshalled call.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        dgridRet.Rows.Add(message);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Takes the same wait-then-Invoke path as the message grid, but writes to the description
        /// grid.
        /// </summary>
        private async Task LoadDescriptionToGridAsync(string message, CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await Task.Delay(500);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        dgridDesc.Rows.Add(message);

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Updates the start label once the handle exists, using the same wait and checks as the
        /// grids.
        /// </summary>
        private async Task ChangeStartSyncAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await Task.Delay(500);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        // StartSyncTime is read at this moment, so the label shows the latest
                        // StartSync value, not the one current when the task was queued.
                        lblStartSync.Text = StartSyncTime;

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Does the same as the start label update, for the end label.
        /// </summary>
        private async Task ChangeEndSyncAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested && !this.IsHandleCreated)
                {
                    await Task.Delay(500);
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                this.Invoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;
                        lblEndSync.Text = EndSyncTime;

                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Interfaces Implement
        /// <summary>
        /// Holds one form per context key, shared by every caller of GetInstance.
        /// </summary>
        private static ConcurrentDictionary<string, frmMasterConnectionSyncStatus> _instances = new ConcurrentDictionary<string, frmMasterConnectionSyncStatus>();

        /// <summary>
        /// Setting a description stores it and queues a new row in the description grid.
        /// </summary>
        public string Description
        {
            get => _message;
            set
            {
                _message = value;
                // Cancelling the previous source drops a description that is still waiting for the
                // handle, so before the window exists only the latest description reaches the
                // grid.
                _descToken?.Cancel();
                _descToken=new CancellationTokenSource(60000);
                var tkn = _descToken.Token;
                Task.Run(() => LoadDescriptionToGridAsync(_message, tkn));
            }
        }
        /// <summary>
        /// Setting the start time refreshes the start label in the same way. A pending earlier
        /// refresh is cancelled, since the label can only show one value.
        /// </summary>
        public DateTime StartSync
        {
            get => _startSync;
            set
            {
                _startSync = value;
                _startSyncToken?.Cancel();
                _startSyncToken = new CancellationTokenSource(60000);
                var tkn = _startSyncToken.Token;
                Task.Run(() => ChangeStartSyncAsync(tkn));
            }
        }
        /// <summary>
        /// Gives StartSync as a short time string for the label, in the current culture's format.
        /// </summary>
        public string StartSyncTime => StartSync.ToShortTimeString();
        public DateTime? EndSync
        {
            get => _endSync;
            set
            {
                _endSync = value;
                _endSyncToken?.Cancel();
                _endSyncToken = new CancellationTokenSource(60000);
                var tkn = _endSyncToken.Token;
                Task.Run(() => ChangeEndSyncAsync(tkn));
            }
        }
        public string EndSyncTime
        {
            // A null end time gives "-", the same text the label starts with, so setting EndSync
            // to null puts the display back to its initial state; a set value gives its short time
            // string.
            get => EndSync == null ? "-" : EndSync.Value.ToShortTimeString();
        }

        /// <summary>
        /// Returns the current res, which is replaced each time ResetResults is called.
        /// </summary>
        public ReturnedSaveFuncInfo Result => res;

        #endregion
    }
}
