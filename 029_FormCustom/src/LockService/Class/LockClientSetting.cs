/*
 * Holds the lock service connection details: connection IP, setup IP, port, serial and whether
 * this machine is a client. One instance is stored under the key "LockSettings" through
 * EnvironmentManager. SetSettingAsync writes synchronously inside a JaegerMonitor scope and always
 * returns an already completed task. GetSetting reads the instance back.
 */
using EntityCache.Business.LkService.Interfaces;
using PacketParser;
using PacketParser.LkService;
using Serilog;
using System;
using System.Threading.Tasks;

namespace FormCustom.LockService.Class
{
    public class LockClientSetting : ILkClient
    {
        public const string KeyName = "LockSettings";
        public int Port { get; set; }
        public string Ip { get; set; }
        public string SetUpIp { get; set; }
        public long LkSerial { get; set; }
        public bool IsClient { get; set; }

        public LockClientSetting()
        {
        }

        public LockClientSetting(string connectionIp, string setUpIp, int port)
        {
            try
            {
                Ip = connectionIp;
                SetUpIp = setUpIp;
                Port = port;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public static Task SetSettingAsync(LockClientSetting lockInfo)
        {
            // A null argument is logged and nothing is stored. The returned task still completes
            // normally.
            if (lockInfo == null)
            {
                Log.Error("lockInfo cannot be null.");
                return Task.CompletedTask;
            }

            try
            {
                using (new PacketParser.Entities.JaegerMonitor())
                {
                   EnvironmentManager<LockClientSetting>.SetValue(key: KeyName, obj: lockInfo);
                }
            }
            catch (Exception ex) 
            { 
                Log.Error(ex, "Error setting lockInfo: {LockInfo}", lockInfo); 
            }

            return Task.CompletedTask;
        }

        public static LockClientSetting GetSetting()
        {
            try
            {
                var model = EnvironmentManager<LockClientSetting>.GetValue(key: KeyName);

                // When nothing is stored yet, defaults are returned: null IPs, port 0 and IsClient
                // false. On a read error the method returns null instead.
                model ??= new LockClientSetting();

                return model;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
