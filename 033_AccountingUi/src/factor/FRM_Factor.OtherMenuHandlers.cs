/*
 * Handles the remaining toolbar, menu, text box and checkbox events of the order entry form, and
 * most of them read or change the shared `_order` and the `DGrid` grid. The paired amount and
 * percent boxes keep each other in step through `_order`, and whichever box has focus decides
 * which way the update runs, so the two handlers never write back to each other. Print and export
 * menu items all call `PrePrintAsync`, each with a different export format or the designer flag.
 * The longer actions gather their results in a `ReturnedSaveFuncInfo`, and a `finally` block shows
 * those results to the user. The conversion handler copies `_order` into a new order, opens it in
 * another instance of this form, may remove the source order, and then closes this form.
 */
using AccountingDal;
using AccountingDal.Accounting;
using AccountingDal.Assistance;
using AccountingDal.BackupRestore;
using AccountingDal.BankA;
using AccountingDal.DataCollector;
using AccountingDal.Factor;
using AccountingDal.Global;
using AccountingDal.POS;
using AccountingDal.RPT;
using AccountingDal.Sanad;
using AccountingDal.Security;
using AccountingDal.Vaziat;
using AccountingUi.Assistance;
using AccountingUi.BankUI;
using AccountingUi.BarCode;
using AccountingUi.CashierLog;
using AccountingUi.CashierRequest;
using AccountingUi.CheckRpt;
using AccountingUi.CheckUI;
using AccountingUi.comboUi;
using AccountingUi.CRM.Visitor;
using AccountingUi.Desc;
using AccountingUi.Management;
using AccountingUi.Payamak;
using AccountingUi.RPT;
using AccountingUi.ServiceType;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Global;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Core;
using EntityCache.Mapping.BusinessMappers.Global;
using EntityCache.Mapping.BusinessMappers.POS;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using FormCustom.FormStandard;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Reports;
using PacketParser.Utility;
using Payamak_Hesabdari._Payamak_Group_;
using POSUI.Assistance;
using Serilog;
using Stimulsoft.Report;
using Stimulsoft.Report.Engine;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.factor
{
	public partial class FRM_Factor : MessageSenderCacheBaseForm
	{
		/// <summary>
		/// Calls DGrid.IncAsync with -10 only while the button is enabled, then gives focus back to
		/// the grid so keyboard entry goes on there. The JaegerMonitor is held by a using
		/// declaration, so it is disposed when the method ends, after the awaited call.
		/// </summary>
		private async void BTNDec10_Click(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				if (BTNDec10.Enabled)
				{
					await DGrid.IncAsync(-10);
					DGrid.Focus();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void BTNDec1_Click(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				// Does nothing while the barcode input is in its Input2thOrLater state. After the
				// step of -1, the barcode state is reset so the next input starts from its first
				// stage.
				if (BTNDec1.Enabled && _BarCode.Status != Input.InputStatus.Input2thOrLater)
				{
					await DGrid.IncAsync(-1);
					_BarCode.Reset();
					DGrid.Focus();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TXTHamlAndHazine_Percent_TextChanged(object sender, EventArgs e)
		{
			try
			{
				// Runs only while the user is typing in the percent box. The percent is written
				// into `_order` and the amount is read back from KerayeString. Setting
				// TXTHamlAndHazine.Text raises TXTHamlAndHazine_TextChanged, but that handler
				// skips its work because the percent box has focus.
				if (TXTHamlAndHazine_Percent.Focused)
				{
					_order.KerayePercentString = TXTHamlAndHazine_Percent.Text;
					TXTHamlAndHazine.Text = _order.KerayeString;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void Txt_SellerFactorNO_KeyDown(object sender, KeyEventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					// FixString is applied first and every non-digit is then removed. For example,
					// text "No. 12-5" becomes "125" before it is passed to FRMOrderMain.
					string input = PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(Txt_SellerFactorNO.Text), "");
					FRMOrderMain orderMainForm = new FRMOrderMain(ContextGuid, input, isFromImportClick: false, Access);
					FormCustom.Utilities.CheckVisibility(this);
					orderMainForm.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void BTNAddNewServiceRow_Click(object sender, EventArgs e)
		{
			try
			{
				DGrid.Focus();
				// The grid gets focus before the row is added, and the add passes useCache: false.
				await DGrid.AddCurrentRowAsync(useCache: false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void FRM_Factor_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// The null check covers a form that closes before any order was assigned.
				// Temporary saved data for this order is removed on a background task that is not
				// awaited, so closing does not wait for it.
				if (_order != null)
				{
					Task.Run(() => SaveTempBusiness.RemoveRangeAsync(ContextGuid, _order.Guid, _order.FactorType));
				}
				Dispose(true);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TSSabeghe_Click(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				// Passes the order Guid and FactorType to FRMLogMain. This handler has no null
				// check on `_order`.
				FRMLogMain logMainForm = new FRMLogMain(ContextGuid, _order.Guid, _order.FactorType, Access);
				FormCustom.Utilities.CheckVisibility(this);
				logMainForm.ShowDialog(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void BtnCancel_ButtonClick(object sender, EventArgs e)
		{
			try
			{
				// DialogResult is set before Close so that a caller using ShowDialog gets Cancel.
				// btnRealFactor_Click, for example, returns early when its child form does not
				// give OK.
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void BtnSood_ButtonClick(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				DGrid.Focus();
				// The grid gets focus even when the button is hidden or disabled. FRMOrderSood is
				// opened with Show rather than ShowDialog and is given the live `_order`, so this
				// form stays usable while it is open.
				if (BtnSood.Enabled && BtnSood.Visible)
				{
					FRMOrderSood soodForm = new FRMOrderSood(ContextGuid, _order);
					FormCustom.Utilities.CheckVisibility(this);
					soodForm.Show(this);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TXTHamlAndHazine_TextChanged(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				// Mirror of the percent handler. It acts only when the percent box does not have
				// focus, so that an update coming from the percent side is not sent back.
				if (!TXTHamlAndHazine_Percent.Focused)
				{
					_order.KerayeString = TXTHamlAndHazine.Text;
					TXTHamlAndHazine_Percent.Text = _order.KerayePercentString;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void TXTDiscount_TextChanged_1(object sender, EventArgs e)
		{
			using PacketParser.Entities.JaegerMonitor jaegerMonitor = new PacketParser.Entities.JaegerMonitor();
			try
			{
				// Same guard as the Keraye pair: the amount goes into `_order`, and the percent is
				// refreshed from DiscountPercentString only when the user is not typing in the
				// percent box.
				if (!TXTDiscountPercent.Focused)
				{
					_order.DiscountString = TXTDiscount.Text;
					TXTDiscountPercent.Text = _order.DiscountPercentString;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void btnSaveCash_Click(object sender, EventArgs e)
		{
			await SaveCashAsync();
		}

		private void TXTDescription_TextChanged(object sender, EventArgs e)
		{
			// Only marks the form as changed; the text is not copied into `_order` here.
			IsFormContentsChanged = true;
		}

		private async void mnuRpt_Click(object sender, EventArgs e)
		{
			// A null format prints without exporting. The sibling menu items pass Pdf, ImageJpeg
			// or Excel to the same method.
			await PrePrintAsync(null);
		}

		private async void mnuPdf_Click(object sender, EventArgs e)
		{
			await PrePrintAsync(StiExportFormat.Pdf);
		}

		private async void mnuImage_Click(object sender, EventArgs e)
		{
			await PrePrintAsync(StiExportFormat.ImageJpeg);
		}

		private async void mnuExcel_Click(object sender, EventArgs e)
		{
			await PrePrintAsync(StiExportFormat.Excel);
		}

		private async void PIC_Click(object sender, EventArgs e)
		{
			try
			{
				await new frmShowImage(ContextGuid, PIC.Image).ShowAsync(this);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void mnuDataCollector_Click(object sender, EventArgs e)
		{
			// Results gather in returnVal. If the user cancels, the method returns early; the
			// finally block still runs, but with nothing recorded it shows nothing.
			PacketParser.BusinessLayer.ReturnedSaveFuncInfo returnVal = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				frmDataCollectorParser dataCollectorForm = new frmDataCollectorParser(ContextGuid, Access, _order.FactorType);
				if (dataCollectorForm.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// When the collector returns no text, an error is shown directly and no parsing is
				// tried.
				if (string.IsNullOrEmpty(dataCollectorForm.Data))
				{
					this.ShowError(PacketParser.Utilities.GetTranslate("داده ای جهت پردازش وجود ندارد"), "خطا");
					return;
				}
				// The collected text is parsed into the current `_order`, using the first depot
				// chosen in the dialog.
				PacketParser.BusinessLayer.ReturnedSaveFuncInfo subreturnVal = await AccountingDal.AnbarGardani.DataCollectorDataParser.ParseDataOrderAsync(ContextGuid, dataCollectorForm.Data, _order, dataCollectorForm.FirstDepotGuid, system);
				returnVal.AddReturnedValue(subreturnVal, PacketParser.Entities.ReturnedState.Undefined, "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2713);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				returnVal.AddReturnedValue(ex, "", "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2718);
			}
			finally
			{
				// Unlike the coupon and conversion handlers, warnings are shown here as well as
				// errors.
				if (returnVal.HasError || returnVal.HasWarning)
				{
					await AggregatorExtention.ShowReturnedSavedFuncInfoAsync(this, returnVal, "پیغام سیستم", "mnuDataCollector_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
				}
			}
		}

		private async void picInformation_Click(object sender, EventArgs e)
		{
			try
			{
				// The dialog is awaited, so the grid gets focus back only after the dialog closes.
				await new frmOrderExcessService(ContextGuid, _order, Access).ShowAsync(this);
				DGrid.Focus();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void btnCoupon_Click(object sender, EventArgs e)
		{
			PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				// ManageCouponAsync can change `_order.Discount`. The text boxes and the grid are
				// refreshed only when it reports no error.
				PacketParser.BusinessLayer.ReturnedSaveFuncInfo subRes = await clsOrder.ManageCouponAsync(ContextGuid, _order, this);
				res.AddReturnedValue(subRes, PacketParser.Entities.ReturnedState.Undefined, "btnCoupon_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2741);
				if (!res.HasError)
				{
					// This assignment raises TXTDiscount_TextChanged_1, which writes the text back
					// into `_order` when the percent box is not focused. The next line then sets
					// the percent from `_order` in either case.
					TXTDiscount.Text = _order.Discount.ToString();
					TXTDiscountPercent.Text = _order.DiscountPercentString;
					await DGrid.RefreshDataAsync(System.Threading.CancellationToken.None);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "", "btnCoupon_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2751);
			}
			finally
			{
				if (res.HasError)
				{
					await AggregatorExtention.ShowReturnedSavedFuncInfoAsync(this, res, "پیغام سیستم", "btnCoupon_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
				}
			}
		}

		private void chbSanadAffective_CheckedChanged(object sender, EventArgs e)
		{
			// The checkbox is mirrored straight into `_order`, with no validation here.
			_order.SanadAffective = chbSanadAffective.Checked;
		}

		private void chbKardexAffective_CheckedChanged(object sender, EventArgs e)
		{
			_order.KardexAffective = chbKardexAffective.Checked;
		}

		private async void picTax_Click(object sender, EventArgs e)
		{
			try
			{
				await new frmTaxOrderInformation(ContextGuid, _order, Access).ShowAsync(this);
				DGrid.Focus();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private async void mnuDesign_Click(object sender, EventArgs e)
		{
			// Same print path as the report menu, with no export format and the designer flag set.
			await PrePrintAsync(null, showDesigner: true);
		}

		private async void btnRealFactor_Click(object sender, EventArgs e)
		{
			PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			try
			{
				// The mapper fills a fresh OrderBusiness from `_order`, so the changes below do
				// not touch the source order.
				OrderBusiness newOrder = await EntityCache.Mapping.BusinessMappers.OrderDepot.OrderMapper.Instance.MapAsync(ContextGuid, _order, new OrderBusiness(ContextGuid));
				// PishFactor_SH and Forooshe_SH become Foroosh; Kharid_SH and PishFactor_Kharid_SH
				// become Kharid. Any other type keeps the mapped type.
				switch (_order.FactorType)
				{
					case PacketParser.Entities.Document.PishFactor_SH:
					case PacketParser.Entities.Document.Forooshe_SH:
						newOrder.FactorType = PacketParser.Entities.Document.Foroosh;
						break;
					case PacketParser.Entities.Document.Kharid_SH:
					case PacketParser.Entities.Document.PishFactor_Kharid_SH:
						newOrder.FactorType = PacketParser.Entities.Document.Kharid;
						break;
				}
				// Only Forooshe_SH and Kharid_SH clear the product Moein and Tafsil; the two
				// PishFactor types keep theirs.
				if (_order.FactorType == PacketParser.Entities.Document.Forooshe_SH || _order.FactorType == PacketParser.Entities.Document.Kharid_SH)
				{
					newOrder.ProductMoeinGuid = Guid.Empty;
					newOrder.ProductTafsilGuid = null;
				}
				newOrder.Description = TXTDescription.Text;
				// The copy gets the current cashier, the current date and a new Guid, so it does
				// not share an identity with the source order.
				newOrder.UserAccGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
				await newOrder.SetDateAsync(DateTime.Now, PacketParser.Entities.EnSystem.Sooreman, System.Threading.CancellationToken.None, "");
				newOrder.Guid = Guid.NewGuid();
				foreach (OrderDetailBusiness orderDetail in newOrder.ListKala)
				{
					// Each detail also gets a new Guid. A visitor price percent is filled from the
					// product only when the detail's value is 0 or below and the product's value
					// is above 0. For example, detail 0 with product 5 becomes 5, while detail 3
					// stays 3.
					ProductCompactBusiness product = await orderDetail.GetPrdInfoAsync(PacketParser.Entities.EnSystem.Undefined, System.Threading.CancellationToken.None, "");
					orderDetail.Guid = Guid.NewGuid();
					if (orderDetail.VisitorPrice1Percent <= 0f && await product.GetBPercent1Async(System.Threading.CancellationToken.None) > 0m)
					{
						orderDetail.VisitorPrice1Percent = (float)await product.GetBPercent1Async(System.Threading.CancellationToken.None);
					}
					if (orderDetail.VisitorPrice2Percent <= 0f && await product.GetBPercent2Async(System.Threading.CancellationToken.None) > 0m)
					{
						orderDetail.VisitorPrice2Percent = (float)await product.GetBPercent2Async(System.Threading.CancellationToken.None);
					}
					if (orderDetail.VisitorPrice3Percent <= 0f && await product.GetBPercent3Async(System.Threading.CancellationToken.None) > 0m)
					{
						orderDetail.VisitorPrice3Percent = (float)await product.GetBPercent3Async(System.Threading.CancellationToken.None);
					}
					if (orderDetail.VisitorPrice4Percent <= 0f && await product.GetBPercent4Async(System.Threading.CancellationToken.None) > 0m)
					{
						orderDetail.VisitorPrice4Percent = (float)await product.GetBPercent4Async(System.Threading.CancellationToken.None);
					}
					// Serials are mapped again from SerialStr. The list is cleared before they are
					// re-added with checkExist: false, so the mapped copies do not duplicate the
					// old entries.
					if (orderDetail.SerialStr?.Any() == true)
					{
						System.Collections.Generic.List<PrdSerialBusiness> sncs = await PrdSerialMapper.Instance.MapListAsync(ContextGuid, orderDetail.SerialStr, new System.Collections.Generic.List<PrdSerialBusiness>(), "", System.Threading.CancellationToken.None);
						orderDetail.ClearSerialList();
						foreach (PrdSerialBusiness snc in sncs?.ToList())
						{
							await orderDetail.SetSerialAsync(snc, system, checkExist: false);
						}
					}
				}
				// The copy is marked New, and both affective flags are forced on whatever the
				// source had.
				newOrder.ChangeStatus = PacketParser.Entities.EntityChangeSt.New;
				newOrder.KardexAffective = true;
				newOrder.SanadAffective = true;
				FRM_Factor factorForm = new FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid, System.Threading.CancellationToken.None, ""), ContextGuid, newOrder, Access, isProt: true);
				// A return here still runs the finally block. Since res holds no error, this form
				// then closes with OK even when the child form was not confirmed.
				if (factorForm.ShowDialog(this) != DialogResult.OK || res.HasError)
				{
					return;
				}
				FormCustom.FrmShowErrorMessage confirmForm = new FormCustom.FrmShowErrorMessage(ContextGuid, PacketParser.Utilities.GetTranslate("آیا مایل به حذف " + PacketParser.Utilities.GetDisplay(_order.FactorType) + " تبدیل شده هستید؟"), PacketParser.Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo, expandTechnicalMessage: true, LanguageTypes.Persian, "btnRealFactor_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
				// Only a Yes answer removes the source order, and any failure from the removal is
				// added to res.
				if (confirmForm.ShowDialog(this) == DialogResult.Yes)
				{
					PacketParser.BusinessLayer.ReturnedSaveFuncInfo subreturnVal = await _order.RemoveAsync(PacketParser.Entities.EnSystem.Sooreman, new OrderRemoveFilter(), 10);
					res.AddReturnedValue(subreturnVal, PacketParser.Entities.ReturnedState.Undefined, "btnRealFactor_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2841);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				res.AddReturnedValue(ex, "", "btnRealFactor_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs", 2846);
			}
			finally
			{
				// On error the message is shown and this form stays open; otherwise the form
				// closes with OK.
				if (res.HasError)
				{
					await AggregatorExtention.ShowReturnedSavedFuncInfoAsync(this, res, "پیغام سیستم", "btnRealFactor_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRM_Factor.cs");
				}
				else
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}
	}
}
