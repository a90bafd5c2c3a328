/*
 * Context-menu handlers on the cheque form that open a detail dialog for the record behind the
 * selected cheque. Each handler first works out a Guid from the selection, then loads the business
 * object for it and shows a modal form. When a preview dialog returns OK, the cheque list is
 * reloaded. The reload first cancels the shared _ChequeM_LoadToken, then runs LoadData_CheckMAsync
 * in the background on a new token that times out after 60 seconds. Each handler catches its own
 * exceptions and logs them through Serilog instead of letting them leave the async void method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.CashierLog;
using AccountingUi.Check.A2re;
using AccountingUi.Khazane;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using FormCustom;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Check.Check
{
	public partial class FRMCheck : AccountingBaseForm
	{
		private async void CMAPreviewPardakht_Click(object sender, EventArgs e)
		{
			try
			{
				// Limits the search to operations on the selected cheque whose LastStatus is
				// bargashti.
				ChequeMOperationFilter filter = new ChequeMOperationFilter
				{
					ChequeGuid = new Guid?(SelectedVCheckMGuid),
					LastStatus = new ENUMCheck?(ENUMCheck.bargashti)
				};
				IEnumerable<ChequeMOperationBusiness> enumerable = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter, default(CancellationToken), "");
				Guid guid = Guid.Empty;
				if (enumerable != null && enumerable.Any<ChequeMOperationBusiness>())
				{
					// Sorting by Ordinal descending makes the first element the latest operation;
					// with Ordinals 1, 3 and 2, the operation with Ordinal 3 supplies the Guid.
					enumerable = enumerable.OrderByDescending((ChequeMOperationBusiness q) => q.Ordinal);
					Guid? asGuid = enumerable.FirstOrDefault<ChequeMOperationBusiness>().AsGuid;
					guid = asGuid.Value;
				}
				else
				{
					// With no bargashti operation, the MasterGuid of the first
					// PardakhtCheckMBusiness for this cheque is used; a null or empty result
					// leaves Guid.Empty.
					IEnumerable<PardakhtCheckMBusiness> result = await PardakhtCheckMBusiness.GetAllAsync(ContextGuid, SelectedVCheckMGuid, default(CancellationToken), "");
					PardakhtCheckMBusiness pardakhtCheckMBusiness = result?.FirstOrDefault<PardakhtCheckMBusiness>();
					guid = pardakhtCheckMBusiness == null ? Guid.Empty : pardakhtCheckMBusiness.MasterGuid;
				}
				// Guid.Empty means no record was found by either path, so the handler returns
				// without showing anything.
				if (guid == Guid.Empty)
				{
					return;
				}
				string contextGuid = ContextGuid;
				PardakhtBusiness asyncResult = await PardakhtBusiness.GetAsync(ContextGuid, guid, true, default(CancellationToken), "");
				frmKhazane frmKhazane = new frmKhazane(contextGuid, asyncResult, Access, false, null, false);
				Utilities.CheckVisibility(this, "CMAPreviewPardakht_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\Check\\FRMCheck.cs");
				if (frmKhazane.ShowDialog(this) == DialogResult.OK)
				{
					// Cancelling the previous token stops an older reload still in flight, so only
					// the newest one keeps writing the list; the task is not awaited.
					_ChequeM_LoadToken?.Cancel();
					_ChequeM_LoadToken = new CancellationTokenSource(60000);
					CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
					Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void CMAPreviewReception_Click(object sender, EventArgs e)
		{
			// Holds the last step reached and is appended to the log message, so "#Line_31" means
			// the reception fetch returned but the null check had not yet passed.
			int line = 0;
			try
			{
				ReceptionCheckBusiness selected = await GetSelectedVCheckMAsync();
				line = 1;
				// Re-reads the selected cheque by Guid to get its MasterGuid; with no selection,
				// Guid.Empty is passed and guid ends up Empty.
				ReceptionCheckBusiness result = await ReceptionCheckBusiness.GetAsync(ContextGuid, ((BaseKhazaneDetail)selected)?.Guid ?? Guid.Empty, default(CancellationToken), "");
				Guid? masterGuid = ((BaseKhazaneDetail)result)?.MasterGuid;
				Guid guid = masterGuid.HasValue ? masterGuid.GetValueOrDefault() : Guid.Empty;
				line = 2;
				// Cheques that are not Aval2re open their master reception in frmKhazane, while
				// Aval2re cheques open FRMCheckA2reDetail instead.
				if (selected != null && !selected.Aval2re)
				{
					line = 30;
					ReceptionBusiness reception = await ReceptionBusiness.GetAsync(ContextGuid, guid, system, (OrderBusiness)null, true, default(CancellationToken), "");
					line = 31;
					if (reception == null)
					{
						// Thrown so that the catch below logs the missing reception along with the
						// current line marker.
						throw new NullReferenceException("reception is null!!");
					}
					line = 32;
					frmKhazane frmKhazane = new frmKhazane(ContextGuid, reception, Access, false, null, false);
					line = 4;
					Utilities.CheckVisibility(this, "CMAPreviewReception_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\Check\\FRMCheck.cs");
					line = 5;
					if (frmKhazane.ShowDialog(this) == DialogResult.OK)
					{
						_ChequeM_LoadToken?.Cancel();
						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
						Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
					}
					line = 7;
				}
				else if (selected != null)
				{
					line = 8;
					ReceptionCheckBusiness asyncResult = await ReceptionCheckBusiness.GetAsync(ContextGuid, ((BaseKhazaneDetail)selected).Guid, default(CancellationToken), "");
					line = 9;
					FRMCheckA2reDetail frmCheckA2reDetail = new FRMCheckA2reDetail(ContextGuid, asyncResult, Access);
					line = 10;
					Utilities.CheckVisibility(this, "CMAPreviewReception_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\Check\\FRMCheck.cs");
					line = 11;
					if (frmCheckA2reDetail.ShowDialog(this) == DialogResult.OK)
					{
						line = 12;
						_ChequeM_LoadToken?.Cancel();
						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
						Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"#Line_{line}");
			}
		}

		private async void CMACheckLog_Click(object sender, EventArgs e)
		{
			try
			{
				ReceptionCheckBusiness result = await GetSelectedVCheckMAsync();
				// A null selection yields Guid.Empty, which the next check reports to the user.
				Guid guid = ((BaseKhazaneDetail)result)?.Guid ?? Guid.Empty;
				if (guid == Guid.Empty)
				{
					this.ShowError(PacketParser.Utilities.GetTranslate("هیچ چک ای انتخاب نشده است."), "خطا");
					return;
				}
				// Opens the log viewer scoped to this cheque; its dialog result is ignored and no
				// reload follows.
				FRMLogMain frmlogMain = new FRMLogMain(ContextGuid, guid, EnLog.Cheque, Access);
				frmlogMain.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
