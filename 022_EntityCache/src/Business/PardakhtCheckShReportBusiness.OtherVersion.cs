/*
 * Describes one ChequeSh treasury entry with its amount, due and payment dates, status, Moein and
 * Tafsil account GUIDs, bank and Sayadi fields. Several properties are derived for display:
 * Calendar date strings, a formatted price, a print text, and a TafsilName whose suffix depends on
 * the cache's Source and on Aval2re and IsEnteghali. GetAllReportAsync reads report rows through
 * the context cache's IPardakhtCheckSh repository.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Logs;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Entities.MetaData.Accounting;
using PacketParser.Entities.Tables.Mohaseb;
using PacketParser.Filters;
using PacketParser.Processes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public class PardakhtCheckShReportBusiness : BaseKhazaneDetail
    {
        public decimal Price { get; set; }

        /// <summary>
        /// This is fixed to ChequeSh, so every instance reports the same KhazaneType whatever its
        /// Status.
        /// </summary>
        public override KhazaneType Type => KhazaneType.ChequeSh;

        public ServerStatusForClient ServerStatus { get; set; }

        public bool IsEnteghali { get; set; }

        /// <summary>
        /// Modified and the date fields below default to the clock time when the object is
        /// constructed, not when it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid? UserGuid { get; set; } = null;

        /// <summary>
        /// DateM has no storage of its own: reading or writing it reads or writes DateSaresid.
        /// </summary>
        public override DateTime DateM { get => DateSaresid; set => DateSaresid = value; }
        public string DateSarresidSh
        {
            get
            {
                return Calendar.MiladiToCalture(DateSaresid);
            }
        }
        public DateTime DateSaresid { get; set; } = DateTime.Now;
        public string Description { get; set; }
        public string Number { get; set; }
        public Guid? TafsilGuid { get; set; }

        public ENCheckSHStatus Status { get; set; }

        private string _tafsilName = "";

        public string StatusName => PacketParser.Utilities.GetDisplay(Status);
        public Guid? CreditTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid BankTafsilGuid { get; set; }
        public DateTime PardakhtDate { get; set; } = DateTime.Now;
        public string PardakhtDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(PardakhtDate);
            }
        }
        public bool Aval2re { get; set; }
        private Guid? a2re_MoeinGuid;
        public Guid? A2re_MoeinGuid
        {
            get
            {
                return a2re_MoeinGuid;
            }
            set
            {
                // Null and Guid.Empty are both stored as null. For example, setting Guid.Empty and
                // then reading returns null. A2re_TafsilGuid below does the same.
                if ((value ?? Guid.Empty) == Guid.Empty)
                    a2re_MoeinGuid = null;
                else
                    a2re_MoeinGuid = value;
            }
        }
        private Guid? a2re_TafsilGuid;
        public Guid? A2re_TafsilGuid {
            get
            {
                return a2re_TafsilGuid;
            }
            set
            {
                if ((value ?? Guid.Empty) == Guid.Empty)
                    a2re_TafsilGuid = null;
                else
                    a2re_TafsilGuid = value;
            }
        }

        public string BankName { get; set; }

        public string ShortDescription => AndroidPrintText;
        /// <summary>
        /// Built from a fixed prefix, Number and BankName, followed by a trailing space. A null
        /// Number or BankName interpolates as empty text. ShortDescription returns this same
        /// string.
        /// </summary>
        public string AndroidPrintText { get => $"چک س{Number} {BankName} "; }
        /// <summary>
        /// N0 adds group separators and drops decimals. For example, 1234567.4 gives 1,234,567,
        /// with separators that follow the current culture.
        /// </summary>
        public string PriceString => Price.ToString("N0");

        

        public bool IsChecked { get; set; }
        /// <summary>
        /// Delegates to the context's repository and passes filter, token and tranName through
        /// unchanged.
        /// </summary>
        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.GetAllReportAsync(filter, token: token, tranName);
        }

        public Guid? DebitA2reMoeinGuid { get; set; }
        public Guid? DebitA2reTafsiGuid { get; set; }

        /// <summary>
        /// The getter looks up ClsCache on every read. A Branch source gets the stored name as is.
        /// Otherwise Aval2re adds a suffix, with a different suffix when IsEnteghali is also set,
        /// and IsEnteghali alone adds nothing. The setter stores the raw value, so a read can
        /// differ from what was written.
        /// </summary>
        public string TafsilName
        {
            get
            {
                if (ClsCache.GetCache(ContextGuid).Source == ENSource.Branch)   //1399/12/24 برای شعب که صدا زده می شود مقدار اصلی را باز می گرداند
                    return _tafsilName;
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

        public int? SanadNo { get; set; }

        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }

        /// <summary>
        /// Returns Description as is, without the status label that GetUiDescriptionAsync adds.
        /// </summary>
        public override string DescriptionForUi => Description;

        public PardakhtChequeShMetaData MetaData { set; get; }

        /// <summary>
        /// Each listed status yields a fixed label, and a non-empty Description is appended after a
        /// CRLF. Any other Status value, such as an undefined number cast to the enum, throws
        /// NotImplementedException.
        /// </summary>
        internal async Task<string> GetUiDescriptionAsync()
        {
            switch (Status)
            {
                case ENCheckSHStatus.Pardakhtani:
                    return $"چک پرداختنی شخصی" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                case ENCheckSHStatus.PardakhtShode:
                    return $"چک شخصی پرداخت شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                case ENCheckSHStatus.Bargashti:
                    return $"چک شخصی برگشت شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                case ENCheckSHStatus.Bardashtani:
                    return $"چک شخصی باطل شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                case ENCheckSHStatus.AvalPeriodMojoodi:
                    return $"چک انتظامی موجود" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                case ENCheckSHStatus.AvalPeriodEudat:
                    return $"چک انتظامی عودت شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description);
                default:
                    throw new NotImplementedException($"chequeSh status is not valid. {Status}");
            }
        }
        internal short StatusOrdinal()
        {
            // Casts the enum to short, which gives its underlying number.
            return (short)this.Status;
        }

        public bool SayadiRegistered { set; get; }

        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException();
        }

        public override FileManagement_Parts Part => FileManagement_Parts.AccountingCheque;
    }
}
