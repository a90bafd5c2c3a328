/*
 * Records a payment cheque against a pair of debit and credit account references, and saves it, in
 * some cases with a two-row accounting voucher. The cheque is held in _cheque, which
 * GetPardakhtChequeAsync or SetPardakht must fill before SaveAsync, GenerateSanadAsync or
 * GetSanadCoverListAsync run. SaveAsync begins a transaction when no tranName is given. For the
 * Storeroom system it builds the voucher through GenerateSanadAsync and its cover rows through
 * GetSanadCoverListAsync. It then saves the cheque stamped with the voucher number and cashier,
 * saves this record, and passes the error flag to ClsCache.TransactionDestiny to settle any
 * transaction it began.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Pardakht;
using Serilog;

namespace EntityCache.Business.Accounting.Khazane.Pardakht;

public class PardakhtChequeEntezamiBusiness : IPardakhtChequeEntezami
{

    public DateTime Modified { get; set; } = DateTime.Now;
    #region Props

    public Guid ChequeGuid { get; set; }

    public Guid CashierGuid { get; set; }

    public Guid DebitMoeinGuid { get; set; }

    public Guid? DebitTafsilGuid { get; set; }

    public Guid CreditMoeinGuid { get; set; }

    public Guid? CreditTafsilGuid { get; set; }

    public int SanadNo { get; set; }

    public DateTime PardakhtDateM { get; set; } = DateTime.Now;

    public string Description { get; set; }

    public string ContextGuid { get; set; }

    public EntityChangeSt ChangeStatus { get; set; }

    #endregion Props
    /// <summary>
    /// Cheque shared by every method. GetPardakhtChequeAsync fills it lazily and SetPardakht sets
    /// it directly. GenerateSanadAsync and GetSanadCoverListAsync dereference it, so it has to be
    /// set before they run.
    /// </summary>
    PardakhtCheckShBusiness _cheque;


    #region Functions

    /// <summary>
    /// New records start as EntityChangeSt.New. The context string picks the ClsCache instance that
    /// every later lookup and save uses.
    /// </summary>
    public PardakhtChequeEntezamiBusiness(string contextGuid)
    {
        this.ContextGuid = contextGuid;
        this.ChangeStatus = EntityChangeSt.New;
    }

    /// <summary>
    /// Loads the cheque by ChequeGuid on the first call only; if the repository returns none, a
    /// blank cheque with defStatus is created instead. The result is cached, so later calls return
    /// the same instance even if ChequeGuid changes, and defStatus is then ignored. Errors are
    /// logged and rethrown.
    /// </summary>
    public async Task<PardakhtCheckShBusiness> GetPardakhtChequeAsync(ENCheckSHStatus defStatus, CancellationToken token = default, string tranName = "")
    {
        try
        {
            if (_cheque == null)
            {
                _cheque = await PardakhtCheckShBusiness.GetAsync(this.ContextGuid, ChequeGuid, token, tranName);
            }

            if (_cheque == null)
            {
                _cheque = new PardakhtCheckShBusiness(this.ContextGuid) { Status = defStatus };
            }

            return _cheque;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Replaces the cached cheque without any lookup, so the next GetPardakhtChequeAsync returns
    /// this value.
    /// </summary>
    public void SetPardakht(PardakhtCheckShBusiness value)
    {
        _cheque = value;
    }

    /// <summary>
    /// Reads the record by its Guid from the cache repository of the given context.
    /// </summary>
    public static Task<PardakhtChequeEntezamiBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.PardakhtChequeEntezami.GetAsync(guid, token, tranName);
    }
    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
    {
        // An empty tranName means this call owns the transaction: it makes a fresh name, begins
        // the transaction and settles it in finally.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
        {
            tranName = Guid.NewGuid().ToString();
        }

        var ret = new ReturnedSaveFuncInfo();
        bool transactionHasBeenCreated = false;
        try
        {
            if (_cheque == null)
            {
                // A missing cheque is recorded as an error. The HasError checks below then skip
                // the voucher and return before _cheque is dereferenced.
                ret.AddError("چک معتبر نمی باشد");
            }

            if (autoTran)
            {
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Finished);
            }
            // Set after the begin call, so if BeginTransactionAsync throws, finally does not try
            // to settle a transaction that never started. It is also set for caller-owned
            // transactions, but finally ignores those because autoTran is false.
            transactionHasBeenCreated = true;

            //ساخت سند حسابداری 
            if (!ret.HasError && !_cheque.Aval2re && system == EnSystem.Storeroom)
            {
                // A voucher number is drawn inside the same transaction only when none is
                // assigned, so a resave keeps the existing number.
                if (SanadNo <= 0)
                    SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);

                SanadBusiness sanad = await GenerateSanadAsync(system, token, tranName);
                var coverRows = await GetSanadCoverListAsync(system, token, tranName);
                // The voucher is saved together with its cover rows and a link from the
                // PardakhtCheckSh document to this cheque.
                ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, true, tranName, coverRows, new[] { new Tuple<Document, Guid>(Document.PardakhtCheckSh, ChequeGuid) }), ReturnedState.Finished);
            }

            if (ret.HasError)
            {
                return ret;
            }

            // The cheque takes the current SanadNo, which keeps its earlier value when no voucher
            // was built, for example for a system other than Storeroom.
            _cheque.SanadNo = SanadNo;
            _cheque.UserGuid = CashierGuid;
            // Saved as a one-item list; a cheque without a MasterGuid is saved under Guid.Empty.
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakhtCheckSh.SaveAsync(new List<PardakhtCheckShBusiness> { _cheque }, _cheque.MasterGuid ?? Guid.Empty, 1, token, tranName), ReturnedState.Finished);

            if (ret.HasError)
            {
                return ret;
            }
            // This record is saved last, and only after the voucher and cheque saves reported no
            // error.
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PardakhtChequeEntezami.SaveAsync(this, 1, token, tranName), ReturnedState.Finished);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            // Only a transaction begun here is settled. ret.HasError tells TransactionDestiny how
            // to settle it, and its own outcome is added to ret.
            if (autoTran && transactionHasBeenCreated)
            {
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Finished);
            }
        }

        return ret;
    }
    /// <summary>
    /// Builds an unsaved voucher with two rows of equal amount. The debit row puts the cheque price
    /// on DebitMoeinGuid/DebitTafsilGuid, and the credit row puts the same price on
    /// CreditMoeinGuid/CreditTafsilGuid, so a 5,000,000 cheque gives Debit 5,000,000 on one row and
    /// Credit 5,000,000 on the other. DebitTafsilGuid must have a value, because .Value throws
    /// InvalidOperationException otherwise. The description joins the bank name (empty when no bank
    /// is found), the cheque number and the counterparty name.
    /// </summary>
    public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
    {
        try
        {
            ENSource sys = ClsCache.GetCache(ContextGuid).Source;

            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, 0, DebitTafsilGuid.Value, tranName, token);
            var Bank = await BankBusiness.GetAsync(ContextGuid, _cheque.BankTafsilGuid, token, tranName);
            var Sanad = new SanadBusiness(ContextGuid, 0)
            {
                ChangeStatus = EntityChangeSt.New,
                ContextGuid = ContextGuid,
                DateM = PardakhtDateM,
                Description = "چک پرداختی انتظامی (" + Bank?.Name + " - " + _cheque.Number + ") ** طرف حساب " + tafsil.Name,
                Guid = Guid.NewGuid(),
                IsTemp = true,
                Modified = DateTime.Now,
                SanadNo = SanadNo,
                SanadSt = SanadSt.SetMoeinGuidByDocument,
                SanadType = SanadType.Confirmational,
                Source = sys,
                UserGuid = CashierGuid,
                Status = true
            };

            //ردیف بدهکار
            var debit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid, Document.PardakhtCheckSh, Sanad.NextOrdinal())
            {
                Credit = 0M,
                Debit = _cheque.Price,
                DateSarresid = _cheque.DateSaresid,
                RowDesc = Sanad.Description,
                Guid = Guid.NewGuid(),
                MasterGuid = Sanad.Guid,
                Modified = DateTime.Now,
                Serial = _cheque.Number,
                Status = true,
            };

            // Each row's account and counterparty are set before the row is added to the voucher.
            await debit.SetMoeinGuidAsync(DebitMoeinGuid);
            await debit.SetTafsilGuidAsync(DebitTafsilGuid, "", token);
            await Sanad.AddToListSanadAsync(debit, system, token);

            //ردیف بستانکار
            var credit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid, Document.PardakhtCheckSh, Sanad.NextOrdinal())
            {
                Credit = _cheque.Price,
                Debit = 0M,
                DateSarresid = _cheque.DateSaresid,
                RowDesc = Sanad.Description,
                Guid = Guid.NewGuid(),
                MasterGuid = Sanad.Guid,
                Modified = DateTime.Now,
                Serial = _cheque.Number,
                Status = true,
            };

            await credit.SetMoeinGuidAsync(CreditMoeinGuid);
            await credit.SetTafsilGuidAsync(CreditTafsilGuid, "", token);
            await Sanad.AddToListSanadAsync(credit, system, token);

            return Sanad;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
    /// <summary>
    /// Returns null for the Accounting system. Otherwise it returns two cover rows that mirror the
    /// voucher: the first carries the cheque price as credit and the second as debit. Both rows
    /// hold both account pairs, SanadNo and the cheque number, with every quantity, price and
    /// product field zero or null. SaveAsync calls this only for Storeroom and after SanadNo is
    /// assigned, so the rows carry the final number.
    /// </summary>
    public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
    {
        try
        {
            if (system == EnSystem.Accounting)
                return null;

            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, 0, DebitTafsilGuid.Value, tranName, token);
            var Bank = await BankBusiness.GetAsync(ContextGuid, _cheque.BankTafsilGuid, token, tranName);

            var result = new List<ViewSanadDetailCoverBusiness>()
            {
                new ViewSanadDetailCoverBusiness(this.ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = this.PardakhtDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.PardakhtCheckSh,
                    AsTypeDocument = Document.PardakhtCheckSh,
                    Debit = 0M,
                    Credit = _cheque.Price,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.SetMoeinGuidByDocument,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = "چک پرداختی انتظامی (" + Bank?.Name + " - " + _cheque.Number + ") ** طرف حساب " + tafsil.Name,
                    RDesc = this.Description,
                    DateMoaser = this.PardakhtDateM,
                    DetailGuid = this.ChequeGuid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = 0M,
                    DecimalQt = 0M,
                    DepotGuid = null,
                    Modified = DateTime.Now,
                    Price = 0M,
                    ProductGuid = null,
                    Qt = 0M,
                    Qt2 = 0M,
                    RBazaryab = 0M,
                    RDiscount = 0M,
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                },
                new ViewSanadDetailCoverBusiness(this.ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = this.PardakhtDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.PardakhtCheckSh,
                    AsTypeDocument = Document.PardakhtCheckSh,
                    Debit = _cheque.Price,
                    Credit = 0M,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.SetMoeinGuidByDocument,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = "چک پرداختی انتظامی (" + Bank?.Name + " - " + _cheque.Number + ") ** طرف حساب " + tafsil.Name,
                    RDesc = this.Description,
                    DateMoaser = this.PardakhtDateM,
                    DetailGuid = this.ChequeGuid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = 0M,
                    DecimalQt = 0M,
                    DepotGuid = null,
                    Modified = DateTime.Now,
                    Price = 0M,
                    ProductGuid = null,
                    Qt = 0M,
                    Qt2 = 0M,
                    RBazaryab = 0M,
                    RDiscount = 0M,
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                }
            };

            return result;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
    #endregion Functions
}
