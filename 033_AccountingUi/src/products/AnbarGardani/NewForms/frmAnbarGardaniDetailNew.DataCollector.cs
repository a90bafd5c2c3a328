/*
 * Imports data collected by an external device into this stock-adjustment form's detail rows. A
 * dialog collects the raw data, a parser turns it into detail items, and only items with a
 * quantity change are added. Afterwards a background task waits for the product grid to become
 * ready and then refreshes it. Any error or warning gathered along the way is shown to the user
 * once the handler finishes.
 */
using AccountingDal;
using AccountingDal.AnbarGardani;
using AccountingUi.Assistance;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Entities;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani.NewForms;

public partial class frmAnbarGardaniDetailNew : AccountingBaseForm
{
	private async void mnuDataCollector_Click(object sender, EventArgs e)
	{
		ReturnedSaveFuncInfo saveFuncInfo = new ReturnedSaveFuncInfo();
		try
		{
			try
			{
				AccountingUi.Assistance.frmDataCollectorParser f = new AccountingUi.Assistance.frmDataCollectorParser(base.ContextGuid, Access, Document.SendCodeFromAnbarGardani);
				// Parsing and import happen only when the dialog is confirmed with OK; any other
				// result does nothing.
				if (f.ShowDialog(this) == DialogResult.OK)
				{
					ReturnedSaveFuncInfoWithValue<List<PrdAnbarGardaniDetBusiness>> rServiceInfo = await AccountingDal.AnbarGardani.DataCollectorDataParser.ParseDataAnbarGardaniAsync(base.ContextGuid, f.Data, f.FirstDepotGuid, system);
					saveFuncInfo.AddReturnedValue(rServiceInfo);
					// The null-conditional chain treats a null result or a null list like an empty
					// one, so nothing is added in those cases.
					if (!saveFuncInfo.HasError && rServiceInfo?.value?.Any() == true)
					{
						// Rows with no quantity change are dropped. For example, QtEzafe 0 and
						// QtKasr 3 is kept, but 0 and 0 is skipped.
						List<PrdAnbarGardaniDetBusiness> listNew = (from p in rServiceInfo.value
							where p.QtEzafe > 0m || p.QtKasr > 0m
							select p).ToList();
						_cls.AddRangeToDetList(listNew, true);
						// Cancelling the previous token stops any earlier pending grid refresh, so
						// only the latest one runs.
						_loadDetailsToken?.Cancel();
						// The new token times out after 600000 ms (10 minutes) if the grid never
						// becomes ready.
						_loadDetailsToken = new CancellationTokenSource(600000);
						var token = _loadDetailsToken.Token;
						// This runs without being awaited. A cancellation or timeout is swallowed,
						// so the grid is then left without the update.
						_ = ((Func<Task>)(async delegate
						{
							try
							{
								await dgvGoodProductList.WaitUntilGridIsReady(token);
								dgvGoodProductList.Update();
							}
							catch (OperationCanceledException)
							{
							}
						}))();
					}
				}
			}
			catch (Exception e2)
			{
				WebErrorLog.Instance.StartLog(e2, "", "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\frmAnbarGardaniDetailNew.cs", 747);
				saveFuncInfo.AddReturnedValue(e2, "", "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\frmAnbarGardaniDetailNew.cs", 748);
			}
		}
		finally
		{
			// This runs even after a caught exception, so logged failures still reach the user.
			if (saveFuncInfo.HasError || saveFuncInfo.HasWarning)
			{
				await this.ShowReturnedSavedFuncInfoAsync(saveFuncInfo, "پیغام سیستم", "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\frmAnbarGardaniDetailNew.cs");
			}
		}
	}
}
