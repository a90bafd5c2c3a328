/*
 * Describes one personal payable cheque row for the treasury reports, with type PayChequeNPay and
 * part Pardakht_CheckSh. The effective report date DateM is the due date DateSaresid. The a2re
 * guid setters store Guid.Empty as null. TafsilName adds an opening-period suffix depending on
 * Aval2re, IsEnteghali and the context's data source. The static methods pass straight to the
 * IPardakhtCheckSh repository of the cache for the given context.
 */
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;

namespace EntityCache.Business
{
    public class PardakhtCheckShReportBusiness : BaseKhazaneDetail
    {
        public decimal Price { get; set; }

        public override KhazaneType Type => KhazaneType.PayChequeNPay;

        public ServerStatusForClient ServerStatus { get; set; }

        public bool IsEnteghali { get; set; }
        public Guid? UserGuid { get; set; }

        /// <summary>
        /// تاریخ موثر برای گزارش ها
        /// </summary>
        public override DateTime DateM
        {
            // Reading or writing DateM works on DateSaresid, so any date filter or sort on DateM
            // uses the due date.
            get => DateSaresid;
            set => DateSaresid = value;
        }

        /// <summary>
        /// The due date is converted with MiladiToCalture, while PardakhtDateSh below uses
        /// MiladiToShamsi.
        /// </summary>
        public string DateSarresidSh => Calendar.MiladiToCalture(DateSaresid);

        public string Description { get; set; }
        public string Number { get; set; }

        public ENCheckSHStatus Status { get; set; }

        public string StatusName => PacketParser.Utilities.GetDisplay(this.Status);

        /// <summary>
        /// تفصیلی که در دارنده چک مشخص می شود
        /// </summary>
        public Guid? CreditTafsilGuid { get; set; }

        /// <summary>
        /// معین بستانکاری در دارنده چک
        /// </summary>
        public Guid CreditMoeinGuid { get; set; }

        /// <summary>
        /// تفصیلی که در بستانکاری بانک مشخص می شود.
        /// </summary>
        public Guid BankTafsilGuid { get; set; }

        public string PardakhtDateSh => Calendar.MiladiToShamsi(this.PardakhtDate);

        public bool Aval2re { get; set; }

        private Guid? a2re_MoeinGuid;
        public Guid? A2re_MoeinGuid
        {
            get => a2re_MoeinGuid;
            set
            {
                // Null and Guid.Empty are both stored as null, so a caller only has to check
                // HasValue.
                if (value == null || value == Guid.Empty) a2re_MoeinGuid = null;
                else a2re_MoeinGuid = value;
            }
        }

        private Guid? a2re_TafsilGuid;
        public Guid? A2re_TafsilGuid
        {
            get => a2re_TafsilGuid;
            set
            {
                if (value == null || value == Guid.Empty) a2re_TafsilGuid = null;
                else a2re_TafsilGuid = value;
            }
        }

        public string BankName { get; set; }

        /// <summary>
        /// Returns the same text as AndroidPrintText: the cheque Number followed by BankName.
        /// </summary>
        public string ShortDescription => AndroidPrintText;

        public string AndroidPrintText => $"چک س{Number} {BankName} ";

        /// <summary>
        /// N0 gives group separators and no decimals in the current culture. For example, 1234567.5
        /// becomes "1,234,568" under an English culture.
        /// </summary>
        public string PriceString => this.Price.ToString("N0");

        public bool IsChecked { get; set; }

        public Guid? DebitA2reMoeinGuid { get; set; }
        public Guid? DebitA2reTafsiGuid { get; set; }

        public Guid? TafsilGuid { get; set; }
        private string _tafsilName = "";
        public string TafsilName
        {
            get
            {
                // Looks up the context cache on every read, so ContextGuid must resolve to a
                // cache. For a RestToCore source the stored name is returned with no suffix.
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.RestToCore)
                {
                    return _tafsilName;
                }
                else
                {
                    // The transitional case is checked first. If both flags are true, the plain
                    // Aval2re branch would otherwise add the shorter suffix.
                    if (Aval2re && IsEnteghali)
                        return _tafsilName + " (ابتدای دوره انتقالی)";

                    if (Aval2re)
                        return _tafsilName + " (ابتدای دوره)";

                    return _tafsilName;
                }
            }
            set => _tafsilName = value;
        }

        /// <summary>
        /// Modified, DateSaresid and PardakhtDate default to the local time at which the object is
        /// created.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        public DateTime DateSaresid { get; set; } = DateTime.Now;

        public DateTime PardakhtDate { get; set; } = DateTime.Now;

        public int? SanadNo { get; set; }

        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }

        public override string DescriptionForUi => Description;


        public PardakhtChequeShMetaData MetaData { get; set; }

        public bool SayadiRegistered { get; set; }

        internal async Task<string> GetUiDescriptionAsync()
        {

            // Each known status gives a fixed label, followed by CRLF and Description when
            // Description is non-empty. Any other status value throws NotImplementedException with
            // the status in the message.
            switch (this.Status)
            {
                case ENCheckSHStatus.Skip:
                    return "چک پرداختنی شخصی" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                case ENCheckSHStatus.PardakhtShode:
                    return "چک شخصی پرداخت شده" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                case ENCheckSHStatus.Bargasht_Zadan:
                    return "چک شخصی برگشت شده" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                case ENCheckSHStatus.Ebtal:
                    return "چک شخصی باطل شده" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                case ENCheckSHStatus.MojodiEntezami:
                    return "چک انتظامی موجود" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                case ENCheckSHStatus.OdatShode:
                    return "چک انتظامی عودت شده" + (string.IsNullOrEmpty(Description) ? "" : $"\r\n{Description}");

                default:
                    throw new NotImplementedException($"chequeSh status is not valid. {this.Status}");
            }
        }

        internal short StatusOrdinal()
        {
            // Returns the enum's numeric value as a short.
            return (short)this.Status;
        }

        public override FileManagement_Parts Part => FileManagement_Parts.Pardakht_CheckSh;

        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // The filter, token and transaction name are passed to the repository unchanged.
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.GetAllReportAsync(filter, token, tranName);
        }

        /// <summary>
        /// The parameters take tranName before token, while the repository call takes token before
        /// tranName.
        /// </summary>
        public static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateAsync(string contextGuid, Guid chequeGuid, string tranName = "", CancellationToken token = default) =>
            ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.UpdateReportAsync(chequeGuid, token, tranName);

        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            throw new NotImplementedException();
        }
    }
}
