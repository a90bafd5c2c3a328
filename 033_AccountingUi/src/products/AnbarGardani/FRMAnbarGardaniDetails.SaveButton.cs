/*
 * Handles the save button of the stocktaking detail form. It pulls the grid data into the backing
 * object, warns about items whose real amount is negative, runs the document number range check
 * and the object's validation, then saves and offers to print. Errors, warnings and exceptions all
 * collect in one ReturnedSaveFuncInfo. The finally block uses it to choose between showing errors
 * and closing the form with OK.
 */
using AccountingUi.SanadStatusReport;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Froms.LkManage;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.AnbarGardani;

public partial class FRMAnbarGardaniDetails : LkUiFactory
{
	private async void BTNSabt_Click(object sender, EventArgs e)
	{
		// Progress marker written to the log when an exception is caught, to show roughly how far
		// the handler got.
		int line = 0;
		ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
		// Set to false whenever the user cancels or the button is unusable; the finally block
		// closes the form only while it stays true and no error was recorded.
		bool retVal = true;
		Waiter waiter = null;
		try
		{
			try
			{
				// A disabled or hidden button means saving is not allowed, so the handler returns
				// without closing the form.
				if (!BTNSabt.Enabled || !BTNSabt.Visible)
				{
					retVal = false;
					return;
				}
				waiter = new Waiter("ذخیره برگه انبارگردانی...\r\nلطفا کمی صبر کنید...", this, (Task)null, true, default(EnWaiterType), (Control)null, "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs");
				BTNSabt.Enabled = false;
				DGrid.Focus();
				// Copies the current grid contents into _cls, so the count and validation below
				// see the user's latest edits.
				await GetDataAsync();
				// An empty list is only recorded as an error here; the HasError check after the
				// number range check is what stops the save.
				if (_cls.ListAnbarGardaniDet.Count <= 0)
				{
					returnedSaveFuncInfo.AddError(system, "هیچ داده ای برای ثبت وجود ندارد", "", "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs", 602);
				}
				line = 2;
				string text = "";
				line = 3;
				int num = 0;
				// Counts rows whose real amount parses below zero and lists only the first four;
				// for example, seven such rows list four and then add a note for three more.
				for (int i = 0; i <= DGrid.RowCount - 1; i++)
				{
					if (DGrid[DGRealAmount.Index, i].Value.ToString().ParseToDecimal(decimal.Zero, 3) < decimal.Zero)
					{
						num++;
						if (num < 5)
						{
							text = text + string.Format("{0}-{1}\r\n", DGrid[DG_PrdCode.Index, i].Value, DGrid[Dg_PrdName.Index, i].Value) + "در انبار " + DGrid[DG_PrdDepotName.Index, i].Value.ToString().Replace("انبار", "") + "\r\n";
						}
					}
					line = 4;
				}
				if (num >= 5)
				{
					text += $"و {num - 4} کالای دیگر...";
				}
				if (!string.IsNullOrEmpty(text))
				{
					line = 5;
					if (MessageBox.Show("مقدار واقعی کالاهای ذیل منفی می باشد، آیا مایل به ثبت برگه ی انبار گردانی هستید؟\r\n" + text, "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
					{
						retVal = false;
						return;
					}
				}
				_cls.StatusId = ucSanadStatusReportSelect1.GetStatusId();
				// If the user cancels the number range check, nothing is saved and the form stays
				// open.
				if ((await clsSanadStatusReport.CheckId2InRangeAsync(ContextGuid, _cls, _cls.Number, this)) == DialogResult.Cancel)
				{
					retVal = false;
				}
				else
				{
					if (returnedSaveFuncInfo.HasError)
					{
						return;
					}
					returnedSaveFuncInfo.AddReturnedValue(await _cls.CheckValidationAsync(system), ReturnedState.None, "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs", 637);
					if (returnedSaveFuncInfo.HasError)
					{
						return;
					}
					if (returnedSaveFuncInfo.HasWarning || returnedSaveFuncInfo.HasInformation)
					{
						FrmShowErrorMessage frmError = new FrmShowErrorMessage(ContextGuid, returnedSaveFuncInfo, "هشدار", MessageBoxButtons.OKCancel, false, default(PacketParser.Assistance.MultiLingual.LanguageTypes), "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs");
						this.CheckVisibility("BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs");
						// Only an Ignore answer in the warning dialog lets the save go ahead.
						if (frmError.ShowDialog(this) != DialogResult.Ignore)
						{
							retVal = false;
							return;
						}
					}
					// The last argument tells the save whether the cache source is the server.
					returnedSaveFuncInfo.AddReturnedValue(await _cls.SaveAsync(system, (short)0, EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.Server), ReturnedState.None, "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs", 649);
					if (returnedSaveFuncInfo.HasError)
					{
						return;
					}
					// Printing is offered only after a save with no error, and it uses the saved
					// document's Guid.
					if (MessageBox.Show("آیا مایل به چاپ انبارگردانی هستید؟", "پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
					{
						ReportGenerator obj = await ReportGenerator.GetFactoryAsync(ContextGuid, StiType.AnbarGardani, (Dictionary<string, string>)null);
						obj.SanadGuid = _cls.Guid;
						await obj.PrintAsync(this);
					}
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, $"The Error Line IS :{line}");
				returnedSaveFuncInfo.AddReturnedValue(ex, "", "BTNSabt_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs", 661);
				// An exception leaves the form marked as modified, so its changes still count as
				// unsaved.
				Modified = true;
			}
		}
		finally
		{
			if (!Visible)
			{
				Serilog.Log.Error("frmAnbargardani is not visible!");
			}
			if (IsDisposed)
			{
				Serilog.Log.Error("frmAnbargardani is disposed!");
			}
			BTNSabt.Enabled = true;
			// Errors take priority: the form stays open and shows them. Otherwise, unless
			// cancelled, it clears the modified flag and closes with OK.
			if (returnedSaveFuncInfo.HasError)
			{
				await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo, "خطا در ثبت برگه انبارگردانی", "فرم انبار گردانی-فاینالی اش", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\FRMAnbarGardaniDetails.cs");
			}
			else if (retVal)
			{
				Modified = false;
				DialogResult = DialogResult.OK;
				Close();
			}
			waiter?.Dispose();
		}
	}
}
