/*
 * Records a received cheque as an off-balance ("entezami") entry and, in the accounting system,
 * posts a balancing two-row temporary sanad for it. SaveAsync drives the flow inside one
 * transaction: it numbers and builds the sanad through GenerateSanadAsync, builds its cover rows
 * through GetSanadCoverListAsync, saves the sanad, then the cheque, then this record. The cheque
 * is held in _cheque, which must be set through SetReception or GetReceptionChequeAsync before
 * saving, because the other methods read it directly. FixDataAsync re-runs SaveAsync for stored
 * cheques whose sanad number points to no existing sanad.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Reception;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Khazane.Reception
{
    public class ReceptionChequeEntezamiBusiness : IReceptionChequeEntezami, IHasModified, IHasContext, IHasChangeStatus
    {
        /// <summary>
        /// Cheque this record belongs to; it is filled lazily or by SetReception and is the source
        /// of price, number, bank name and date for every generated row.
        /// </summary>
        private ReceptionCheckBusiness _cheque;
        public Guid ChequeGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }
        /// <summary>
        /// Both dates default to the moment the object is constructed, not the moment it is saved.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;
        public DateTime ReceptionDateM { get; set; } = DateTime.Now;
        public string Description { get; set; }
        public string ContextGuid { get; set; }
        /// <summary>
        /// Starts as New so a freshly constructed record is treated as an insert by whoever reads
        /// the change status.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; } = EntityChangeSt.New;

        public ReceptionChequeEntezamiBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<ReceptionChequeEntezamiBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
            => await ClsCache.GetCache(contextGuid).CacheRepository.ReceptionChequeEntezami.GetAsync(guid, token, tranName);

        /// <summary>
        /// Returns the cached cheque, loading it once by ChequeGuid on first call. If the
        /// repository finds nothing, it creates an unsaved cheque that carries only the context and
        /// defStatus, and caches that instance. Later calls return it without querying again.
        /// </summary>
        public async Task<ReceptionCheckBusiness> GetReceptionChequeAsync(ENUMCheck defStatus, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                if (_cheque == null)
                    _cheque = await ReceptionCheckBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);
                if (_cheque == null)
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
        /// Replaces the cached cheque without checking ChequeGuid, so the caller must pass the
        /// cheque that matches this record.
        /// </summary>
        public void SetReception(ReceptionCheckBusiness value)
        {
            _cheque = value;
        }

        /// <summary>
        /// Saves in a fixed order: sanad, then cheque, then this record, returning early once an
        /// error has been collected. With an empty tranName it opens and finally closes its own
        /// transaction. With a caller-supplied name, the caller owns the transaction and it is left
        /// open here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // A missing cheque becomes an error rather than an exception. Every later use of
                // _cheque sits behind a HasError check, so it is never dereferenced when null.
                if (_cheque == null)
                    ret.AddError("چک معتبر نمی باشد");

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set after the begin call returns, so if beginning throws, the finally block does
                // not try to close a transaction that was never opened.
                transactionHasBeenCreated = true;

                // A sanad is posted only for the accounting system and only when the cheque's
                // Aval2re flag is false. Otherwise the cheque and record are still saved, but
                // without a new sanad.
                if (!ret.HasError && _cheque.Aval2re==false && system == EnSystem.Acc)
                {
                    // A positive SanadNo is reused, which lets a re-save rebuild a lost sanad
                    // under its old number. Zero or negative draws the next number within the same
                    // transaction.
                    if (SanadNo <= 0)
                        SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    var sanad = await GenerateSanadAsync(system, tranName, token);


                    var sanadCoverList = await GetSanadCoverListAsync(system, token, tranName);
                    // The Document.RPayment/ChequeGuid tuple ties the saved sanad to this cheque
                    // as its source document.
                    ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, true, tranName, sanadCoverList,
                        new Tuple<Document, Guid>(Document.RPayment, ChequeGuid)));
                }

                if (ret.HasError) return ret;
                // The cheque is stamped with the sanad number and with the cashier as its user
                // before it is saved, so the two stay linked even when no sanad was generated in
                // this call.
                _cheque.SanadNo = SanadNo;
                _cheque.UserGuid = CashierGuid;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReceptionCheckRepository.SaveAsync(new List<ReceptionCheckBusiness> { _cheque }, _cheque.MasterGuid ?? Guid.Empty, 1, token, tranName));
                if (ret.HasError)
                    return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.ReceptionChequeEntezami.SaveAsync(this, 1, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // The owned transaction is handed the error flag, so ClsCache.TransactionDestiny
                // can close it according to the outcome. The non-short-circuit & still evaluates
                // both operands, and they are plain booleans.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true));

            }
            return ret;
        }

        /// <summary>
        /// Builds an unsaved temporary sanad of type RPaymentSanad with exactly two rows for the
        /// cheque amount. DebitTafsilGuid must have a value, since .Value throws otherwise. The
        /// debit party's name is read to build the description.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, string tranName, CancellationToken token)
        {
            try
            {
                var source = ClsCache.GetCache(ContextGuid).Source;
                var debitTafsil = await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem), DebitTafsilGuid.Value, tranName, token);
                var Sanad = new SanadBusiness(ContextGuid)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = ReceptionDateM,
                    Description = "چک دریافتی انتظامی (" + _cheque.BankName + " - " + _cheque.Number + ") ** طرف حساب " + debitTafsil.Name,
                    Guid = Guid.NewGuid(),
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo,
                    SanadSt = PacketParser.Entities.SanadSt.Movaghat,
                    SanadType = PacketParser.Entities.SanadType.RPaymentSanad,
                    Source = source,
                    UserGuid = CashierGuid,
                    Status = true
                };

                // NextOrdinal is taken before each row is added, so the debit row gets the first
                // ordinal and the credit row the next. For a cheque of 5,000,000, this row carries
                // Debit 5,000,000 and Credit 0 on the debit moein/tafsil.
                var debit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid, Document.RPayment, Sanad.NextOrdinal())
                {
                    Credit = Decimal.Zero,
                    Debit = _cheque.Price,
                    DateSarresid = _cheque.Date,
                    RowDesc = Sanad.Description,
                    Guid = System.Guid.NewGuid(),
                    MasterGuid = Sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = _cheque.Number,
                    Status = true,
                };
                // Accounts are set through the async setters after construction rather than in the
                // initializer.
                await debit.SetMoeinGuidAsync(DebitMoeinGuid);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, "", token);
                await Sanad.AddToListSanadAsync(debit, system, token);


                // The mirror row, Credit 5,000,000 and Debit 0 on the credit moein/tafsil, makes
                // the sanad balance to zero.
                var credit = new Sanad_DetBusiness(ContextGuid, system, ChequeGuid,
                    Document.RPayment, Sanad.NextOrdinal())
                {
                    Credit = _cheque.Price,
                    Debit = Decimal.Zero,
                    DateSarresid = _cheque.Date,
                    RowDesc = Sanad.Description,
                    Guid = System.Guid.NewGuid(),
                    MasterGuid = Sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = _cheque.Number,
                    Status = true
                };
                await credit.SetMoeinGuidAsync(CreditMoeinGuid);
                await credit.SetTafsilGuidAsync(CreditTafsilGuid, "", token);
                await Sanad.AddToListSanadAsync(credit, system, token);
                return Sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Produces two cover rows describing the same posting for the sanad save: the first
        /// carries the credit amount and the second the debit amount. Each row holds both account
        /// pairs and zeroes every product, quantity and warehouse field. For Pos it returns null
        /// instead of a list. DebitTafsilGuid must have a value.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                if (system == EnSystem.Pos)
                    return null;

                var debitTafsil = await TafsilBusiness.GetAsync(ContextGuid, default(EnSystem), DebitTafsilGuid.Value, tranName, token);

                // The description text is built the same way as in GenerateSanadAsync, so the
                // cover rows and sanad rows carry identical text.
                var cover = new List<ViewSanadDetailCoverBusiness>();
                cover.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = ReceptionDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.RPaymentDet,
                    AsTypeDocument = Document.RPayment,
                    Debit = Decimal.Zero,
                    Credit = _cheque.Price,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = "چک دریافتی انتظامی (" + _cheque.BankName + " - " + _cheque.Number + ") ** طرف حساب " + debitTafsil.Name,
                    RDesc = Description,
                    DateMoaser = ReceptionDateM,
                    DetailGuid = ChequeGuid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = Decimal.Zero,
                    DecimalQt = decimal.Zero,
                    DepotGuid = null,
                    Modified = DateTime.Now,
                    Price = Decimal.Zero,
                    ProductGuid = null,
                    Qt = Decimal.Zero,
                    Qt2 = Decimal.Zero,
                    RBazaryab = Decimal.Zero,
                    RDiscount = Decimal.Zero,
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                });

                cover.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = ReceptionDateM,
                    AsGuid = ChequeGuid,
                    AsType = DocumentDet.RPaymentDet,
                    AsTypeDocument = Document.RPayment,
                    Debit = _cheque.Price,
                    Credit = Decimal.Zero,
                    CashierGuid = CashierGuid,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.Movaghat,
                    Id2 = 0,
                    CreditMoeinGuid = CreditMoeinGuid,
                    CreditTafsilGuid = CreditTafsilGuid,
                    SanadDesc = "چک دریافتی انتظامی (" + _cheque.BankName + " - " + _cheque.Number + ") ** طرف حساب " + debitTafsil.Name,
                    RDesc = Description,
                    DateMoaser = ReceptionDateM,
                    DetailGuid = ChequeGuid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = Decimal.Zero,
                    DecimalQt = decimal.Zero,
                    DepotGuid = null,
                    Modified = DateTime.Now,
                    Price = Decimal.Zero,
                    ProductGuid = null,
                    Qt = Decimal.Zero,
                    Qt2 = Decimal.Zero,
                    RBazaryab = Decimal.Zero,
                    RDiscount = Decimal.Zero,
                    Serial = _cheque.Number,
                    Status = true,
                    VahedGuid = null
                });

                return cover;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #region Tools

        /// <summary>
        /// Repairs cheques in the Ramz and EbtalBarRamz statuses whose stored sanad number has no
        /// matching sanad. Errors from every item are gathered into one result, and an exception
        /// stops the loop and is added to that result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var list = new List<ReceptionCheckReportBusiness>();
                var filter = new ReceptionChequeFilter
                {
                    Status = ENUMCheck.Ramz
                };
                // Two queries, one per status, are merged into one list. A null or empty result
                // from either is simply skipped.
                var returned = await ReceptionCheckBusiness.GetAllAsync(contextGuid, filter);
                if (returned != null && returned.Any())
                    list.AddRange(returned);

                filter = new ReceptionChequeFilter
                {
                    Status = ENUMCheck.EbtalBarRamz
                };
                var returnedEbtal = await ReceptionCheckBusiness.GetAllAsync(contextGuid, filter);
                if (returnedEbtal != null && returnedEbtal.Any())
                    list.AddRange(returnedEbtal);
                if (list == null || !list.Any()) return res;
                foreach (var item in list)
                {
                    // Only cheques with a positive sanad number are checked. A cheque without one
                    // was never posted, so there is nothing missing to rebuild.
                    if (item?.SanadNo > 0)
                        if (await SanadBusiness.GetAsync(contextGuid, item.SanadNo.Value) == null)
                        {
                            // The entezami record is looked up by the cheque's own guid, so both
                            // share the same key.
                            var chequeEntezami =
                                await GetAsync(contextGuid, item.Guid);
                            if (chequeEntezami != null)
                            {
                                var cheque =
                                    await ReceptionCheckBusiness.GetAsync(contextGuid, item.Guid);
                                if (cheque != null)
                                {
                                    // SaveAsync reads only _cheque, so the freshly loaded cheque
                                    // must be attached before saving. No tranName is passed, so
                                    // each repaired cheque commits or fails in its own
                                    // transaction, independent of the others.
                                    chequeEntezami.SetReception(cheque);
                                    res.AddReturnedValue(await chequeEntezami.SaveAsync(EnSystem.Acc));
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

            return res;
        }


        #endregion
    }
}
