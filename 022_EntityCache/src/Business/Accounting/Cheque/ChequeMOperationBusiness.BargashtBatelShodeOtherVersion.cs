/*
 * Handles state changes of received cheques: it validates a move from an old state to a new one,
 * builds a two-row sanad for the cheque price, and records cancellation and SaderDar operations.
 * The static workflows look up the cheque through ReceptionCheckBusiness, fill an operation or
 * config with tafsil and moein codes, save it, and then force the cheque's status in the view
 * repository. Results flow through ReturnedSaveFuncInfo objects that gather errors from each step;
 * callers check HasError and stop early. The tranName string is passed along every call so that
 * all reads and writes share one transaction.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using PacketParser.Entities;
using EntityCache.Core.Repository.Accounting.Cheque;
using PacketParser.BusinessLayer;
using System.Text.Json.Serialization;
using PacketParser.DefaultsCoding;
using static EntityCache.Business.ClsCache;
using Newtonsoft.Json;
using EntityCache.Core.Repository;
using PacketParser.Filters.Configs;
using System.Threading;

namespace EntityCache.Business.Accounting.Cheque
{
	public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid,
		IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
	{
		/// <summary>
		/// Works out a date and payer, runs OdatKharjShodeAsync for the operation, and then marks
		/// the cheque Ebthal. Exceptions are logged and added to the returned info rather than
		/// rethrown.
		/// </summary>
		private static async Task<ReturnedSaveFuncInfo> BargashtBatelShodeAsync(string contextGuid,
			ChequeMOperationVersion5 chequeMOperation,
			CancellationToken token = default(CancellationToken), string tranName = "")
		{
			ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
			try
			{
				ReceptionCheckBusiness receptionCheck =
					await ReceptionCheckBusiness.GetAsync(contextGuid, chequeMOperation.ChequeGuid, token, tranName);
				// Returns an empty, error-free result without doing anything when the cheque is
				// not found or the operation has no TafsilGuid.
				if (receptionCheck == null || (chequeMOperation?.TafsilGuid ?? Guid.Empty) == Guid.Empty)
				{
					return returnedSaveFuncInfo;
				}

				Guid pardazandeTafsilGuid = Guid.Empty;
				// The payer tafsil comes from the cheque itself when Aval2re is set, otherwise
				// from its master reception record; either path falls back to Guid.Empty.
				if (receptionCheck.Aval2re)
				{
					pardazandeTafsilGuid = receptionCheck.A2re_PardazandeTafsilGuid ?? Guid.Empty;
				}
				else
				{
					pardazandeTafsilGuid = (await ReceptionBusiness.GetAsync(contextGuid, receptionCheck.MasterGuid.Value,
						EnSystem.Sanad, null, true, token, tranName))?.TafsilGuid ?? Guid.Empty;
				}

				// Looks for an existing sanad that matches the cheque price, the payer tafsil, the
				// operation's tafsil and its SanadNo, and takes its date.
				DateTime? sanadBargashtDate =
					await GetCache(contextGuid).CacheRepository.ISanad.GetSanadBargashtDateAsync(
						receptionCheck.Price,
						pardazandeTafsilGuid, chequeMOperation.TafsilGuid.Value, chequeMOperation.SanadNo, token,
						tranName);

				// With no matching sanad, the date is set one second after DateM, so an operation
				// at 10:00:00 is recorded at 10:00:01.
				if (sanadBargashtDate == null)
				{
					sanadBargashtDate = chequeMOperation.DateM.AddSeconds(1);
				}

				// With no cashier given, the first cashier whose Status is true is used.
				if (chequeMOperation.CashierGuid == Guid.Empty)
				{
					var cashiers = await CashierBusiness.GetAllAsync(contextGuid, true, token, tranName);
					chequeMOperation.CashierGuid = cashiers.FirstOrDefault(q => q.Status).Guid;
				}

				// The operation's tafsil becomes the debit tafsil, and SanadNo is forced to 0
				// under the Sanad system.
				ChequeMOperationConfig config = new ChequeMOperationConfig()
				{
					CashierGuid = chequeMOperation.CashierGuid,
					ChequeGuid = chequeMOperation.ChequeGuid,
					DateM = sanadBargashtDate.Value,
					DebitTafsilGuid = chequeMOperation.TafsilGuid,
					Description = chequeMOperation.Description,
					Guid = chequeMOperation.Guid,
					IsAvalDoreTransfered = chequeMOperation.AvalDoreTransfer,
					SanadNo = 0,
					System = EnSystem.Sanad,
					OldState = chequeMOperation.OldState,
					Ordinal = chequeMOperation.Ordinal,
				};

				returnedSaveFuncInfo.AddReturnedValue(await OdatKharjShodeAsync(contextGuid, config, null, token, tranName));
				// Stops before the status update, so the view is only changed to Ebthal when the
				// previous step succeeded.
				if (returnedSaveFuncInfo.HasError)
				{
					return returnedSaveFuncInfo;
				}

				ViewChequeMForceUpdateConfig forceUpdateConfig = new ViewChequeMForceUpdateConfig()
				{
					ChequeGuid = config.ChequeGuid,
					Status = ENUMCheck.Ebthal
				};
				returnedSaveFuncInfo.AddReturnedValue(await GetCache(contextGuid).CacheRepository
					.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "");
				returnedSaveFuncInfo.AddReturnedValue(e);
			}

			return returnedSaveFuncInfo;
		}

		/// <summary>
		/// Builds, but does not save, a temporary manual sanad with a debit row on DebitMoeinGuid
		/// and a credit row on CreditMoeinGuid, both for the cheque price. Exceptions are logged
		/// and rethrown to the caller.
		/// </summary>
		private async Task<SanadBusiness> GenerateSanadAsync(EnSystem system, CancellationToken token = default(CancellationToken), string tranName = "")
		{
			try
			{
				string state = "";
				// Picks an action label for the title; states outside these six cases leave the
				// label empty.
				switch (this.NewState)
				{
					case ENUMCheck.BargashtZadeShode:
						state = "برگشت زدن";
						break;
					case ENUMCheck.KharjNashode:
						state = "خرج کردن";
						break;
					case ENUMCheck.SaderDar:
						state = "واگذار کردن";
						break;
					case ENUMCheck.Naqd:
						state = "نقد کردن";
						break;
					case ENUMCheck.Ebthal:
						state = "ابطال";
						break;
					case ENUMCheck.vosol:
						state = "وصول کردن";
						break;
				}

				ReceptionCheckBusiness receptionCheque = await ReceptionCheckBusiness.GetAsync(this.ContextGuid, this.GuidCheque, token, tranName);

				SanadBusiness oldsanad = null;
				// Reuses the Guid of the existing sanad with this SanadNO when one is found, so a
				// rebuilt sanad keeps its identity; otherwise a new Guid is used.
				Guid oldGuid = Guid.NewGuid();
				if (this.SanadNO > 0)
				{
					oldsanad = await SanadBusiness.GetAsync(this.ContextGuid, this.SanadNO, token, tranName);
					if (oldsanad != null)
						oldGuid = oldsanad.Guid;
				}

				SanadBusiness sanad = new SanadBusiness(ContextGuid, oldsanad?.SanadNo ?? 0)
				{
					ChangeStatus = EntityChangeSt.New,
					ContextGuid = ContextGuid,
					Guid = oldGuid,
					Id = 0,
					DateM = this.DateM,
					IsTemp = true,
					Modified = DateTime.Now,
					SanadNo = this.SanadNO,
					SanadSt = this.SanadSt,
					SanadType = SanadType.SanadDasti,
					Source = GetCache(ContextGuid).Source,
					Status = true,
					UserGuid = this.CashierGuid,
					Description = SanadDesc
				};
				// The title is used only when SanadDesc is empty; a missing cheque leaves the
				// number, bank and due date parts blank.
				string title = state + " چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName + " سررسید " +
							   receptionCheque?.DateSh;
				if (string.IsNullOrEmpty(sanad.Description))
				{
					sanad.Description = title;
				}

				// Each row takes its ordinal from NextOrdinal just before it is added, so debit
				// comes first and credit second. With a price of 5,000,000, the debit row carries
				// 5,000,000 and the credit row carries the same amount, and the sanad balances.
				Sanad_DetBusiness debit =
					new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.Cheque, sanad.NextOrdinal())
					{
						Credit = 0,
						Debit = receptionCheque?.Price ?? 0,
						RowDesc = sanad.Description,
						Guid = Guid.NewGuid(),
						MasterGuid = sanad.Guid,
						Modified = DateTime.Now,
						Serial = receptionCheque?.Number,
						DateSarresid = receptionCheque?.Date,
					};
				await debit.SetMoeinGuidAsync(this.DebitMoeinGuid, token, tranName);
				// IsDebitTafsilAffective must hold a value; when it is false, the row is given no
				// tafsil.
				await debit.SetTafsilGuidAsync(this.IsDebitTafsilAffective.Value ? this.DebitTafsilGuid : null, tranName,
					token);
				await sanad.AddToListSanadAsync(debit, system, token);

				Sanad_DetBusiness credit =
					new Sanad_DetBusiness(ContextGuid, system, this.Guid, Document.Cheque, sanad.NextOrdinal())
					{
						Credit = receptionCheque?.Price ?? 0,
						Debit = 0,
						RowDesc = sanad.Description,
						Guid = Guid.NewGuid(),
						MasterGuid = sanad.Guid,
						Modified = DateTime.Now,
						Serial = receptionCheque?.Number,
						DateSarresid = receptionCheque?.Date
					};
				await credit.SetMoeinGuidAsync(this.CreditMoeinGuid, token, tranName);
				// The credit side follows the same rule with IsCreditTafsilAffective and
				// CreditTafsilGuid.
				await credit.SetTafsilGuidAsync(this.IsCreditTafsilAffective.Value ? this.CreditTafsilGuid : null,
					tranName,
					token);
				await sanad.AddToListSanadAsync(credit, system, token);

				return sanad;
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "");
				throw;
			}
		}

		/// <summary>
		/// Delegates to the cache repository for the next ordinal of this cheque's operations.
		/// </summary>
		public static Task<short> GetNextOrdinalAsync(string contextGuid, Guid chequeGuid, CancellationToken token = default(CancellationToken), string tranName = "")
		{
			return ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.GetNextOrdinalAsync(chequeGuid, token, tranName);
		}

		/// <summary>
		/// Runs synchronously and wraps its result in a completed Task. Disallowed transitions add
		/// an error message; thrown exceptions, such as missing coding or an unsupported state, are
		/// caught and added to the result.
		/// </summary>
		public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, string tranName)
		{
			var returnedSaveFunctionInfo = new ReturnedSaveFuncInfo();
			try
			{
				// OldState must have a value; if it does not, the exception is caught below and
				// returned as an error.
				ENUMCheck state = this.OldState.Value;
				// Coding checks apply only when the cache source is Baazar and the caller's system
				// is not Baazar.
				if (GetCache(ContextGuid).Source == ENSource.Baazar && system != EnSystem.Baazar)
				{
					if (this.IsDebitTafsilAffective == true && (this.DebitTafsilGuid ?? Guid.Empty) == Guid.Empty)
					{
						throw new InvalidOperationException($"NewState({this.NewState}) debitTafsilGuid is null or empty!");
					}

					if (this.DebitMoeinGuid == Guid.Empty)
					{
						throw new InvalidOperationException($"NewState({this.NewState}) DebitMoeinGuid is empty!");
					}

					if (this.IsCreditTafsilAffective == true && (this.CreditTafsilGuid ?? Guid.Empty) == Guid.Empty)
					{
						throw new InvalidOperationException($"NewState({this.NewState}) CreditTafsilGuid is null or empty!");
					}

					if (this.CreditMoeinGuid == Guid.Empty)
					{
						throw new InvalidOperationException($"NewState({this.NewState}) CreditMoeinGuid is empty!");
					}
				}

				// Allowed moves: to BargashtZadeShode from KharjNashode, Pass or SaderDar; to
				// SaderDar from BargashtZadeShode, Pass or vosol; to KharjNashode or Naqd from
				// Pass or BargashtZadeShode; to vosol only from SaderDar. For example, SaderDar to
				// vosol passes, while Pass to vosol adds an error.
				switch (this.NewState)
				{
					case ENUMCheck.BargashtZadeShode:

						if (state == ENUMCheck.KharjNashode || state == ENUMCheck.Pass || state == ENUMCheck.SaderDar)
						{
							break;
						}

						returnedSaveFunctionInfo.AddError("وضعیت قبلی :" + state.GetDisplay() +
							" \r\nوضعیت جدید :" + this.NewState.GetDisplay() + " \r\nایجاد حالت خطا در عملیات چک اشخاص");
						break;
					case ENUMCheck.SaderDar:
						if (state == ENUMCheck.BargashtZadeShode || state == ENUMCheck.Pass || state == ENUMCheck.vosol)
						{
							break;
						}

						returnedSaveFunctionInfo.AddError("وضعیت قبلی :" + state.GetDisplay() +
							" \r\nوضعیت جدید :" + this.NewState.GetDisplay() + " \r\nایجاد حالت خطا در عملیات چک اشخاص");
						break;
					case ENUMCheck.KharjNashode:
					case ENUMCheck.Naqd:
						if (state == ENUMCheck.Pass || state == ENUMCheck.BargashtZadeShode)
						{
							break;
						}

						returnedSaveFunctionInfo.AddError("وضعیت قبلی :" + state.GetDisplay() +
							" \r\nوضعیت جدید :" + this.NewState.GetDisplay() + " \r\nایجاد حالت خطا در عملیات چک اشخاص");
						break;
					case ENUMCheck.vosol:
						if (state == ENUMCheck.SaderDar)
						{
							break;
						}

						returnedSaveFunctionInfo.AddError("وضعیت قبلی :" + state.GetDisplay() +
							" \r\nوضعیت جدید :" + this.NewState.GetDisplay() + " \r\nایجاد حالت خطا در عملیات چک اشخاص");
						break;
					// Any new state not listed in these cases throws, and the catch turns that
					// into an error result.
					default:
						throw new NotSupportedException($"NewState({this.NewState}) is not supported!");
					// These four target states are accepted from any old state.
					case ENUMCheck.Pass:
					case ENUMCheck.TakhfifEkhtesasi:
					case ENUMCheck.Ebthal:
					case ENUMCheck.MosadegheTejari:
						break;
				}
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "");
				returnedSaveFunctionInfo.AddReturnedValue(e);
			}

			return Task.FromResult(returnedSaveFunctionInfo);
		}

		/// <summary>
		/// Records a SaderDar operation for a cheque, saves it together with its sanad, updates the
		/// view's status and place, and stores the sanad number. With an empty tranName, it opens
		/// its own transaction with a 60000 timeout and settles it in the finally block according
		/// to HasError; otherwise the caller's transaction is used and left open.
		/// </summary>
		public static async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> VagozarKardanAsync(string contextGuid,
			ChequeMOperationConfig config,
			CancellationToken token = default(CancellationToken), string tranName = "")
		{
			ReturnedSaveFuncInfoWithValue<SanadBusiness> res = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
			bool autoTran = string.IsNullOrEmpty(tranName);
			if (autoTran)
			{
				tranName = Guid.NewGuid().ToString();
			}

			bool transactionHasBeenCreated = false;

			try
			{
				// Defaults to ordinal 1 and old state Pass when the config gives neither.
				int ordinal = config.Ordinal ?? 1;
				ENUMCheck oldState = config.OldState ?? ENUMCheck.Pass;
				// A missing cashier is filled from the current cashier, but only for the Cash_Bank
				// system.
				if (config.CashierGuid == null && config.System == EnSystem.Cash_Bank)
				{
					config.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
				}
				if (autoTran)
				{
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, 60000));
				}
				// This is set even when the caller owns the transaction; the finally block also
				// checks autoTran before settling it.
				transactionHasBeenCreated = true;


				// Without an explicit OldState, the ordinal and old state continue from the last
				// operation on the cheque, except under the Sanad system. For example, a last
				// ordinal of 3 with NewState BargashtZadeShode gives ordinal 4 and old state
				// BargashtZadeShode.
				if (config.OldState == null)
				{
					ChequeMOperationBusiness lastOperation =
						await GetLastOperationAsync(contextGuid, config.ChequeGuid, config.Guid, null, token, tranName);
					if (lastOperation != null && config.System != EnSystem.Sanad)
					{
						ordinal = lastOperation.Ordinal + 1;
						oldState = lastOperation.NewState;
					}
				}

				// Negative sanad numbers and Sanad-system calls are both reset to 0.
				if (config.SanadNo < 0 || config.System == EnSystem.Sanad)
				{
					config.SanadNo = 0;
				}

				var receptionCheque = await ReceptionCheckBusiness.GetAsync(contextGuid, config.ChequeGuid, token, tranName);
				AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token);
				// The credit tafsil is the cheque's DebitTafsilGuid or, failing that, the
				// reception default from settings. The debit tafsil is not affective. The checked
				// cast throws when the ordinal exceeds 32767, and that exception is returned as an
				// error.
				ChequeMOperationBusiness chequeM = new ChequeMOperationBusiness(contextGuid)
				{
					Avale2re_Transfer = config.IsAvalDoreTransfered,
					CashierGuid = config.CashierGuid.Value,
					DateM = config.DateM,
					ContextGuid = contextGuid,
					CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29976,
					CreditTafsilGuid = receptionCheque?.DebitTafsilGuid ??setting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception,
					DateSabt = config.DateM,
					DebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein29978,
					DebitTafsilGuid = config.DebitTafsilGuid,
					Guid = config.Guid ?? Guid.NewGuid(),
					GuidCheque = config.ChequeGuid,
					IsCreditTafsilAffective = true,
					IsDebitTafsilAffective = false,
					Modified = DateTime.Now,
					NewState = ENUMCheck.SaderDar,
					OldState = oldState,
					Ordinal = checked((short)ordinal),
					SanadNO = config.SanadNo,
					SanadSt = SanadSt.AdiKhodkar,
					Status = true,
					IsSanadAffective = config.IsSanadAffective,
					StatusId = config.SanadStatusId,
					SanadDesc = config.SanadDesc,
					Price = receptionCheque.Price
				};
				if (string.IsNullOrEmpty(chequeM.SanadDesc))
				{
					chequeM.SanadDesc = "واگذار کردن چک (" + receptionCheque?.Number + ") " + receptionCheque?.BankName +
										" سررسید " + receptionCheque?.DateSh;
				}

				// A successful save carries the generated sanad in its value, which becomes this
				// method's value.
				var save = await chequeM.SaveAsync(config.System, true, token, true, 10, tranName);
				res.AddReturnedValue(save);
				if (res.HasError)
				{
					return res;
				}

				SanadBusiness sanad = save.value;
				res.value = sanad;

				ViewChequeMForceUpdateConfig forceUpdateConfig = new ViewChequeMForceUpdateConfig()
				{
					ChequeGuid = config.ChequeGuid,
					Status = ENUMCheck.SaderDar
				};
				// When the old state is vosol, the place is named from the credit tafsil;
				// otherwise it comes from the config's debit tafsil. A missing tafsil gives an
				// empty name, and DateToPlace is DateM in both cases.
				if (oldState == ENUMCheck.vosol)
				{
					TafsilBusiness place = await TafsilBusiness.GetAsync(contextGuid, EnSystem.NaamOTafsilat,
						chequeM.CreditTafsilGuid ?? Guid.Empty, tranName, token);
					forceUpdateConfig.Place = place?.Name ?? "";
					forceUpdateConfig.DateToPlace = chequeM.DateM;
				}
				else
				{
					TafsilBusiness place = await TafsilBusiness.GetAsync(contextGuid, EnSystem.NaamOTafsilat,
						config.DebitTafsilGuid ?? Guid.Empty, tranName, token);
					forceUpdateConfig.Place = place?.Name ?? "";
					forceUpdateConfig.DateToPlace = chequeM.DateM;
				}
				res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository
					.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(forceUpdateConfig, token, tranName));
				if (res.HasError)
				{
					return res;
				}

				// The sanad number is written back to the operation only when it affects a sanad.
				if (chequeM.IsSanadAffective)
				{
					res.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ChequeMOperation.SetSanadNoAsync(chequeM.Guid,
						(await sanad.GetSanadNoAsync(token, tranName)), token, tranName));
					if (res.HasError)
					{
						return res;
					}
				}
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e, "");
				res.AddReturnedValue(e);
			}
			finally
			{
				// TransactionDestiny receives HasError to decide the outcome, and only for a
				// transaction this method opened.
				if (autoTran && transactionHasBeenCreated)
				{
					res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, true));
				}
			}

			return res;
		}
	}
}
