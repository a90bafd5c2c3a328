/*
 * Transfers cheques with status SedorShode, dated from ChequeMDate, into the new year, but only
 * when the Cheque config flag ChequeMKharjShode is true. They are read under ContextGuid, mapped
 * into ContextGuidTransferMaliYear, resaved as opening entries, and then given a KharjKardanAsync
 * operation. Each cheque's cashier, moein and tafsil come from its latest SedorShode operation, or
 * else from a linked payment. Results reach TransferWaiter in the finally block, even on failure
 * or when the flag is off.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping;
using FormCustom.Forms;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using Serilog;

namespace AccountingUi.TransferMali.Classes;

public partial class clsTransferConfig
{
	/// <summary>
	/// Exceptions are logged and added to the returned info, so callers read failures from
	/// HasError.
	/// </summary>
	private async Task<ReturnedSaveFuncInfo> TransferCheckAshkhasKharjAsync()
	{
		ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
		CancellationTokenSource ctsProgress = new CancellationTokenSource();
		try
		{
			// A null or false flag skips all work, but the finally block still completes the task
			// status with the current HasError result.
			if (EntitiesConfig?.Cheque?.ChequeMKharjShode == true)
			{
				int currCount = 0;
				IEnumerable<ReceptionCheckReportBusiness> listKharj = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter
				{
					Status = ENUMCheck.SedorShode,
					DateFrom = ChequeMDate
				});
				Guid currentCashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
				// Kept so each cheque can start again from the current cashier when neither lookup
				// below finds a value.
				Guid defaultCashierGuid = currentCashierGuid;
				List<ReceptionCheckBusiness> listCheck = await EntityCache.Mapping.BusinessMappers.ReceptionCheckMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, listKharj, new List<ReceptionCheckBusiness>());
				// No cheque is processed until the Tafsil and Cashier transfer steps have
				// completed their task status.
				await Task.WhenAll(new Task<bool>[2] { TransferWaiter.Tafsil.TaskStatus.Task, TransferWaiter.Cashier.TaskStatus.Task });
				foreach (ReceptionCheckBusiness receptionCheck in listCheck ?? new List<ReceptionCheckBusiness>())
				{
					currCount++;
					// Reset for each cheque so a cashier found for an earlier cheque does not
					// carry over.
					currentCashierGuid = defaultCashierGuid;
					Guid moeinGuid = Guid.Empty;
					Guid? tafsilGuid = null;
					IEnumerable<ChequeMOperationBusiness> source = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter
					{
						ChequeGuid = ((BaseKhazaneDetail)receptionCheck).Guid
					});
					if (source != null && source.Any())
					{
						// Takes the highest Ordinal among operations whose NewState is SedorShode.
						// For example, if ordinals 1 and 3 both have that state, ordinal 3 is
						// used. If none match, the defaults stay.
						ChequeMOperationBusiness? obj = source.OrderByDescending((ChequeMOperationBusiness q) => q.Ordinal).FirstOrDefault((ChequeMOperationBusiness q) => q.NewState == ENUMCheck.SedorShode);
						if (obj != null)
						{
							currentCashierGuid = obj.CashierGuid;
							moeinGuid = obj.DebitMoeinGuid;
							tafsilGuid = obj.DebitTafsilGuid;
						}
					}
					else
					{
						// Reached only when the cheque has no operations. The first payment row
						// with a non-empty MasterGuid leads to the payment whose UserGuid, moein
						// and tafsil are used.
						IEnumerable<PardakhtCheckMBusiness> enumerable2 = await PardakhtCheckMBusiness.GetAllAsync(ContextGuid, ((BaseKhazaneDetail)receptionCheck).Guid);
						if (enumerable2 != null && enumerable2.Any())
						{
							PardakhtCheckMBusiness? pardakhtCheckMBusiness = enumerable2.FirstOrDefault((PardakhtCheckMBusiness q) => q.MasterGuid != Guid.Empty);
							if (pardakhtCheckMBusiness != null)
							{
								PardakhtBusiness obj2 = await PardakhtBusiness.GetAsync(ContextGuid, pardakhtCheckMBusiness.MasterGuid, true);
								if (obj2 != null)
								{
									currentCashierGuid = obj2.UserGuid;
									moeinGuid = obj2.MoeinGuid;
									tafsilGuid = obj2.TafsilGuid;
								}
							}
						}
					}
					ReceptionBusiness? receptionBusiness = null;
					// The reception master is read only when the cheque has one. Its moein, tafsil
					// and date replace the A2re fields, and the existing values stay when it is
					// missing.
					if (((BaseKhazaneDetail)receptionCheck).MasterGuid.HasValue)
					{
						receptionBusiness = await ReceptionBusiness.GetAsync(ContextGuid, ((BaseKhazaneDetail)receptionCheck).MasterGuid.Value, (EnSystem)5, null, true);
					}
					receptionCheck.IsEnteghali = true;
					receptionCheck.Aval2re = true;
					receptionCheck.A2re_PardazandeMoeinGuid = receptionBusiness?.MoeinGuid ?? receptionCheck.A2re_PardazandeMoeinGuid;
					receptionCheck.A2re_PardazandeTafsilGuid = receptionBusiness?.TafsilGuid ?? receptionCheck.A2re_PardazandeTafsilGuid;
					receptionCheck.A2re_ReceptionDate = receptionBusiness?.Date ?? receptionCheck.A2re_ReceptionDate;
					// The credit side is fixed to CLSMoein15 with no tafsil, and MasterGuid is
					// then cleared, detaching the cheque from its reception.
					receptionCheck.CreditA2reMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein15;
					receptionCheck.CreditA2reTafsilGuid = null;
					((BaseKhazaneDetail)receptionCheck).MasterGuid = null;
					receptionCheck.Status = ENUMCheck.SedorShode;
					// The save result is merged under FAILED, and the operation below is run
					// without checking it.
					returnedSaveFuncInfo.AddReturnedValue(await receptionCheck.SaveAsync(EnSystem.SysAccounting, 10), ReturnedState.FAILED, "TransferCheckAshkhasKharjAsync");
					ChequeMOperationConfig configValues = new ChequeMOperationConfig
					{
						CashierGuid = currentCashierGuid,
						ChequeGuid = ((BaseKhazaneDetail)receptionCheck).Guid,
						DateM = receptionCheck.Date,
						System = EnSystem.SysAccounting,
						IsSanadAffective = false,
						IsAvalDoreTransfered = true
					};
					// Records the operation in the new year with the resolved cashier, moein and
					// tafsil, and with IsSanadAffective false.
					returnedSaveFuncInfo.AddReturnedValue(await ChequeMOperationBusiness.KharjKardanAsync(ContextGuidTransferMaliYear, configValues, null, moeinGuid, tafsilGuid, 0), ReturnedState.FAILED, "TransferCheckAshkhasKharjAsync");
					if (TransferWaiter?.ChequeMKharjShode?.PercentageAction != null)
					{
						// Each report cancels the previous report's token and passes a fresh one
						// that expires after 60000 ms.
						ctsProgress?.Cancel();
						ctsProgress = new CancellationTokenSource(60000);
						// The total is the count of listKharj. For example, the fourth of 40
						// cheques reports 40, 4 and its number.
						TransferWaiter.ChequeMKharjShode.PercentageAction(new PercenteCompletedEventArgs(listKharj?.Count() ?? 0, currCount, receptionCheck.Number, ctsProgress.Token));
					}
				}
				if (TransferWaiter?.ChequeMKharjShode?.PercentageAction != null)
				{
					ctsProgress?.Cancel();
					ctsProgress = new CancellationTokenSource(60000);
					CancellationToken invokeTkn = ctsProgress.Token;
					// After the loop, a closing report with zero totals and an empty number is
					// sent from a background task that is not awaited.
					Task.Run(delegate
					{
						Task.Delay(5000);
						TransferWaiter.ChequeMKharjShode.PercentageAction(new PercenteCompletedEventArgs(0, 0, "", invokeTkn));
					});
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			returnedSaveFuncInfo.AddReturnedValue(ex, "", "TransferCheckAshkhasKharjAsync");
		}
		finally
		{
			TransferWaiter.ChequeMKharjShode.Result.AddReturnedValue(returnedSaveFuncInfo, ReturnedState.FAILED, "TransferCheckAshkhasKharjAsync");
			// The step's task completes as true only when nothing added an error.
			TransferWaiter.ChequeMKharjShode.TaskStatus.TrySetResult(!returnedSaveFuncInfo.HasError);
			TransferWaiter.ReturnedResult.AddReturnedValue(returnedSaveFuncInfo, ReturnedState.FAILED, "TransferCheckAshkhasKharjAsync");
		}
		return returnedSaveFuncInfo;
	}
}
