/*
 * Fills the settings form from an AccGlobalSettings object in three passes: the Payamak (SMS)
 * options, the product price-list and default options, and the product view options. Each method
 * first copies plain values into controls. It then awaits business-layer lookups that turn stored
 * Guids into names for display, and keeps some of those Guids in form fields such as
 * _productDefaultGroupGuid and _defaultProductGuid, which the other partial files of FrmSettings
 * share. Because the lookups run between assignments, a failing lookup leaves the controls after
 * it unfilled. Each method logs any exception and rethrows it to its caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Report;
using EntityCache.Filters;
using FormCustom;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak;
using PacketParser.Payamak.Entities;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using PayamakUi;
using Serilog;
using SmartAssembly.Attributes;
using TextBox = System.Windows.Forms.TextBox;
using Timer = System.Windows.Forms.Timer;

namespace AccountingUi.Setting
{
	public partial class FrmSettings : AccountingBaseForm
	{
		/// <summary>
		/// Copies the Payamak section into the form's properties and controls, awaiting one account
		/// lookup partway through.
		/// </summary>
		private async Task LoadData(AccGlobalSettings localSetting)
		{
			try
			{
				PayamakIp = localSetting.Payamak.BaseHubIp;
				PayamakSetupIp = localSetting.Payamak.SetupIp;
				PayamakConnectionString = localSetting.Payamak.ServerConnectionString;
				PayamakPort = localSetting.Payamak.BaseHubPort;
				OccasionCalendar = localSetting.Payamak.OccasionCalendar;
				// Each enum value is cast to its integer and used as the combo's SelectedIndex, so
				// the enum's order must match the order of the combo's items. A value at or past
				// Items.Count makes ComboBox throw ArgumentOutOfRangeException, which the catch
				// logs and rethrows.
				cmbPayamakDaryaft.SelectedIndex = (int)localSetting.Payamak.DaryaftAccountStatus;
				CBPayamak_ReceptionADD.Checked = localSetting.Payamak.SendAfterReception_Insert;
				CBPayamak_ReceptionEdit.Checked = localSetting.Payamak.SendAfterReception_Update;
				TXTPayamak_Reception.Text = localSetting.Payamak.ReceptionMessage ?? "";
				cmbPayamakPardakht.SelectedIndex = (int)localSetting.Payamak.PardakhtAccountStatus;
				CBTXTPayamak_PaymentADD.Checked = localSetting.Payamak.SendAfterPardakht_Insert;
				CBPayamak_PaymentEdit.Checked = localSetting.Payamak.SendAfterPardakht_Update;
				TXTPayamak_Payment.Text = localSetting.Payamak.PardakhtMessage ?? "";
				cmbPayamakForosh.SelectedIndex = (int)localSetting.Payamak.SellAccountStatus;
				cmbForosh.SelectedIndex = (int)localSetting.Payamak.SellManagerStatus;
				CBPayamak_SendAfterSell_Insert.Checked = localSetting.Payamak.SendAfterSell_Insert;
				CBPayamak_SendAfterSell_Update.Checked = localSetting.Payamak.SendAfterSell_Update;
				TXTPayamak_SellMessage.Text = localSetting.Payamak.SellMessage;
				TXTPayamak_SellMessage_M.Text = localSetting.Payamak.SellMessage_Motafareghe;
				cmbGhore.SelectedIndex = (int)localSetting.Payamak.LotteryStatus;
				CHPayamakManage.Checked = localSetting.Payamak.SendPayamak_Manage;
				TXTMessage_Manage.Text = localSetting.Payamak.Payamak_Manage_Message;
				TXTManage_Number.Text = localSetting.Payamak.Payamak_Manage_Mobile;
				RBSaat.Checked = localSetting.Payamak.Payamak_Manage_SendHour;
				// Hour and minute are assigned directly. A stored value outside the control's
				// Minimum..Maximum makes NumericUpDown throw ArgumentOutOfRangeException, which
				// ends this method through the catch.
				NUHSaat.Value = (decimal)localSetting.Payamak.Payamak_Manage_Hour;
				NUMSaat.Value = (decimal)localSetting.Payamak.Payamak_Manage_Min;
				// The period is clamped rather than assigned directly, because NumericUpDown.Value
				// throws on out-of-range values. For example, with a range of 1 to 30, a stored 0
				// or 45 shows as 1 (the Minimum), while 12 shows as 12.
				if ((decimal)localSetting.Payamak.Payamak_Manage_Dore >= NUHDore.Minimum && (decimal)localSetting.Payamak.Payamak_Manage_Dore <= NUHDore.Maximum)
				{
					NUHDore.Value = (decimal)localSetting.Payamak.Payamak_Manage_Dore;
				}
				else
				{
					NUHDore.Value = NUHDore.Minimum;
				}
				// The mobile number box starts enabled only when manager messages are on, matching
				// the checkbox state at load time.
				TXTManage_Number.Enabled = localSetting.Payamak.SendPayamak_Manage;
				ChkRunService.Checked = localSetting.Payamak.RunAfterInitializeProgram;
				// When there is no Payamak instance or no account service, the lookup is skipped
				// and TXTPayamak_Address keeps whatever text it had.
				if (_payamakInstance?.SmsNetAccount != null)
				{
					// The assignments below run only after this await completes. If the lookup
					// throws, the transfer and product-stock controls keep their earlier values.
					ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>? result = await _payamakInstance.SmsNetAccount.GetByIdAsync(localSetting.Payamak.Account_ID);
					// A missing result or value leaves the address box with null text rather than
					// an error.
					TXTPayamak_Address.Text = result?.value?.Title;
				}
				chbAddPardakhtEnteghal.Checked = localSetting.Payamak.SendAfterPardakht_Insert_Enteghal;
				chbEditPardakhtEnteghal.Checked = localSetting.Payamak.SendAfterPardakht_Update_Enteghal;
				txtPardakhtEnteghal_Message.Text = localSetting.Payamak.PardakhtEnteghalMessage;
				cmbPardakhtEnteghalStatus.SelectedIndex = (int)localSetting.Payamak.PardakhtEnteghalStatus;
				chbAddReceptionEnteghal.Checked = localSetting.Payamak.SendAfterReception_Insert_Enteghal;
				chbEditReceptionEnteghal.Checked = localSetting.Payamak.SendAfterReception_Update_Enteghal;
				txtReceptionEnteghal_Message.Text = localSetting.Payamak.ReceptionEnteghalMessage;
				cmbReceptionEnteghalStatus.SelectedIndex = (int)localSetting.Payamak.ReceptionEnteghalStatus;
				txtProductNegativeAmount.Text = localSetting.Payamak.ProductNegativeMessage;
				chbProductNegativeAmount.Checked = localSetting.Payamak.ProductNegativeSend;
				txtProductZiroAmount.Text = localSetting.Payamak.ProductZiroMessage;
				chbProductZiroAmount.Checked = localSetting.Payamak.ProductZiroSend;
				txtProductOrderPoint.Text = localSetting.Payamak.ProductOrderPointMessage;
				chbProductOrderPoint.Checked = localSetting.Payamak.ProductOrderPointSend;
			}
			catch (Exception ex)
			{
				// The exception is logged without a message and rethrown, so the awaiting caller
				// still sees the failure.
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Fills the sell and buy price-list names, the eight sell discounts, and the default
		/// group, unit, fee and profit product names. It then selects the code-suggestion radio
		/// button.
		/// </summary>
		private async Task LoadDataProduct(AccGlobalSettings localSetting)
		{
			try
			{
				// Both localSetting and Products are checked with ?., and a missing name shows as
				// empty text.
				TXTProductSell1.Text = localSetting?.Products?.Sell1Name ?? "";
				TXTProductSell2.Text = localSetting?.Products?.Sell2Name ?? "";
				TXTProductSell3.Text = localSetting?.Products?.Sell3Name ?? "";
				TXTProductSell4.Text = localSetting?.Products?.Sell4Name ?? "";
				TXTProductSell5.Text = localSetting?.Products?.Sell5Name ?? "";
				TXTProductSell6.Text = localSetting?.Products?.Sell6Name ?? "";
				TXTProductSell7.Text = localSetting?.Products?.Sell7Name ?? "";
				TXTProductSell8.Text = localSetting?.Products?.Sell8Name ?? "";
				TXTProductBuy1.Text = localSetting?.Products?.Buy1Name ?? "";
				TXTProductBuy2.Text = localSetting?.Products?.Buy2Name ?? "";
				TXTProductBuy3.Text = localSetting?.Products?.Buy3Name ?? "";
				TextBox textBox = TXTProductDiscount1;
				// A null localSetting gives "0", but Products must be non-null here. A present
				// discount is shown with float.ToString() in the current culture, so 2.5 appears
				// as "2.5" or "2,5" depending on the decimal separator.
				float? localSell_Discount_ = localSetting?.Products.Sell_Discount_1;
				textBox.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox2 = TXTProductDiscount2;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_2;
				textBox2.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox3 = TXTProductDiscount3;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_3;
				textBox3.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox4 = TXTProductDiscount4;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_4;
				textBox4.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox5 = TXTProductDiscount5;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_5;
				textBox5.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox6 = TXTProductDiscount6;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_6;
				textBox6.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox7 = TXTProductDiscount7;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_7;
				textBox7.Text = (localSell_Discount_?.ToString()) ?? "0";
				TextBox textBox8 = TXTProductDiscount8;
				localSell_Discount_ = localSetting?.Products.Sell_Discount_8;
				textBox8.Text = (localSell_Discount_?.ToString()) ?? "0";
				// From here on, localSetting and Products are read without null checks, so a null
				// at either one throws into the catch.
				CHProductSell1.Checked = localSetting.Products.Sell1PRDGrid;
				CHProductSell2.Checked = localSetting.Products.Sell2PRDGrid;
				// The four Guids are kept in fields whatever their value; the labels below only
				// show names looked up from them.
				_productDefaultGroupGuid = localSetting.Products.DefaultGroupGuid;
				_productDefaultUnitGuid = localSetting.Products.DefaultUnitGuid;
				_productFeeDefaultGuid = localSetting.Products.DefaultFeeProductGuid;
				_productProfitDefaultGuid = localSetting.Products.DefaultProfitProductGuid;
				Guid? productDefaultGroupGuid = _productDefaultGroupGuid;
				// Null and Guid.Empty both count as "not set". In that case no lookup is made and
				// the label keeps its earlier text.
				if ((productDefaultGroupGuid.HasValue ? productDefaultGroupGuid.GetValueOrDefault() : Guid.Empty) != Guid.Empty)
				{
					PrdGroupBusiness? obj = await PrdGroupBusiness.GetAsync(ContextGuid, _productDefaultGroupGuid.Value);
					lblProductGroupDefault.Text = obj?.Name ?? "";
				}
				// The same local is reused for each remaining Guid, so each check reads the field
				// assigned just before it.
				productDefaultGroupGuid = _productDefaultUnitGuid;
				if ((productDefaultGroupGuid.HasValue ? productDefaultGroupGuid.GetValueOrDefault() : Guid.Empty) != Guid.Empty)
				{
					PrdVahedBusiness? obj2 = await PrdVahedBusiness.GetAsync(ContextGuid, _productDefaultUnitGuid.Value);
					lblProductUnitDefault.Text = obj2?.Name ?? "";
				}
				productDefaultGroupGuid = _productFeeDefaultGuid;
				if ((productDefaultGroupGuid.HasValue ? productDefaultGroupGuid.GetValueOrDefault() : Guid.Empty) != Guid.Empty)
				{
					// The fee and profit defaults are both products, looked up through
					// ProductCompactBusiness. A null result gives an empty label.
					ProductCompactBusiness? obj3 = await ProductCompactBusiness.GetAsync(ContextGuid, _productFeeDefaultGuid.Value, system);
					lblDefaultFeeProduct.Text = obj3?.Name ?? "";
				}
				productDefaultGroupGuid = _productProfitDefaultGuid;
				if ((productDefaultGroupGuid.HasValue ? productDefaultGroupGuid.GetValueOrDefault() : Guid.Empty) != Guid.Empty)
				{
					ProductCompactBusiness? obj4 = await ProductCompactBusiness.GetAsync(ContextGuid, _productProfitDefaultGuid.Value, system);
					lblDefaultProfitProduct.Text = obj4?.Name ?? "";
				}
				// When SuggestionType matches none of the three values, no radio button is set and
				// the earlier selection stays.
				if (localSetting.Products.SuggestionType == EnSuggestionType.FillGaps)
				{
					rbPrdSuggestGapCode.Checked = true;
				}
				else if (localSetting.Products.SuggestionType == EnSuggestionType.NextBiggest)
				{
					rbPrdSuggestMaxCode.Checked = true;
				}
				else if (localSetting.Products.SuggestionType == EnSuggestionType.No)
				{
					rbtnPrdSuggestNoCode.Checked = true;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Fills the technical-info captions and their enable flags, the display options, and the
		/// default product. When no default product is stored, it chooses one.
		/// </summary>
		private async Task LoadDataProductView(AccGlobalSettings localSetting)
		{
			try
			{
				// Captions are trimmed, so stored leading or trailing spaces never reach the text
				// boxes. A missing caption shows as empty.
				ProductsTech1.Text = localSetting?.Products?.TechnicalInfo1Name?.Trim() ?? "";
				ProductsTech2.Text = localSetting?.Products?.TechnicalInfo2Name?.Trim() ?? "";
				ProductsTech3.Text = localSetting?.Products?.TechnicalInfo3Name?.Trim() ?? "";
				ProductsTech4.Text = localSetting?.Products?.TechnicalInfo4Name?.Trim() ?? "";
				ProductsTech5.Text = localSetting?.Products?.TechnicalInfo5Name?.Trim() ?? "";
				ProductsTech6.Text = localSetting?.Products?.TechnicalInfo6Name?.Trim() ?? "";
				ProductsTech7.Text = localSetting?.Products?.TechnicalInfo7Name?.Trim() ?? "";
				ProductsTech8.Text = localSetting?.Products?.TechnicalInfo8Name?.Trim() ?? "";
				T1Enable.Checked = localSetting.Products.T1Enable;
				T2Enable.Checked = localSetting.Products.T2Enable;
				T3Enable.Checked = localSetting.Products.T3Enable;
				T4Enable.Checked = localSetting.Products.T4Enable;
				T5Enable.Checked = localSetting.Products.T5Enable;
				T6Enable.Checked = localSetting.Products.T6Enable;
				T7Enable.Checked = localSetting.Products.T7Enable;
				T8Enable.Checked = localSetting.Products.T8Enable;
				TSShow.Checked = localSetting.Products.TSShow;
				PicEnable.Checked = localSetting.Products.PicEnable;
				Serial_Caption.Text = localSetting?.Products?.Serial_Caption?.Trim();
				ProductsFullScreen.Checked = localSetting.Products.FullScreen;
				// A missing width or height falls back to 0.
				ProductsMainW.Value = localSetting?.Products?.ProductsMainW ?? 0;
				ProductsMainH.Value = localSetting?.Products?.ProductsMainH ?? 0;
				// The size panel is enabled only when full screen is off, following the stored
				// flag rather than the checkbox's later changes.
				PNLProductsFullScreen.Enabled = !localSetting.Products.FullScreen;
				CHBPRD_Code.Checked = localSetting.Products.PRDCode;
				CHBAutoSell.Checked = localSetting.Products.AutoSellAfterBuy;
				CHChandVahedi.Checked = localSetting.Products.ChandVahedi;
				chbShowProductGroup.Checked = localSetting.Products.ShowProductGroupNameInList;
				Guid? localDefaultProductGuid = localSetting?.Products?.DefaultProductGuid;
				Guid localDefaultProductGuidTemp = ((localDefaultProductGuid.HasValue) ? localDefaultProductGuid.GetValueOrDefault() : Guid.Empty);
				// A null or empty stored default means none was chosen. Then the product with the
				// smallest Code is used; for Codes 7, 3 and 12, the product with Code 3 becomes
				// the default.
				if (localDefaultProductGuidTemp == Guid.Empty)
				{
					IEnumerable<ProductCompactBusiness?>? list = await ProductCompactBusiness.GetAllAsync(ContextGuid, system, null);
					if (list != null && list.Any())
					{
						IEnumerable<ProductCompactBusiness?> source = list;
						localDefaultProductGuidTemp = source.OrderBy<ProductCompactBusiness, long>((ProductCompactBusiness q) => q.Code).FirstOrDefault().Guid;
					}
				}
				// The field takes the fallback as well, so it stays Guid.Empty only when no
				// default is stored and the product list is empty or null.
				_defaultProductGuid = localDefaultProductGuidTemp;
				// The lookup runs even when the Guid is still Empty. A null result clears the text
				// box instead of leaving old text.
				ProductCompactBusiness? productMicroBusiness = await ProductCompactBusiness.GetAsync(ContextGuid, localDefaultProductGuidTemp, system);
				if (productMicroBusiness != null)
				{
					txtDefaultProduct.Text = productMicroBusiness.Name ?? "";
				}
				else
				{
					txtDefaultProduct.Text = "";
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
	}
}
