/*
 * Holds one process-wide set of SignalR client wrappers for the activation, demo, serial,
 * environment and server hubs, reached through a static slot. SetInstance installs an instance
 * only when the slot is empty or holds a disposed one, then calls its HandleEvents.
 * Instances_Changed records the latest hub connection state and passes it on to static
 * OnHubChanged subscribers. DisposeAsync releases the wrappers one after another and then marks
 * the instance disposed, which frees the slot for a replacement.
 */
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Structures.ProcessStructures;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace EntityCache.LockService
{
    public partial class ObdaDexInstances : INpAsyncDisposable
    {
        /// <summary>
        /// Set only at the end of DisposeAsync; SetInstance reads it through IsDisposed to decide
        /// whether the slot may be replaced.
        /// </summary>
        private bool _isDisposed = false;


        /// <summary>
        /// Static, so subscribers stay attached when the instance in the slot is replaced.
        /// </summary>
        public static event Func<object, ConnectionEventArgs<HubConnectionState>, Task>? OnHubChanged;
        private static ObdaDexInstances _instance;
        public static ObdaDexInstances Instance { get { return _instance; } }
        public bool IsDisposed { get { return _isDisposed; } }

        public ICheckActivationSignalR? CheckActivation { get; set; }
        public IActivationCodeSignalR? ActivationCode { get; set; }
        public IDemoSignalR? Demo { get; set; }
        public ISoftwareSerialManagerSignalR? SoftwareSerialManager { get; set; }
        public ILkEnvironmentSignalR? Environment { get; set; }
        public ILkServerTcpSignalR? Server { get; set; }
        public ConnectionEventArgs<HubConnectionState>? LastStatus { get; set; }

        public static void SetInstance(string contextGuid, ObdaDexInstances instance)
        {
            try
            {
                // A live instance blocks replacement, but the exception is caught below and only
                // logged, so the caller gets no error and the old instance stays in place.
                if (ObdaDexInstances._instance != null && !_instance.IsDisposed)
                    throw new System.Data.DuplicateNameException($"Context with Guid:{contextGuid} is already Exist");

                _instance = instance;
                _instance?.HandleEvents();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
        private Task Instances_Changed(object sender, PacketParser.EventArgs.ConnectionEventArgs<HubConnectionState> e)
        {
            try
            {
                // Stored before the event fires, so a handler that reads LastStatus already sees
                // this state.
                LastStatus = e;
                OnHubChanged?.Invoke(sender, e);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            return Task.CompletedTask;
        }

        public async ValueTask DisposeAsync()
        {
            if (ActivationCode != null)
                await ActivationCode.DisposeAsync().ConfigureAwait(false);
            ActivationCode = null;

            if (CheckActivation != null)
                await CheckActivation.DisposeAsync().ConfigureAwait(false);
            CheckActivation = null;

            if (Demo != null)
                await Demo.DisposeAsync().ConfigureAwait(false);
            Demo = null;

            if (SoftwareSerialManager != null)
                await SoftwareSerialManager.DisposeAsync().ConfigureAwait(false);
            SoftwareSerialManager = null;

            if (Environment != null)
                await Environment.DisposeAsync().ConfigureAwait(false);
            Environment = null;

            if (Server != null)
                await Server.DisposeAsync().ConfigureAwait(false);
            Server = null;

            // Reached only if every wrapper disposed without throwing; if one throws, the later
            // ones are not disposed and the instance still counts as live.
            _isDisposed = true;
        }
    }
}
