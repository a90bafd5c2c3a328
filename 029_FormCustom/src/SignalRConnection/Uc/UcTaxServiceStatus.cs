/*
 * Shows the tax service connection state as an image in a small status control, with a tooltip for
 * the message and a reconnect menu. Setting ContextGuid starts a polling loop that waits for the
 * cache of that context, subscribes once to the tax service's login responses and shows the last
 * known login state. Status updates from the loop, the login event, the reconnect menu and the
 * parent form's visibility changes all pass through CreateMessageAsync. That method records the
 * last message and image, then applies them on the UI thread. Dispose removes both the cache event
 * handler and the form event handler.
 */
using EntityCache.WebService.Repository.Accounting;
using FormCustom.Properties;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;

namespace FormCustom.SignalRConnection.Uc
{
    public partial class UcTaxServiceStatus : UserControl, IHasContext
    {
        /// <summary>
        /// Set by Dispose before base disposal, so IsDisposed turns true early and stops the
        /// polling loop and queued updates.
        /// </summary>
        private bool _isDispose;
        /// <summary>
        /// Turns true just before the handler is attached and ends the polling loop, so the tax
        /// event is subscribed at most once, even if ContextGuid is set again.
        /// </summary>
        private bool _isEventHandlerCreate;
        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                try
                {
                    // Null or empty values are ignored, keeping the previous context and tooltip.
                    if(string.IsNullOrEmpty(value)) return;
                    _contextGuid=value;
                    _tip=new ToolTip();
                    // Not awaited, so the setter returns at once; the loop catches and logs its
                    // own exceptions.
                    HandledCacheEventsAsync();
                }
                catch(Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        public bool IsDisposed => _isDispose || base.IsDisposed;
        private Form parentForm;
        /// <summary>
        /// These hold the last message, image and colour, so ParentForm_VisibleChanged can replay
        /// them when the form is shown again.
        /// </summary>
        private string _lastMessage;
        private string _contextGuid;
        private string _errorMessage;
        private ToolTip _tip;
        private Bitmap _lastpRes;
        private Color _lastpColor;
        public bool ShowStatusMenu { get; set; } = true;
        public UcTaxServiceStatus()
        {
            InitializeComponent();
            this.Transelate();
        }

        private async Task HandledCacheEventsAsync()
        {
            while(!_isEventHandlerCreate)
            {
                try
                {
                    // A random wait below one second before each attempt, so several controls
                    // polling at once do not all query the cache together.
                    await Task.Delay(new Random().Next(1000));
                    if(IsDisposed || string.IsNullOrEmpty(_contextGuid)) break;
                    var cache = EntityCache.ClsCache.GetCache(ContextGuid);
                    if(cache == null)
                    {
                        await Task.Delay(new Random().Next(1000));
                        continue;
                    }
                    if(IsDisposed) break;
                    // The flag is set before the handler is attached, so any later `continue` or
                    // exception ends the loop rather than subscribing again.
                    _isEventHandlerCreate=true;
                    cache.WebService.TaxService.OnTaxLoginResponse+=TaxService_OnTaxResponse;
                    var loginState = cache.WebService.TaxService.LastLoginResponse;
                    if(loginState == null)
                    {
                        SafeTask.Run(() => CreateMessageAsync("ارتباط با سامانه مودیان برقرار نیست", Resources.connection_failed, Color.Red));
                        // With the flag already true, this `continue` exits the loop, so the
                        // message is shown once and later states come only from the event.
                        continue;
                    }
                    switch(loginState.Type)
                    {
                        case EnNotification.Success:
                            SafeTask.Run(() => CreateMessageAsync("ارتباط  با سامانه مودیان برقرار است", Resources.connection_succsess, Color.Blue));
                            break;
                        case EnNotification.Information:
                        case EnNotification.question:
                        case EnNotification.Exclamtion:
                        case EnNotification.LoggedIn:
                        case EnNotification.LimitAccess:
                        case EnNotification.LimitDataBase:
                        case EnNotification.ExpiredTrial:
                        case EnNotification.ExpiredDate:
                        case EnNotification.AnotherStart:
                        case EnNotification.NotAllowToLogin:
                            SafeTask.Run(() => CreateMessageAsync(loginState.Type.GetDisplay().GetTranslate() + "-" + loginState.Message, Resources.connection_failed, Color.Red));
                            break;
                        default:
                            // An unlisted value throws, the catch below logs it, and the loop then
                            // ends because the flag is already set.
                            throw new InvalidOperationException($"Tax Login Result is:{loginState.Type} NotImplemented!!");
                    }
                }
                catch(Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }

        }

        /// <summary>
        /// Returns a completed task at once and queues the UI update on SafeTask.Run, so the code
        /// raising the event does not wait for the control.
        /// </summary>
        private Task TaxService_OnTaxResponse(object sender, TaxServiceResponse e)
        {
            try
            {
                if(e == null) return Task.CompletedTask;
                if(e.Type == EnNotification.Success)
                {
                    SafeTask.Run(() => CreateMessageAsync(e.Message.GetTranslate(), Resources.connection_succsess, Color.Green));
                }
                else
                {
                    SafeTask.Run(() => CreateMessageAsync(e.Message.GetTranslate(), Resources.connection_failed, Color.Red));
                }

            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        private TaskCompletionSource<bool> _parentFormVisibilityChanged = new TaskCompletionSource<bool>();
        private async Task CreateMessageAsync(string pMessage, Bitmap pRes, Color pColor, CancellationToken token_ = default)
        {

            try
            {
                // Stored before the visibility check, so updates that arrive while the form is
                // hidden are kept for the later replay.
                _lastMessage=pMessage;
                if(!string.IsNullOrEmpty(_errorMessage))
                {
                    // For example, message "X" with _errorMessage "E" becomes "X" followed by the
                    // translated "(E)".
                    _lastMessage+=("(" + _errorMessage + ")").GetTranslate();
                }
                _lastpRes=pRes;
                _lastpColor=pColor;
                if(parentForm == null)
                {
                    // The owning form is looked up on the first update, and its VisibleChanged
                    // event is subscribed only then.
                    parentForm=FindForm();
                    parentForm.VisibleChanged+=ParentForm_VisibleChanged;
                }
                if(!parentForm.Visible) return;
                // Links the caller's token to a 60000 ms timeout, so an update whose handle never
                // appears gives up after one minute.
                var token = CancellationTokenSource.CreateLinkedTokenSource(token_, new CancellationTokenSource(60000).Token).Token;
                while(IsDisposed || token.IsCancellationRequested || string.IsNullOrEmpty(ContextGuid))
                {
                    return;
                }
                // BeginInvoke needs a window handle, so this polls every 500 ms until the handle
                // exists.
                while(!IsHandleCreated)
                {
                    await Task.Delay(500);
                    if(IsDisposed || token.IsCancellationRequested) return;
                }
                if(IsDisposed || token.IsCancellationRequested) return;
                // Marshals the update to the UI thread without blocking. The checks are repeated
                // inside because the control may be disposed between queuing and running.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if(IsDisposed || token.IsCancellationRequested) return;
                        // An empty message falls back to the default not-connected text.
                        this._tip.SetToolTip(btnStatus, string.IsNullOrEmpty(_lastMessage) ? "ارتباط با سامانه مودیان برقرار نیست".GetTranslate() : _lastMessage);
                        this.btnStatus.Image=_lastpRes;
                    }
                    catch(Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "CreateMessageAsync");
                    }

                }));
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Guarded by _isDispose, so repeated calls do nothing. The cache is looked up again by
        /// ContextGuid to detach the same handler, and errors are logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(_isDispose) return;
                _isDispose=true;
                if(!string.IsNullOrEmpty(ContextGuid))
                {
                    var cache = EntityCache.ClsCache.GetCache(ContextGuid);
                    if(cache != null)
                    {
                        cache.WebService.TaxService.OnTaxLoginResponse-=TaxService_OnTaxResponse;
                    }
                }
                if(parentForm != null) parentForm.VisibleChanged-=ParentForm_VisibleChanged;
                parentForm=null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void ParentForm_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Completes any pending waiter and replaces the source, so each visibility change
                // can be awaited afresh.
                _parentFormVisibilityChanged?.TrySetResult(true);
                _parentFormVisibilityChanged=new TaskCompletionSource<bool>();
                // Replays the last stored state. The call is not awaited and returns early while
                // the form is hidden.
                CreateMessageAsync(_lastMessage, _lastpRes, _lastpColor);
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// An async void event handler, so all exceptions must be caught here. Clearing
        /// _errorMessage drops the bracketed suffix from later messages.
        /// </summary>
        private async void mnuReConnect_Click(object sender, EventArgs e)
        {
            try
            {
                if(IsDisposed) return;
                _errorMessage="";
                SafeTask.Run(() => CreateMessageAsync("درحال برقراری ارتباط با سامانه مودیان...".GetTranslate(), Resources.connection_loading, Color.Red));
                // A loading image is shown first, then the connect result replaces it once the
                // awaited call returns.
                var businessTax = new EntityCache.Business.Accounting.Tax.TaxLoginBusiness(ContextGuid);
                var connectResult = await businessTax.ConnectToTaxServiceAsync();
                if(connectResult.HasError)
                {
                    SafeTask.Run(() => CreateMessageAsync(connectResult.ErrorMessage, Resources.connection_failed, Color.Red));
                    return;
                }
                // On success, the result's ErrorMessage is still used as the tooltip text, with
                // the success image.
                SafeTask.Run(() => CreateMessageAsync(connectResult.ErrorMessage, Resources.connection_succsess, Color.Green));
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
