using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business
{
    /// <summary>
    /// One own (issued) cheque line of a payment (PardakhtBusiness.CheckSh), stored through
    /// IPardakhtCheckShRepository under its payment's MasterGuid; the personal-cheque counterpart
    /// of PardakhtCheckMBusiness.
    /// </summary>
    public partial class PardakhtCheckShBusiness : BaseKhazaneDetail, IPardakhtCheckSh
    {
        public override KhazaneType Type => KhazaneType.ChequeSh;
        public override FileManagement_Parts Part => FileManagement_Parts.Pardakht_CheckSh;

        public DateTime DateSaresid { get; set; }
        public string DateSarresidSh => Calendar.MiladiToShamsi(DateSaresid);
        public string Number { get; set; }
        public Guid BankMoeinGuid { get; set; }
        public Guid BankTafsilGuid { get; set; }
        /// <summary>Name of the party the cheque is paid to, as the cheque view gives it.</summary>
        public string TafsilName { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        /// <summary>
        /// Name of the bank account the cheque is drawn on, read from its detail account.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string BankName => BankInfo?.Name ?? "";
        /// <summary>
        /// The detail account of the bank the cheque is drawn on (null when none is set).
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public TafsilBusiness BankInfo => BankTafsilGuid == Guid.Empty ? null : TafsilBusiness.Get(ContextGuid, BankTafsilGuid);
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        /// <summary>
        /// The payment this line belongs to (MasterGuid of the base, empty when not set).
        /// </summary>
        Guid IPardakhtCheckSh.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }
        Guid IHasMasterGuid.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }
        public Guid? UserGuid { get; set; }
        public bool IsEnteghali { get; set; }
        public DateTime PardakhtDate { get; set; }
        public bool Aval2re { get; set; }
        public Guid? A2re_MoeinGuid { get; set; }
        public Guid? A2re_TafsilGuid { get; set; }
        public Guid DebitA2reMoeinGuid { get; set; }
        public Guid DebitA2reTafsiGuid { get; set; }
        public int SanadNo { get; set; }
        public ENCheckSHStatus Status { get; set; }
        /// <summary>
        /// A stored line is always an active row; its cheque state is Status above.
        /// </summary>
        bool IHasStatus.Status => true;
        public string SayadiName { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiNationalCode { get; set; }
        public bool SayadiRegistered { get; set; }
        public PardakhtChequeShMetaData MetaData { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime Modified { get; set; } = DateTime.Now;
        /// <summary>
        /// The line's own description; Description is the same text.
        /// </summary>
        public string RowDesc { get; set; } = "";
        public string Description
        {
            get => RowDesc;
            set => RowDesc = value;
        }
        public new decimal Price
        {
            get => base.Price;
            set => SetPrice(EnSystem.None, value);
        }
        public string ShortDescription => Number;
        public override string DescriptionForUi => $"سررسید : {DateSarresidSh} | بانک : {BankName} | شماره : {Number}";

        public PardakhtCheckShBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => Task.FromResult($"چک شماره {Number} سررسید {DateSarresidSh}");

        public static Task<PardakhtCheckShBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty) return Task.FromResult<PardakhtCheckShBusiness>(null);
            return ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// The cheque lines of one payment.
        /// </summary>
        public static async Task<IEnumerable<PardakhtCheckShBusiness>> GetAllAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
            => await ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.GetAllAsync(masterGuid, token, tranName);

        public static Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(string contextGuid, PardakhtChequeFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakhtCheckSh.GetAllAsync(filter ?? new PardakhtChequeFilter(), token, tranName);

        /// <summary>
        /// Saves this line under its payment; an empty tranName makes the call own its transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                if (ret.HasError)
                    return ret;
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakhtCheckSh.SaveAsync(new List<PardakhtCheckShBusiness> { this }, MasterGuid ?? Guid.Empty, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));
            }
            return ret;
        }
    }
}
