/*
 * Represents a cheque row for the cheque report, layered on BaseKhazaneDetail, with Type fixed to
 * ChequeSh and Part to AccountingCheque. Shamsi date strings are derived from the stored Gregorian
 * dates through Calendar.MiladiToShamsi each time they are read. The A2re_Pardazande setters
 * collapse both null and Guid.Empty to null. TafsilName adds period-opening suffixes driven by
 * Aval2re and IsEnteghali. The static GetAllReportAsync delegates to the cheque repository of the
 * cache named by contextGuid, and GetUiDescriptionAsync turns Status, Place and Description into a
 * display label.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ReceptionCheckReportBusiness : BaseKhazaneDetail
    {
        public decimal Price { get; set; }

        /// <summary>
        /// Overrides the base type marker, so every instance reports ChequeSh regardless of its
        /// Status.
        /// </summary>
        public override KhazaneType Type => KhazaneType.ChequeSh;
        public string BankName { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Not cached: each read converts the current Date, so a later change to Date shows up
        /// immediately.
        /// </summary>
        public string DateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(Date);
            }
        }
        public DateTime? ReceptionDate { get; set; }
        public string ReceptionMasterDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(ReceptionDate);
            }
        }
        public DateTime? DateBargashtOrVosol { get; set; }
        public string DateBargashtOrVosolSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateBargashtOrVosol);
            }
        }
        /// <summary>
        /// Initialised to the local time when the object is created and otherwise left to callers.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid? UserGuid { get; set; } = null;
        public Guid? VisitorGuid { get; set; }
        public ENUMCheck Status { get; set; }
        /// <summary>
        /// Passes Status to PacketParser.Utilities.GetDisplay on every read to get its display
        /// text.
        /// </summary>
        public string StatusForDisplay => PacketParser.Utilities.GetDisplay(Status);
        public bool IsEnteghali { get; set; }
        private Guid? a2re_PardazandeTafsilGuid;
        public Guid? A2re_PardazandeTafsilGuid
        {
            get
            {
                return a2re_PardazandeTafsilGuid;
            }
            set
            {
                // Coalescing null to Guid.Empty lets a single comparison treat null and Guid.Empty
                // alike, so both store null while any other GUID is kept. For example, assigning
                // Guid.Empty and then reading returns null.
                a2re_PardazandeTafsilGuid = (value ?? Guid.Empty) == Guid.Empty ? null : value;
            }
        }
        private Guid? a2re_PardazandeMoeinGuid;
        public Guid? A2re_PardazandeMoeinGuid
        {
            get
            {
                return a2re_PardazandeMoeinGuid;
            }
            set
            {
                a2re_PardazandeMoeinGuid = (value ?? Guid.Empty) == Guid.Empty ? null : value;
            }
        }
        public DateTime? A2re_ReceptionDate { get; set; }
        public bool Aval2re { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Backing field for TafsilName; the empty default keeps the getter's concatenation from
        /// starting with an unset name.
        /// </summary>
        private string _tafsilName = "";
        public string HesabNum { get; set; }
        public string Number { get; set; }
        public bool Personal { get; set; }
        public long PoshtNomreh { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }

        public string TafsilName
        {
            get
            {

                // Checked in this order because Aval2re alone would otherwise hide the transferred
                // case. Aval2re with IsEnteghali gives the "انتقالی" suffix, Aval2re alone gives
                // the plain period-opening suffix, and everything else returns the stored name
                // unchanged.
                if (Aval2re && IsEnteghali)
                    return _tafsilName + " (ابتدای دوره انتقالی)";
                else if (Aval2re)
                    return _tafsilName + " (ابتدای دوره)";
                else
                    return _tafsilName;
            }
            set
            {
                _tafsilName = value;
            }
        }
        public Guid? TafsilGuid { get; set; }
        public Guid? CreditA2reMoeinGuid { get; set; }
        public Guid? CreditA2reTafsilGuid { get; set; }
        public bool IsChecked { get; set; }
        /// <summary>
        /// Resolves the cache on each call and hands back the repository task as is; the filter,
        /// the cancellation token and the transaction name are forwarded unchanged.
        /// </summary>
        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAllReportAsync(filter: filter, token: token, tranName);
        }

        public string Place { get; set; }
        public Guid? PlaceGuid { get; set; }
        /// <summary>
        /// Returns the numeric value behind Status, narrowed to short.
        /// </summary>
        internal short StatusOrdinal() => (short)Status;
        public DateTime? DateToPlace { get; set; }
        public string DateToPlaceSh
        {
            get
            {
                return Calendar.MiladiToShamsi(DateToPlace);
            }
        }
        public int? SanadNo { get; set; }
        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }

        public ReceptionChequeMetaData MetaData { set; get; }
        /// <summary>
        /// Falls back to Unknown when no MetaData is attached.
        /// </summary>
        public EnChequeType ChequeType => MetaData?.ChequeType ?? EnChequeType.Unknown;
        public override string DescriptionForUi => Description;
        /// <summary>
        /// Built synchronously and wrapped in a completed task. For example, vosolshode with Place
        /// "B" and an empty Description gives "وصول شده به B" with no line break, because the CRLF
        /// and Description are added only when Description is non-empty. Any status without a case
        /// throws NotImplementedException that includes the status.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            switch (Status)
            {
                case ENUMCheck.Mojod:
                    return Task.FromResult($"چک دریافتنی موجود در صندوق" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.bargashti:
                    return Task.FromResult($"چک دریافتنی برگشتی" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.kharjshode:
                    return Task.FromResult($"خرج شده به {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.vagozarshode:
                    return Task.FromResult($"واگذار شده به {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.naghdshode:
                    return Task.FromResult($"نقد شده به {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.batelshode:
                    return Task.FromResult($"باطل شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.vosolshode:
                    return Task.FromResult($"وصول شده به {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.AvalPeriodMojoodi:
                    // The two AvalPeriod statuses also end their prefix with Place, so an empty
                    // Place leaves a trailing space before any Description.
                    return Task.FromResult($"چک انتظامی {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.AvalPeriodEudat:
                    return Task.FromResult($"چک انتظامی عودت شده {Place}" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                default:
                    throw new NotImplementedException($"ChequeM status is not valid. {Status}");
            }
        }

        public bool SayadiRegistered { set; get; }

        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fixes the part this record belongs to as AccountingCheque for every instance.
        /// </summary>
        public override FileManagement_Parts Part => FileManagement_Parts.AccountingCheque;

    }
}
