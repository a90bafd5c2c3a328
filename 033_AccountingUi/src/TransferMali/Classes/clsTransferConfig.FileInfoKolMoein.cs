/*
 * Copies file records, Kol entries and Moein entries from the ContextGuid context into the
 * ContextGuidTransferMaliYear context, and each copy runs only when its EntitiesConfig flag is
 * true. Each method gathers save results and exceptions in one ReturnedSaveFuncInfo instead of
 * throwing. In its finally block, each method adds that result to its own TransferWaiter entry and
 * to the shared ReturnedResult, then completes that entry's TaskStatus. Those tasks set the order
 * between steps: Kol waits for HesabGroup, and Moein waits for Kol.
 */
using AccountingUi.TransferMali.Classes.Configs;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.ProductAttrebutes;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;

namespace AccountingUi.TransferMali.Classes
{
	public partial class clsTransferConfig
	{
		public async Task<ReturnedSaveFuncInfo> TransferFileInfoAsync()
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				if (EntitiesConfig?.Other?.FileInfo == true)
				{
					CancellationTokenSource percentageWaitTokenSource = new CancellationTokenSource();
					int counter = 0;

					// Only records matching Status = true are fetched; the loop then loads, maps
					// and saves them one at a time.
					List<Guid> accountingFileList = await FileInfoBusiness.GetAllGuidListAsync(ContextGuid, new FileInfoFilter { Status = true });

					// A null list becomes empty, so the loop is skipped but the final progress
					// report still runs, with 0 of 0.
					accountingFileList = accountingFileList ?? new List<Guid>();

					foreach (Guid file in accountingFileList)
					{
						// The counter advances before the skip checks, so skipped ids still move
						// progress forward. With 5 ids and an empty third one, the fourth report
						// says 4 of 5.
						counter++;
						if (file == Guid.Empty) continue;

						FileInfoBusiness accFileDataInfeNew = await FileInfoBusiness.GetAsync(ContextGuid, file);
						if (accFileDataInfeNew == null) continue;
						// The source record is mapped onto a new object bound to the target
						// context, and that new object is saved.
						FileInfoBusiness mappedFileInfo = await FileInfoMapper.Instance.MapAsync(ContextGuidTransferMaliYear, accFileDataInfeNew, new FileInfoBusiness(ContextGuidTransferMaliYear));

						ReturnedSaveFuncInfo result = await mappedFileInfo.SaveAsync(EnSystem.Payamakcstd1, 1, false, Priority.No, true);
						res.AddReturnedValue(result);

						if (TransferWaiter?.FileInfo?.PercentageAction != null)
						{
							// The previous progress token is cancelled before a fresh one with a
							// 60000 ms timeout is created, so only the latest report holds a live
							// token.
							percentageWaitTokenSource?.Cancel();
							percentageWaitTokenSource = new CancellationTokenSource(60000);
							CancellationToken percentageToken = percentageWaitTokenSource.Token;

							TransferWaiter.FileInfo.PercentageAction.Invoke(new PercenteCompletedEventArgs(accountingFileList.Count(), counter, accFileDataInfeNew.FileName, percentageToken));
						}
					}

					if (TransferWaiter?.FileInfo?.PercentageAction != null)
					{
						percentageWaitTokenSource?.Cancel();
						percentageWaitTokenSource = new CancellationTokenSource(60000);
						CancellationToken percentageToken = percentageWaitTokenSource.Token;

						// This last report passes count of count with an empty file name, which
						// signals completion even when no file was reported.
						TransferWaiter.FileInfo.PercentageAction.Invoke(new PercenteCompletedEventArgs(accountingFileList?.Count() ?? 0, accountingFileList?.Count() ?? 0, "", percentageToken));
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				// This block also runs when the flag is off or an exception occurs, so anything
				// awaiting FileInfo.TaskStatus is always released.
				TransferWaiter.FileInfo.Result.AddReturnedValue(res);
				TransferWaiter.FileInfo.TaskStatus.TrySetResult(!res.HasError);
				TransferWaiter.ReturnedResult.AddReturnedValue(res);
			}

			return res;
		}

		public async Task<ReturnedSaveFuncInfo> TransferKolAsync()
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				if (EntitiesConfig?.Coding?.Kol == true)
				{
					// The awaited task completes with true or false, and its value is ignored
					// here. A failed HesabGroup step therefore still lets Kol run.
					await TransferWaiter.HesabGroup.TaskStatus.Task;

					var kolList = await KolBusiness.GetAllAsync(ContextGuid);
					List<KolBusiness> kolListNew = await KolMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, kolList, new List<KolBusiness>());

					// Progress comes from SaveRangeAsync through the Kol PercentageAction callback
					// instead of a manual loop.
					ReturnedSaveFuncInfo result = await KolBusiness.SaveRangeAsync(EnSystem.Payamakcstd1, kolListNew, false, Priority.No, false, 10, true, default(CancellationToken), false, 10, "", percentCompleted: TransferWaiter.Kol.PercentageAction);
					res.AddReturnedValue(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				TransferWaiter.Kol.Result.AddReturnedValue(res);
				// TrySetResult always completes this task, including when the step failed or was
				// skipped, so TransferMoeinAsync never waits forever.
				TransferWaiter.Kol.TaskStatus.TrySetResult(!res.HasError);
				TransferWaiter.ReturnedResult.AddReturnedValue(res);
			}
			return res;
		}

		public async Task<ReturnedSaveFuncInfo> TransferMoeinAsync()
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				if (EntitiesConfig?.Coding?.Moein == true)
				{
					// Moein waits only for Kol to finish, not for it to succeed.
					await TransferWaiter.Kol.TaskStatus.Task;

					var kolList = await MoeinBusiness.GetAllAsync(ContextGuid);
					List<MoeinBusiness> kolListNew = await MoeinMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, kolList, new List<MoeinBusiness>());

					ReturnedSaveFuncInfo result = await MoeinBusiness.SaveRangeAsync(EnSystem.Payamakcstd1, kolListNew, false, 10, false, Priority.No, 10, "", percentageCompleted: TransferWaiter.Moein.PercentageAction);
					res.AddReturnedValue(result);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				TransferWaiter.Moein.Result.AddReturnedValue(res);
				TransferWaiter.Moein.TaskStatus.TrySetResult(!res.HasError);
				TransferWaiter.ReturnedResult.AddReturnedValue(res);
			}
			return res;
		}
	}
}
