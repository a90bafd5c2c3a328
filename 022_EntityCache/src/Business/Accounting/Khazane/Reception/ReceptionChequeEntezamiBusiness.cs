/*
 * Records an Entezami receipt of a cheque by linking the cheque held in _cheque to debit and
 * credit Moein/Tafsil accounts. Saving can post a balancing two-row Sanad, then updates the cheque
 * with the Sanad number and cashier, then stores this record. _cheque must be filled first through
 * GetReceptionChequeAsync or SetReception, because SaveAsync, GenerateSanadAsync and
 * GetSanadCoverListAsync all read the cheque's price, number, bank name and date. All writes in
 * SaveAsync share one transaction, which the method creates and finishes itself when no
 * transaction name is passed. FixDataAsync finds cheques in two statuses whose Sanad number points
 * to no stored Sanad and saves their Entezami records again to rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Reception;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business.Accounting.Khazane.Reception;

public class ReceptionChequeEntezamiBusiness : IReceptionChequeEntezami, PacketParser.Entities.Interfaces.IHasContext
{
    /// <summary>
    /// Cheque kept for this record and shared by the save and Sanad-building methods; only
    /// GetReceptionChequeAsync and SetReception assign it.
    /// </summary>
    private ReceptionCheckBusiness _cheque;

    public Guid ChequeGuid { get; set; }
    public Guid CashierGuid { get; set; }
    public Guid DebitMoeinGuid { get; set; }
    public Guid? DebitTafsilGuid { get; set; }
    public Guid CreditMoeinGuid { get; set; }
    public Guid? CreditTafsilGuid { get; set; }
    public DateTime Modified { get; set; } = DateTime.Now;
    public int SanadNo { get; set; }
    public DateTime ReceptionDateM { get; set; } = DateTime.Now;
    public string Description { get; set; }
    public string ContextGuid { get; set; }
    public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.New;

    public ReceptionChequeEntezamiBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Reads the record by guid from the context's cache repository; FixDataAsync looks it up with
    /// a cheque report's Guid.
    /// </summary>
    public static Task<ReceptionChequeEntezamiBusiness> GetAsync(string contextGuid, Guid guid,
        CancellationToken token = default, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.ReceptionChequeEntezami
            .GetAsync(guid, token, tranName);

    /// <summary>
    /// Loads the cheque by ChequeGuid once and keeps it, so later calls return the kept object and
    /// ignore defStatus. When no stored cheque exists, a new unsaved cheque with Status set to
    /// defStatus is returned and kept, and a later SaveAsync stores it.
    /// </summary>
    public async Task<ReceptionCheckBusiness> GetReceptionChequeAsync(ENUMCheck defStatus,
        CancellationToken token = default, string tranName = "")
    {
        try
        {
            if (_cheque is null)
                _cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);

            if (_cheque is null)
                _cheque = new ReceptionCheckBusiness(ContextGuid) { Status = defStatus };

            return _cheque;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Replaces the kept cheque without any lookup by ChequeGuid; the value is used as given.
    /// </summary>
    public void SetReception(ReceptionCheckBusiness value)
    {
        _cheque = value;
    }

    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default,
        string tranName = "")
    {
        // An empty tranName means this call owns the transaction: it makes a fresh name, begins
        // the transaction and commits or rolls it back in finally. When the caller passes a name,
        // ending the transaction is left to the caller.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        var ret = new ReturnedSaveFuncInfo();
        bool transactionHasBeenCreated = false;
        try
        {
            // A missing cheque is recorded as an error rather than thrown, and the HasError checks
            // below then skip every write.
            if (_cheque is null)
                ret.AddError("چک معتبر نمی باشد");

            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
            transactionHasBeenCreated = true;

            // The Sanad is posted only for the Acc system and only when the cheque's Aval2re flag
            // is off; otherwise only the cheque and this record are saved.
            if (!ret.HasError && !_cheque.Aval2re && system == EnSystem.Acc)
            {
                // A SanadNo that is already set is kept, so a resave such as the one in
                // FixDataAsync rebuilds the Sanad under its old number.
                if (SanadNo <= 0)
                    SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                var sanad = await GenerateSanadAsync(system, tranName, token);
                var sanadCover = await GetSanadCoverListAsync(system, token, tranName);
                // Saved together with the cover rows and a link from ChequeDrafts to ChequeGuid.
                ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, tranName, sanadCover, true,
                    new[] { new Tuple<Document, Guid>(Document.ChequeDrafts, ChequeGuid) }));
            }

            if (ret.HasError) return ret;

            // The cheque is written after the Sanad so it carries the number just assigned; a
            // cheque with no MasterGuid is saved under Guid.Empty.
            _cheque.SanadNo = SanadNo;
            _cheque.UserGuid = CashierGuid;
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReceptionCheckRepository
                .SaveAsync(new List<ReceptionCheckBusiness> { _cheque }, _cheque.MasterGuid ?? Guid.Empty, 1, token, tranName));

            if (ret.HasError) return ret;

            // This record is saved last and only after the cheque save succeeded, so its stored
            // SanadNo matches the cheque's.
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ReceptionChequeEntezami
                .SaveAsync(this, 1, token, tranName));
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // Exceptions become errors in the result instead of propagating, which also makes
            // finally roll back an owned transaction.
            ret.AddReturnedValue(e);
        }
        finally
        {
            if (autoTran && transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                    isRollBack: ret.HasError));
        }

        return ret;
    }

    /// <summary>
    /// Builds, without saving, a temporary automatic Sanad dated ReceptionDateM with two rows for
    /// the cheque price. One is a debit row on DebitMoeinGuid/DebitTafsilGuid and the other a
    /// credit row on CreditMoeinGuid/CreditTafsilGuid, so a 5,000,000 cheque gives 5,000,000 on
    /// each side. DebitTafsilGuid must have a value because its Value is read for the name in the
    /// description, and _cheque must be set.
    /// </summary>
    public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, string tranName, CancellationToken token)
    {
        try
        {
            var source = ClsCache.GetCache(ContextGuid).Source;
            var debotTafsilAcc = await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem),
                DebitTafsilGuid.Value, tranName, token);
            var sanad = new SanadBusiness(ContextGuid)
            {
                ChangeStatus = EntityChangeSt.New,
                ContextGuid = ContextGuid,
                DateM = ReceptionDateM,
                Description = $"چک دریافتی انتظامی ({_cheque.BankName} - {_cheque.Number}) ** طرف حساب {debotTafsilAcc.Name}",
                Guid = Guid.NewGuid(),
                IsTemp = true,
                Modified = DateTime.Now,
                SanadNo = SanadNo,
                SanadSt = SanadSt.OK,
                SanadType = SanadType.Automatic,
                Source = source,
                UserGuid = CashierGuid,
                Status = true
            };

            // Each row takes its ordinal from the Sanad before being added, links back to
            // ChequeGuid as a ChequeDrafts document, and carries the cheque number and date.
            var debit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid, Document.ChequeDrafts,
                sanad.NextOrdinal())
            {
                Credit = 0,
                Debit = _cheque.Price,
                DateSarresid = _cheque.Date,
                RowDesc = sanad.Description,
                Guid = Guid.NewGuid(),
                MasterGuid = sanad.Guid,
                Modified = DateTime.Now,
                Serial = _cheque.Number,
                Status = true
            };
            await debit.SetMoeinGuidAsync(DebitMoeinGuid);
            await debit.SetTafsilGuidAsync(DebitTafsilGuid, token: token);
            await sanad.AddToListSanadAsync(debit, system, token);

            var credit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid, Document.ChequeDrafts,
                sanad.NextOrdinal())
            {
                Credit = _cheque.Price,
                Debit = 0,
                DateSarresid = _cheque.Date,
                RowDesc = sanad.Description,
                Guid = Guid.NewGuid(),
                MasterGuid = sanad.Guid,
                Modified = DateTime.Now,
                Serial = _cheque.Number,
                Status = true
            };
            await credit.SetMoeinGuidAsync(CreditMoeinGuid);
            await credit.SetTafsilGuidAsync(CreditTafsilGuid, token: token);
            await sanad.AddToListSanadAsync(credit, system, token);

            return sanad;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Returns null for the Channel system. Otherwise it returns two cover rows mirroring the
    /// Sanad: the first credits and the second debits the cheque price. Each row carries both
    /// account pairs, the cheque number and the same description text the Sanad uses, while
    /// quantity, price and product fields stay zero or null.
    /// </summary>
    public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system,
        CancellationToken token, string tranName)
    {
        try
        {
            if (system == EnSystem.Channel)
                return null;
            var debotTafsilAcc = await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem),
                DebitTafsilGuid.Value, tranName, token);
            var ret = new List<ViewSanadDetailCoverBusiness>
            {
                new(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = ReceptionDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.ChequeDrafts,
                    AsTypeDocument = Document.ChequeDrafts,
                    Debit = 0,
                    Credit = _cheque.Price,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.OK,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = $"چک دریافتی انتظامی ({_cheque.BankName} - {_cheque.Number}) ** طرف حساب {debotTafsilAcc.Name}",
                    RDesc = Description,
                    DateMoaser = ReceptionDateM,
                    DetailGuid = ChequeGuid,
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
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                },
                new(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = ReceptionDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.ChequeDrafts,
                    AsTypeDocument = Document.ChequeDrafts,
                    Debit = _cheque.Price,
                    Credit = 0,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.OK,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = $"چک دریافتی انتظامی ({_cheque.BankName} - {_cheque.Number}) ** طرف حساب {debotTafsilAcc.Name}",
                    RDesc = Description,
                    DateMoaser = ReceptionDateM,
                    DetailGuid = ChequeGuid,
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
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                }
            };
            return ret;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Gathers cheques in the ReceiptedEntezami and vosolshode statuses and checks each one that
    /// has a positive SanadNo. If its Sanad cannot be found, the method reloads its Entezami record
    /// and the cheque by the cheque's Guid and saves them again under Acc, so the missing Sanad is
    /// regenerated with its old number. Each save runs in its own transaction, so one failure does
    /// not undo the others, and all results and any exception are gathered in the returned info.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var filter = new ReceptionChequeFilter()
            {
                Status = ENUMCheck.ReceiptedEntezami
            };
            var list = new List<ReceptionCheckReportBusiness>();
            var retList = await ReceptionCheckBusiness.GetAllAsync(contextGuid, filter);
            if (retList is not null && retList.Any()) list.AddRange(retList);

            filter = new ReceptionChequeFilter()
            {
                Status = ENUMCheck.vosolshode
            };
            var retList2 = await ReceptionCheckBusiness.GetAllAsync(contextGuid, filter);
            if (retList2 is not null && retList2.Any()) list.AddRange(retList2);

            if (list is null || !list.Any()) return ret;

            foreach (var item in list)
            {
                ReceptionCheckBusiness cheque = null;
                // A null item or a null SanadNo makes the comparison false, so such entries are
                // skipped; entries whose record or cheque is not found are skipped as well.
                if (item?.SanadNo > 0 && await SanadBusiness.GetAsync(contextGuid, item.SanadNo.Value) is null)
                {
                    var chequeEntezami = await GetAsync(contextGuid, item.Guid);
                    if (chequeEntezami is not null)
                    {
                        cheque = await ReceptionCheckBusiness.GetAsync(contextGuid, item.Guid);
                        if (cheque is not null)
                        {
                            chequeEntezami.SetReception(cheque);
                            ret.AddReturnedValue(await chequeEntezami.SaveAsync(EnSystem.Acc));
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }

        return ret;
    }
}
