/*
 * Holds the web-service account, retry count, scale option and hub URL list, and round-trips
 * itself as JSON through the Json helpers. GetConnectionConfigs turns each hub URL into a
 * ClientConfig. Each config carries the caller's device, serial and version values plus
 * NPACCUserName and NPACCPassword, with customer credentials left empty and SyncRequested set.
 */
using PacketParser.Connection;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// تنظیمات وب سرویس هوشمند مفید
    /// </summary>
    public class GALTEMEX_WebServiceSettings
    {
        public bool SendUnlimitedGardesh { get; set; }
        public string NPACCUserName { get; set; }
        public string NPACCPassword { get; set; }
        public decimal AndroidMinPishFactorSum { get; set; }

        /// <summary>
        /// تعداد تلاش مجدد در صورت قطع ارتباط
        /// </summary>
        [DefaultValue(20)]
        public int NPACC_GardeshCount { get; set; } = 20;

        /// <summary>
        /// ارسال کالا به خود ترازو بجای دفتر حسابداری
        /// </summary>
        public bool SendProductToScaleImmediately { get; set; }

        /// <summary>
        /// Null means GetConnectionConfigs falls back to its single built-in hub address; an empty
        /// list means no connections at all.
        /// </summary>
        public List<string> SignalRUrlList { get; set; }
        public const string KeyName = "AccGALTEMEX_WebServiceSettings";

        /// <summary>
        /// Any exception from Json.FromJson is logged and then rethrown to the caller.
        /// </summary>
        public static GALTEMEX_WebServiceSettings FromString(string data)
        {
            using (new JaegerMonitor("FromString"))
            {
                try
                {
                    return Json.FromJson<GALTEMEX_WebServiceSettings>(data);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    throw;
                }
            }
        }
        /// <summary>
        /// Unlike FromString, a failure here is logged and becomes an empty string rather than an
        /// exception.
        /// </summary>
        public override string ToString()
        {
            using (new JaegerMonitor("ToString"))
            {
                try
                {
                    return Json.ToStringJson(this);
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                    return "";
                }
            }
        }
        /// <summary>
        /// An exception in the loop is logged, and the configs built before it are still returned,
        /// so the result can be partial. Without one, the result holds one config per URL, in list
        /// order, duplicates included.
        /// </summary>
        public IEnumerable<ClientConfig> GetConnectionConfigs(ENSource source, Guid dbGuid,
            long ime, long lkSerial, string appVersion, string cpuSerial = "", string hardSerial = "",
            ENCompressedMode compressedMode = ENCompressedMode.GZip,
            EncryptionType encryption = EncryptionType.Custom)
        {
            var configs = new List<ClientConfig>();
            try
            {
                var urlList = SignalRUrlList;
                if (urlList == null)
                {
                    urlList = new List<string>();
                    urlList.Add("https://webservice.example/hubCore");
                }
                foreach (string url in urlList)
                {
                    configs.Add(new ClientConfig()
                    {
                        AndroidIme = ime,
                        CompressedMode = compressedMode,
                        CpuSerial = cpuSerial,
                        CustomerPassword = "",
                        CustomerUsername = "",
                        DbGuid = dbGuid,
                        Encryption = encryption,
                        HardSerial = hardSerial,
                        LkSerial = lkSerial,
                        Password = NPACCPassword,
                        UserName = NPACCUserName,
                        Version = appVersion,
                        Url = url,
                        SyncRequested = true,
                        Source = source,
                    });
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return configs;
        }
    }
}
