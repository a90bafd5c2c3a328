/*
 * Cancels a received cheque and returns the resulting SanadBusiness inside a result object that
 * also collects errors. It refuses when the cheque already has operations, opens a transaction
 * when the caller passes no name, then picks a path from the reception cheque's Aval2re and
 * IsEnteghali flags and the cache Source. The server-side paths force the cheque status to
 * bargashti and then either remove the cheque's sanad, adjust the opening sanad, or remove the
 * cheque from its reception master, returning without saving an operation. Every other path saves
 * a new operation that produces a sanad, forces the status, and stores the sanad number on the
 * operation.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities.Interfaces.Accounting.Sanad;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    #region ChequeMOperation

    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
	{
        /// <summary>
        /// An empty tranName means this method owns the transaction; otherwise all reads and writes
        /// join the caller's transaction and the caller decides its outcome.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> EbtalAsync(String contextGuid, ChequeMOperationConfig config, CancellationToken token = default, String tranName = "",EnSystem system= EnSystem.ErpAccounting)
        {
            var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
			// When the method owns the transaction, it names it with a fresh Guid string so the
			// begin call and TransactionDestiny refer to the same one.
			var autoTran = String.IsNullOrEmpty(tranName);
			if (autoTran)
			{
			tranName = Guid.NewGuid().ToString();
			}
			// This flag keeps the finally block from finishing a transaction that was never begun,
			// for example when existing operations cause an early return.
			var transactionHasBeenCreated = false;
			try
			{
			// These defaults hold only when the cheque has no earlier operation.
			Int32 ordinal = 1;//by default ordinal is 1, until new operation is created
			ENUMCheck oldState = ENUMCheck.Risu;
            ENSource source = ClsCache.GetCache(contextGuid).Source;
            // Any existing operation for this cheque blocks the cancellation.
            var operations = await GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = config.ChequeGuid}, token);
            if (operations != null && operations.Count() != 0)
            {
                // ErpAccounting gets an error result it can show to the user; other systems get an
                // exception, which the catch below also turns into an error in res.
                if (config.System==EnSystem.ErpAccounting)
                {
                    res.AddError($"به دلیل وجود عملیات دیگر، شما قادر به ابطال چک جاری نمی باشید \r\nلطفا از منوی لیست عملیات های چک، عملیات های چک را حذف، و سپس اقدام به ابطال چک نمایید");
                    return res;
                }
                throw new InvalidOperationException($"OperationCount:{operations?.Count() ?? 0} must be unique");
            }
            // Only ErpAccounting falls back to the current cashier; other systems must set
            // CashierGuid, because the operation below reads its Value.
            if (config.CashierGuid == null && config.System == EnSystem.ErpAccounting)
                config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
            if (autoTran)
            {
                res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
			}
			transactionHasBeenCreated = true;
            // The last operation is read inside the transaction; if its Ordinal is 3, the new one
            // gets 4 and takes that operation's NewState as its OldState.
            var lastOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token,tranName);
            if (lastOperation!=null)
            {
                ordinal = lastOperation.Ordinal + 1;
                oldState = lastOperation.NewState;
            }
            // The reception cheque's debit accounts become the new operation's credit side.
            var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid,token,tranName);
            var op = new ChequeMOperationBusiness(contextGuid)
            {
                Avale2re_Transfer = null,
                CashierGuid = config.CashierGuid.Value,
                DateM = config.DateM,
                ContextGuid = contextGuid,
                CreditMoeinGuid = receptionCheque.DebitMoeinGuid,
                CreditTafsilGuid = receptionCheque.DebitTafsilGuid,
                DateSabt = config.DateM,
                Guid = config.Guid == null ? Guid.NewGuid() : config.Guid.Value,
                GuidCheque = config.ChequeGuid,
                IsCreditTafsilAffective = false,
                IsDebitTafsilAffective = true,
                Modified = DateTime.Now,
                NewState = ENUMCheck.bargashti,
                OldState = oldState,
                Ordinal = (Int16)ordinal,
                SanadNO = config.SanadNo,
                SanadSt = SanadSt.Movaghat,
                Status = true,
				Description = "",
                SanadDesc = config.SanadDesc,
                StatusId= config.SanadStatusId,
            };
            // Without a supplied description, one is built from the cheque number, bank name and
            // due date.
            if (String.IsNullOrEmpty(op.SanadDesc))
                op.SanadDesc = $"ابطال چک ({receptionCheque?.Number }) {receptionCheque?.BankName } سررسید {receptionCheque?.DateSh}";
            if (receptionCheque.Aval2re)
            {
                if (source == ENSource.Server && receptionCheque.IsEnteghali == false)
                { 
                        //آوال جمع معمولی
                        var cfg = new ViewChequeMForceUpdateConfig
                        {
                            ChequeGuid = config.ChequeGuid,
                            Status = ENUMCheck.bargashti
                        };
                        // The status is forced before the sanad is removed, and an error here
                        // stops the method before any removal.
                        res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(cfg, token,tranName));
                        if (res.HasError)
                            return res;
                        // A null SanadNo becomes 0 through GetValueOrDefault.
                        var sanadT = await SanadBusiness.GetAsync(contextGuid, receptionCheque.SanadNo.GetValueOrDefault(),token, tranName);
						
						if (sanadT!=null)
                        {
                            res.AddReturnedValue(await sanadT.RemoveAsync(config.System, 10, tranName,token, null, Tuple.Create(Document.Sanad, sanadT.Guid)));
                        }
                        // This path never saves a ChequeMOperation.
                        return res;
                }
                else if (source == ENSource.Server && receptionCheque.IsEnteghali == true)
				{
                        // The cheque's moein and its CreditA2re moein are loaded so their rows can
                        // be found in the opening sanad.
                        var moeinCheque = await MoeinBusiness.GetAsync(contextGuid, receptionCheque.DebitMoeinGuid,tranName,token);
                        var moeinSarmaye = await MoeinBusiness.GetAsync(contextGuid, receptionCheque.CreditA2reMoeinGuid.Value,tranName,token);
                        // Tafsil-level turnover for the cheque moein's code is narrowed to
                        // Sanad_Eftetahiye and Sanad_Op entries.
                        var sanadDataList = await SanadBusiness.GetAllGardeshSanadAsync(contextGuid, ENHesabLevel.Tafsil, null, null, 0, 0, moeinCheque.Code);
                        var defaultSanads = sanadDataList?.Where(q => (Document)q.AsType == Document.Sanad_Eftetahiye || (Document)q.AsType == Document.Sanad_Op).ToList();
						// The adjustment runs only when exactly one such sanad exists; with none
						// or several, nothing changes and the method still returns.
						if ((defaultSanads?.Count ?? 0) == 1)
						{
							var sanadEftetahiye = await SanadBusiness.GetAsync(contextGuid, defaultSanads.Single().AsGuid, token,tranName);
							// Single requires exactly one row for the cheque moein in that sanad.
							var detCheque = sanadEftetahiye.ListSanad_Det.Single(q => q.MoeinGuid == moeinCheque.Guid);
							// The cheque row must be a debit covering the price; a debit of 5,000
							// with a price of 2,000 leaves 3,000.
							if (detCheque.Credit > 0)
							{
								throw new InvalidOperationException($"در سند افتتاحیه باید حساب {moeinCheque.Name} بدهکار باشد در صورتیکه به میزان {detCheque.Credit:N0} بستانکار است");
							}
							else if (detCheque.Debit < receptionCheque.Price)
							{
								throw new InvalidOperationException($"در سند افتتاحیه باید حساب {moeinCheque.Name} میزان مبلغ بدهی ({detCheque.Debit:N0}) کمتر از {receptionCheque.Price :N0} می باشد");
							}
							else
								detCheque.Debit = detCheque.Debit - receptionCheque.Price;

						    // If the opening sanad has no row for the CreditA2re moein, one is
						    // created with zero debit and added to the sanad.
						    var detSarmaye = sanadEftetahiye.ListSanad_Det.FirstOrDefault(q => q.MoeinGuid == moeinSarmaye.Guid);
                            if (detSarmaye==null)
                            {
								detSarmaye = new Sanad_DetBusiness(contextGuid, config.System, sanadEftetahiye.Guid, Document.Sanad_Op, sanadEftetahiye.NextOrdinal())
								{
									Debit = 0,
									RowDesc = "سند افتتاحیه",
									Guid = Guid.NewGuid(),
									MasterGuid = sanadEftetahiye.Guid,
									Modified = DateTime.Now,
								};
                                await detSarmaye.SetMoeinGuidAsync(moeinSarmaye.Guid,token, tranName);
                                await detSarmaye.SetTafsilGuidAsync(receptionCheque.CreditA2reTafsilGuid,tranName, token);
                                await sanadEftetahiye.AddToListSanadAsync(detSarmaye,config.System, token);
							}
                            // The price moves off the capital row's debit. For example, a debit of
                            // 3,000 with a price of 1,000 leaves a debit of 2,000. When the debit
                            // is zero, the price is added to the credit instead.
                            if (detSarmaye.Debit > 0 && detSarmaye.Debit > receptionCheque.Price)
                            {
                                detSarmaye.Debit -= receptionCheque.Price;
							}
							else if (detSarmaye.Debit > 0 && detSarmaye.Debit <= receptionCheque.Price)
							{
								// A debit of 800 against a price of 1,000 sets the credit to 200
								// and the debit to 0; this assigns the credit and does not add to
								// it.
								detSarmaye.Credit = receptionCheque.Price - detSarmaye.Debit;
								detSarmaye.Debit = 0;
							}
                            else
                            {
								detSarmaye.Credit += receptionCheque.Price;
							}
						    // The opening sanad is saved with its cover list, and that result goes
						    // into res.
						    var config1 = await sanadEftetahiye.GetSanadCoverListAsync(config.System);
							res.AddReturnedValue(await sanadEftetahiye.SaveAsync(config.System, token, false, tranName, config1, true, new[] { Tuple.Create(Document.Sanad_Op, sanadEftetahiye.Guid) }));
						}
						return res;
					}
                    else//قوه قضاییه
                        op.DebitMoeinGuid = receptionCheque.CreditA2reMoeinGuid.Value;
                        // Only the non-server case reaches here, so the operation's debit side
                        // comes from the reception cheque's CreditA2re accounts.
                        op.DebitTafsilGuid = receptionCheque.CreditA2reTafsilGuid;
                }

                else
                {
                    // For cheques without Aval2re, the reception master supplies the debit account
                    // or is itself updated.
                    var rec = await receptionCheque.GetReceptionMasterAsync(config.System,token,tranName);
			            if (source == ENSource.Server)
						{
                            rec.RemoveFromDetList(receptionCheque);
                            // The master is removed when every one of its sums is zero after the
                            // cheque leaves it; otherwise it is saved without the cheque.
                            if (rec.Sum == 0 && rec.SumBank == 0 && rec.SumNaghd==0 && rec.SumCheck == 0 && rec.SumEnteghal == 0)
                        res.AddReturnedValue(await rec.RemoveAsync(config.System, true, 10, token, tranName));
                            else
                        res.AddReturnedValue(await rec.SaveAsync(config.System, false, Priority.Normal, true, "", "", 60 * 1000, false, 10, tranName, token));
                        return res;
						}
						// Off the server, the debit moein comes from the master, or from the
						// CLSMoein9 default when the master is null.
						op.DebitMoeinGuid = rec?.MoeinGuid ?? PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein9;
						op.DebitTafsilGuid = rec?.TafsilGuid;
				}
            // Saving the operation creates its sanad, which comes back in o.value.
            var o = await op.SaveAsync(config.System, true, token, true, 10, tranName);
			res.AddReturnedValue(o);
            if (res.HasError)
				return res;
            var sanad = o.value;
			res.value = sanad;
			var cfg2 = new ViewChequeMForceUpdateConfig
			{
				ChequeGuid = config.ChequeGuid,
				Status = ENUMCheck.bargashti
			};
            // The status is forced only after the operation saved without error.
            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(cfg2, token, tranName));
			if (res.HasError)
				return res;
			// The new sanad's number is read and written to the saved operation.
			res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token,tranName), token, tranName));
            }
			catch (Exception ex)
			{
				// Exceptions are logged and added to res, so callers see failures in the result
				// rather than as thrown exceptions.
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				// Only a transaction this method began is handed to TransactionDestiny, together
				// with the error flag.
				if (autoTran && transactionHasBeenCreated)
				{
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
				}
			}
			return res;
        }
	}

	#endregion
}
