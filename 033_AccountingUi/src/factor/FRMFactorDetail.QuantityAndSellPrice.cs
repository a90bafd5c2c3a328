/*
 * Handlers on the factor line-item form for two actions. When the quantity box loses focus, the
 * first handler may pick a decimal unit through the ledger account tied to the customer's group.
 * It may then open the serial picker for serial-tracked products, with a filter set by the factor
 * type. The sell-price button checks the line's price and product and then opens the sell-price
 * change dialog. Both handlers work on the shared line object `_str` and handle their own
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using AccountingUi.Decimal;
using AccountingUi.Products.Serial;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace AccountingUi.factor;

public partial class FrmFactorDetail : AccountingBaseForm
{
	/// <summary>
	/// As an async void event handler, it catches every exception itself and only logs it. The
	/// `line` variable is a progress marker sent to the log with the exception, so a failure can be
	/// located.
	/// </summary>
	private async void TXTQuantity_Leave(object sender, EventArgs e)
	{
		int line = 0;
		try
		{
			if (string.IsNullOrEmpty(TXTQuantity.Text))
			{
				return;
			}
			// Any "." typed in the quantity is rewritten as "/" before the rest of the handler
			// runs.
			TXTQuantity.Text = TXTQuantity.Text.Replace(".", "/");
			line = 1;
			if (_str.ProductGuid != Guid.Empty)
			{
				line = 2;
				MoeinBusiness moein = null;
				Guid factor_moein = Guid.Empty;
				CusBusiness? cusBus = await _str.MasterOrder.GetCustomerBusinessAsync(EnSystem.Client);
				line = 5;
				CusGroupBusiness? group = await CusGroupBusiness.GetAsync(base.ContextGuid, cusBus?.GroupGuid ?? Guid.Empty);
				TafsilGroupBusiness? tafsilGroup = await TafsilGroupBusiness.GetAsync(base.ContextGuid, group?.TafsilGroupGuid ?? Guid.Empty);
				line = 10;
				// The form may have been closed during the awaits above, so the handler stops
				// rather than touch disposed controls.
				if (base.IsDisposed)
				{
					return;
				}
				// Only sell, buy, buy-return and sell-return factors map to a group ledger
				// account. Other types keep Guid.Empty, so no account is loaded and the decimal
				// dialog is skipped.
				switch (_str.MasterOrder.FactorType)
				{
				case Document.ForoshFactor:
					line = 15;
					factor_moein = tafsilGroup?.MoeinSellGuid ?? Guid.Empty;
					break;
				case Document.KharidFactor:
					line = 20;
					factor_moein = tafsilGroup?.MoeinBuyGuid ?? Guid.Empty;
					break;
				case Document.BargashtKharid:
					line = 25;
					factor_moein = tafsilGroup?.MoeinBackBuyGuid ?? Guid.Empty;
					break;
				case Document.BargashtForosh:
					line = 30;
					factor_moein = tafsilGroup?.MoeinBackSellGuid ?? Guid.Empty;
					break;
				}
				line = 40;
				if (factor_moein != Guid.Empty)
				{
					moein = await MoeinBusiness.GetAsync(base.ContextGuid, factor_moein);
				}
				if (moein?.Tedadi ?? false)
				{
					line = 45;
					// The dialog starts from the line's current decimal unit, quantity and price.
					// `RefreshDecimal` runs afterwards whether the dialog was accepted or
					// cancelled.
					frmDecimalSelectNew frmDecimal = new frmDecimalSelectNew(base.ContextGuid, _str.DecimalGuid, _str.DecimalQt, _str.DecimalPrice);
					this.CheckVisibility();
					if (frmDecimal.ShowDialog(this) == DialogResult.OK && frmDecimal.Current != null)
					{
						line = 50;
						_str.DecimalGuid = frmDecimal.Current!.Guid;
						_str.DecimalQt = frmDecimal.Quantity;
						_str.DecimalPrice = frmDecimal.Current!.LastPrice;
						// The price is shown with group separators and no decimals, and that text
						// is then parsed back into the line's price.
						CMBPrice.Text = $"{frmDecimal.Price:N0}";
						await _str.SetPriceStringAsync(EnSystem.Client, CMBPrice.Text);
					}
					line = 65;
					RefreshDecimal();
				}
			}
			line = 70;
			if (base.IsDisposed)
			{
				return;
			}
			// The serial step does not depend on the decimal step and runs whenever the product
			// reports itself as serial-tracked.
			ProductCompactBusiness prd_bus = await _str.GetPrdInfoAsync(EnSystem.POS);
			if (prd_bus != null && await prd_bus.GetIsSerialAsync())
			{
				line = 75;
				bool add_new = true;
				ProductSerialFilter filter = new ProductSerialFilter
				{
					ProductGuid = _str.ProductGuid,
					Count = (int)_str.Quantity,
					IsMojod = true
				};
				line = 80;
				// For sell and sell-order factors, whether new serials may be added comes from
				// local settings. Every other type keeps the default of true.
				if (_str.MasterOrder.FactorType == Document.ForoshFactor || _str.MasterOrder.FactorType == Document.Sefareshforosh)
				{
					add_new = LocalSettingBusiness.GetSetting(base.ContextGuid).Factors.NewSerial;
				}
				else if (_str.MasterOrder.FactorType == Document.KharidFactor || _str.MasterOrder.FactorType == Document.SefareshKharid)
				{
					line = 85;
					// Purchases are scoped to this line and document type and look at serials not
					// in stock. Sell returns also look at serials not in stock, and buy returns at
					// serials in stock.
					filter.AsType = _str.MasterOrder.FactorType;
					filter.DetailGuid = _str.Guid;
					filter.IsMojod = false;
				}
				else if (_str.MasterOrder.FactorType == Document.BargashtForosh)
				{
					filter.IsMojod = false;
				}
				else if (_str.MasterOrder.FactorType == Document.BargashtKharid)
				{
					filter.IsMojod = true;
				}
				line = 90;
				// When an existing factor is being edited, every type except purchases looks at
				// in-stock serials.
				if (_str.MasterOrder.ChangeStatus == EntityChangeSt.Edited)
				{
					line = 95;
					if (_str.MasterOrder.FactorType != Document.KharidFactor && _str.MasterOrder.FactorType != Document.SefareshKharid)
					{
						filter.IsMojod = true;
					}
					filter.CurrentSerial = new List<IPrdSerial>();
					filter.CurrentSerial.AddRange(_str.SerialStr);
				}
				line = 100;
				filter.AddNewSerialOnSell = add_new;
				filter.CurrentSerial = new List<IPrdSerial>();
				filter.CurrentSerial.AddRange(_str.SerialStr);
				// Serials are applied to the line only when the dialog is accepted.
				FRMSerial frmSerial = new FRMSerial(base.ContextGuid, filter, _str.MasterOrder.FactorType, _str.Guid, _str.MasterOrder.KardexAffective);
				line = 105;
				this.CheckVisibility();
				if (frmSerial.ShowDialog(this) == DialogResult.OK)
				{
					await SetSerialAsync(frmSerial.ListData);
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, $"#Line_{line}");
		}
	}

	private async void btnSellPrice_OnClick(object sender, EventArgs e)
	{
		ReturnedSaveFuncInfo saveFunc = new ReturnedSaveFuncInfo();
		bool canceled = false;
		try
		{
			// Both checks run before returning, so a missing price and a missing product are
			// reported together.
			if ((_str?.Price ?? decimal.Zero) <= decimal.Zero)
			{
				saveFunc.AddError(PacketParser.Utilities.GetTranslate("لطفا ابتدا فی واحد را وارد نمایید"), "", "btnSellPrice_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 2438);
			}
			if (_str.ProductGuid == Guid.Empty)
			{
				saveFunc.AddError(PacketParser.Utilities.GetTranslate("لطفا کالای مورد نظر را انتخاب نمایید"), "", "btnSellPrice_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 2439);
			}
			if (saveFunc.HasError)
			{
				// Returning here still runs the finally block, which shows the collected errors.
				return;
			}
			frmChangeSellPrice fRMUpdateLogPriceBack = new frmChangeSellPrice(ContextGuid, _str.ProductGuid, _str.Price);
			if (fRMUpdateLogPriceBack.ShowDialog(this) != DialogResult.OK)
			{
				// A cancelled dialog sets this flag so that the finally block shows no success
				// message.
				canceled = true;
			}
		}
		catch (Exception ex2)
		{
			Log.Error(ex2, "");
			saveFunc.AddReturnedValue(ex2, "", "btnSellPrice_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Factor\\FRMFactorDetail.cs", 2449);
		}
		finally
		{
			// Validation errors and caught exceptions are both shown here. The success message
			// appears only when there were no errors and the dialog was confirmed.
			if (saveFunc.HasError)
			{
				await this.ShowReturnedSavedFuncInfoAsync(saveFunc, "پیغام سیستم");
			}
			else if (!canceled)
			{
				this.ShowMessage(PacketParser.Utilities.GetTranslate("عملیات تغییر قیمت فروش با موفقیت انجام شد"), "پیغام سیستم");
			}
		}
	}
}
