/*
 * Holds one process-wide set of SignalR client interfaces: CheckActivation, ActivationCode, Demo,
 * SoftwareSerialManager, Environment and Server. SetInstance stores an instance in a static field,
 * refusing to replace one that is still live, and then calls HandleEvents on it. Instances_Changed
 * records each hub connection state in LastStatus and forwards it to the static OnHubChanged
 * event. DisposeAsync marks the instance disposed and then disposes each client it holds, which
 * frees the slot for a new instance.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Data;
using System.Threading.Tasks;
//-----------------------------------------------
namespace EntityCache.LockService
{
    //--------------------------
    public partial class ObdaDexInstances : INpAsyncDisposable
    {
        //-----------------------------
        private bool _isDisposed;
        /// <summary>
        /// A single slot shared by all contexts. contextGuid is used only in the error message, not
        /// as a key.
        /// </summary>
        private static ObdaDexInstances _instance;
        //----------------------
        public static event Func<object, ConnectionEventArgs<HubConnectionState>, Task> OnHubChanged;
        public static ObdaDexInstances Instance
        {
            get
            {
                return _instance;
            }
        }
        //------------------
        public bool IsDisposed => _isDisposed;
        //----------------------
        public ICheckActivationSignalR CheckActivation { get; set; }
        public IActivationCodeSignalR ActivationCode { get; set; }
        public IDemoSignalR Demo { get; set; }
        public ISoftwareSerialManagerSignalR SoftwareSerialManager { get; set; }
        public ILkEnvironmentSignalR Environment { get; set; }
        public ILkServerTcpSignalR Server { get; set; }
        public ConnectionEventArgs<HubConnectionState> LastStatus { get; set; }
        //------------------
        public static void SetInstance(string contextGuid, ObdaDexInstances instance)
        {
            try
            {
                // The DuplicateNameException is caught and logged below, so the caller gets no
                // exception and the existing instance stays in place.
                if (_instance != null && !_instance.IsDisposed)
                    throw new DuplicateNameException("Context with Guid:" + contextGuid + " is already Exist");
                //------------------
                _instance = instance;
                // Passing null clears a free slot, and ?. then skips HandleEvents.
                _instance?.HandleEvents();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        //------------------
        public async ValueTask DisposeAsync()
        {
            // The flag is set before the awaited disposals, so SetInstance already accepts a
            // replacement while they run. A client that throws leaves the later ones undisposed.
            this._isDisposed = true;
            if (this.CheckActivation != null)
                await this.CheckActivation.DisposeAsync();
            if (this.ActivationCode != null)
                await this.ActivationCode.DisposeAsync();
            if (this.Demo != null)
                await this.Demo.DisposeAsync();
            if (this.SoftwareSerialManager != null)
                await this.SoftwareSerialManager.DisposeAsync();
            if (this.Environment != null)
                await this.Environment.DisposeAsync();
            if (this.Server != null)
                await this.Server.DisposeAsync();
        }
        //-----------------
        private Task Instances_Changed(object sender, ConnectionEventArgs<HubConnectionState> e)
        {
            try
            {
                this.LastStatus = e;
                OnHubChanged?.Invoke(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
    }
    //--------------------------
}
