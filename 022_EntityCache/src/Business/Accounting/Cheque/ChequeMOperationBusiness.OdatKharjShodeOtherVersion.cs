/*
 * Records the return of a cheque as a new cheque operation and posts the resulting sanad. Each
 * method runs inside a named transaction, creating and finishing it only when the caller passes no
 * name. It numbers the new operation after the cheque's last one and builds it from the config and
 * related payment or reception records. It then saves it to obtain a SanadBusiness, forces the
 * cached cheque view to the new status, and writes the sanad number back onto the stored
 * operation. Errors are gathered in the returned result rather than thrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Ninject;
using Serilog;

namespace EntityCache.Business.Accounting.Cheque
{
	public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
	{
        /// <summary>
        /// Finds the payment that spent the cheque through its first PardakhtCheckM row. With no
        /// payment, it removes the old operation and creates nothing. On a Client2Server source it
        /// edits the payment instead of saving an operation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatKharjShodeAsync(string contextGuid, ChequeMOperationConfig config, ChequeMOperationBusiness oldOperation = null, CancellationToken token = default, string tranName = "")
		{
			var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
			// An empty tranName means this method owns the transaction: it invents a Guid name and
			// settles it in finally. A caller that passes a name keeps control of begin and end.
			bool autoTran = string.IsNullOrEmpty(tranName);

			if (autoTran)
				tranName = Guid.NewGuid().ToString();

			// Stays false if BeginTransactionAsync throws, so finally never settles a transaction
			// that was not begun.
			bool transactionHasBeenCreated = false;
			try
			{
				int ordinal = 1;
				// Defaults for a cheque with no prior operation: ordinal 1 and previous state
				// Mojod.
				ENUMCheck? oldState = ENUMCheck.Mojod;
				var source = ClsCache.GetCache(contextGuid).Source;


                // Only for the Taraz system is a missing cashier filled with the current cashier.
                if (!config.CashierGuid.HasValue && config.System == EnSystem.Taraz)
					config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

				if (autoTran)
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
				transactionHasBeenCreated = true;

				// A caller may hand in the last operation it already loaded; otherwise it is
				// looked up by cheque and config guid.
				if (oldOperation == null)
					oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, token: token, tranName: tranName);

				if (oldOperation != null)
				{
					// A last operation with Ordinal 3 and NewState X gives this one Ordinal 4 and
					// OldState X.
					ordinal = oldOperation.Ordinal + 1;
					oldState = oldOperation.NewState;
				}

				var lpardakhtMCheck = await PardakhtCheckMBusiness.GetAllAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
				var pardakhtCheque = lpardakhtMCheck?.FirstOrDefault();
				var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtCheque?.MasterGuid ?? Guid.Empty, true, token: token, tranName: tranName);
				// When no payment is found, the last operation is removed with CheckReturnJari
				// unless it is flagged Avale2re_Transfer, and the method returns without a new
				// operation.
				if (pardakht == null)
				{
					if (!(oldOperation?.Avale2re_Transfer ?? false))
						res.AddReturnedValue(await oldOperation.RemoveAsync(config.System, false, ENUMCheck.CheckReturnJari, token: token, tranName: tranName));

					return res;
				}

				var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);

				var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
				// The credit side comes from the payment's moein and tafsil. The debit side comes
				// from the reception cheque, or from the reception defaults in local settings when
				// there is none. The new state is Mojod.
				var st = new ChequeMOperationBusiness(contextGuid);
				st.Avale2re_Transfer = null;
				st.CashierGuid = config.CashierGuid.Value;
				st.DateM = config.DateM;
				st.ContextGuid = contextGuid;
				st.CreditMoeinGuid = pardakht.MoeinGuid;
				st.CreditTafsilGuid = pardakht.TafsilGuid;
				st.DateSabt = config.DateM;
				st.Guid = config.Guid ?? Guid.NewGuid();
				st.GuidCheque = config.ChequeGuid;
				st.IsCreditTafsilAffective = true;
				st.IsDebitTafsilAffective = true;								
				st.Modified = DateTime.Now;
				st.NewState = ENUMCheck.Mojod;
				st.OldState = oldState;
				st.Ordinal = (short)ordinal;
				st.SanadNO = config.SanadNo;
				st.SanadSt = SanadSt.Qatei;
				st.Status = true;
				st.Description = config.Description;

				st.DebitMoeinGuid = receptionCheque?.DebitMoeinGuid ?? setting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
				st.DebitTafsilGuid = receptionCheque?.DebitTafsilGuid ?? setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
				st.SanadDesc = config.SanadDesc;
				// Unlike OdatEntezamiAsync, this operation is saved with IsSanadAffective false.
				st.IsSanadAffective = false;
				st.StatusId = config.SanadStatusId;
                // Without a reception cheque, Price keeps its default.
                if (receptionCheque != null)
                    st.Price = receptionCheque.Price;
                var op = st;

				// Without a description from config, one is built from the cheque number, bank
				// name and due date.
				if (string.IsNullOrEmpty(op.SanadDesc))
                    op.SanadDesc = "عودت چک خرج شده (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;

				// On a Client2Server source the operation is never saved. The cheque row is taken
				// out of the payment, and the method returns before any view or sanad-number
				// update.
				if (source == ENSource.Client2Server)
				{
					pardakht.RemoveFromDetList(pardakhtCheque);
					// Example: for a payment that held only this cheque, every total reads zero
					// after the row is removed. The payment is then deleted, and the reception
					// cheque is reset to Mojod with ServerStatus Create and saved. Otherwise the
					// reduced payment is saved with a timeout of 10.
					if (pardakht.Sum == 0 && pardakht.SumBank == 0 && pardakht.SumNaghd == 0 && pardakht.SumCheckM == 0 && pardakht.SumCheckSh == 0 && pardakht.SumEnteghal == 0)
					{
						res.AddReturnedValue(await pardakht.RemoveAsync(config.System, token: token, tranName: tranName));
						if (res.HasError)
							return res;
						receptionCheque.Status = ENUMCheck.Mojod;
						receptionCheque.ServerStatus = ServerStatusForClient.Create;
						res.AddReturnedValue(await receptionCheque.SaveAsync(config.System, token: token, tranName: tranName));
					}
					else
						res.AddReturnedValue(await pardakht.SaveAsync(config.System, false, timeOut: 10, token: token, tranName: tranName));

					return res;
				}

				// Saving the operation yields the sanad as its value; any error stops the method
				// here.
				var opRes = await op.SaveAsync(config.System, true, token: token, tranName: tranName);
				res.AddReturnedValue(opRes);
				if (res.HasError)
					return res;
				var sanad = opRes.value;
				res.value = sanad;

				// The transaction is settled with the current error state and a false last
				// argument before the view and sanad number are written. Finally settles it again
				// with true.
				res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

				// The PardakhtYar system skips the forced view status update.
				if (config.System != EnSystem.PardakhtYar)//be khatere inke moredi barae barname pardakhteYar dar view bud
				{
					var forceUpdate = new ViewChequeMForceUpdateConfig() { ChequeGuid = config.ChequeGuid, Status = ENUMCheck.Mojod };
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdate, token, tranName));
					if (res.HasError)
						return res;
				}
				// Reads the number from the saved sanad and stores it on the operation record by
				// its guid.
				res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token: token, tranName: tranName), token: token, tranName: tranName));

			}
			catch (Exception ex)
			{
				// Exceptions are logged and folded into res, so callers must check HasError
				// instead of catching.
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "");
			}
			finally
			{
				if (autoTran && transactionHasBeenCreated)
					res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
			}


			return res;
		}

		/// <summary>
		/// Moves a cheque from CheckReturnEnteghali to Entezami, with both ledger sides taken from
		/// its entezami reception record. It follows the same transaction and post-save steps as
		/// OdatKharjShodeAsync, but it has no Client2Server branch.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> OdatEntezamiAsync(string contextGuid, ChequeMOperationConfig config, CancellationToken token = default, string tranName = "")
		{
			var res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
			bool autoTran = string.IsNullOrEmpty(tranName);

			if (autoTran)
				tranName = Guid.NewGuid().ToString();

			bool transactionHasBeenCreated = false;
			try
			{
				int ordinal = 1;
				var source = ClsCache.GetCache(contextGuid).Source;


                if (!config.CashierGuid.HasValue && config.System == EnSystem.Taraz)
					config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);

				if (autoTran)
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
				transactionHasBeenCreated = true;

				// The last operation is always looked up here and only supplies the ordinal;
				// OldState is fixed below.
				var oldOperation = await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, token: token, tranName: tranName);
				if (oldOperation != null)
				{
					ordinal = oldOperation.Ordinal + 1;
				}

				ReceptionCheckBusiness receptionCheque = null;
				var receptionChequeEntezami = await ReceptionChequeEntezamiBusiness.GetAsync(contextGuid, config.ChequeGuid, token: token, tranName: tranName);
				if (receptionChequeEntezami != null)
				{
					// The reception cheque is reached through the entezami record, passing
					// CheckReturnEnteghali.
					receptionCheque = await receptionChequeEntezami.GetReceptionChequeAsync(ENUMCheck.CheckReturnEnteghali, token: token, tranName: tranName);
				}


				var op = new ChequeMOperationBusiness(contextGuid);
				op.Avale2re_Transfer = null;
				op.CashierGuid = config.CashierGuid.Value;
				op.DateM = config.DateM;
				op.ContextGuid = contextGuid;
				// Sides are swapped relative to the entezami record. Its debit becomes this credit
				// and its credit becomes this debit, with fixed moein fallbacks when the record is
				// missing.
				op.CreditMoeinGuid = receptionChequeEntezami?.DebitMoeinGuid ?? MoeinCoding.CLSMoein_HesabEntezami_Digaran;
				op.CreditTafsilGuid = receptionChequeEntezami?.DebitTafsilGuid;
				op.DateSabt = config.DateM;
				op.Guid = config.Guid ?? Guid.NewGuid();
				op.GuidCheque = config.ChequeGuid;
				op.IsCreditTafsilAffective = true;
				op.IsDebitTafsilAffective = true;								
				op.Modified = DateTime.Now;
				op.NewState = ENUMCheck.Entezami;
				op.OldState = ENUMCheck.CheckReturnEnteghali;
				op.Ordinal = (short)ordinal;
				op.SanadNO = config.SanadNo;
				op.SanadSt = SanadSt.Qatei;
				op.Status = true;
				op.Description = config.Description;

				op.DebitMoeinGuid = receptionChequeEntezami?.CreditMoeinGuid ?? MoeinCoding.CLSMoein29994;
				op.DebitTafsilGuid = receptionChequeEntezami?.CreditTafsilGuid;
				op.SanadDesc = config.SanadDesc;
				// This operation affects the sanad, unlike the one in OdatKharjShodeAsync.
				op.IsSanadAffective = true;
				op.StatusId = config.SanadStatusId;
                op.Price = receptionCheque.Price;
                if (string.IsNullOrEmpty(op.SanadDesc))
                    op.SanadDesc = "عودت چک انتظامی (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " + receptionCheque?.DateSh;

				var opRes = await op.SaveAsync(config.System, true, token: token, tranName: tranName);
				res.AddReturnedValue(opRes);
				if (res.HasError)
					return res;
				var sanad = opRes.value;
				res.value = sanad;

				res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false));

				// The view is forced to Entezami for every system, with no PardakhtYar exception.
				var forceUpdate = new ViewChequeMForceUpdateConfig() { ChequeGuid = config.ChequeGuid, Status = ENUMCheck.Entezami };
				res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdate, token, tranName));
				if (res.HasError)
					return res;
				res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(op.Guid, await sanad.GetSanadNoAsync(token: token, tranName: tranName), token: token, tranName: tranName));

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "");
			}
			finally
			{
				if (autoTran && transactionHasBeenCreated)
					res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
			}


			return res;
		}
	}
}
