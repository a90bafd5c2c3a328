/*
 * Holds one instalment row that belongs to an AghsatM_GroupBusiness group, and carries its save,
 * remove, reception-allocation, penalty-sanad and server-sync logic. Most write paths follow one
 * pattern: an empty tranName makes the method open its own named transaction and settle it in
 * finally through ClsCache.TransactionDestiny, while a supplied name makes it work inside the
 * caller's transaction. The one-slot _databaseSemaphore is static, so every instance and every
 * context shares it, and the methods that already hold it call SaveAsync with awaitOnSemaphore
 * false. On a ClientWithInternet cache, SaveAsync takes the stored price off the Tafsil instalment
 * sum and adds the new price back for rows without a reception, and RemoveAsync takes the price
 * off again. Sending goes through Send2ServerAsync, which maps the row to a web packet, waits for
 * the save response and writes it back with SetSaveResultAsync; ResendNotSentsAsync runs it with
 * bounded parallelism for every unsent row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Aghsat;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Records;
using PacketParser.Settings.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace EntityCache.Business.Accounting.Aghsat
{
    public partial class AghsatMBusiness : BaseBusiness<AghsatMBusiness>, PacketParser.Entities.IAghsatAshkhas
    {
        #region Field(s)
        /// <summary>
        /// Static, so a single slot is shared by all AghsatMBusiness objects in all contexts.
        /// SaveAsync (when awaitOnSemaphore is true), the context overload of SaveRangeAsync,
        /// DeleteRangeAsync, SaveAggregatedAsync and SavePenaltySanadAsync take it through
        /// GaurdAsync with a 6000 timeout argument. The last four hold it while they call
        /// SaveAsync, so they pass awaitOnSemaphore false (or go to the repository directly).
        /// </summary>
        private static SemaphoreSlim
            _databaseSemaphore = new(1, 1);
        
        /// <summary>
        /// Backing field for AghsatStatus. Before the setter first runs it holds
        /// default(EnAghsatMStatus), whose integer form is 0.
        /// </summary>
        private EnAghsatMStatus aghsatStatus;

        /// <summary>
        /// Group cache. GetGroupAsync fills it lazily and SetGroup fills it directly. SaveAsync,
        /// RemoveAsync and the sanad builders call GetGroupAsync before reading it.
        /// SaveAggregatedAsync reads it without loading, so SetGroup or GetGroupAsync must have run
        /// first.
        /// </summary>
        private AghsatM_GroupBusiness _group;
        /// <summary>
        /// Explicit credit-side Moein for the penalty sanad. When it is null or Guid.Empty,
        /// GetCreditMoeinGuidAsync replaces it with the value from the local settings.
        /// </summary>
        private Guid? _creditMoeinGuid;
        /// <summary>
        /// Explicit credit-side Tafsil for the penalty sanad. It falls back to the settings in the
        /// same way, through GetCreditTafsilGuidAsync.
        /// </summary>
        private Guid? _creditTafsilGuid;

        /// <summary>
        /// Per instance, so sends of different instalments can overlap, while two Send2ServerAsync
        /// calls on the same object queue behind each other.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new(1, 1);
        /// <summary>
        /// Each Send2ServerAsync call cancels this source and then replaces it. The token the
        /// previous call handed to GaurdAsync is cancelled as soon as a newer send on the same
        /// object starts.
        /// </summary>
        private CancellationTokenSource _sendToken = new();

        /// <summary>
        /// Read directly by GetPrice, TotalPrice, CheckValidationAsync, the Tafsil sum updates, the
        /// sanad description and the resend progress text.
        /// </summary>
        private decimal _price;

        #endregion

        #region Ctor(s)

        /// <summary>
        /// Resolved from the cache of ContextGuid on every read, and skipped by Newtonsoft
        /// serialisation.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(this.ContextGuid).AccDatabaseManager;


        /// <summary>
        /// Creates a new, unsaved instalment bound to one context, with ChangeStatus set to New.
        /// Guid stays Guid.Empty until a caller assigns one, as AddNewGhestAsync does.
        /// </summary>
        public AghsatMBusiness(string contextGuid)
        {
            try
            {
                ContextGuid = contextGuid;
                ChangeStatus = EntityChangeSt.New;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion

        #region Propertie(s)

        

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }
        public int Id2 { get; set; }
        public AghsatMMetaData MetaData { get; set; }
        public string Description { get; set; }
        public Guid? ReceptionGuid { get; set; }
        /// <summary>
        /// The setter keeps a value only when its integer form is 1 or 2. Anything else, such as 0
        /// or 3, is stored as NotRecieved. GetUiDescriptionAsync switches on this value.
        /// </summary>
        public EnAghsatMStatus AghsatStatus
        {
            get => aghsatStatus;
            set
            {
                try
                {
                    if ((int) value is < 1 or > 2)
                    {
                        aghsatStatus = EnAghsatMStatus.NotRecieved;
                    }
                    else
                    {
                        aghsatStatus = value;
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

       

        /// <summary>
        /// Recomputed from AghsatStatus through Utilities.GetDisplay on every read.
        /// </summary>
        public string StatusName => PacketParser.Utilities.GetDisplay(AghsatStatus);
        
        public bool Status { get; set; } = true;
        /// <summary>
        /// A new instalment is due one month after the moment it was created. On
        /// ClientWithInternet, CheckValidationAsync compares this value with the configured period.
        /// </summary>
        public DateTime DateSarResid { get; set; } = DateTime.Now.AddMonths(1);

        /// <summary>
        /// The instalment amount (GetPrice reads the same value; TotalPrice adds VajhEltezam).
        /// </summary>
        public decimal Price
        {
            get => _price;
            set => _price = value;
        }

        /// <summary>
        /// Creation time by default. AddNewGhestAsync sets it to one second after the reception
        /// date when it splits off a remainder.
        /// </summary>
        public DateTime Date { get; set; } = DateTime.Now;

        public string DateSh => Calendar.MiladiToCalture(Date);

        /// <summary>
        /// Used in the validation message and for the due-date placeholder of the sanad
        /// description.
        /// </summary>
        public string DateSarResidSh => Calendar.MiladiToShamsi(DateSarResid);

        public string ReceptionDateSh { get; set; }

        public decimal ReceptionSum { get; set; }
        public DateTime? ReceptionDateM { get; set; }
        public decimal PenaltyRelief { get; set; }
        public string UserName { get; set; }
        public string TafsilCode { get; set; }
        public string FullName { get; set; }
        public int TypePardakht { get; set; }
        public string Mounth { get; set; }
        public Guid GuidGroup { get; set; }
        public override string ContextGuid { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }

        #region IDeliverableUi

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public string CustomerFirstNumber { get; set; }

        #endregion

        public EnRasGiriType RasGiriType { get; set; }
        /// <summary>
        /// SavePenaltySanadAsync sets this from the model's PenaltyPrice and stamps
        /// VajhEltezamModified at the same time. Both sanad rows and both cover rows carry this
        /// amount, one as debit and one as credit.
        /// </summary>
        public decimal VajhEltezam { get; set; }
        public DateTime? VajhEltezamModified { get; set; }

        public DateTime? DateUtc { get; set; }
        /// <summary>
        /// Within this class, only GenerateSanadAsync and SavePenaltySanadAsync assign it.
        /// RemoveAsync cleans up a sanad only when this value is non-zero.
        /// </summary>
        public int? SanadNo { get; set; }

        public bool Checked { get; set; }

        /// <summary>
        /// Write-only. Read the value through GetCreditMoeinGuidAsync, which falls back to the
        /// settings when the value is null or empty.
        /// </summary>
        public Guid? CreditMoeinGuid
        {
            set => _creditMoeinGuid = value;
        }

        /// <summary>
        /// Write-only. Read through GetCreditTafsilGuidAsync, with the same fallback.
        /// </summary>
        public Guid? CreditTafsilGuid
        {
            set => _creditTafsilGuid = value;
        }

        /// <summary>
        /// Price plus VajhEltezam. For example, 1,000,000 + 50,000 gives 1,050,000.
        /// CalculateReceptionAsync allocates receptions against this total, not against Price.
        /// </summary>
        public decimal TotalPrice => _price + VajhEltezam;

        [Newtonsoft.Json.JsonIgnore]
        public bool IsChecked { get; set; }

        #endregion

        #region Method(s)

        public decimal GetPrice()
        {
            return _price;
        }

        /// <summary>
        /// Returns the explicit credit Moein when it is set. Otherwise it reads the context's local
        /// setting, stores Installments.VajhEltezam.CreditMoeinGuid in the field and returns it, so
        /// later calls skip the settings read unless that stored value is itself empty. Errors are
        /// logged and rethrown to GenerateSanadAsync and GetSanadCoverListAsync.
        /// </summary>
        public async Task<Guid?> GetCreditMoeinGuidAsync(CancellationToken token)
        {
            try
            {
                if ((_creditMoeinGuid ?? Guid.Empty) == Guid.Empty)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    _creditMoeinGuid = setting.Installments.VajhEltezam.CreditMoeinGuid;
                }

                return _creditMoeinGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Same lazy fallback as GetCreditMoeinGuidAsync, but for the credit-side Tafsil read from
        /// Installments.VajhEltezam.CreditTafsilGuid.
        /// </summary>
        public async Task<Guid?> GetCreditTafsilGuidAsync(CancellationToken token)
        {
            try
            {
                if ((_creditTafsilGuid ?? Guid.Empty) == Guid.Empty)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    _creditTafsilGuid = setting.Installments.VajhEltezam.CreditTafsilGuid;
                }

                return _creditTafsilGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Throws ArgumentException when GuidGroup is empty, for example after SetGroup(null).
        /// Otherwise it loads the group once and reuses _group. Assigning GuidGroup after the first
        /// load does not change the result; SetGroup does. If the repository returns null, _group
        /// stays null and the next call tries again.
        /// </summary>
        public async Task<AghsatM_GroupBusiness> GetGroupAsync(CancellationToken token = default,string tranName="")
        {
            try
            {
                if (GuidGroup == Guid.Empty)
                    throw new ArgumentException("Installment GroupGuid is Empty!!");
                return _group ??= await AghsatM_GroupBusiness.GetAsync(ContextGuid,GuidGroup, token,tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Keeps _group and GuidGroup in step. A null group clears GuidGroup to Guid.Empty, so the
        /// next GetGroupAsync throws.
        /// </summary>
        public void SetGroup(AghsatM_GroupBusiness group)
        {
            try
            {
                _group = group;
                GuidGroup = group?.Guid ?? Guid.Empty;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public static Task<IEnumerable<AghsatMBusiness>> GetAllByGroupGuidAsync(string contextGuid,
            Guid groupGuid, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllByGroupGuidAsync(groupGuid, token,tranName);
        }

        /// <summary>
        /// Looks the row up by Id2. The Guid overload below is the one the reception and penalty
        /// code use.
        /// </summary>
        public static Task<AghsatMBusiness> GetAsync(string contextGuid,int id2, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository
                .AghsatMRepository.GetAsync(id2, token,tranName);
        }

        public static Task<AghsatMBusiness> GetAsync(string contextGuid,Guid guid, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository
                .AghsatMRepository.GetAsync(guid, token,tranName);
        }
        /// <summary>
        /// Collects problems in the result instead of throwing. A Price of zero or less fails on
        /// every system. For ClientWithInternet saves that are not deletes, DateSarResid must also
        /// lie between the settings' cheque-and-instalment start and end dates, both bounds
        /// included, compared as full DateTime values. Exceptions, such as a failed settings read,
        /// are logged and added to the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction,
            string tranName = "", CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (_price <= decimal.Zero)
                    await res.AddErrorAsync("مبلغ قسط باید بیشتر از صفر باشد.");
                if (system == EnSystem.ClientWithInternet && !isDeleteAction)
                {
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    var startDateInstalment = setting.DateAndTimePriod.ChequeAndInstallmentStartDate;
                    var endDateInstalment = setting.DateAndTimePriod.ChequeAndInstallmentEndDate;
                    if (DateSarResid < startDateInstalment || DateSarResid > endDateInstalment)
                        res.AddError(system,
                            string.Format(
                                "شماره {0}\r\n تاریخ سررسید({1})\r\n در بازه مجاز({2} تا {3}) نیست.", Id2,
                                Calendar.MiladiToShamsi(DateSarResid), Calendar.MiladiToShamsi(startDateInstalment),
                                Calendar.MiladiToShamsi(endDateInstalment)));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Saves this instalment and keeps the related totals in step. sendToServer takes effect
        /// only when the cache's BufferEnable is true. await4Send chooses between awaiting
        /// Send2ServerAsync and starting it in the background. awaitOnSemaphore is passed to
        /// GaurdAsync on the static _databaseSemaphore. tryCount goes to the repository save and
        /// the Tafsil sum updates.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default,
            Priority priority = Priority.High, bool sendToServer = true,
            bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "")
        {
            var currentMonitor = new JaegerMonitor();
            try
            {
                // An empty tranName means this call owns the transaction: it begins it here and
                // settles it in the finally below. A supplied name leaves beginning and final
                // settling to the caller.
                var autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                    tranName = Guid.NewGuid().ToString();
                var ret = new ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
            
                var cache = ClsCache.GetCache(ContextGuid);
                try
                {
                    sendToServer = sendToServer && cache.BufferEnable;
                    // The using declaration ends with the inner try block, so the semaphore guard
                    // is released before the finally settles the transaction and starts any send.
                    using var sem = await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "AghsatMBusiness/SaveAsync", 6000, token);
                    if (sem.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when the caller owns the transaction. The finally settles only when
                    // autoTran is also true.
                    transactionHasBeenCreated = true;

                    // isDeleteAction is false, so on ClientWithInternet the due-date window
                    // applies. Any validation error returns before anything is written.
                    ret.AddReturnedValue(await CheckValidationAsync(system,false, tranName, token));
                    if (ret.HasError)
                        return ret;

                    // Loads _group for the steps below. An empty GuidGroup throws here, and the
                    // catch turns it into an error in ret.
                    await GetGroupAsync(token, tranName);
                    if (system != EnSystem.WebRefrence && cache.Source == ENSource.ClientWithInternet)
                    {
                        // Reads the stored row before it is overwritten. If that row had no
                        // reception, its old price comes off the Tafsil instalment sum, and the
                        // new price is added after the save. Example: stored 100 unpaid and saved
                        // as 150 unpaid gives -100 then +150, a net +50. Saved as 150 with a
                        // ReceptionGuid gives only -100. A brand-new row has no stored copy, so
                        // only the +150 applies.
                        var old = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);
                        if (old != null && _group != null && (old.ReceptionGuid ?? Guid.Empty) == Guid.Empty)
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, _group.TafsilGuid, -old._price,tryCount,token,tranName));
                        if (ret.HasError)
                            return ret;
                    }


                    // An offline save on a cache whose source is online leaves the row marked
                    // Waiting before it is written.
                    if (system == EnSystem.ClientWithoutInternet && cache.Source == ENSource.ClientWithInternet)
                        ServerStatus = ServerStatusForClient.Waiting;

                    // Marks the group's Tafsil and its account as Waiting. It then settles the
                    // intermediate transaction step with false before the instalment row itself is
                    // written.
                    if (system != EnSystem.WebRefrence && _group != null)
                    {
                        ret.AddReturnedValue(
                            await TafsilBusiness.UpdateServerStatusAsync(ContextGuid, _group.TafsilGuid,
                                ServerStatusForClient.Waiting, token, tranName));
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.UpdateServerStatusAsync(
                            _group.TafsilGuid, ServerStatusForClient.Waiting, token, tranName));
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, false));
                        if (ret.HasError)
                            return ret;
                    }

                    // The row is written only after validation, the old-price subtraction and the
                    // status updates have all succeeded.
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.SaveAsync(this,
                        tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;

                    // Second half of the sum adjustment started above. It adds the new price only
                    // for rows still without a reception, on an online source, outside
                    // WebRefrence.
                    if (system != EnSystem.WebRefrence)
                        if ((ReceptionGuid ?? Guid.Empty) == Guid.Empty &&
                            cache.Source == ENSource.ClientWithInternet &&
                            _group != null)
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, _group.TafsilGuid, _price,tryCount,token,tranName));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // Settles the transaction this call began, passing whether any error was
                    // collected. If BeginTransactionAsync never ran, nothing is settled.
                    if (autoTran && transactionHasBeenCreated)
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true));
                    // Sending starts only when the save as a whole succeeded. A background send's
                    // result is not added to ret.
                    if (!ret.HasError && sendToServer)
                    {
                        if (await4Send)
                            ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                        else
                            _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                    }

                    // On an online source outside WebRefrence, resends pending Kol, Moein, Tafsil
                    // and account rows in the background. Unlike the send above, this also runs
                    // when the save failed.
                    if (ClsCache.GetCache(ContextGuid).BufferEnable &&
                        cache.Source == ENSource.ClientWithInternet && system != EnSystem.WebRefrence)
                        _ = Task.Run(() => SendEntitiesToServerAsync(token));
                    // Raised only for ClientWithInternet and only without errors, after the
                    // transaction has been settled.
                    if (!ret.HasError && system == EnSystem.ClientWithInternet)
                        ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.AghsatM.RaiseGhestSaved(this,
                            EventArgs.Empty);
                }

                return ret;
            }
            finally
            {
                  // The monitor spans the whole save, including the finally block's transaction
                  // settling and send start.
                  currentMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Waits 500 ms, then runs the four ResendNotSents calls in parallel. The counts 5, 20, 20
        /// and 10 are passed as their last argument. Failures are logged and never reach the
        /// caller, because SaveAsync starts this without awaiting it.
        /// </summary>
        private async Task SendEntitiesToServerAsync(CancellationToken token = default)
        {
            var currentMonitor = new JaegerMonitor();
            try
            {
                await Task.Delay(500);
                await Task.WhenAll(KolBusiness.ResendNotSents(ContextGuid, token, "", 5),
                    MoeinBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
                    TafsilBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
                    AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.Undifined, token, "", 10));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            finally
            {
                currentMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Deletes this instalment and unwinds what SaveAsync and the penalty sanad added. Order:
        /// load the group, remove the linked reception, delete the row, take the price off the
        /// Tafsil sum, recompute the group sum, delete the group when none of its instalments are
        /// left, then remove the cover articles and the sanad when SanadNo is set. The first error
        /// stops the chain. With an empty tranName the whole chain shares one transaction, settled
        /// in finally. It does not take _databaseSemaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, short tryCount = 10,
            CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // Same ownership rule as in SaveAsync: only a call that made up its own tranName
            // begins the transaction and settles it at the end.
            var autoCommit = string.IsNullOrEmpty(tranName);
            if (autoCommit)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                if (autoCommit)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                // Needed before the Tafsil subtraction and the group steps below, which read
                // _group.TafsilGuid and _group without a null check.
                await GetGroupAsync(token, tranName);
                // The linked reception is removed first, with its own try count of 10. If it has
                // already gone, the row delete still goes ahead.
                if ((ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                {
                    var current = await ReceptionBusiness.GetAsync(ContextGuid,ReceptionGuid.Value, system,
                        token: token, tranName: tranName);
                    if (current != null)
                        ret.AddReturnedValue(await current.RemoveAsync(system, true, 10, token,tranName));
                }

                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.RemoveAsync(Guid,tryCount,token,tranName));
                if (ret.HasError)
                    return ret;

                // The price is subtracted only for an instalment without a reception, since
                // SaveAsync adds it only for those.
                if ((ReceptionGuid ?? Guid.Empty) == Guid.Empty)
                    ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(ContextGuid, _group.TafsilGuid, -_price,tryCount,token,tranName));
                if (ret.HasError)
                    return ret;


                // Intermediate settling step (false) between deleting the row and recomputing the
                // group sum.
                var destiny = await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, false);

                ret.AddReturnedValue(destiny);
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await _group.UpdateSumAsync(token, tranName));
                if (ret.HasError)
                    return ret;

                // The filter holds only the group, so any instalment still in the group, paid or
                // not, keeps it. A null or empty result deletes the group as well.
                var filter = new AghsatMFilter {GroupGuid = _group.Guid};
                if ((await GetAllAsync(ContextGuid, filter, token, tranName))?.Any() != true)
                    ret.AddReturnedValue(await _group.RemoveAsync(system, true, token, tranName));
                if (ret.HasError)
                    return ret;

                // A SanadNo of null or 0 skips all sanad cleanup.
                if ((SanadNo ?? 0) != 0)
                {
                    // Cover articles are removed only when the cache exposes ViewSanadDetailCover.
                    // The intermediate settling step follows right after.
                    if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null)
                    {
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).CacheRepository.ViewSanadDetailCover
                                .RemoveArticlesAsync(Guid, Document.SaleAhsatM, token, tranName));
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError,
                            false));
                    }

                    if (ret.HasError)
                        return ret;

                    // Rebuilds the sanad with a null model, so the description placeholders become
                    // empty text and 0. The result carries the Guid of the stored sanad found by
                    // SanadNo, which RemoveAsync needs. The SaleAhsatM and Guid pair is passed
                    // along as the foreign key.
                    var sanad = await GenerateSanadAsync(null, system, token, tranName);
                    if (sanad != null)
                    {
                        var foreindKeys = new Tuple<Document, Guid>(Document.SaleAhsatM, Guid);
                        ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token, foreindKeys));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoCommit && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true));
            }

            return ret;
        }

        public static Task<IEnumerable<AghsatMSummaryViewModel>> GetSummaryAsync(string contextGuid,
            DateTime? date1 = null,
            DateTime? date2 = null, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        /// <summary>
        /// Next free Id2. AddNewGhestAsync uses it to number the instalment split off a partial
        /// payment.
        /// </summary>
        public static Task<int> NextId2Async(string contextGuid, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.NextId2Async(token, tranName);
        }

        /// <summary>
        /// CalculateReceptionAsync passes the group's TafsilGuid here and then consumes the rows in
        /// the order the repository returns them.
        /// </summary>
        public static Task<List<AghsatMBusiness>> GetAllNotPayedAsync(string contextGuid, Guid? hGuid = null,
            HesabType? hesabType = null, CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllNotPayedAsync(hGuid, hesabType, token, tranName);
        }

        /// <summary>
        /// The reports' form, naming the part that asks; every part reads the same instalments.
        /// </summary>
        public static Task<IEnumerable<AghsatMBusiness>> GetAllAsync(string contextGuid, EnSystem system, AghsatMFilter filter,
            CancellationToken token = default, string tranName = "") => GetAllAsync(contextGuid, filter, token, tranName);

        public static Task<IEnumerable<AghsatMBusiness>> GetAllAsync(string contextGuid, AghsatMFilter filter,
            CancellationToken token = default,string tranName="")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllAsync(token, filter, tranName);
        }

        /// <summary>
        /// Saves items one by one through SaveAsync, each taking the semaphore itself. One item's
        /// error is added to the result, but the loop still moves on to the next item. When
        /// tranName is empty, each SaveAsync opens and settles its own transaction, so a failure
        /// does not undo earlier items. Cancellation stops before the next item.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token,
            Priority priority, List<AghsatMBusiness> Lst, bool sendtoServer,
            bool awit4Send = false, short tryCount = 10, string tranName = "",
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            CancellationToken invokeTkn;
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();
            try
            {
                if (Lst?.Any() != true)
                    return ret;
                var current = 0;
                foreach (var item in Lst)
                {
                    current++;
                    // A null item throws. The catch turns it into an error, and the remaining
                    // items are not saved.
                    if (item == null) throw new NullReferenceException("list contains null items!");
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendtoServer, true,
                        awit4Send, tryCount, tranName));
                    if (percentCompleted != null)
                    {
                        // Each progress report gets a fresh 60-second token, and the previous
                        // report's token is cancelled. A handler still busy with an older report
                        // sees its token cancelled once the next item completes.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        invokeTkn = invokeToken.Token;
                        percentCompleted(new PercenteCompletedEventArgs(Lst.Count(), current,
                            $"شماره: {item.Id2} - {item.Description}", invokeTkn));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // A final total-of-total report is posted on a background task even after an error
                // or an empty list. An empty or null list gives 0 of 0.
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    invokeTkn = invokeToken.Token;
                    _ = Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(Lst?.Count() ?? 0,
                        Lst?.Count() ?? 0, "",
                        invokeTkn)));
                }
            }

            return ret;
        }

        /// <summary>
        /// All-or-nothing variant: it holds _databaseSemaphore for the whole list, uses one
        /// transaction and stops at the first error, so an owned transaction is settled with
        /// HasError true. Each item is tried once (tryCount 1). A null or empty list returns before
        /// the semaphore or a transaction is touched.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, EnSystem system,
            List<AghsatMBusiness> list,
            CancellationToken token,
            Priority priority = Priority.High, bool sendtoServer = true, bool awit4Send = false,
            string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                if (list?.Any() != true)
                    return res;
                using var sem = await _databaseSemaphore.GaurdAsync(true, "AghsatMBusiness/SaveRangeAsync", 6000, token);
                if (sem.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid)
                        .AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;

                foreach (var item in list)
                {
                    // awaitOnSemaphore is false because this method already holds
                    // _databaseSemaphore.
                    res.AddReturnedValue(
                        await item.SaveAsync(system, token, priority, sendtoServer, false, awit4Send, 1, tranName));
                    if (res.HasError)
                        return res;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, res.HasError, true));
            }

            return res;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository;
        }

        /// <summary>
        /// Writes a server save response back through the repository. Cancellation is recorded
        /// without logging. With autoTran, the finally settles the transaction even when
        /// BeginTransactionAsync threw, because this method keeps no transactionHasBeenCreated
        /// flag.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatMRepository.SetSaveResult(item, token,
                        tryCount, tranName));
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, ret.HasError, true));
            }

            return ret;
        }

        /// <summary>
        /// Pushes this one row to the server and waits for its save response. Order: cancel any
        /// earlier send on this object, take the per-instance send semaphore, map the row to a
        /// WebAghsatAshkhas packet, create the waiter keyed by Guid, start SendData in the
        /// background, await the response and store it. Errors and cancellation are returned in the
        /// result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            Priority priority = Priority.Request)
        {
            var ret = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor();
            try
            {
                // Cancelling before replacing ties the older call's GaurdAsync token to this newer
                // call.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tkn = _sendToken.Token;
                using var sem = await _sendToServerSemaphore.GaurdAsync(true,
                    "AghsatM_GroupBusiness/Send2ServerAsync", 60000, token, tkn);
                if (sem.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // A one-item list, because GenerateSaveRequest takes a list of web rows.
                var webs = new List<WebAghsatAshkhas>
                {
                    await AghsatMMapper.Instance
                        .MapAsync(ContextGuid, this, new WebAghsatAshkhas(), "", token)
                };
                var paks = WebAghsatAshkhas.GenerateSaveRequest(webs, 0, "ارسال از کلاینت به سرور");

                // Checked again after mapping, so a send cancelled during mapping sends nothing.
                if (sem.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The waiter listens for the response to this Guid. It exists before SendData is
                // started, and it is disposed when the method ends.
                using var waiter = new AghsatMWaiter(WebContextHolder.GetWebContextHolder(ContextGuid),
                    Guid, sem.Token);

                // SendData is not awaited, so its failures never reach ret. Only the waiter's
                // outcome counts.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                var res = await waiter.WaitForSaveResponse("AghsatMBusinessWaiter");
                ret.AddReturnedValue(res);

                if (!ret.HasError)
                {
                    // A response with a value is written back in a transaction of its own, because
                    // no tranName is passed.
                    if (res?.value != null)
                        ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                  monitor?.Dispose();
            }

            return ret;
        }

        /// <summary>
        /// Returns a fixed text for ElamPardakht or NotRecieved, followed by Description on a new
        /// line when it is non-empty. Any other status throws NotImplementedException, which is
        /// logged and rethrown.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            try
            {
                switch (AghsatStatus)
                {
                    case EnAghsatMStatus.ElamPardakht:
                        return Task.FromResult(@"اقساط مشتری دریافت شده" +
                                               (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                    case EnAghsatMStatus.NotRecieved:
                        return Task.FromResult(@"اقساط مشتری دریافت نشده" +
                                               (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                    default:
                        throw new NotImplementedException($"chequeSh status is not valid. {Status}");
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        #endregion

        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(string contextGuid, BedehiTalabReportFilter filter, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllReportAsync(filter, token, tranName);
        }

        /// <summary>
        /// Deletes many rows by Guid in one repository call with a single try, under the semaphore
        /// and inside one transaction. Unlike RemoveAsync, it does not touch Tafsil sums, groups,
        /// receptions or sanads.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid,
            List<Guid> eConnectionData, CancellationToken token = default, string tranName = "")
        {
            var currentMonitor = new JaegerMonitor();
            try
            {
                var autoTran = string.IsNullOrEmpty(tranName);
                if (autoTran)
                    tranName = Guid.NewGuid().ToString();
                var transactionHasBeenCreated = false;
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    using var sem = await _databaseSemaphore.GaurdAsync(true,
                        "AghsatMBusiness/DeleteRangeAsync", 6000, token);
                    if (sem.Token.IsCancellationRequested)
                        return res.AddErrorTokenIsCancelled();
                    if (autoTran)
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    transactionHasBeenCreated = true;
                    res.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.DeleteRangeAsync(
                            eConnectionData, 1, token, tranName));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    res.AddReturnedValue(e);
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, res.HasError, true));
                }

                return res;
            }
            finally
            {
                  currentMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Instance entry point that ignores the object's own state and forwards to the static
        /// ResendNotSentsAsync with the given context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default,
            string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentsAsync(contextGuid, token,tranName, maxParalelTask);
        }

        /// <summary>
        /// An empty Guid yields null without a repository call. SaveAsync relies on this to read
        /// the stored copy of a row before overwriting it.
        /// </summary>
        public static Task<AghsatMBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
                return Task.FromResult (default(AghsatMBusiness));
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Sends every row the repository reports as not sent, and reports progress on the cache's
        /// GhestM sync object when one exists. The cache's BufferCancellationToken must be set, or
        /// the method returns an error. Rows already Delivered or DeliveredChecked are skipped with
        /// an information note. At most maxParalelTask sends run at once. The sync object is marked
        /// Failed or Successful in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
            CancellationToken token = default, string tranName = "", short maxParalelTask = 20)
        {
            var res = new ReturnedSaveFuncInfo();
            var currentMonitor = new JaegerMonitor();
            // Records the last step reached, so the error log shows where an unexpected exception
            // came from.
            var line = 0;
            // May be null. Every progress update below is guarded by a null check.
            ISendData2Server sendData2Server = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.GhestM;
            try
            {
                if (sendData2Server != null)
                {
                    line = 1;
                    sendData2Server.ShortMessage = "در حال ارسال اقساط اشخاص";
                    sendData2Server.Status = SyncStatus.Syncing;
                    sendData2Server.FinalStatus = res;
                    sendData2Server.Group = SyncPart.GhestAshkhas;
                }

                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                line = 2;
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    return res.AddError(EnSystem.ClientWithoutInternet,
                        "کش آنلاین نیست!!!!");

                line = 3;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                line = 4;
                if (ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository == null)
                    throw new NullReferenceException(
                        $"ClsCache.GetCache(contextGuid) .CacheRepository.AghsatMRepository is null");
            

                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                line = 5;
                // A null list from the repository becomes an empty list, which then returns the
                // informational result below.
                var guids = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                line = 6;
                if (sendData2Server != null)
                    sendData2Server.TotalCount = guids?.Count ?? 0;

                line = 7;
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

                // Nothing to send is not an error, so the finally marks the sync as Successful.
                if (guids == null || !guids.Any())
                    return res.AddInformation(
                        $"اقساط اشخاص سینک هستند تعداد اقساط اشخاص سینک شده :{guids?.Count ?? 0}");

                
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                var sendCount = 0;
                line = 8;
                if (guids != null && guids.Any())
                    foreach (var guid in guids)
                    {
                        line = 9;
                        if (token.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();

                        sendCount++;
                        line = 10;
                        // Each row is reloaded by Guid. A missing row is skipped but still counted
                        // in sendCount, so Count can run ahead of the sends actually started.
                        var obj = await GetFromDatabaseAsync(contextGuid, guid, token,tranName);
                        line = 11;
                        if (obj == null)
                            continue;


                        line = 12;
                        if (sendData2Server != null)
                        {
                            line = 13;
                            sendData2Server.ShortMessage =
                                $"قسط اشخاص {obj.FullName}-{obj._price:N0}";
                            sendData2Server.Count = sendCount;
                        }

                        if (token.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();

                        line = 14;
                        if (obj.ServerStatus == ServerStatusForClient.Delivered ||
                            obj.ServerStatus == ServerStatusForClient.DeliveredChecked)
                        {
                            res.AddInformation("current status on database is delivered!\r\n" +
                                               "EntityType: AghsatM \r\n" +
                                               $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
                            continue;
                        }

                        line = 15;
                        if (token.IsCancellationRequested)
                            return res.AddErrorTokenIsCancelled();

                        line = 16;
                        // Each row is sent as ClientWithoutInternet at the default Request
                        // priority.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.ClientWithoutInternet), token));
                        
                        line = 17;
                        // Throttle: after each add, once the list reaches the limit, one finished
                        // task is awaited, recorded and removed. With 20, the 21st send starts
                        // only after one of the first 20 finishes. A limit of 0 or less makes
                        // every send finish before the next starts.
                        if (tasks.Count >= maxParalelTask)
                        {
                            line = 18;
                            var tmp = await Task.WhenAny(tasks);

                            line = 19;
                            res.AddReturnedValue(await tmp);
                            line = 20;
                            tasks.Remove(tmp);
                        }
                    }

                // Waits for the sends still in flight and adds their results.
                res.AddReturnedValue(await Task.WhenAll(tasks));
                if (token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();

        
                return res;
            }
            catch (OperationCanceledException e)
            {
                res.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e,$"Line:{line}");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (sendData2Server != null)
                {
                    if (res.HasError)
                    {
                        sendData2Server.ShortMessage = "با شکست مواجه شد";
                        sendData2Server.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sendData2Server.ShortMessage = @"با موفقیت انجام شد.";
                        sendData2Server.Status = SyncStatus.Successful;
                    }
                }
                  currentMonitor?.Dispose();
            }

            return res;
        }

        public static Task<int> GetCountByHGuidAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetCountByHGuidAsync(tafsilGuid, token, tranName);
        }

        /// <summary>
        /// Spreads one reception over the instalment qestGuid, and then over the Tafsil's other
        /// unpaid instalments. A positive receptionRemain replaces the reception's Sum. Amounts are
        /// compared with TotalPrice. If the reception covers more than the instalment, it pays the
        /// instalment and walks on. If it covers less, the instalment is split. If the amounts are
        /// equal, the reception is only linked. A missing instalment or reception returns an empty
        /// result with no changes.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CalculateReceptionAsync(string contextGuid, Guid receptionGuid, Guid qestGuid, decimal? receptionRemain = null, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var qest = await GetAsync(contextGuid, qestGuid, token,tranName);
                if (qest == null)
                    return res;
                var qestPrice = qest.TotalPrice;
                var reception = await ReceptionBusiness.GetAsync(contextGuid,receptionGuid, EnSystem.ClientWithInternet, token:token,tranName:tranName);
                if (reception == null)
                    return res;
                var receptionSum = reception.Sum;
                // A receptionRemain of null, zero or a negative value keeps the reception's full
                // Sum.
                if (receptionRemain is > 0)
                    receptionSum = receptionRemain.Value;
                var group = await qest.GetGroupAsync(token, tranName);
                var lstaghsat =  await GetAllNotPayedAsync(contextGuid, group.TafsilGuid, token : token,tranName : tranName);
                // The starting instalment is left out, so it is not counted twice. The others are
                // then taken in repository order.
                lstaghsat = lstaghsat?.Where(q => q.Guid != qestGuid).ToList();
                var guidQest = qest.Guid;
                decimal newPrice = 0;
                if (receptionSum - qestPrice > 0)
                {
                    {
                        // Example: reception 250, starting instalment 100, then A = 100 and B =
                        // 100. Pass 1 pays the start, leaving 150, next is A. Pass 2 pays A,
                        // leaving 50, next is B. Because 50 < 100 the loop stops. B's price
                        // becomes 50, linked to the reception, and a new 50 instalment is added.
                        // With 200 instead, A leaves 0 and nothing further happens.
                        while (receptionSum >= newPrice)
                        {
                            res.AddReturnedValue(await ElamPardakhtAsync(contextGuid, guidQest, reception.Guid, token,tranName));
                            var installment = await GetAsync(contextGuid, guidQest, token,tranName);
                            //ensure Latest Entity From Database 
                            receptionSum -= installment.TotalPrice;
                            var maxAghsat = lstaghsat?.Take(1).FirstOrDefault();
                            // When the list runs out, guidQest is cleared, so any remaining amount
                            // is not assigned to any instalment.
                            if (maxAghsat == null)
                            {
                                guidQest = Guid.Empty;
                                break;
                            }

                            lstaghsat?.Remove(maxAghsat);
                            newPrice = maxAghsat.TotalPrice;
                            guidQest = maxAghsat.Guid;
                        }

                        // Partial payment of the next instalment: its price becomes the remaining
                        // amount, and the difference from newPrice becomes a new instalment.
                        if (receptionSum > 0 & guidQest != Guid.Empty)
                        {
                            res.AddReturnedValue(
                                await ElamPardakhtGuidAsync(contextGuid, guidQest, reception.Guid, receptionSum, token, tranName));
                            res.AddReturnedValue(await AddNewGhestAsync(contextGuid, guidQest, newPrice - receptionSum,
                                reception?.Date, token, tranName));
                        }
                    }
                }
                else if (receptionSum - qestPrice < 0)
                {
                    // Example: a reception of 60 against a total of 100. The instalment's price
                    // becomes 60, linked to the reception, and a new 40 instalment is added.
                    res.AddReturnedValue(
                        await ElamPardakhtGuidAsync(contextGuid, qest.Guid, reception.Guid, receptionSum, token, tranName));
                    res.AddReturnedValue(await AddNewGhestAsync(contextGuid, qest.Guid, qestPrice - receptionSum,
                        reception?.Date, token, tranName));
                }
                else
                {
                    // Exact match: the reception is only linked and the instalment is saved
                    // unchanged.
                    qest.ReceptionGuid = reception.Guid;
                    res.AddReturnedValue(await qest.SaveAsync(EnSystem.ClientWithInternet, token, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
        /// <summary>
        /// Links the instalment to the reception, reloading the reception to take its Guid. A
        /// missing instalment or reception throws, and the catch turns it into an error. The save
        /// awaits the semaphore and sends the row in the background.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(string contextGuid, Guid guid, Guid recGuid,CancellationToken token,string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid,guid, token,tranName);
                cls.ReceptionGuid = (await ReceptionBusiness.GetAsync(contextGuid, recGuid,
                    EnSystem.ClientWithInternet, token: token, tranName: tranName)).Guid;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.ClientWithInternet,token,Priority.High,true,true,false,10,tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Marks the instalment as paid by recGuid and sets its Price to the amount r actually
        /// paid. A missing instalment throws, and the catch turns it into an error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ElamPardakhtGuidAsync(string contextGuid, Guid guid, Guid recGuid,decimal r,
            CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid,guid, token,tranName);
                cls.ReceptionGuid = recGuid;
                cls.Price = r;
                res.AddReturnedValue(await cls.SaveAsync(EnSystem.ClientWithInternet, token, Priority.High, true, true, false, 10, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
        /// <summary>
        /// Creates the remainder instalment after a partial payment. It copies the due date, group,
        /// Mounth and TypePardakht from the source, takes a new Guid and the next Id2, gets price
        /// p, and gets the source's Description with a suffix naming the source's Id2.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> AddNewGhestAsync(string contextGuid, Guid guid, decimal p, DateTime? receptionDate,
            CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await GetAsync(contextGuid, guid, token,tranName);

                var cl = new AghsatMBusiness(contextGuid)
                {
                    Date = !receptionDate.HasValue ? DateTime.Now : receptionDate.Value.AddSeconds(1),
                    DateSarResid = cls.DateSarResid,
                    Description = $"{cls.Description} باقیمانده قسط شماره ی {cls.Id2}",
                    Id2 = await NextId2Async(contextGuid, token,tranName),
                    GuidGroup = cls.GuidGroup,
                    Mounth = cls.Mounth,
                    Price = p,
                    Guid = Guid.NewGuid()
                };
                cl.Mounth = cls.Mounth;
                cl.TypePardakht = cls.TypePardakht;
                if (receptionDate.HasValue)
                {
                    // Keeps the source's due day but takes the reception's time of day, dropping
                    // milliseconds, plus one second. Example: due at 09:00:00 with a reception at
                    // 14:30:05 gives 14:30:06 on the same day. A reception at 23:59:59 rolls the
                    // due date over to the next day.
                    var date = new DateTime(cl.DateSarResid.Year, cl.DateSarResid.Month, cl.DateSarResid.Day, receptionDate.Value.Hour, receptionDate.Value.Minute, receptionDate.Value.Second);
                    cl.DateSarResid = date.AddSeconds(1);
                }
                res.AddReturnedValue(await cl.SaveAsync(EnSystem.ClientWithInternet,token: token, tranName: tranName));
               
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public static Task<IEnumerable<AghsatMDelayModel>> GetAllDelayedInstallmentsAsync(string contextGuid,
            AghsatMDelayedConfig config, CancellationToken token, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.GetAllDelayedInstallmentsAsync(config, token, tranName);
        }

        /// <summary>
        /// Saves the group and this instalment in one transaction under _databaseSemaphore. The
        /// group is saved first with updateSum false, then the instalment with awaitOnSemaphore
        /// false because this method holds the semaphore. After an intermediate settling step, the
        /// group sum is recomputed. _group must already be set. A null group throws, and the catch
        /// turns it into an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAggregatedAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                using var sem = await _databaseSemaphore.GaurdAsync(true,
                    "AghsatMBusiness/SaveAggregatedAsync", 6000, token);
                if (sem.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                
                res.AddReturnedValue(await _group.SaveAsync(system, sem.Token, tranName:tranName,invokePercentCompleted:false,updateSum : false,awaitOnSemaphore: true));
                if (res.HasError)
                    return res;
                res.AddReturnedValue(await SaveAsync(system, sem.Token, tranName: tranName, awaitOnSemaphore: false));
                if (res.HasError)
                    return res;
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, res.HasError, false));
                if (res.HasError)
                    return res;
                res.AddReturnedValue(await _group.UpdateSumAsync(token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,tranName, res.HasError, true));
            }

            return res;
        }

        /// <summary>
        /// Fills the configured VajhEltezam sanad description. Its bracketed placeholders are
        /// replaced by the model's TafsilName, Id2, DateSarResidSh, the price with N0 grouping
        /// under the current culture, and the model's DelayDayCount. A null model gives empty text
        /// and 0. Example: a price of 1500000 prints as 1,500,000 under an English culture. A null
        /// template throws, which is logged and rethrown.
        /// </summary>
        private async Task<string> GetSanadDescriptionAsync(AghsatMDelayModel model,
            CancellationToken token, string tranName)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                var txt = setting.Installments.VajhEltezam.VajhEltezamSanadDescription;
                if (txt.Contains("[نام طرف حساب]"))
                    txt = txt.Replace("[نام طرف حساب]", model?.TafsilName ?? "");
                if (txt.Contains("[شماره قسط]"))
                    txt = txt.Replace("[شماره قسط]", Id2.ToString());
                if (txt.Contains("[تاریخ سررسید]"))
                    txt = txt.Replace("[تاریخ سررسید]", DateSarResidSh);
                if (txt.Contains("[مبلغ قسط]"))
                    txt = txt.Replace("[مبلغ قسط]", _price.ToString("N0"));
                if (txt.Contains("[تعداد روز تاخیر]"))
                    txt = txt.Replace("[تعداد روز تاخیر]", (model?.DelayDayCount ?? 0).ToString());


                return txt;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Builds, but does not save, the penalty sanad for VajhEltezam. One row debits the group's
        /// Moein and Tafsil, and one credits the configured credit Moein and Tafsil. It can assign
        /// SanadNo on this object as a side effect. Errors are logged and rethrown.
        /// </summary>
        private async Task<SanadBusiness> GenerateSanadAsync(AghsatMDelayModel model, EnSystem system,
            CancellationToken token,
            string tranName)
        {
            var currentMonitor = new JaegerMonitor();
            try
            {
                await GetGroupAsync(token, tranName);
                var description = await GetSanadDescriptionAsync(model, token, tranName);
                // This changes the object: a null or non-positive SanadNo gets the next sanad id,
                // which the lookup below and later callers use.
                if ((SanadNo ?? 0) <= 0)
                {
                    var no = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    SanadNo = no;
                }

                var installment = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);
                // The stored copy's SanadNo, or 0 when there is no stored copy. The new sanad
                // object is built with this number, and SavePenaltySanadAsync later overwrites it.
                var oldSanadNumber = (installment != null ? installment.SanadNo : 0) ?? 0;

                // Reuses the Guid of a sanad already stored under SanadNo, so saving or removing
                // acts on that sanad instead of creating a second one.
                var oldGuid = Guid.NewGuid();
                var sanad0 = await SanadBusiness.GetAsync(ContextGuid, SanadNo.Value, token, tranName);
                if (sanad0 != null)
                    oldGuid = sanad0.Guid;

                var sanad = new SanadBusiness(ContextGuid, oldSanadNumber) {
                    Description = description,
                    DateM = DateTime.Now,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                    Guid = oldGuid, SanadType = SanadType.FormulaAghsaMoshtari
                };

                //Debit SanadDetail For AghsatMoshtari
                var debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.SaleAhsatM, sanad.NextOrdinal())
                {
                    Guid = Guid.NewGuid(),
                    Credit = 0,
                    Debit = VajhEltezam,
                    MasterGuid = sanad.Guid, RowDesc = description
                };

                // The debit side uses the group's Moein for this system and the group's Tafsil, so
                // the group must load.
                await debit.SetMoeinGuidAsync(await _group.GetMoeinGuidAsync(system, token, tranName), token,
                    tranName);
                await debit.SetTafsilGuidAsync(_group.TafsilGuid, tranName, token);
                await sanad.AddToListSanadAsync(debit, system, token);

                //Credit SanadDetail For AghsatMoshtari
                var credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.SaleAhsatM, sanad.NextOrdinal())
                {
                    Guid = Guid.NewGuid(), Credit = VajhEltezam, Debit = 0, MasterGuid = sanad.Guid, RowDesc = description
                };
                // .Value throws InvalidOperationException when neither the field nor the settings
                // supply a credit Moein. The credit Tafsil may stay null.
                await credit.SetMoeinGuidAsync((await GetCreditMoeinGuidAsync(token)).Value, token, tranName);
                await credit.SetTafsilGuidAsync(await GetCreditTafsilGuidAsync(token), tranName, token);
                await sanad.AddToListSanadAsync(credit, system, token);

                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                  currentMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Builds the two cover rows that go with the penalty sanad. Both carry the group's Moein
        /// and Tafsil as the debit side and the configured credit side. One holds VajhEltezam as
        /// debit and the other as credit. It returns null for WebRefrence. Errors are logged and
        /// rethrown.
        /// </summary>
        private async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(AghsatMDelayModel model,
            EnSystem system,
            CancellationToken token, string tranName)
        {
            var currentMonitor = new JaegerMonitor();
            try
            {
                if (system == EnSystem.WebRefrence)
                    return null;
                var description = await GetSanadDescriptionAsync(model, token, tranName);

                await GetGroupAsync(token, tranName);
                // The two entries differ only in Debit and Credit and in their fresh Guids. Every
                // other field, including SanadNo, Id2 and DateMoaser, is copied from this
                // instalment.
                var coverList = new List<ViewSanadDetailCoverBusiness>
                {
                    new(ContextGuid)
                    {
                        DebitMoeinGuid = await _group.GetMoeinGuidAsync(system, token, tranName),
                        DebitTafsilGuid = _group.TafsilGuid,
                        Date = DateTime.Now,
                        AsGuid = Guid,
                        AsType = DocumentDet.SaleAhsatMDetail,
                        AsTypeDocument = Document.SaleAhsatM,
                        Debit = VajhEltezam,
                        Credit = 0,
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                        SanadNo = SanadNo ?? 0,
                        SanadSt = SanadSt.Registered,
                        Id2 = Id2,
                        CreditMoeinGuid = await GetCreditMoeinGuidAsync(token),
                        CreditTafsilGuid = await GetCreditTafsilGuidAsync(token),
                        HamkarGuid = null,
                        SanadDesc = description,
                        RDesc = description,
                        DateMoaser = DateSarResid,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true, VahedGuid = null
                    },
                    new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid = await _group.GetMoeinGuidAsync(system, token, tranName),
                        DebitTafsilGuid = _group.TafsilGuid,
                        Date = DateTime.Now,
                        AsGuid = Guid,
                        AsType = DocumentDet.SaleAhsatMDetail,
                        AsTypeDocument = Document.SaleAhsatM,
                        Debit = 0,
                        Credit = VajhEltezam,
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                        SanadNo = SanadNo ?? 0,
                        SanadSt = SanadSt.Registered,
                        Id2 = Id2,
                        CreditMoeinGuid = await GetCreditMoeinGuidAsync(token),
                        CreditTafsilGuid = await GetCreditTafsilGuidAsync(token),
                        HamkarGuid = null,
                        SanadDesc = description,
                        RDesc = description,
                        DateMoaser = DateSarResid,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = 0,
                        DecimalQt = 0,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = 0,
                        ProductGuid = null,
                        Qt = 0,
                        Qt2 = 0,
                        RBazaryab = 0,
                        RDiscount = 0,
                        Serial = "",
                        Status = true, VahedGuid = null
                    }
                };

                return coverList;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                  currentMonitor?.Dispose();
            }
        }

        /// <summary>
        /// Writes the penalty for each delay model under _databaseSemaphore in one transaction. For
        /// each instalment it sets VajhEltezam, marks the row Waiting, builds the sanad, validates
        /// it, saves it with its cover rows, saves the row and starts a background send. Once any
        /// error is collected, later items still build sanads but skip validation and saving, and
        /// the owned transaction is settled with the error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SavePenaltySanadAsync(string contextGuid, EnSystem system,
            List<AghsatMDelayModel> list, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            try
            {
                if (list?.Any() != true)
                    return res;
                using var sem = await _databaseSemaphore.GaurdAsync(true,
                    "AghsatMBusiness/SavePenaltySanadAsync", 6000, token);
                if (sem.Token.IsCancellationRequested)
                    return res.AddErrorTokenIsCancelled();
                if (autoTran)
                    res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                foreach (var item in list)
                {
                    // Null models, models with an empty Guid and instalments that no longer exist
                    // are skipped without an error.
                    if ((item?.Guid ?? Guid.Empty) == Guid.Empty)
                        continue;
                    var installment = await GetAsync(contextGuid, item.Guid, token, tranName);
                    if (installment == null)
                        continue;
                    installment.VajhEltezam = item.PenaltyPrice;
                    installment.VajhEltezamModified = DateTime.Now;
                    installment.Modified = DateTime.Now;
                    installment.ServerStatus = ServerStatusForClient.Waiting;
                    var sanad = await installment.GenerateSanadAsync(item, system, token, tranName);
                    if (sanad != null)
                    {
                        // Validated with the SaleAhsatM and instalment-Guid pair, so this
                        // instalment's own earlier sanad rows are matched to it.
                        res.AddReturnedValue(await sanad.CheckValidationAsync(system, true, tranName, false, token,
                            new Tuple<Document, Guid>(Document.SaleAhsatM, installment.Guid)));
                        if (!res.HasError)
                        {
                            // GenerateSanadAsync has already filled SanadNo when it was null or
                            // not positive. A null SanadNo makes this lifted comparison false, and
                            // the .Value below relies on that earlier assignment.
                            if (installment.SanadNo <= 0)
                                installment.SanadNo = await SanadBusiness.NextIdAsync(contextGuid, token, tranName);
                            sanad.SanadNo = installment.SanadNo.Value;
                            var coverList = await installment.GetSanadCoverListAsync(item, system, token, tranName);
                            res.AddReturnedValue(
                                await sanad.SaveAsync(system, token, true, tranName, coverList, true,
                                    new[] { new Tuple<Document, Guid>(Document.SaleAhsatM, installment.Guid) }));
                            if (!res.HasError)
                            {
                                // Written straight to the repository, not through SaveAsync, so
                                // validation, Tafsil sum updates, group status updates and the
                                // semaphore are all bypassed.
                                res.AddReturnedValue(
                                    await ClsCache.GetCache(contextGuid).CacheRepository.AghsatMRepository.SaveAsync(
                                        installment, 1, token, tranName));
                                // The send is started after the row is written but before the
                                // transaction is settled in finally. It is not awaited.
                                if (!res.HasError)
                                    _ = Task.Run(() => installment.Send2ServerAsync(token, system, Priority.High));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,tranName, res.HasError, true));
                // Raised once for the whole batch, with a null sender, and only when no error was
                // collected.
                if (!res.HasError)
                    ClsCache.GetCache(contextGuid).BusinessAggregator.Events.AghsatM.RaiseGhestSaved(null,
                        EventArgs.Empty);
            }

            return res;
        }

        /// <summary>
        /// Returns five bracketed SMS placeholders, each created with the flag set to true. A new
        /// list is built on every call.
        /// </summary>
        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            return new()
            {
                new SmsTemplateRecord("[تعداد]", true),
                new SmsTemplateRecord("[پردازنده]", true),
                new SmsTemplateRecord("[شماره قسط]", true),
                new SmsTemplateRecord("[تاریخ قسط]", true),
                new SmsTemplateRecord("[مبلغ قسط]", true)
            };
        }
    }
}
