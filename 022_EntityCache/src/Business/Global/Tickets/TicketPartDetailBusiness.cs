/*
 * Represents one ticket target, a Tafsil or Cashier record picked by TargetType and TargetGuid,
 * and resolves its display name lazily. Reading TargetName returns the cached name, or an empty
 * string while it starts GetTargetAsync in the background. That method loads the record under a
 * static semaphore and stores both the record and its name. It then raises PropertyChanged for
 * TargetName on the UI thread so bound views read the property again. Dispose raises OnDisposed
 * once before base disposal.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global.Tickets;

namespace EntityCache.Business.Global.Tickets
{
    public class TicketPartDetailBusiness : Serializable<TicketPartDetailBusiness>, ITicketPartDetail, PacketParser.Entities.Interfaces.IHasContext
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event Func<object, EventArgs, Task> OnDisposed;

        public Guid MasterGuid { get; set; }

        public Guid TargetGuid { get; set; }

        public EnTargetType TargetType { get; set; }

        /// <summary>
        /// Recomputed from TargetType on every read.
        /// </summary>
        public string TargetTypeForDisplay => PacketParser.Utilities.GetDisplay(TargetType).GetTranslate();

        private CancellationTokenSource _getTargetToken;

        /// <summary>
        /// Static, so lookups from all instances run one at a time.
        /// </summary>
        private static SemaphoreSlim _itemSemaphore = new SemaphoreSlim(1, 1);

        private string _targetName = "";

        public string TargetName
        {
            get
            {
                //جستجوي هدف در پس زمينه
                if (!string.IsNullOrEmpty(_targetName))
                {
                    return _targetName;
                }

                // Each read that finds no name cancels the previous pending lookup, so only the
                // latest one proceeds; the new source also cancels itself after 60 seconds.
                _getTargetToken?.Cancel();

                _getTargetToken = new CancellationTokenSource(60 * 1000);

                var token = _getTargetToken.Token;

                // Fire-and-forget: this read still returns the empty name, and the result arrives
                // later through PropertyChanged.
                SafeTask.Run(() => GetTargetAsync(token));

                return _targetName;
            }
        }

        public string ContextGuid { get; set; }

        [JsonIgnore]
        public bool IsChecked { get; set; }

        private TafsilBusiness _tafsilItem;

        private CashierBusiness _cashierItem;

        public TicketPartDetailBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }        


        private async Task GetTargetAsync(CancellationToken token)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _itemSemaphore.WaitAsync().ConfigureAwait(false);
                semaphoreHasBeenTaken = true;

                // Checked after the wait, so a lookup that was cancelled while queued behind
                // others does nothing.
                if(token.IsCancellationRequested) return;

                switch (TargetType)
                {
                    case EnTargetType.Tafsil:

                        // Once a record is loaded it is kept, so a later run returns without
                        // fetching again, even when its name came back null and _targetName stayed
                        // empty.
                        if (_tafsilItem != null)
                            return;

                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, TargetGuid, token).ConfigureAwait(false);
                        _tafsilItem = tafsil;

                        _targetName = _tafsilItem?.Name ?? "";
                        break;

                    case EnTargetType.Cashier:

                        if (_cashierItem != null)
                            return;

                        var cashier = await CashierBusiness.GetAsync(ContextGuid, TargetGuid, token).ConfigureAwait(false);
                        _cashierItem = cashier;

                        _targetName = _cashierItem?.Name ?? "";
                        break;

                    // Other target types leave the name empty, so each read of TargetName starts
                    // another lookup.
                    default:
                        return;
                }

            }
            catch (OperationCanceledException)
            {
                //Ignore OperationCanceledException
                return;
            }
            catch (ThreadAbortException)
            {
                //Ignore ThreadAbortException
                return;
            }
            catch (Exception ex)
            {
                // Other failures are logged, and the finally block still releases the semaphore.
                ex.StartLog();
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _itemSemaphore?.Release();
                }

                // The event is raised only when listeners and a UI invoker exist, the object is
                // not disposed, and a non-empty name was found; an empty result raises nothing.
                if (PropertyChanged != null && UiInvokerHolder.Instance != null && !IsDisposed && !string.IsNullOrEmpty(_targetName))
                {
                    UiInvokerHolder.Instance.RunOnUiThread(() =>
                    {
                        try
                        {
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TargetName)));
                        }
                        catch (Exception ex)
                        {
                            ex.StartLog();
                        }
                    });
                }
            }
        }

        private bool _isDisposed;

        public override void Dispose(bool disposing)
        {
            
                // The flag is set outside the try, so a repeat call returns before OnDisposed can
                // be raised a second time.
                if (_isDisposed) return;
                _isDisposed = true;

            try
            {
                if (OnDisposed != null)
                    PacketParser.Utilities.RaiseEvent(OnDisposed, this, EventArgs.Empty);

                base.Dispose(disposing);
            }
            catch(Exception ex)
            {
                ex.StartLog();
            }
        }
    }

}
