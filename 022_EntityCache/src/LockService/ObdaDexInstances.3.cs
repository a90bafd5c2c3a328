/*
 * Keeps a process-wide registry of objects, keyed by a context string, where each object holds
 * eight service references and tears them down asynchronously. Callers register with SetInstance
 * and look up with GetInstance. A disposed entry stays in the dictionary until SetInstance
 * replaces it under the same key. DisposeAsync marks the instance disposed first, then disposes
 * and clears each non-null reference in turn.
 */
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace EntityCache.LockService
{
    public class ObdaDexInstances : INpAsyncDisposable
    {
        /// <summary>
        /// Static, so every caller in the process sees the same key-to-instance map.
        /// </summary>
        static Dictionary<string, ObdaDexInstances> _dic = new Dictionary<string, ObdaDexInstances>();
        bool _isDisposed = false;
        public bool IsDisposed => _isDisposed;

        public ICheckActivationSignalR CheckActivation { get; set; }
        public IClientSignalR Client { get; set; }
        public IActivationCodeSignalR ActivationCode { get; set; }
        public ICLSActivationSignalR ClsActivation { get; set; }
        public IDemoSignalR Demo { get; set; }
        public ILkLoggerSignalR LkLogger { get; set; }
        public ISoftwareSerialManagerSignalR SoftwareSerialManager { get; set; }
        public ILkEnvironmentSignalR Environment { get; set; }

        public static ObdaDexInstances GetInstance(string contextGuid)
        {
            // TryGetValue leaves instance null when the key is absent, so an unknown key returns
            // null rather than throwing.
            _dic.TryGetValue(contextGuid, out var instance);
            return instance;
        }

        public static void SetInstance(string contextGuid, ObdaDexInstances instance)
        {
            _dic.TryGetValue(contextGuid, out var ins);
            // A live entry blocks re-registration. A disposed entry is removed so that the Add
            // below does not throw on the duplicate key.
            if (ins != null && !ins.IsDisposed)
                throw new DuplicateNameException("Context with Guid:" + contextGuid + " is already Exist");
            else if (ins != null && ins.IsDisposed)
                _dic.Remove(contextGuid);

            _dic.Add(contextGuid, instance);
        }

        public async ValueTask DisposeAsync()
        {
            // An exception from any one reference is logged and ends the method. References after
            // it keep their values and are not disposed, and the flag stays set, so a later call
            // returns at once.
            try
            {
                if (_isDisposed)
                    return;
                // Set before any await, so a second call made while disposal is still running
                // returns immediately instead of disposing the references again.
                _isDisposed = true;

                if (CheckActivation != null)
                {
                    await CheckActivation.DisposeAsync();
                    CheckActivation = null;
                }
                if (Client != null)
                {
                    await Client.DisposeAsync();
                    Client = null;
                }
                if (ActivationCode != null)
                {
                    await ActivationCode.DisposeAsync();
                    ActivationCode = null;
                }
                if (ClsActivation != null)
                {
                    await ClsActivation.DisposeAsync();
                    ClsActivation = null;
                }
                if (Demo != null)
                {
                    await Demo.DisposeAsync();
                    Demo = null;
                }
                if (LkLogger != null)
                {
                    await LkLogger.DisposeAsync();
                    LkLogger = null;
                }
                if (SoftwareSerialManager != null)
                {
                    await SoftwareSerialManager.DisposeAsync();
                    SoftwareSerialManager = null;
                }
                if (Environment != null)
                {
                    await Environment.DisposeAsync();
                    Environment = null;
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); }
        }
    }
}
