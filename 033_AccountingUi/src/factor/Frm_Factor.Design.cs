/*
 * Configures the factor (invoice) form for the loaded order. It first resets controls to defaults,
 * then shows or enables them according to the order's factor type. It then narrows Save, convert,
 * delete and print through view mode and the order's permission checks. Last, it hides
 * price-related controls from users without price access. Whatever happens, the finally block
 * signals `designFinished` so code awaiting the design step can continue, and it schedules
 * `CreateWindow` on the UI thread after a delay.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.Hesab_Specify.UI.UC;
using System.Threading.Tasks;
using AccountingUi.factor.UC;
using DevComponents.DotNetBar;
using Stimulsoft.Report;
using Stimulsoft.Report.Components;
using Stimulsoft.Report.Print;
using EntityCache.Business;
using FormCustom;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.Entities;
using EntityCache;
using AccountingDal.AnbarGardani;
using AccountingDal.AnbarGardani.Core;
using EntityCache.Business.Accounting.Note;
using static PacketParser.Utilities;

namespace AccountingUi.factor
{
	public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
	{
		async Task DesignFrmFactorAsync()
		{
			// Progress marker advanced at each stage; the catch block logs its value so the last
			// stage reached before a failure can be identified.
			int line = 0;

			try
			{
				while (IsDisposed || token.IsCancellationRequested == true) return;
				PIC.Visible = LocalSettingBusiness.GetSetting(this.ContextGuid).Products.PicEnable;
				UC_SellSandogh2.LoadDataAsync(_order.FareMoeinGuid, _order.FareTafsilGuid);
				line = 8;
				// The handler is removed before being added so that running this design step again
				// never attaches it twice.
				UC_SellSandogh2.OnFareChanged -= UC_SellSandogh2_OnFareChanged;
				UC_SellSandogh2.OnFareChanged += UC_SellSandogh2_OnFareChanged;

				line = 9;
				// Editing an existing order gives a title of the form "edit <type> number
				// <orderId>"; a new order gets "issue <type>". A null display name becomes an
				// empty string before translation.
				Text = (_order.ChangeStatus == EntityChangeSt.Edited) ? GetTranslate(" ویرایش") + " " + GetTranslate(GetDisplay(_order.FactorType) ?? "") + " " + GetTranslate("شماره") + " " + GetTranslate($"{orderId}") : GetTranslate("صدور") + " " + GetTranslate(GetDisplay(_order.FactorType) ?? "");
				line = 10;
				mnuDataCollector.Enabled = await DataCollectorDataParser.CheckAccessAsync(ContextGuid, this, token);

				// Baseline state for controls that only some factor types use; the switch below
				// turns the relevant ones back on.
				LBLVisitor.Enabled = TXTVisitor.Enabled = lblVisitorTitle.Enabled = false;
				picInformation.Visible = picTax.Visible = false;
				btnCoupon.Visible = false;
				lblValidityDate.Visible = txtValidityDate.Visible = false;
				txtValidityHour.Visible = txtValidityMinute.Visible = lblValidityDot.Visible = false;
				chbKardexAffective.Enabled = changeKardexAffective;
				chbSanadAffective.Enabled = changeSanadAffective;

				ToolTip toolTip = new ToolTip();
				toolTip.SetToolTip(picInformation, GetTranslate("اطلاعات تکمیلی"));
				toolTip.SetToolTip(picTax, GetTranslate("اطلاعات سامانه مودیان"));
				toolTip.SetToolTip(picCompare, GetTranslate("اعلام تطبیق"));
				toolTip.SetToolTip(picNote, GetTranslate("یادداشت"));

				// An order whose Status is false is labelled with the restore text, so saving acts
				// as a restore.
				if (!_order.Status)
					BTNSave.Text = GetTranslate("[بازگردانی] (F5)");

				// Per-type layout: each case picks panels, the receipt/payment mode and what
				// `btnSaveCash` means: a cash save for sales, or a convert-to-real-factor action
				// for pre-factors, switching and adjustment.
				switch (_order.FactorType)
				{
					case Document.SellOrder:
						PnlKerayeBestankar.Visible = true;
						btnSaveCash.Visible = true;
						await EnableReceptionAsync();

						TXTTasviye.Visible = true;
						LB_Tasviye.Visible = true;
						BTNGhest.Visible = true;
						UC_SellSandogh2.Visible = true;
						Lbl_UcSellSandoogh2.Visible = true;
						BtnSood.Enabled = user.UserAccess.Sell.Sell_CalcSood && accessToPrice;
						line = 11;
						btnSaveCash.Visible = true;
						// Cash save is allowed only while no reception has yet been recorded for
						// the Kala system; any non-zero sum disables it.
						btnSaveCash.Enabled = (await _order.ReceptionSumAsync(EnSystem.Kala) == 0); 
						// Rewired with remove-then-add so repeated runs keep one subscription.
						btnSaveCash.Click -= btnSaveCash_Click;
						btnSaveCash.Click += btnSaveCash_Click;
						chbSanadAffective.Visible = chbKardexAffective.Visible = true;
						LBLVisitor.Enabled = lblVisitorTitle.Enabled = TXTVisitor.Enabled = true;
						picInformation.Visible = picTax.Visible = true;
						btnCoupon.Visible = true;
						break;
					case Document.BuyOrder:
						Dec_IncreaseVisible = false;
						await EnablePardakhtAsync();
						
						TXTHamlAndHazine.Visible = true;
						TXTHamlAndHazine_Percent.Visible = true;
						LBL_SellerFacorNO.Visible = true;
						Txt_SellerFactorNO.Visible = true;
						BtnSood.Enabled = false;
						line = 12;
						btnSaveCash.Visible = false;
						BTNAddNewServiceRow.Visible = false;
						chbSanadAffective.Visible = chbKardexAffective.Visible = true;
						break;
					case Document.RejectSellOrder:
						Dec_IncreaseVisible = false;
						await EnableReceptionAsync();
						
						BtnSood.Enabled = false;
						line = 13;
						btnSaveCash.Visible = false;
						chbSanadAffective.Visible = chbKardexAffective.Visible = true;
						break;
					case Document.RejectBuyOrder:
						await EnablePardakhtAsync();
						UC_SellSandogh2.Visible = true;
						BtnSood.Visible = false;
						line = 14;
						
						btnSaveCash.Visible = false;
						chbSanadAffective.Visible = chbKardexAffective.Visible = true;
						LBLVisitor.Enabled = lblVisitorTitle.Enabled = TXTVisitor.Enabled = true;
						picTax.Visible = true;
						break;
					
					case Document.PreFactorSell:
						PnlKerayeBestankar.Visible = true;
						UC_SellSandogh2.Visible = true;
						Lbl_UcSellSandoogh2.Visible = true;
						// The convert button only makes sense for a saved pre-factor; a new one
						// hides it. An existing one enables it by the user's convert permission.
						if (_order.ChangeStatus == EntityChangeSt.Edited)
						{
							btnSaveCash.Visible = true;
							btnSaveCash.Enabled = user.UserAccess.PishFacotr.PishFactor_Tabdil;
						}
						else
							btnSaveCash.Visible = false;
						PnlTax.Visible = false;
						BTN_AddKhazane.Visible = false;
						BTNListAsnad.Visible = false;
						PnlKeraye.Visible = true;
						BtnSood.Visible = false;
						lblValidityDate.Visible = txtValidityDate.Visible = txtValidityHour.Visible = txtValidityMinute.Visible = lblValidityDot.Visible = true;
						// `btnSaveCash` is reused as the convert button, so its text and click
						// handler are replaced here.
						btnSaveCash.Text = GetTranslate("تبدیل به فروش");
						btnSaveCash.Click -= btnRealFactor_Click;
						btnSaveCash.Click += btnRealFactor_Click;

						line = 15;
						break;
					case Document.PreBuy:
						if (_order.ChangeStatus == EntityChangeSt.Edited)
						{
							btnSaveCash.Visible = true;
							btnSaveCash.Enabled = user.UserAccess.PreBuy.PreBuy_Tabdil;
						}
						else
							btnSaveCash.Visible = false;
						PnlTax.Visible = false;
						BTN_AddKhazane.Visible = false;
						BTNListAsnad.Visible = false;
						PnlKeraye.Visible = false;
						BtnSood.Visible = false;
						btnSaveCash.Text = GetTranslate("تبدیل به خرید");
						btnSaveCash.Click -= btnRealFactor_Click;
						btnSaveCash.Click += btnRealFactor_Click;

						line = 15;
						break;
					case Document.Poost:
						PnlTax.Visible = false;
						BTN_AddKhazane.Visible = false;
						BTNListAsnad.Visible = false;
						PnlDiscount.Visible = false;
						PnlKeraye.Visible = false;
						PnlTotalSum.Visible = false;
						PnlFactorRem.Visible = false;

						BtnSood.Visible = false;
						TXTVisitor.Enabled = false;
						btnSaveCash.Visible = false;
						BTNAddNewServiceRow.Visible = false;
						chbSanadAffective.Visible = chbKardexAffective.Visible = true;

						line = 16;
						break;
					case Document.Switching:
						if (_order.ChangeStatus == EntityChangeSt.Edited)
							btnSaveCash.Visible = btnSaveCash.Enabled = true;
						else
							btnSaveCash.Visible = false;
						PnlTax.Visible = false;
						BTN_AddKhazane.Visible = false;
						BTNListAsnad.Visible = false;
						PnlKeraye.Visible = false;
						PnlFactorRem.Visible = false;
						BtnSood.Visible = false;
						btnSaveCash.Text = GetTranslate("تبدیل به فاکتور خرید");
						btnSaveCash.Click -= btnRealFactor_Click;
						btnSaveCash.Click += btnRealFactor_Click;

						line = 17;
						break;
					case Document.Adjustment:
						if (_order.ChangeStatus == EntityChangeSt.Edited)
							btnSaveCash.Visible = btnSaveCash.Enabled = true;
						else
							btnSaveCash.Visible = false;
						PnlTax.Visible = false;
						PnlDiscount.Visible = false;
						BTNListAsnad.Visible = false;
						BTN_AddKhazane.Visible = false;
						PnlKeraye.Visible = false;
						PnlFactorRem.Visible = false;
						BtnSood.Visible = false;
						btnSaveCash.Text = GetTranslate("تبدیل به فاکتور فروش");
						btnSaveCash.Click -= btnRealFactor_Click;
						btnSaveCash.Click += btnRealFactor_Click;
						line = 18;
						break;
					// Types without a case get no secondary save button.
					default:
						btnSaveCash.Visible = false;
						break;
				}

				// Permission pass after the switch. View mode disables editing outright; edits
				// depend on `canUpdateAsync`; new orders ask `CanInsertAsync`.
				if (IsViewMode)
				{
					BTNSave.Enabled = btnSaveCash.Enabled = false;
					picCompare.Enabled = TSBDelete.Enabled = BtnAbtal.Enabled = false;
				}
				else if (_order.ChangeStatus == EntityChangeSt.Edited)
				{
					BTNSave.Enabled = canUpdateAsync;
					// ANDed with the current state so a disable from the switch survives. For
					// example, a SellOrder with a non-zero reception sum keeps `btnSaveCash`
					// disabled even when updates are allowed.
					btnSaveCash.Enabled = canUpdateAsync && btnSaveCash.Enabled;
				}
				else
				{
					bool req = await _order.CanInsertAsync(token);
					BTNSave.Enabled = req;
					btnSaveCash.Enabled = req && btnSaveCash.Enabled;
				}
				line = 19;
				// Delete and cancel (`BtnAbtal`) share one `CanDeleteAsync` result; in view mode
				// both stay disabled from the block above.
				if (!IsViewMode)
				{
					TSBDelete.Enabled = await _order.CanDeleteAsync();
					BtnAbtal.Enabled = TSBDelete.Enabled;
				}
				btnprint.Enabled = await _order.CanPrintAsync();
				TXTDiscountPercent.Enabled = TXTDiscount.Enabled = enableDiscount;
				TXTHamlAndHazine_Percent.Enabled = TXTHamlAndHazine.Enabled = enableKeraye;

				line = 20;
				UcSanad1.IsFromOrder = true;
				// Default description for the linked voucher: "voucher linked to <type> number
				// <id>", with the id from `GetId2Async`.
				UcSanad1.DfaultDescription = GetTranslate("سند متصل به") + " " + GetTranslate(GetDisplay(_order.FactorType) ?? "") + " " + GetTranslate("شماره") + " " + GetTranslate($"{await _order.GetId2Async(system, "")}");
				// Manual voucher numbers need both a savable form and the aggregate-voucher
				// permission.
				TXTSanadNO.Enabled = BTNSave.Enabled && user.UserAccess.ManualSanad.manualSanad_AggSanad;

				line = 21;
				// The temp checkbox appears for the AccSrvCom source, or when the order is already
				// temp so the flag stays visible.
				chbIsTemp.Visible = (ClsCache.GetCache(this.ContextGuid).Source == ENSource.AccSrvCom || _order.IsTemp);
				// The note icon shows the pinned image when any notes exist; a null or empty list
				// gives the add-note image.
				if (allNotes?.Any() == true) picNote.Image = Properties.Resources.pin_notes2;
				else picNote.Image = Properties.Resources.add_notes2;

				// Each `&=` can only hide; it never shows a control the switch hid. For example,
				// PnlTax hidden for PreFactorSell stays hidden even with price access, and without
				// access every listed control ends hidden.
				panel3.Visible &= accessToPrice;
				PnlDiscount.Visible &= accessToPrice;
				PnlTax.Visible &= accessToPrice;
				PnlKeraye.Visible &= accessToPrice;
				PnlTotalSum.Visible &= accessToPrice;
				PnlRec_PardakhtSum.Visible &= accessToPrice;
				PnlFactorRem.Visible &= accessToPrice;
				btnCoupon.Visible &= accessToPrice;
				BTNGhest.Visible &= accessToPrice;
				BTNListAsnad.Visible &= accessToPrice;
				BTN_AddKhazane.Visible &= accessToPrice;
				LblChekM.Visible &= accessToPrice;
				LBLCheckSH.Visible &= accessToPrice;
				LBLHavale.Visible &= accessToPrice;
				LBLNaghd.Visible &= accessToPrice;
				LBLKhazaneSum.Visible &= accessToPrice;
				LBLBefore.Visible &= accessToPrice;
				LBLAfter.Visible &= accessToPrice;
				LBLCurrent.Visible &= accessToPrice;
			}
			catch (Exception ex)
			{
				// Errors are logged rather than rethrown, so the form stays open with whatever
				// state was applied before the failure.
				WebErrorLog.Instance.StartLog(
				ex, $"The Error Line Is :{line}",
				nameof(DesignFrmFactorAsync),
				"D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\Frm_Factor.cs",
				1700);
			}
			finally
			{
				// Completed in finally so awaiters are released even after an exception;
				// TrySetResult avoids an exception if the source was already completed.
				designFinished.TrySetResult(true);
				// Runs off the UI thread: waits three seconds, then marshals `CreateWindow` back
				// through `Invoke`. Cancelling the token during the delay ends the task before it
				// reaches `Invoke`, and the check after the delay skips it if cancellation arrives
				// just then.
				Task.Run(async () =>
				{
					await Task.Delay(3000, token);
					if (true == token.IsCancellationRequested)
						return;
					Invoke(() =>
						{
							CreateWindow();
						});
				});
			}
		}
	}
}
