/*
 * Keeps a sales/purchase form in step with its current order: `RefreshSumAsync` recomputes totals,
 * remaining amounts and before/after balances, `DisplayCustomerLablesAsync` fills customer
 * balance, phone and address labels, and `SetFormDesignWithUserSettingAffectivesAsync` applies
 * user permissions and order flags to controls. Each method checks `IsDisposed` and the
 * cancellation token before touching controls, so late results are dropped. The design method also
 * re-checks the order id, so a different order loaded in the meantime is not overwritten. All
 * three log exceptions to `WebErrorLog` and swallow them, so awaiting callers always complete
 * normally.
 */
using AccountingDal;
using AccountingUi.SanadUi;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Note;
using FormCustom;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Newtonsoft.Json.Linq;
using Pos2PC.SignatureImageCrop;
using Pos2PC.Ups;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Packets.Account;
using PacketParser.Packets.Account.DocumentPacket;
using PacketParser.Packets.Account.DocumentPacket.ReceiptDocument;
using PacketParser.Packets.Accounting;
using PacketParser.Packets.Persistence.Account;
using PacketParser.Settings;
using PayamakUi;
using Softgroup.NetCalculator;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.factor
{
	public partial class Frm_Factor : PayamakUi.MessageSenderCacheBaseForm
	{
		public async Task RefreshSumAsync(CancellationToken token)
		{
			try
			{
				// A refresh already in progress is not re-entered; the request is only recorded in
				// `_needRefresh` and this call returns without computing anything.
				if (_refreshingSum)
				{
					_needRefresh = true;
				}
				else
				{
					// `RefreshTaxTTL` runs on a long-running task so the recalculation does not
					// block the caller. The row sums below are read only after it finishes, so
					// they see the refreshed tax and levy values.
					await Task.Factory.StartNew(() => _order.RefreshTaxTTL(_settings.Accounting.VatData), TaskCreationOptions.LongRunning);
					// The three row sums (goods/services, tax, levy) feed separate boxes; tax and
					// levy are shown combined in `TXTTaxPrice`.
					decimal sumKalaKhadamat = _order.RowList.Sum((OrderRowPacket a) => a.Sum);
					decimal tax = _order.RowList.Sum((OrderRowPacket a) => a.TaxPrice);
					decimal avarez = _order.RowList.Sum((OrderRowPacket a) => a.AvarezPrice);
					decimal totalSum = _order.TotalSum;
					decimal p = this._payCash;
					decimal r = this._reciveCash;
					decimal sum = this._paycheck;
					// The balance before this document comes from the accounting layer, keyed by
					// the order guid and all of its row guids.
					decimal beforeAccount = AccountManageBusiness.GetTrazLastBeforeSanadHesab(this._order.OrderGuid, this._order.RowList.Select((OrderRowPacket s) => s.RowGuid).ToArray());
					// afterAccount uses the total computed in this refresh; it is added to the
					// balance when _reciveCash is non-zero, otherwise subtracted.
					decimal afterAccount = beforeAccount + totalSum * ((this._reciveCash == decimal.Zero) ? -1m : 1m);
					// Values computed above are discarded if the form was closed or the token
					// cancelled while awaiting.
					if (!base.IsDisposed && !token.IsCancellationRequested)
					{
						this.TXTSum.Value = sumKalaKhadamat;
						this.TXTTaxPrice.Value = tax + avarez;
						this.TXTTotalSum.Value = totalSum;
						// The remaining amount depends on the document type. Sales and
						// return-purchase subtract cash paid, return and purchase subtract cash
						// received, and Pay shows `_paycheck` directly. Any other type leaves
						// `TXTMandeSum` unchanged.
						if (this._order.FactorType == Document.Sales || this._order.FactorType == Document.ReturnPurchase)
						{
							// For example, a total of 1000 with 300 paid shows 700. With nothing
							// paid, the full 1000 is shown.
							this.TXTMandeSum.Value = ((p > decimal.Zero) ? (totalSum - p) : totalSum);
						}
						if (this._order.FactorType == Document.Return || this._order.FactorType == Document.Purchase)
						{
							this.TXTMandeSum.Value = ((r > decimal.Zero) ? (totalSum - r) : totalSum);
						}
						if (this._order.FactorType == Document.Pay)
						{
							this.TXTMandeSum.Value = sum;
						}
						// Freight is written only when it differs from the order, so an unchanged
						// value is not reassigned.
						if (this.TXTHamlAndHazine.Value != this._order.Keraye)
						{
							this.TXTHamlAndHazine.Value = this._order.Keraye;
						}
						this.LBLBefore.Text = Utilities.AccountFormated(beforeAccount, true);
						this.LBLAfter.Text = Utilities.AccountFormated(afterAccount, true);
						// Discount boxes the user is currently typing in keep their text; only
						// unfocused ones are reformatted from the order.
						if (!this.TXTDiscountPercent.Focused)
						{
							this.TXTDiscountPercent.Text = this._order.DiscountPercentString;
						}
						if (!this.TXTDiscount.Focused)
						{
							this.TXTDiscount.Text = this._order.DiscountString;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure, including one inside the tax refresh, is logged with the method
				// name rather than rethrown.
				WebErrorLog.Instance.StartLog(ex, "", "RefreshSumAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\Frm_Factor.cs", 1057);
			}
		}

		private async Task DisplayCustomerLablesAsync(CancellationToken token)
		{
			// `line` records the last checkpoint reached and is put into the log message, showing
			// how far the method got before an exception.
			int line = 0;
			TaskCompletionSource<bool> invokeFinished = new TaskCompletionSource<bool>();
			try
			{
				if (!base.IsDisposed && !token.IsCancellationRequested)
				{
					Task<TafsilBusiness> tafsilTask = _order.GetTafsilBusinessAsync();
					Task<CusCompactBusiness> customerTask = _order.GetTafsilGuid().GetCusCompactBusinessAsync();
					Task<SanadPrintBusiness> sanadPrintInfoTask = _order.GetSanadPrintInfoFromTrazColectSab();
					Task<List<TafsilNumberBusiness>> taflsiNumbersTask = _order.TafsilGuid.GetTafsilPhoneNumberBusinessAsync();
					// The four lookups run concurrently. If any fails, the exception reaches the
					// catch block before any label is changed. The awaits that follow only unwrap
					// results that are already complete.
					await Task.WhenAll(tafsilTask, customerTask, sanadPrintInfoTask, taflsiNumbersTask);
					TafsilBusiness tafsil = await tafsilTask;
					CusCompactBusiness cusInfo = await customerTask;
					SanadPrintBusiness lastSanadPrintInfo = await sanadPrintInfoTask;
					List<TafsilNumberBusiness> numbers = await taflsiNumbersTask;
					line = 8;
					string oldCusCode = "";
					if (tafsil != null)
					{
						oldCusCode = tafsil.Code.ToString();
					}
					line = 9;
					// These labels show balance fields already held by the form, not values
					// fetched in this method.
					this.LBLCurrent.Text = Utilities.AccountFormated(_tafsilBalance, true);
					this.LBLBefore.Text = Utilities.AccountFormated(_beforLastCustomerBalance, true);
					this.LBLAfter.Text = Utilities.AccountFormated(_lastCustomerBalance, true);
					line = 11;
					// For a saved order whose customer is in the miscellaneous-customer list,
					// phone and address come from the order's saved print info. This code path
					// leaves the phone title labels unchanged.
					if (base._order.ChangeStatus != EntityChangeSt.New && _setting.Customers.CustomerMotefaregheList.Contains(_order.GetTafsilGuid()))
					{
						line = 12;
						this.LblTel1_value.Text = lastSanadPrintInfo?.Mob;
						this.LBLAdd.Text = lastSanadPrintInfo?.Address;
						this.LblTel2_value.Text = lastSanadPrintInfo?.Tel;
						line = 13;
					}
					else
					{
						line = 13;
						// The first stored number fills phone 1 and the second fills phone 2, only
						// when more than one exists. A missing number gets a numbered translated
						// fallback title and an empty value.
						TafsilNumberBusiness tel1 = numbers?.FirstOrDefault() ?? null;
						TafsilNumberBusiness tel2 = null;
						if ((numbers?.Count ?? 0) > 1)
						{
							tel2 = numbers[1];
						}
						line = 14;
						this.LblTel1_title.Text = (tel1?.Title ?? ("1" + Utilities.GetTranslate("[تلفن]"))) + ":";
						this.LblTel1_value.Text = tel1?.NumberForDisplay() ?? "";
						line = 15;
						this.LblTel2_title.Text = (tel2?.Title ?? ("2" + Utilities.GetTranslate("تلفن"))) + ":";
						this.LblTel2_value.Text = tel2?.NumberForDisplay() ?? "";
						line = 16;
						// Address1 is preferred, and Address2 is used when Address1 is null or
						// empty.
						this.LBLAdd.Text = (string.IsNullOrEmpty(cusInfo?.Address1) ? cusInfo?.Address2 : cusInfo?.Address1);
						line = 17;
					}
					this.ucTafsilSelecteor.CustomerMotefareghe = _setting.Customers.CustomerMotefaregheList.Contains(_order.TafsilGuid);
					line = 18;
					// The visitor box is filled with the tafsil code only when it is empty, the
					// tafsil is of type `Sanad`, the order has a tafsil, and the customer has a
					// visitor.
					if (string.IsNullOrEmpty(this.TXTVisitor.Text) && tafsil?.HType == HesabType.Sanad && !(base._order.GetTafsilGuid() == Guid.Empty) && (cusInfo?.VisitorGuid ?? Guid.Empty) != Guid.Empty)
					{
						this.TXTVisitor.Text = oldCusCode;
					}
					line = 19;
				}
			}
			catch (Exception ex2)
			{
				WebErrorLog.Instance.StartLog(ex2, $"#Line_{line}{Environment.NewLine}FrmFactor.DisplayCustomerLableAsync...", "DisplayCustomerLablesAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\Frm_Factor.cs", 1319);
			}
			finally
			{
				invokeFinished.TrySetResult(result: true);
			}
		}

		private async Task SetFormDesignWithUserSettingAffectivesAsync(CancellationToken token)
		{
			// The order id is captured before the awaits; the UI delegate compares it so settings
			// computed for one order are never applied to another.
			int orderId = _order.Id;
			// True when the order's `ChangeKardex` value equals the negation of the reverse
			// checkbox's applied behavior; `changeSanadAffective` follows the same rule with
			// `ChangeSanad`.
			bool changeKardexAffective = _order.ChangeKardex == !NotSavedOrderChangeComboBehavior.GetBehaviorApply(this.chkChangeKardexReverse);
			bool changeSanadAffective = _order.ChangeSanad == !NotSavedOrderChangeComboBehavior.GetBehaviorApply(this.chk_ChangeSanadReverse);
			UserAccBusiness user = _settings.CurrentUser;
			// With no current user, price access, discount and freight editing all default to
			// enabled. For discount this holds because a null `DiscountPercent` compares unequal
			// to 0.0.
			bool accessToPrice = user?.AccessToPrice ?? true;
			bool canUpdateAsync = await _order.CanUpdateAsync();
			bool enableDiscount = user?.DiscountPercent != 0.0;
			bool enableKeraye = user?.CanEditKeraye ?? true;
			IEnumerable<NoteBusiness> allNotes = await BaseBusinessCacheProvider.Instance.GetAllAsync<OrderNoteLogBusiness>();
			TaskCompletionSource<bool> designFinished = new TaskCompletionSource<bool>();
			try
			{
				await this.InvokeAsync(async delegate
				{
					if (!base.IsDisposed && !token.IsCancellationRequested && _order.Id == orderId)
					{
						this.txtJustSanad.Checked = _setting.Accounting.JustShowKolMoeainByRadif;
						this._changeSanadAffective = changeSanadAffective;
						this._changeKardexAffective = changeKardexAffective;
						this.dataGridView1.EnableHeadersVisualStyles = false;
						this.dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = GridHeaderEnum.FactorHeader.GetColor();
						this.dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = GridHeaderEnum.FactorHeader.FontColor();
						this.dataGridView1.ColumnHeadersDefaultCellStyle.Font = GridHeaderEnum.FactorHeader.GetFont();
						// The grid receives a new list of the inactive tafsils ordered by
						// `AtfTypeEnum`.
						this.dataGridView1.DataSource = _allNotActiveTafsils.OrderBy((TafsilAtfBusiness s) => s.AtfTypeEnum).ToList();
						this.lblAlertSaveProject.Visible = false;
						this.mnuChangeKardex.Checked = changeKardexAffective;
						this.mnuChangeKardexkarakard.Checked = _order.ChangeKardex == 0;
						this.mnuChangeSanad.Checked = changeSanadAffective;
						this.mnuChangeSanadKarkard.Checked = _order.ChangeSanad == 0;
						// The cached factor form is disposed and both cached form references are
						// cleared.
						_factorForm?.Dispose();
						_factorForm = null;
						_printFactorForm = null;
						this.TXTDetails.EndTypingDetails = Utilities.EndTypeStringing;
						this.TXTDetails.typingComponent.Text = base._order.Description;
						this.TXTDetails.typingComponent.ReadOnly = base._order.WasLock;
						this.TXTMoavenTafsil.Text = user?.ProjectCode ?? "";
						this.TXTMoavenTafsil.Text = user?.ProjectName ?? "";
						await SetAdditiveAutoComplateAsync();
						// Discount fields become read-only if the order is locked, the user lacks
						// price access, updates are not allowed, or the user's discount percent is
						// zero.
						this.TXTDiscount.ReadOnly = (base._order.WasLock || !accessToPrice || !base.CanUpdate || !enableDiscount);
						this.TXTDiscountPercent.ReadOnly = (base._order.WasLock || !accessToPrice || !base.CanUpdate || !enableDiscount);
						this.TXTHamlAndHazine.ReadOnly = !enableKeraye;
						this.TXTBuyerTafsil.Text = base._order.CustomerName;
						this.txtSellerTafsil.Text = base._order.SellerName;
						this.btnFollowUp.Visible = false;
						this.ChkLockOrder.Checked = base._order.WasLock;
						this.btnFollowUp.Visible = false;
						designFinished.TrySetResult(result: true);
					}
					else
					{
						designFinished.TrySetResult(result: false);
					}
				});
				// Form colors are applied after the design delegate finishes, whether it applied
				// the design or skipped it.
				await designFinished.Task;
				await this.InvokeAsync(async delegate
				{
					await SetColorFrmFactorAsync(_order.FactorType);
				});
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "SetFormDesignWithUserSettingAffectivesAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\Frm_Factor.cs", 1634);
			}
			finally
			{
				// If an exception occurred before the delegate set a result, the design task is
				// completed with false here.
				if (!designFinished.Task.IsCompleted)
				{
					designFinished.TrySetResult(result: false);
				}
			}
		}
	}
}
