/*
 * Copies Moein records from the source context into the target year's context as one step of a
 * transfer. The step runs only when the Coding config selects Moein. It waits for the Kol step to
 * finish, reads every Moein record from the source, maps it into the target context and saves the
 * range with progress reported to the Moein waiter. Whatever happens, the finally block publishes
 * the result to the Moein waiter and the overall result. It then completes the Moein task, so
 * steps that await it can continue.
 */
using AccountingUi.AccessUser;
using AccountingUi.Properties;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.StringExtentions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AccountingUi.TransferMali.Classes.Configs;
using AccBucket;
using Accounting.Functions.Asset;
using AccountingDal.Model;
using AccountingDal.Repository;
using AccountingUi.BackUpRestore;
using AccountingUi.Customer.AccountCard;
using AccountingUi.Customer.Accounting_Customer;
using AccountingUi.Customer.CustomerArea;
using AccountingUi.Customer.CustomerCard;
using AccountingUi.Customer.CustomerGroup;
using AccountingUi.Customer.CustomerTitle;
using AccountingUi.CustomerModules.CustomerAcceptance.AccountCard;
using AccountingUi.GuaranteeForm;
using AccountingUi.Module.BillCheque;
using AccountingUi.Module.CreateCodingBillFrame;
using AccountingUi.Module.Price.PriceConfig;
using AccountingUi.Module.Repository;
using AccountingUi.Module.Settlement;
using AccountingUi.MoeinTafsilGroupRelationGroup;
using AccountingUi.Other.POS;
using AccountingUi.ProgressBar;
using AccountingUi.Report;
using AccountingUi.SmsMarket;
using AccountingUi.Transfer.CodingBill;
using AccountingUi.Transfer.CustomerBill;
using BackUpDLL;
using EntityCache.Business.Codings;
using EntityCache.Business.ProductCoding;
using EntityCache.Mapping.BusinessMappers.Codings;
using EntityCache.Mapping.BusinessMappers.CustomerModules;
using EntityCache.Mapping.BusinessMappers.ProductCoding;
using FormCustom.CodingForm;
using Ping.Classes;
using Telerik.WinControls.UI;

namespace AccountingUi.TransferMali.Classes
{
    public partial class clsTransferConfig
    {
		/// <summary>
		/// Returns the same result it publishes to TransferWaiter; callers and other steps can read
		/// it from either place.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> TransferMoeinAsync()
		{
			ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
			try
			{
				// Comparing with != true treats a null EntitiesConfig or Coding the same as false.
				// The early return still passes through finally, so the Moein task completes with
				// true (no error) and dependent steps are not left waiting.
				if (EntitiesConfig?.Coding?.Moein != true)
				{
					return returnedSaveFuncInfo;
				}
				// Moein records are saved only after the Kol step finishes. The awaited value is
				// not read, so this only orders the steps.
				await TransferWaiter.Kol.TaskStatus.Task;
				string contextGuid = ContextGuid;
				string len = "";
				bool? active = null;
				// Reads from ContextGuid, the source, passing null for every filter argument and
				// for active.
				IEnumerable<MoeinBusiness> listCustomer = await MoeinBusiness.GetAllAsync(contextGuid, len, null, null, null, active);
				// Maps the source records against ContextGuidTransferMaliYear, the target context,
				// starting from an empty list.
				List<MoeinBusiness> list = await MoeinMapper.Instance.MapListAsync(ContextGuidTransferMaliYear, listCustomer, new List<MoeinBusiness>());
				// Saves the mapped list as non-formal and without deletion at high priority. Each
				// progress event goes to the Moein waiter's PercentageAction so the UI can show
				// this step's progress.
				returnedSaveFuncInfo.AddReturnedValue(await MoeinBusiness.SaveRangeAsync(EnSystem.User, list, isFormal: false, 10, isDelete: false, Priority.High, 10, PercentageAction: new Action<PercenteCompletedEventArgs>(TransferWaiter.Moein.PercentageAction)), ReturnedState.WithoutStateModel, "TransferMoeinAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferConfig.cs", 1684);
			}
			catch (Exception ev)
			{
				// Errors from the wait, the read, the mapping or the save all end up here and are
				// stored in the result instead of being thrown to the caller.
				Log.Error(ev, "");
				returnedSaveFuncInfo.AddReturnedValue(ev, "", "TransferMoeinAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferConfig.cs", 1689);
			}
			finally
			{
				TransferWaiter.Moein.Result.AddReturnedValue(returnedSaveFuncInfo, ReturnedState.WithoutStateModel, "TransferMoeinAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferConfig.cs", 1693);
				// TrySetResult does not throw if the task was already completed. The value is true
				// only when no error was recorded, which is how later steps learn whether Moein
				// succeeded.
				TransferWaiter.Moein.TaskStatus.TrySetResult(!returnedSaveFuncInfo.HasError);
				// Also adds this step's outcome to the shared result that collects every transfer
				// step.
				TransferWaiter.ReturnedResult.AddReturnedValue(returnedSaveFuncInfo, ReturnedState.WithoutStateModel, "TransferMoeinAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\TransferMali\\Classes\\clsTransferConfig.cs", 1695);
			}
			return returnedSaveFuncInfo;
		}
	}
}
