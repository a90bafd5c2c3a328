/*
 * Holds one row of a treasury (khazane) report: the date, the linked accounts, five payment totals
 * and the sync state, with read-only properties that turn those values into display text and
 * images. The Tafsil and Moein properties look up account entities in the cache. They use the
 * ContextGuid set by the constructor, so every name lookup depends on that value. TafsilName and
 * GetTafsilNameAsync resolve the same name, one synchronously and one asynchronously. Each falls
 * back from the tafsil account to the moein account when the tafsil name is missing or empty.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.EventArgs;
using EntityCache.Utilities;
using Serilog;

namespace EntityCache.Business.Accounting.Khazane
{
    public class BaseKhazaneReportBusiness : Serializable<BaseKhazaneReportBusiness>,
        IBaseKhazaneReport
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Recomputed on every read from DateM, so changing DateM changes this text at once.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        /// <summary>
        /// The parts are not zero-padded: 09:05:03 comes out as "9:5:3", so this text does not sort
        /// or align as a fixed-width time.
        /// </summary>
        public string Time => $"{DateM.Hour}:{DateM.Minute}:{DateM.Second}";
        public int Id2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid CashierGuid { get; set; }
        /// <summary>Name of the cashier, as the list query read it with the row.</summary>
        public string CashierName { get; set; }
        /// <summary>
        /// Each read calls TafsilBusiness.Get through Tafsil, and MoeinBusiness.Get too when the
        /// tafsil name is empty. A null entity and an empty name both lead to the moein name, and
        /// then to "" if that is also missing.
        /// </summary>
        public string TafsilName
        {
            get
            {
                var name = Tafsil?.Name ?? "";
                if (string.IsNullOrEmpty(name))
                    name = Moein?.Name ?? "";
                return name;
            }
        }
        public string Description { get; set; }
        public decimal SumNaghd { get; set; }
        public decimal SumHavale { get; set; }
        public decimal SumChequeSh { get; set; }
        public decimal SumChequeM { get; set; }
        public decimal SumEnteghal { get; set; }
        /// <summary>
        /// Computed, not stored. For example, SumNaghd 100, SumHavale 50, SumChequeM 25 and the
        /// others 0 give 175.
        /// </summary>
        public decimal Sum => SumHavale + SumEnteghal + SumNaghd + SumChequeM + SumChequeSh;
        public bool IsChecked { get; set; }

        public int StatusId { get; set; }
        public ENSource Source { get; set; }
        public short SanadSt { get; set; }

        /// <summary>
        /// Any source not tested here, including unknown enum values, gets the accounting image.
        /// </summary>
        public byte[] SourceImage
        {
            get
            {
                if (Source == ENSource.LanviRo)
                    return ImageResourceManager.SourceBaje;
                if (Source == ENSource.HesabYar)
                    return ImageResourceManager.SourceHesabYar;
                if (Source == ENSource.SefareshGir)
                    return ImageResourceManager.SourceSefareshGir;
                if (Source == ENSource.WordPress)
                    return ImageResourceManager.SourceWordPress;
                return ImageResourceManager.SourceAccounting;
            }
        }

        /// <summary>
        /// Statuses not tested here, such as Pending and ServerQueued, show the same image as None.
        /// </summary>
        public byte[] ServerStatusImage
        {
            get
            {
                if (ServerStatus == ServerStatusForClient.Delivered)
                    return ImageResourceManager.ServerStatusDelivered;
                if (ServerStatus == ServerStatusForClient.DeliveryFailed)
                    return ImageResourceManager.ServerStatusDeliveryFailed;
                if (ServerStatus == ServerStatusForClient.Sent)
                    return ImageResourceManager.ServerStatusSent;
                if (ServerStatus == ServerStatusForClient.SentError)
                    return ImageResourceManager.ServerStatusSentError;
                return ImageResourceManager.ServerStatusNone;
            }
        }




        /// <summary>
        /// Any other value, including 0 or out-of-range numbers, gives the movaghat image.
        /// </summary>
        public byte[] SanadStatusImage
        {
            get
            {
                if (SanadSt == 2) //Sanad::STATUS_FINAL
                    return ImageResourceManager.SanadStatusDaemi;
                else
                    return ImageResourceManager.SanadStatusMovaghat;
            }
        }

        public ServerStatusForClient ServerStatus { get; set; }
        public string HostRefrenced { get; set; }

        public int SanadNo { get; set; }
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
                    case ServerStatusForClient.None:
                        {
                            // With no server status yet, IsTemp chooses between two fixed Persian
                            // texts.
                            if (IsTemp)
                                return "موقت";
                            return "درحال ارسال...";
                        }

                    case ServerStatusForClient.Sent:
                        return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";

                    case ServerStatusForClient.Delivered:
                        return ServerStatus.GetDisplay() + "(" + HostRefrenced + ")";

                    case ServerStatusForClient.SentError:
                        return ServerStatus.GetDisplay();

                    case ServerStatusForClient.DeliveryFailed:
                        return ServerStatus.GetDisplay();

                    case ServerStatusForClient.Pending:
                        // For example, Pending with DeliveryId 17 gives the display name followed
                        // by "(17)".
                        return string.Format("{0}({1})", ServerStatus.GetDisplay(), DeliveryId);

                    case ServerStatusForClient.ServerQueued:
                        return ServerStatus.GetDisplay();
                }

                // Reached only for enum values the switch does not list; the raw value is appended
                // to a fixed Persian prefix.
                return string.Format("خطا در تشخیص{0}", ServerStatus);
            }
        }
        public EnKhazaneMaster Type { get; private set; }
        [JsonIgnore]
        public TafsilBusiness Tafsil => TafsilBusiness.Get(ContextGuid, this.TafsilGuid);
        [JsonIgnore]
        public MoeinBusiness Moein => MoeinBusiness.Get(ContextGuid, this.MoeinGuid);
        /// <summary>
        /// ContextGuid picks the cache that the Tafsil and Moein lookups read, so it must be set
        /// before they are used.
        /// </summary>
        public BaseKhazaneReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The moein lookup runs only when the tafsil name is null or empty. Both lookups receive
        /// the same token and transaction name, and the tafsil lookup is limited to
        /// EnSystem.Accounting.
        /// </summary>
        public async Task<string> GetTafsilNameAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                var name = (await TafsilBusiness.GetAsync(this.ContextGuid, EnSystem.Accounting, this.TafsilGuid, tranName, token))?.Name ?? "";
                if (string.IsNullOrEmpty(name))
                    name = (await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, tranName, token))?.Name ?? "";
                return name;
            }
            catch (Exception e)
            {
                // Logs the exception with an empty message, then rethrows it with its stack intact
                // so callers still see the failure.
                Log.Error(e,"");
                throw;
             }
         }
    }
}
