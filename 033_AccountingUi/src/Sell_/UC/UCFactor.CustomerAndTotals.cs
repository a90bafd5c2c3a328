using AccountingUi.Customers.Customers;
using AccountingUi.Desc;
using AccountingUi.Properties;
using AccountingUi.Sell_.Forms;
using AccountingUi.Sell_.UC;
using AccountingUi.factor;
using AccountingUi.factor.UC;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Cache;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.Waiting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using ScaleUi_CSharp.Entities;
using ScaleUi_CSharp.Entities.Reports;
using ScaleUi_CSharp.Services;
using Serilog;
using Softgroup.NetCalculator;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL;

namespace AccountingUi.Sell_.UC
{
	public partial class UCFactor : UserControl, INpDisposable
	{
		public async Task ChangeCustAsync()
		{
			try
			{
				SetParentFocus();
				FrmCustomerMainNew frmCustomerMainNew = new FrmCustomerMainNew(ContextGuid, Access, isShowJustInMasaterMode: true);
				this.CheckVisibility("ChangeCustAsync");
				// A dialog that returns OK with no selection leaves the current customer in place.
				if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK && !(frmCustomerMainNew.SelectedGuid == Guid.Empty))
				{
					await SetCustomerAsync(frmCustomerMainNew.SelectedGuid, fromSave: true);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

#if false // another version's price refresh (OrderBusiness.Update_ProductsPriceAsync/Update_AllProductPercentAsync, CloseAsync): nothing calls it; its members exist nowhere
		public async Task Update_ProductAsync()
		{
			try
			{
				// Prices are refreshed before totals. The customer is reapplied before row
				// percents are recomputed, and the grid is reloaded last so it shows both.
				await _order.Update_ProductsPriceAsync();
				DGrid.grd.Refresh();
				DGrid.Total();
				await CloseAsync(GetFakker: false);
				await SetCustomerAsync(_order.CustomerGuid, fromSave: true);
				await _order.Update_AllProductPercentAsync();
				DGrid.LoadData(_order);
				DGrid.SelectFirstRow();
				DGrid.HoverSelectedRow();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
#endif

		/// <summary>
		/// type: 1 sets the invoice discount percent, 2 the invoice discount amount, 3 the current
		/// row's percent, 4 the current row's amount (converted to a percent), 5 tax on every row,
		/// and 6 tax on the current row.
		/// </summary>
		public async Task Change_Discount_MaliatAsync(decimal T, int type)
		{
			try
			{
				await LocalSettingBusiness.GetSettingAsync(ContextGuid);
				SetParentFocus();
				switch (type)
				{
				case 1:
					TXTDiscountPercent.Text = T.ToString();
					break;
				case 2:
					TXTDiscount.Text = T.ToString();
					break;
				case 3:
					if (DGrid.Current != null)
					{
						// Percent strings here use "/" as the decimal separator, which
						// TxtTakhfif_TextChanged maps back to "." before parsing.
						DGrid.Current.DiscountPercentString = T.ToString().Replace(".", "/");
					}
					break;
				case 4:
				{
					if (DGrid.Current == null)
					{
						break;
					}
					decimal quantity = DGrid.Current.Quantity;
					decimal price = DGrid.Current.Price;
					// Converts an amount to a row percent. With T = 5000, quantity 2 and price
					// 12,345, the line is 24,690, so 5000 × 100 / 24,690 gives 20.25. A zero line
					// total throws DivideByZeroException, which the catch logs, and the row is
					// left unchanged.
					decimal percent = Math.Round(T * 100m / Math.Round(quantity * price, 0), 2);
					DGrid.Current.DiscountPercentString = percent.ToString().Replace(".", "/");
					break;
				}
				case 5:
				{
					foreach (OrderDetailBusiness item in _order.ListKala)
					{
						item.TaxPercentString = T.ToString().Replace(".", "/");
					}
					break;
				}
				case 6:
					DGrid.Current.TaxPercentString = T.ToString().Replace(".", "/");
					break;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void Change_Desc(string desc)
		{
			try
			{
				SetParentFocus();
				TXTDescription.Text = desc;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void KasreRialCalc()
		{
			try
			{
				decimal kasreRial = LocalSettingBusiness.GetSetting(ContextGuid).Factors.KasreRial;
				if (kasreRial <= decimal.Zero || TXTDiscount.Text != "")
				{
					return;
				}
				decimal sum = default(decimal);
				if (TXTSum.Text != "")
				{
					sum = TXTSum.Value;
				}
				if (TXTDiscount.Text != "")
				{
					sum += TXTDiscount.Value;
				}
				// Rounds the total down to a multiple of KasreRial by using the remainder as
				// discount. A sum of 1,234,500 with KasreRial 1,000 gives a discount of 500. This
				// runs only when the setting is positive and no discount was typed.
				decimal rounding = Math.Round(sum % kasreRial);
				if (rounding > decimal.Zero)
				{
					TXTDiscount.Value = rounding;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void AddRialCalc()
		{
			try
			{
				decimal addHazine = LocalSettingBusiness.GetSetting(ContextGuid).Factors.AddHazine;
				if (!(addHazine <= decimal.Zero) && !(TXTHazine.Text != ""))
				{
					decimal sum = default(decimal);
					if (TXTSum.Text != "")
					{
						sum = TXTSum.Value;
					}
					// Rounds the total up to a multiple of AddHazine by adding the gap as a
					// charge. A sum of 1,234,300 with AddHazine 1,000 leaves 300, so the charge is
					// 700. An exact multiple adds nothing.
					decimal rounding = Math.Round(sum % addHazine);
					if (!(rounding <= decimal.Zero))
					{
						rounding = addHazine - rounding;
						TXTHazine.Value = rounding;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void SaveCustomerDisplay()
		{
			try
			{
				string text = Application.StartupPath + "\\CustomerDisplay.exe";
				if (File.Exists(text))
				{
					File.WriteAllText(Application.StartupPath + "\\CustomerDisplay.txt", TXTTotalSum.Value.ToString());
					// Any running process whose name contains "customerdisplay", in any case, is
					// killed and a fresh one is started so it reads the file written above.
					// Nothing happens unless the exe sits beside the application.
					Process[] processes = Process.GetProcesses();
					Process[] array = processes;
					foreach (Process process in array)
					{
						if (process.ProcessName.ToLower().Contains("CustomerDisplay".ToLower()))
						{
							process.Kill();
						}
					}
					Process.Start(text);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public bool DescriptionFocus()
		{
			return TXTDescription.Focused;
		}

		/// <summary>
		/// True only when something was edited and the order has at least one row. A null order or
		/// a null row list counts as unchanged.
		/// </summary>
		public bool Changed()
		{
			if (_changed)
			{
				OrderBusiness order = _order;
				bool? flag;
				if (order == null)
				{
					flag = null;
				}
				else
				{
					IReadOnlyList<OrderDetailBusiness> listKala = order.ListKala;
					flag = ((listKala != null) ? new bool?(listKala.Any()) : ((bool?)null));
				}
				return flag ?? false;
			}
			return false;
		}

		private void CalcRemFactor()
		{
			try
			{
				// Balance due is the total minus what was received. It is shown without decimals
				// and turns red when the customer has overpaid.
				TXTMande.Text = (TXTTotalSum.Value - TXTReceptionSum.Value).ToString("N0");
				lblMande.ForeColor = (((TXTTotalSum.Value - TXTReceptionSum.Value < decimal.Zero) ? Color.Red : Color.Black));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async Task SaveScaleFactorRefrencesAsync()
		{
			using JaegerMonitor monotor = new JaegerMonitor();
			try
			{
				if (reportsService == null)
				{
					return;
				}
				// Scale sales are linked only to an order that already has a Guid. Each one is
				// registered with the order's Guid, date, name and code.
				if (_listScaleFactors != null && _listScaleFactors.Count > 0 && _order != null && _order.Guid != Guid.Empty)
				{
					foreach (ReportSales listScaleFactor in _listScaleFactors)
					{
						ReportsService reportsService = this.reportsService;
						ReportSales item = listScaleFactor;
						Guid refrenceGuid = _order.Guid;
						DateTime date = _order.GetDate();
						string name = await _order.GetFullNameAsync(EnSystem.Accounting);
						int faCode = await _order.GetId2Async(EnSystem.Accounting);
						await reportsService.ACC_InsertRegisterInfoAsync(item, refrenceGuid, date, name, faCode);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async Task GetCustomerByCodeAsync(long code, CancellationToken token)
		{
			try
			{
				TxtCode.Text = code.ToString();
				// An unknown code returns null and leaves the customer fields unchanged.
				CusBusiness cusBusiness = await CusBusiness.GetByCodeAsync(ContextGuid, EnSystem.Accounting, PacketParser.Utilities.ParseToInt(TxtCode.Text), token);
				if (cusBusiness != null)
				{
					TxtCustomer.Text = cusBusiness.Name;
					await SetCustomerAsync(cusBusiness.Guid, fromSave: false);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TxtCode_TextChanged(object sender, EventArgs e)
		{
			using (new JaegerMonitor())
			{
				try
				{
					// Text set while the box is not focused starts no lookups.
					if (TxtCode.Focused)
					{
						// Cancels the previous search and lookup so results from older keystrokes
						// are dropped. Each new source also expires after 60 seconds.
						_customerSearchToken?.Cancel();
						_customerSearchToken = new CancellationTokenSource(60000);
						CancellationToken token = _customerSearchToken.Token;
						Task.Run(() => ucCustomers1.LoadDataAsync(ContextGuid, TxtCode.Text, token));
						_customerGetToken?.Cancel();
						_customerGetToken = new CancellationTokenSource(60000);
						CancellationToken token2 = _customerGetToken.Token;
						_ = GetCustomerByCodeAsync(PacketParser.Utilities.ParseToLong(TxtCode.Text), token2);
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		}

		private async void BTNCustomer_Click(object sender, EventArgs e)
		{
			try
			{
				SetParentFocus();
				FrmCustomerMainNew frmCustomerMainNew = new FrmCustomerMainNew(ContextGuid, Access, isShowJustInMasaterMode: true);
				this.CheckVisibility("BTNCustomer_Click");
				if (frmCustomerMainNew.ShowDialog(this) == DialogResult.OK)
				{
					await SetCustomerAsync(frmCustomerMainNew.SelectedGuid, fromSave: true);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void RBtnPeyk_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				SetParentFocus();
				// Unchecking at once makes the button a one-shot picker that can be pressed again.
				// Unchecking raises this handler again, which only rewrites the same text.
				RBtnPeyk.Checked = false;
				TXTDescription.Text = RBtnPeyk.Text;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void RBtnSalon_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				SetParentFocus();
				RBtnSalon.Checked = false;
				TXTDescription.Text = RBtnSalon.Text;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void RBtnOut_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				SetParentFocus();
				RBtnOut.Checked = false;
				TXTDescription.Text = RBtnOut.Text;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void BTNExit_Click(object sender, EventArgs e)
		{
			DGrid.Focus();
		}

		private async void BTNNaghd_Click(object sender, EventArgs e)
		{
			await SaveCashAsync(default(CancellationToken));
		}

		private async void BTNSave_Click_1(object sender, EventArgs e)
		{
			await SaveAndPrintAsync();
		}

		private async Task PrintAsync(bool isCustomerMotefareqe)
		{
			using JaegerMonitor monotor = new JaegerMonitor();
			try
			{
				await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
				StiType type = StiType.InvoicSales;
				// Sales returns print with their own report type.
				if (_order.FactorType == PacketParser.Entities.Document.SalesReturns)
				{
					type = StiType.InvoicSalesRet;
				}
				await clsOrder.PrintAsync(new OrderPrintConfig
				{
					Owner = (CacheBaseForm)(object)FindForm(),
					Type = type,
					IsDesignMode = false,
					ContextGuid = ContextGuid,
					Order = _order,
					Print = _print,
					IsCustomerMotefareghe = isCustomerMotefareqe,
					Format = null,
					Address = TxtAddress.Text,
					Mobile = TxtMob1.Text,
					Name = TxtCustomer.Text,
					Tell = TxtTel.Text
				});
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void SetParentFocus()
		{
			try
			{
				Form parentForm = FindForm();
				// Only an exact FRMSell parent gets focus; a subclass does not.
				if (!(parentForm == null) && parentForm.GetType() == typeof(FRMSell))
				{
					((FRMSell)(object)parentForm).SetTextFocus();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TxtTakhfif_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Only typing into the percent box itself recalculates. TXTDiscount_TextChanged
				// writes this box back, and this guard stops the two handlers from feeding each
				// other.
				if (TXTDiscountPercent.Focused)
				{
					// Text that fails to parse becomes 0. A value over 100 clears the box and
					// counts as no percent.
					float.TryParse(TXTDiscountPercent.Text.Replace("/", "."), out var result);
					if (result > 100f)
					{
						TXTDiscountPercent.Text = "";
						result = 0f;
					}
					_order.DiscountPercentString = TXTDiscountPercent.Text;
					if (result > 0f && result <= 100f)
					{
						TXTDiscount.Text = _order.DiscountString;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TXTDiscount_TextChanged(object sender, EventArgs e)
		{
			try
			{
				float.TryParse(TXTDiscount.Text.Replace("/", "."), out var result);
				_order.DiscountString = TXTDiscount.Text;
				if (result > 0f)
				{
					TXTDiscountPercent.Text = _order.DiscountPercentString;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
			_changed = true;
		}

		private void TxtCustomer_Enter(object sender, EventArgs e)
		{
			try
			{
				_customerSearchToken?.Cancel();
				_customerSearchToken = new CancellationTokenSource(60000);
				CancellationToken token = _customerSearchToken.Token;
				Task.Run(() => ucCustomers1.LoadDataAsync(ContextGuid, TxtCode.Text, token));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TxtCustomer_Leave(object sender, EventArgs e)
		{
			// The list stays open when focus moved into it.
			if (!ucCustomers1.Focused)
			{
				ucCustomers1.Visible = false;
			}
		}

		private async void UcCustomers1_SelectedGuidEvent(object sender, Guid guid)
		{
			try
			{
				await SetCustomerAsync(guid, fromSave: true);
				// Tab moves focus past the customer fields after a pick.
				SendKeys.Send("{Tab}");
				_changed = true;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void ucCustomers1_Leave(object sender, EventArgs e)
		{
			if (!TxtCode.Focused)
			{
				ucCustomers1.Visible = false;
				SetParentFocus();
			}
		}

		private async void TxtCode_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Down && ucCustomers1.Visible)
				{
					ucCustomers1.Focus();
					return;
				}
				// Enter with several matches moves into the list. With one or none, the list just
				// hides, because the code lookup has already applied any match.
				if (e.KeyCode == Keys.Return && ucCustomers1.Count > 1)
				{
					ucCustomers1.Focus();
					return;
				}
				if (e.KeyCode == Keys.Return && ucCustomers1.Count <= 1)
				{
					ucCustomers1.Visible = false;
					return;
				}
				if (e.KeyCode == Keys.F7)
				{
					// F7 edits the current customer and does nothing while the name is blank. On
					// OK the new code is written back to TxtCode.
					if (TxtCustomer.Text.Trim() == "")
					{
						return;
					}
					string contextGuid = ContextGuid;
					CusBusiness str = await CusBusiness.GetAsync(ContextGuid, EnSystem.Accounting, _order.GetTafsilGuid());
					frmCustomerNewMaster frmCustomerNewMaster = new frmCustomerNewMaster(contextGuid, str);
					this.CheckVisibility("TxtCode_KeyDown");
					if (frmCustomerNewMaster.ShowDialog(this) == DialogResult.OK)
					{
						TextBoxX textBoxX = TxtCode;
						textBoxX.Text = (await frmCustomerNewMaster.Str.GetCodeAsync(EnSystem.Accounting)).ToString();
					}
				}
				else if (e.KeyCode == Keys.Insert)
				{
					frmCustomerNewMaster frmCustomerNewMaster2 = new frmCustomerNewMaster(ContextGuid, new CusBusiness(ContextGuid));
					this.CheckVisibility("TxtCode_KeyDown");
					if (frmCustomerNewMaster2.ShowDialog(this) == DialogResult.OK)
					{
						TextBoxX textBoxX = TxtCode;
						textBoxX.Text = (await frmCustomerNewMaster2.Str.GetCodeAsync(EnSystem.Accounting)).ToString();
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// False while any enabled text field of this control has focus. TxtCode counts even when
		/// it is disabled.
		/// </summary>
		public bool ChangeFocusAfterPressDelete
		{
			get
			{
				if (TxtCode.Focused)
				{
					return false;
				}
				if (TxtCustomer.Focused && TxtCustomer.Enabled)
				{
					return false;
				}
				if (TxtTel.Focused && TxtTel.Enabled)
				{
					return false;
				}
				if (TxtMob1.Focused && TxtMob1.Enabled)
				{
					return false;
				}
				if (TxtAddress.Focused && TxtAddress.Enabled)
				{
					return false;
				}
				if (TXTVisitor.Focused && TXTVisitor.Enabled)
				{
					return false;
				}
				if (TXTDescription.Focused && TXTDescription.Enabled)
				{
					return false;
				}
				if (TXTDiscountPercent.Focused && TXTDiscountPercent.Enabled)
				{
					return false;
				}
				if (TXTDiscount.Focused && TXTDiscount.Enabled)
				{
					return false;
				}
				if (TXTHazinePercent.Focused && TXTHazinePercent.Enabled)
				{
					return false;
				}
				if (TXTHazine.Focused && TXTHazine.Enabled)
				{
					return false;
				}
				return true;
			}
		}

		private async void ucCustomers1_VisibleChanged(object sender, EventArgs e)
		{
			// This runs on both show and hide and applies whichever customer the list holds.
			if (ucCustomers1.SelectedCustomer != null)
			{
				await SetCustomerAsync(ucCustomers1.SelectedCustomer.Guid, fromSave: true);
			}
		}

		private void TxtCustomer_Enter_1(object sender, EventArgs e)
		{
			((TextBox)sender).SelectAll();
			((TextBox)sender).BackColor = Color.Yellow;
		}

		private void TxtCustomer_Leave_1(object sender, EventArgs e)
		{
			((TextBox)sender).BackColor = Color.White;
		}

		private void TxtCustomer_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SendKeys.Send("{Tab}");
			}
		}

		private void TxtTel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SendKeys.Send("{Tab}");
			}
		}

		private void TxtMob1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SendKeys.Send("{Tab}");
			}
		}

		private void TxtAddress_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SendKeys.Send("{Tab}");
			}
		}

		private async void BTNPre_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				SetParentFocus();
				if (!BTNPre.Enabled)
				{
					return;
				}
				// Disabling the button blocks repeat clicks while an invoice loads. The finally
				// block always re-enables it, even after an error.
				BTNPre.Enabled = false;
				BTNNext.Enabled = true;
				Task<ReturnedSaveFuncInfo> task = PreFactorAsync();
				new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری فاکتور ..."), this, task, isCanCancel: false, EnWaiterType.TopAndBottomCenter, null, "BTNPre_Click");
				res.AddReturnedValue(await task);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "", "BTNPre_Click");
			}
			finally
			{
				BTNPre.Enabled = true;
				// A message is shown only when there is an error, warning or information to
				// report.
				if (res.HasError || res.HasWarning || res.HasInformation)
				{
					this.ShowReturnedSavedFuncInfoForUserControl(res);
				}
			}
		}

		private async void BTNNext_Click(object sender, EventArgs e)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
			try
			{
				SetParentFocus();
				if (!BTNNext.Enabled)
				{
					return;
				}
				BTNNext.Enabled = false;
				BTNPre.Enabled = true;
				Task<ReturnedSaveFuncInfo> task = NextFactorAsync();
				new Waiter(PacketParser.Utilities.GetTranslate("در حال بارگذاری فاکتور ..."), this, task, isCanCancel: false, EnWaiterType.TopAndBottomCenter, null, "BTNNext_Click");
				res.AddReturnedValue(await task);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "", "BTNNext_Click");
			}
			finally
			{
				BTNNext.Enabled = true;
				if (res.HasError || res.HasWarning || res.HasInformation)
				{
					this.ShowReturnedSavedFuncInfoForUserControl(res);
				}
			}
		}
	}
}
