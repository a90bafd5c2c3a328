/*
 * Builds the cheque form and handles context-menu actions on the selected cheque: opening the
 * payer's customer record, the payment or reception document behind the cheque, and its activity
 * log. Each handler resolves the selected cheque through GetSelectedVCheckMAsync or
 * SelectedVCheckMGuid, loads related records by the shared ContextGuid, and opens a modal dialog.
 * When that dialog returns OK, the handler cancels any pending cheque-list load, stores a fresh
 * 60-second token in the shared _ChequeM_LoadToken field and starts LoadData_CheckMAsync on the
 * thread pool without awaiting it. Failures are written to Serilog rather than shown to the user.
 */
using Stimulsoft.Report;
using FormCustom;
using FormCustom.BaseClasses;
using FormCustom.Cache;
using FormCustom.Configuration;
using FormCustom.Tables;
using EntityCache.Business;
using EntityCache.Tables;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser.Entities;
using PacketParser.Filters;
using PayamakUi.PayamakSendUit;
using PayamakUi.PayamakSendUit.Entities;
using SigninInfo;
using Stimulsoft.Dashboard.Viewer;
using Stimulsoft.Report.Dictionary;
using SubscriberInfo;
using SubSystemInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using AccountingUi.CashierLog;
using AccountingUi.Check;
using AccountingUi.Check.A2re;
using AccountingUi.Check.Check.PassGarbage;
using AccountingUi.Check.Check.PrintChecks;
using AccountingUi.Customers.Customers;
using AccountingUi.Details;
using AccountingUi.Khazane;
using AccountingUi.MyClass;
using AccountingUi.Repository;
using AccountingUi.Service;
using DAL.Cache;
using EntityCache.Business.Accounting.Cheque;

namespace AccountingUi.Check.Check
{
	public partial class FRMCheck : AccountingBaseForm
	{
		public FRMCheck()
		{
			// This call is required by the designer.
			InitializeComponent();
			// Add any initialization after the InitializeComponent() call.
		}

		
		private async void CMAPardazandeInfo_Click(object sender, EventArgs e)
		{
			// The handler is async void, so an escaping exception would reach the UI thread's
			// context; catching here keeps it in the log instead.
			try
			{
				ReceptionCheckBusiness check = await GetSelectedVCheckMAsync();
				// Cheques flagged Aval2re are skipped, matching the reception preview, which sends
				// such cheques to a separate detail form.
				if (check == null || check.Aval2re == true)
				{
					return;
				}

				ReceptionBusiness rec = await check.GetReceptionMasterAsync(system, default, "");
				// A missing reception falls back to Guid.Empty here rather than throwing.
				CusBusiness cus = await CusBusiness.GetAsync(ContextGuid, EnSystem.HesabdariGeneral, rec?.TafsilGuid ?? Guid.Empty, default, "");
				frmCustomerNewMaster FRM = new frmCustomerNewMaster(ContextGuid, cus);

				FormCustom.Utilities.CheckVisibility(this);
				if (FRM.ShowDialog(this) == DialogResult.OK)
				{
					// The earlier load is cancelled before the field is replaced so two reloads do
					// not fill the list at once; the new source also cancels itself after 60000
					// ms.
					_ChequeM_LoadToken?.Cancel();
					_ChequeM_LoadToken = new CancellationTokenSource(60000);
					// The token is copied to a local so the lambda keeps this load's token even if
					// the field is replaced by a later click.
					CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
					_ = Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private async void CMAPreviewPardakht_Click(object sender, EventArgs e)
		{
			try
			{
				// Only operations on the selected cheque whose last status is Pass_hasPardakht are
				// fetched.
				ChequeMOperationFilter filter = new ChequeMOperationFilter() { ChequeGuid = this.SelectedVCheckMGuid, LastStatus = ENUMCheck.Pass_hasPardakht };
				IEnumerable<ChequeMOperationBusiness> ienum = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, filter, default, "");
				var guid = Guid.Empty;
				if (ienum != null && ienum.Any())
				{
					// The highest Ordinal comes first, so with ordinals 1, 3 and 2 the operation
					// with 3 supplies the payment guid.
					ienum = ienum.OrderByDescending(q => q.Ordinal);
					guid = ienum.FirstOrDefault().AsGuid.Value;
				}
				else
				{
					// When no such operation exists, the first payment-detail row for the cheque
					// supplies its MasterGuid instead.
					var list = await PardakhtCheckMBusiness.GetAllAsync(ContextGuid, SelectedVCheckMGuid, default, "");
					guid = list?.FirstOrDefault()?.MasterGuid ?? Guid.Empty;
				}


				// Guid.Empty means no payment was found, and nothing opens.
				if (guid != Guid.Empty)
				{
					string context = ContextGuid;
					PardakhtBusiness pardakht = await PardakhtBusiness.GetAsync(ContextGuid, guid, true, default, "");
					frmKhazane frmKhazane = new frmKhazane(context, pardakht, Access);
					context = null;
					FormCustom.Utilities.CheckVisibility(this);
					if (frmKhazane.ShowDialog(this) == DialogResult.OK)
					{
						_ChequeM_LoadToken?.Cancel();
						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
						_ = Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
					}
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private async void CMAPreviewReception_Click(object sender, EventArgs e)
		{
			// Line records progress for the error log; for example, a failure while loading the
			// reception is logged as "#Line_30".
			int Line = 0;
			try
			{
				ReceptionCheckBusiness receptionCheck = await GetSelectedVCheckMAsync();
				Line = 1;
				// The cheque is reloaded by guid to read its MasterGuid; with no selection,
				// Guid.Empty is passed.
				Guid recMGuid = (await ReceptionCheckBusiness.GetAsync(ContextGuid, receptionCheck?.Guid ?? Guid.Empty))?.MasterGuid ?? Guid.Empty;
				Line = 2;
				if (receptionCheck != null && receptionCheck.Aval2re == false)
				{
					Line = 30;
					ReceptionBusiness reception = await ReceptionBusiness.GetAsync(ContextGuid, recMGuid, system, null, true, default, "");
					Line = 31;
					// Throwing sends this case to the catch block with the marker 31.
					if (reception == null)
						throw new NullReferenceException("reception is null!!");

					Line = 32;
					frmKhazane frmKhazane = new frmKhazane(ContextGuid, reception, Access);
					Line = 4;
					FormCustom.Utilities.CheckVisibility(this);
					Line = 5;
					if (frmKhazane.ShowDialog(this) == DialogResult.OK)
					{
						_ChequeM_LoadToken?.Cancel();
						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
						_ = Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
					}

					Line = 7;
				}
				else if(receptionCheck != null)
				{
					Line = 8;
					ReceptionCheckBusiness rec = await ReceptionCheckBusiness.GetAsync(ContextGuid, receptionCheck.Guid);
					Line= 9;
					FRMCheckA2reDetail frmCheckA2reDetail = new FRMCheckA2reDetail(ContextGuid, rec, Access);
					Line = 10;
					FormCustom.Utilities.CheckVisibility(this);
					Line = 11;
					if (frmCheckA2reDetail.ShowDialog(this) == DialogResult.OK)
					{
						Line = 12;
						_ChequeM_LoadToken?.Cancel();
						_ChequeM_LoadToken = new CancellationTokenSource(60000);
						CancellationToken tokenCheckMLoadData = _ChequeM_LoadToken.Token;
						_ = Task.Run(() => LoadData_CheckMAsync(tokenCheckMLoadData));
					}
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, $"#Line_{Line}");
			}
		}

		private async void CMAPreviewLog_Click(object sender, EventArgs e)
		{
			try
			{
				var g = await GetSelectedVCheckMAsync();
				Guid guid = g?.Guid ?? Guid.Empty;
				// This covers both no selection and a cheque whose Guid is empty.
				if(guid == Guid.Empty)
				{
					this.ShowError(PacketParser.Utilities.GetTranslate("هیچ چک ای انتخاب نشده است."), "خطا");
					return;
				}
				// The log dialog's result is ignored, so closing it never reloads the list.
				FRMLogMain frm = new FRMLogMain(ContextGuid, guid, Document.KhazanehCheck, Access);
				frm.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
	}
}
