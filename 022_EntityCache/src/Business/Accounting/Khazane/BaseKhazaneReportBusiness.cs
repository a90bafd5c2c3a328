/*
 * Holds one Khazane report row for an accounting context and turns its stored fields into display
 * values. These are a Shamsi date and a time string from DateM, status images chosen from Source,
 * ServerStatus and SanadSt, a sending-status text, and a total of the five amount fields. The
 * ContextGuid passed to the constructor is the key for every Tafsil and Moein lookup, so a row
 * built with the wrong context resolves names from another cache. Names are resolved on each read,
 * either synchronously through the Tafsil and Moein properties or asynchronously through
 * GetTafsilNameAsync, and both fall back from the Tafsil name to the Moein name.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Utilities;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;

namespace EntityCache.Business.Accounting.Khazane
{
    public class BaseKhazaneReportBusiness : Serializable<BaseKhazaneReportBusiness>, IBaseKhazaneReport
    {
        public Guid Guid { get; set; }
        public string Description { get; set; }
        public bool IsChecked { get; set; }
        public int StatusId { get; set; }
        public Guid MoeinGuid { get; set; }
        public int SanadNo { get; set; }
        public decimal SumNaghd { get; set; }
        public ENSource Source { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// Parts are not zero-padded, so 9:05:03 is shown as 9:5:3.
        /// </summary>
        public string Time => $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";
        public short SanadSt { get; set; }

        public byte[] SourceImage
        {
            get
            {
                // Only the four listed sources get their own image; any other Source value, the
                // default included, falls through to the accounting image.
                switch (Source)
                {
                    case ENSource.ChekPShow:
                        return ImageResourceManager.SourceBaje;
                    case ENSource.HesabYad:
                        return ImageResourceManager.SourceHesabYar;
                    case ENSource.SefareshGir:
                        return ImageResourceManager.SourceSefareshGir;
                    case ENSource.WordPress:
                        return ImageResourceManager.SourceWordPress;
                }

                return ImageResourceManager.SourceAccounting;
            }
        }

        public byte[] ServerStatusImage
        {
            get
            {
                // NotSend, AwaitingDelivery, CanceledByUser and any unlisted status all fall to
                // the default and get the none image.
                switch (ServerStatus)
                {
                    case ServerStatusForClient.Delivered:
                        return ImageResourceManager.ServerStatusDelivered;
                    case ServerStatusForClient.DeliveryFailed:
                        return ImageResourceManager.ServerStatusDeliveryFailed;
                    case ServerStatusForClient.Sent:
                        return ImageResourceManager.ServerStatusSent;
                    case ServerStatusForClient.SentError:
                        return ImageResourceManager.ServerStatusSentError;
                    default:
                        return ImageResourceManager.ServerStatusNone;
                }
            }
        }

        /// <summary>
        /// A SanadSt of exactly 2 selects the Daemi image; every other value, 0 included, selects
        /// the Movaghat image.
        /// </summary>
        public byte[] SanadStatusImage => SanadSt == 2
            ? ImageResourceManager.SanadStatusDaemi
            : ImageResourceManager.SanadStatusMovaghat;

        public ServerStatusForClient ServerStatus { get; set; }
        public string HostRefrenced { get; set; }

        public string TafsilName
        {
            get
            {
                // An empty or missing Tafsil name falls back to the Moein name, and if both are
                // missing the result is an empty string rather than null.
                var tempReturnValue = Tafsil?.Name ?? "";
                if (string.IsNullOrEmpty(tempReturnValue))
                    tempReturnValue = Moein?.Name ?? "";
                return tempReturnValue;
            }
        }

        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }

        public bool IsTemp { get; set; }

        public int DeliveryId { get; set; }

        [JsonIgnore]
        public string SendToServerStatus
        {
            get
            {
                switch (ServerStatus)
                {
                    case ServerStatusForClient.NotSend:
                        if (IsTemp)
                            return "موقت";
                        else
                            return $"درحال ارسال...";
                    case ServerStatusForClient.Sent:
                        return PacketParser.Utilities.GetDisplay(ServerStatus) + "(" + HostRefrenced + ")";
                    case ServerStatusForClient.Delivered:
                        return PacketParser.Utilities.GetDisplay(ServerStatus) + "(" + HostRefrenced + ")";
                    case ServerStatusForClient.SentError:
                        return PacketParser.Utilities.GetDisplay(ServerStatus);
                    case ServerStatusForClient.DeliveryFailed:
                        return PacketParser.Utilities.GetDisplay(ServerStatus);
                    case ServerStatusForClient.AwaitingDelivery:
                        return $"{PacketParser.Utilities.GetDisplay(ServerStatus)}({DeliveryId})";
                    case ServerStatusForClient.CanceledByUser:
                        return PacketParser.Utilities.GetDisplay(ServerStatus);
                    default:
                        return $"خطا در تشخیص{ServerStatus}";
                }
            }
        }

        public EnKhazaneMaster Type { get; private set; }

        /// <summary>
        /// Looked up from the context cache on every read, so repeated access repeats the lookup;
        /// JsonIgnore keeps the looked-up object out of serialized output.
        /// </summary>
        [JsonIgnore]
        public TafsilBusiness Tafsil
            => TafsilBusiness.Get(ContextGuid, TafsilGuid);

        [JsonIgnore]
        public MoeinBusiness Moein
            => MoeinBusiness.Get(ContextGuid, MoeinGuid);

        #region Del

        #region Credit

        public decimal SumHavale { get; set; }
        public decimal SumChequeSh { get; set; }
        public decimal SumChequeM { get; set; }
        public decimal SumEnteghal { get; set; }
        /// <summary>
        /// Total of the five amount fields; for example, Havale 100 + Naghd 50 + ChequeM 30 gives
        /// 180 when the rest are zero.
        /// </summary>
        public decimal Sum => SumHavale + SumEnteghal + SumNaghd + SumChequeM + SumChequeSh;
        public Guid TafsilGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public Guid CashierGuid { get; set; }

        #endregion

        #endregion

        public BaseKhazaneReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Asynchronous form of TafsilName that queries by TafsilGuid under EnSystem.Acc within the
        /// given transaction name, then falls back to the Moein name by MoeinGuid; failures are
        /// logged and rethrown to the caller.
        /// </summary>
        public async Task<string> GetTafsilNameAsync(System.Threading.CancellationToken token = new System.Threading.CancellationToken(), string tranName = "")
        {
            try
            {
                var tempReturnValue = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, TafsilGuid, tranName, token))?.Name ?? "";
                if (string.IsNullOrEmpty(tempReturnValue))
                    tempReturnValue = (await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, tranName, token))?.Name ?? "";
                return tempReturnValue;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
