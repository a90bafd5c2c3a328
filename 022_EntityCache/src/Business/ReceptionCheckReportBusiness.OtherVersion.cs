/*
 * Models one cheque record as a report row built on BaseKhazaneDetail, keeping Gregorian dates and
 * giving matching Shamsi strings through Calendar.MiladiToShamsi on every read. The two
 * A2re_Pardazande GUID setters turn Guid.Empty into null, so an empty id is stored as no id.
 * TafsilName appends a period-opening suffix when Aval2re is set, and a different suffix when
 * IsEnteghali is also set. GetAllReportAsync forwards a filter to the cheque repository of the
 * cache picked by contextGuid. GetUiDescriptionAsync builds a status-specific label, with
 * Description on a second line.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class ReceptionCheckReportBusiness : BaseKhazaneDetail
    {
        /// <summary>
        /// Starts as an empty string, so TafsilName yields just its suffix, or an empty string,
        /// when the setter is never called.
        /// </summary>
        private string _tafsilName = "";
        private Guid? a2re_PardazandeTafsilGuid;
        private Guid? a2re_PardazandeMoeinGuid;

        public decimal Price { get; set; }

        public override KhazaneType Type => KhazaneType.ChequeDaryafty;

        public string BankName { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Recomputed on each read rather than stored, so it always follows the current Date.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(Date);

        public DateTime? ReceptionDate { get; set; }
        public string ReceptionMasterDateSh => Calendar.MiladiToShamsi(ReceptionDate);
        public DateTime? DateBargashtOrVosol { get; set; }
        public string DateBargashtOrVosolSh => Calendar.MiladiToShamsi(DateBargashtOrVosol);
        /// <summary>
        /// Defaults to the local clock at construction; nothing here updates it when other
        /// properties change.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid? VisitorGuid { get; set; }
        public ENUMCheck Status { get; set; }
        public string StatusForDisplay => Status.GetDisplay();
        public bool IsEnteghali { get; set; }

        public Guid? UserGuid { get; set; }

        /// <summary>
        /// Only Guid.Empty is mapped to null; null and every other GUID are stored as given, so
        /// assigning Guid.Empty reads back as null.
        /// </summary>
        public Guid? A2re_PardazandeTafsilGuid { get => a2re_PardazandeTafsilGuid; set => a2re_PardazandeTafsilGuid = (value == Guid.Empty ? null : value); }
        public Guid? A2re_PardazandeMoeinGuid { get => a2re_PardazandeMoeinGuid; set => a2re_PardazandeMoeinGuid = (value == Guid.Empty ? null : value); }
        public DateTime? A2re_ReceptionDate { get; set; }
        public bool Aval2re { get; set; }
        public string Description { get; set; }
        public string HesabNum { get; set; }
        public string Number { get; set; }
        public bool Personal { get; set; }
        /// <summary>
        /// The label depends only on Personal: true gives the personal-cheque text and false gives
        /// the others' text.
        /// </summary>
        public string ChequeTypeForDisplay => Personal ? "چک شخصی" : "چک اشخاص";
        public long PoshtNomreh { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public string TafsilName
        {
            get
            {
                // The combined test must come first, or the Aval2re-only branch would match and
                // drop the transferred-period suffix. For example, Aval2re=true with
                // IsEnteghali=true gives name + " (ابتدای دوره انتقالی)", while IsEnteghali alone
                // adds nothing.
                if (Aval2re && IsEnteghali)
                    return _tafsilName + " (ابتدای دوره انتقالی)";
                if (Aval2re)
                    return _tafsilName + " (ابتدای دوره)";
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
        public string Place { get; set; }
        public Guid? PlaceGuid { get; set; }
        public DateTime? DateToPlace { get; set; }
        public string DateToPlaceSh => Calendar.MiladiToShamsi(DateToPlace);
        public int? SanadNo { get; set; }
        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }
        public ReceptionChequeMetaData MetaData { get; set; }
        /// <summary>
        /// Reports NOTSET whenever MetaData is null, so callers never see a null here.
        /// </summary>
        public EnChequeType ChequeType => MetaData?.ChequeType ?? EnChequeType.NOTSET;
        public override string DescriptionForUi => Description;
        public bool SayadiRegistered { get; set; }

        public override FileManagement_Parts Part => FileManagement_Parts.CHEQUE_M;

        /// <summary>
        /// Looks up the cache by contextGuid on every call and returns the repository's task
        /// without awaiting it; token and tranName pass straight through.
        /// </summary>
        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAllReportAsync(filter, token, tranName);
        }

        #region Descriptions
        /// <summary>
        /// Returns an already completed task. Each status chooses a prefix, and the destination
        /// statuses insert Place after it. A non-empty Description is appended after "\r\n", so
        /// KharjShodeBe with Place "X" and Description "Y" gives "خرج شده به X\r\nY". Any status
        /// not listed throws NotImplementedException that names the status.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            switch (Status)
            {
                case ENUMCheck.MowjoodeInSanadGhabz:
                    return Task.FromResult("چک دریافتنی موجود در صندوق" + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.Bargashty:
                    return Task.FromResult("چک دریافتنی برگشتی" + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.KharjShodeBe:
                    return Task.FromResult("خرج شده به " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.VagozarShodeBe:
                    return Task.FromResult("واگذار شده به " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.NaghdShodeBe:
                    return Task.FromResult("نقد شده به " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.Baténeshodeh:
                    return Task.FromResult("باطل شده" + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.Vosoolshodeh:
                    return Task.FromResult("وصول شده به " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.Enteghaly:
                    return Task.FromResult("چک انتظامی " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                case ENUMCheck.EnteghalyBack:
                    return Task.FromResult("چک انتظامی عودت شده " + Place + (String.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                default:
                    throw new NotImplementedException(String.Format("ChequeM status is not valid. {0}", Status));
            }


        }
        #endregion
    }
}
