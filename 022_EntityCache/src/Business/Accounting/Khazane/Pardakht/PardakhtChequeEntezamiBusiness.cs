/*
 * Records the move of a paid cheque between two accounts, each given as a moein and an optional
 * tafsil, and posts the matching accounting document. The cheque is held in a private field that
 * GetPardakhtChequeAsync loads lazily or SetPardakht sets. That field must be filled before
 * SaveAsync or either document builder runs. SaveAsync draws a document number, takes the two-row
 * document from GenerateSanadAsync and its cover rows from GetSanadCoverListAsync, and saves them.
 * It then writes the number and cashier onto the cheque and saves the cheque and this record, all
 * under one transaction.
 */
using Core.Repository;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane.Pardakht;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Khazane.Pardakht
{
    /// <summary>
    /// برای جابه جایی چک پرداختی از صندوق به حساب جاری طرف حساب بدهکار
    /// </summary>

    public class PardakhtChequeEntezamiBusiness : IPardakhtChequeEntezami, PacketParser.Entities.Interfaces.IHasContext

    {
        #region Properties


        /// <summary>
        /// Cheque being moved. SaveAsync, GenerateSanadAsync and GetSanadCoverListAsync read its
        /// Price, Number, DateSaresid and BankTafsilGuid, so it must be set before they run.
        /// </summary>
        private PardakhtCheckShBusiness _cheque;
        public DateTime Modified { get; set; } = DateTime.Now;
        public Guid ChequeGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid CreditMoeinGuid { get; set; }
        public Guid? CreditTafsilGuid { get; set; }
        public int SanadNo { get; set; }
        public string Description { get; set; }
        public DateTime PardakhtDateM { get; set; } = DateTime.Now;

        public string ContextGuid { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        #endregion

        #region Implicit
        public PardakhtChequeEntezamiBusiness(string contextGuid)
        {

            ContextGuid = contextGuid;
            // A new record starts as EntityChangeSt.New, and nothing in this class changes it
            // afterwards.
            ChangeStatus = EntityChangeSt.New;
        }

        /// <summary>
        /// Loads the cheque by ChequeGuid on first use and caches it in _cheque; when none is
        /// found, a new unsaved cheque with defStatus is cached instead. Once cached, later calls
        /// return that same object, so a different defStatus or a changed ChequeGuid has no effect
        /// until SetPardakht replaces it.
        /// </summary>
        public async Task<PardakhtCheckShBusiness> GetPardakhtChequeAsync(ENCheckSHStatus defStatus, CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (_cheque is null)
                {
                    _cheque = await PardakhtCheckShBusiness.GetAsync(ContextGuid, ChequeGuid, token, tranName);


                }

                // This second check catches the lookup finding nothing.
                if (_cheque is null)
                {
                    _cheque = new PardakhtCheckShBusiness(ContextGuid)
                    {
                        Status = defStatus

                    };
                }

                return _cheque;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown unchanged to the caller.
                Log.Error(e, "");
                throw;
            }

        }


        /// <summary>
        /// Replaces the cached cheque directly; passing null makes the next GetPardakhtChequeAsync
        /// call look it up again.
        /// </summary>
        public void SetPardakht(PardakhtCheckShBusiness value)
        {
            _cheque = value;
        }



        #endregion

        #region Method

        /// <summary>
        /// Reads a stored record by its Guid through the context's cache repository.
        /// </summary>
        public static Task<PardakhtChequeEntezamiBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.PardakhtChequeEntezami.GetAsync(guid, token, tranName);
        }

        #endregion

        #region Sanad
        /// <summary>
        /// Saves the optional document, then the updated cheque, then this record, stopping at the
        /// first error. An empty tranName makes it open and finish its own transaction. Otherwise
        /// it works inside the caller's transaction and leaves finishing it to them. Failures,
        /// thrown ones included, come back in the returned info rather than as exceptions.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            // A fresh Guid string names the transaction this call owns.
            if (autoTran) tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                // A missing cheque is recorded as an error, and the HasError checks below then
                // skip every step that reads _cheque.
                if (_cheque is null) ret.AddError("چک معتبر نمی باشد");
                if (autoTran) ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;



                // The document is built only for the Khazane system and only when the cheque's
                // Aval2re flag is false. Otherwise no document is made, but the cheque and this
                // record are still saved below.
                if (!ret.HasError && !_cheque.Aval2re && system == EnSystem.Khazane)
                {
                    // A SanadNo already above zero is kept; zero or a negative value draws the
                    // next number.
                    if (SanadNo <= 0) SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    var sanad = await GenerateSanadAsync(system, token, tranName);
                    var detCover = await GetSanadCoverListAsync(system, token, tranName);
                    // The cover rows and a link from Document.Cheque to ChequeGuid are saved
                    // together with the document.
                    ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, tranName, detCover, true, new[] { new Tuple<Document, Guid>(Document.Cheque, ChequeGuid) }));
                }




                if (ret.HasError) return ret;


                // The cheque takes this record's SanadNo, which stays as it was when no document
                // was made, and the cashier as its user.
                _cheque.SanadNo = SanadNo;
                _cheque.UserGuid = CashierGuid;
                // A cheque with no MasterGuid is saved under Guid.Empty.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IPardakhtCheckSh.SaveAsync(new List<PardakhtCheckShBusiness> { _cheque }, _cheque.MasterGuid ?? Guid.Empty
                    , 10, token, tranName));
                if (ret.HasError) return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.PardakhtChequeEntezami.SaveAsync(this, 10, token, tranName));

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Only a transaction opened by this call is finished here, and TransactionDestiny
                // is told whether any step failed.
                if (autoTran && transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

            }
            return ret;


        }


        /// <summary>
        /// Builds, without saving, a confirmed, automatic, temporary document with two rows for the
        /// cheque's Price. The first row debits DebitMoeinGuid and DebitTafsilGuid, and the second
        /// credits CreditMoeinGuid and CreditTafsilGuid. A price of 5,000,000 therefore gives a
        /// debit of 5,000,000 and a credit of 5,000,000. DebitTafsilGuid must have a value and must
        /// name an existing tafsil, because .Value and its Name are read for the description.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                var src = ClsCache.GetCache(ContextGuid).Source;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.None, DebitTafsilGuid.Value, tranName, token);
                // A bank that is not found only leaves its name empty in the description; it does
                // not stop the document.
                var bank = await BankBusiness.GetAsync(ContextGuid, _cheque.BankTafsilGuid, token, tranName);
                var Sanad = new SanadBusiness(ContextGuid)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = PardakhtDateM,
                    Description = "چک پرداختی انتظامی (" + bank?.Name + " - " + _cheque.Number + ") ** طرف حساب " + tafsil.Name,
                    Guid = Guid.NewGuid(),
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo,
                    SanadSt = SanadSt.Confirmed,
                    SanadType = SanadType.Automatic,
                    Source = src,
                    UserGuid = CashierGuid,
                    Status = true
                };




                // Rows take ordinals from the document in the order they are created, so the debit
                // row comes first and the credit row second.
                var debit = new Sanad_DetBusiness(ContextGuid, system,ChequeGuid, Document.Cheque, Sanad.NextOrdinal())
                {
                    Credit = 0,
                    Debit = _cheque.Price,
                    DateSarresid = _cheque.DateSaresid,
                    RowDesc = Sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = Sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = _cheque.Number,
                    Status = true,
                };

                await debit.SetMoeinGuidAsync(DebitMoeinGuid);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, "", token);
                await Sanad.AddToListSanadAsync(debit, system, token);




                var credit = new Sanad_DetBusiness(ContextGuid, system,ChequeGuid, Document.Cheque, Sanad.NextOrdinal())
                {
                    Credit = _cheque.Price,
                    Debit = 0,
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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Builds the two cover rows saved alongside the document, or returns null for the Fispina
        /// system. Both rows carry the same debit and credit accounts, SanadNo and description.
        /// They differ only in which side holds the cheque's Price: the first row puts it in
        /// Credit, the second in Debit. The preconditions on DebitTafsilGuid and _cheque are the
        /// same as in GenerateSanadAsync.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                if(system == EnSystem.Fispina) return null;
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.None, DebitTafsilGuid.Value, tranName, token);
                var bank = await BankBusiness.GetAsync(ContextGuid, _cheque.BankTafsilGuid, token, tranName);
                var cDetCover = new List<ViewSanadDetailCoverBusiness>
                {
                    //برداشت
                    new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid =DebitMoeinGuid,
                        DebitTafsilGuid= DebitTafsilGuid,
                        Date=PardakhtDateM,
                        AsGuid=ChequeGuid,
                        AsType=DocumentDet.Cheque,
                        AsTypeDocument=Document.Cheque,
                        Debit=0,
                        Credit=_cheque.Price,
                        CashierGuid=CashierGuid,
                        SanadNo=SanadNo,
                        SanadSt=SanadSt.Confirmed,
                        Id2=0,
                        CreditMoeinGuid =CreditMoeinGuid,
                        CreditTafsilGuid=CreditTafsilGuid,
                        SanadDesc ="چک پرداختی انتظامی ("+bank?.Name + " - "+ _cheque.Number+")" + " ** طرف حساب "+tafsil.Name,
                        RDesc =Description,
                        DateMoaser = PardakhtDateM,
                        DetailGuid= ChequeGuid,
                        Guid=Guid.NewGuid(),
                        DecimalGuid=null,
                        DecimalPrice=0,
                        DecimalQt=0,
                        DepotGuid=null,
                        Modified=DateTime.Now,
                        Price =0,
                        ProductGuid=null,
                        Qt=0,
                        Qt2=0,
                        RBazaryab=0,
                        RDiscount=0,
                        Serial=_cheque.Number,
                        Status=true,
                        VahedGuid=null,

                    } ,


                          //واریزی
                          new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid =DebitMoeinGuid,
                        DebitTafsilGuid= DebitTafsilGuid,
                        Date =PardakhtDateM,
                        AsGuid=ChequeGuid,
                        AsType=DocumentDet.Cheque,
                        AsTypeDocument=Document.Cheque,
                        Debit=_cheque.Price,
                        Credit=0,
                        CashierGuid=CashierGuid,
                        SanadNo=SanadNo,
                        SanadSt=SanadSt.Confirmed,
                        Id2=0,
                        CreditMoeinGuid =CreditMoeinGuid,
                        CreditTafsilGuid= CreditTafsilGuid,
                        SanadDesc ="چک پرداختی انتظامی ("+bank?.Name + " - "+ _cheque.Number+")" + " ** طرف حساب "+tafsil.Name,
                        RDesc =Description,
                        DateMoaser=PardakhtDateM,
                        DetailGuid=ChequeGuid,
                        Guid=Guid.NewGuid(),
                        DecimalGuid=null,
                        DecimalPrice=0,
                        DecimalQt=0,
                        DepotGuid=null,
                        Modified=DateTime.Now,
                        Price =0,
                        ProductGuid=null,
                        Qt=0,
                        Qt2=0,
                        RBazaryab=0,
                        RDiscount=0,
                        Serial=_cheque.Number,
                        Status=true,
                        VahedGuid=null,

                    }
                } ;




                return cDetCover;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        #endregion
    }
}
