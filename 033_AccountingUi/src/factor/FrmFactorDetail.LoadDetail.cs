using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Factor;
using EntityCache;
using EntityCache.Business.Accounting;
using JALLEDEX;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.factor;

public partial class FrmFactorDetail : FormCustom.AccountingBaseForm
{
#if OTHER_VERSION // LoadDetailAsync: the same fill of the window as FrmFactorDetail.LoadData.cs's LoadFormDataAsync (built), which reads these values from the fields FillData2UiAsync sets
	/// <summary>
	/// Fills the form from _str, applies permissions and licence level, and then subscribes to
	/// _str's change events. Errors are logged, never thrown.
	/// </summary>
	private async Task LoadDetailAsync(CancellationToken token, UserAccBusiness user, bool enableDiscount, bool priceEnable, bool sayerVisible, bool picMojodi, string serialCaption)
	{
		// The value of line is written to the log on any exception, so it marks the last step
		// reached; the numbers are labels and are not in order.
		int line = 13;
		try
		{
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			line = 14;
			CMBPrice.Text = _str?.PriceString;
			LBLLastGardesh.Enabled = user.UserAccess.Sell.Sell_SeeLastMoamelat;
			line = 15;
			CMBAnbar.Enabled = user.UserAccess.Sell.Sell_EditDepote;
			line = 16;
			// Licence limits apply only when the source is lkUi; other sources keep the
			// permission-based state set above.
			if (EntityCache.ClsCache.GetCache(ContextGuid).Source == ENSource.lkUi)
			{
				line = 17;
				ReturnedSaveFuncInfoWithValue<Level_Accounting> activation = await CheckActivation.CheckActivation_Accounting(EntityCache.ClsCache.GetCache(ContextGuid).Source, ContextGuid, this);
				line = 18;
				// A Disable licence also turns off the last-transactions link; an Invoice licence
				// leaves it as the user's permission set it. Other levels change nothing here.
				switch (activation.value)
				{
				case Level_Accounting.Disable:
					line = 19;
					CMBVahed.Enabled = false;
					TXTBazaryabRial.Enabled = false;
					TXTBazaryabPercent.Enabled = false;
					TXTDiscountpercent.Enabled = false;
					TXTDiscountRiali.Enabled = false;
					LBLLastGardesh.Enabled = false;
					break;
				case Level_Accounting.Invoice:
					line = 25;
					CMBVahed.Enabled = false;
					TXTBazaryabRial.Enabled = false;
					TXTBazaryabPercent.Enabled = false;
					TXTDiscountpercent.Enabled = false;
					TXTDiscountRiali.Enabled = false;
					break;
				}
			}
			line = 300;
			CMSShowDiscount.Enabled = enableDiscount;
			line = 301;
			CMSShowDiscount.Visible = _str.DiscountVisible;
			line = 302;
			CMSShowDiscount.Checked = _str.DiscountChecked;
			line = 35;
			TXTDiscountpercent.Visible = _str.DiscountVisible;
			TXTDiscountpercent.Enabled = enableDiscount;
			line = 40;
			TXTDiscountRiali.Visible = _str.DiscountVisible;
			TXTDiscountRiali.Enabled = enableDiscount;
			line = 45;
			CMBPrice.Enabled = priceEnable;
			CMSShowBazaryab.Checked = _str.VisitorChecked;
			line = 50;
			CMSShowBazaryab2.Checked = _str.Visitor2Checked;
			CMSShowTax.Checked = _str.TaxChecked;
			line = 55;
			ShowSayer.Checked = sayerVisible || !string.IsNullOrEmpty(_str.Description);
			ShowPic.Checked = picMojodi;
			LBLSerial.Text = serialCaption;
			// The form can be closed or the load cancelled while awaits run, so this check is
			// repeated before each step that touches controls.
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			line = 60;
			await LoadDepotAsync();
			line = 61;
			if (IsDisposed || token.IsCancellationRequested)
			{
				return;
			}
			string text = (_str.IsKala ? Utilities.GetTranslate("کالا") : Utilities.GetTranslate("خدمات"));
			GroupBox1.Text = Utilities.GetTranslate("مشخصات " + text);
			Text = (_str.IsEdit ? Utilities.GetTranslate("ویرایش " + text) : ("افزودن " + text));
			line = 65;
			lblOrederDetDescLable.Text = Utilities.GetTranslate("شرح " + text);
			LBLLastGardesh.Text = Utilities.GetTranslate("مشاهده آخرین معاملات این " + text + "   (F11)");
			line = 70;
			TXTQuantity.Focus();
			txtIdProduct.Text = _str.Code;
			TXTName.Text = _str.ProductName;
			txtIdProduct.Focus();
			line = 75;
			// With more than one unit, the first box shows the quantity in the second unit when
			// there is one, and the second box shows the base quantity.
			if (await _str.GetIsMultivahedAsync())
			{
				line = 80;
				if (!string.IsNullOrEmpty(_str.Quantity2String))
				{
					TXTQuantity.Text = _str.Quantity2String;
				}
				else
				{
					TXTQuantity.Text = _str.QuantityString;
				}
				line = 85;
				TXTQuantity2.Text = _str.QuantityString;
				LBLVahed2.Text = _str.ProductVahed;
				Guid? vGuid = _str.VGuid;
				if (vGuid.HasValue)
				{
					Label lBLQ = LBLQ2;
					string unit = _str.Unit2;
					decimal num = await _str.GetV2ZaribAsync();
					lBLQ.Text = Utilities.GetTranslate("هر " + unit + " معادل " + Utilities.ToString(num) + " " + _str.ProductVahed);
				}
			}
			else
			{
				line = 90;
				TXTQuantity.Text = _str.QuantityString;
				TXTQuantity2.Text = "";
			}
			line = 95;
			RefreshDecimal();
			await LoadVahedAsync(true);
			TXTDescription.Text = _str.Description;
			line = 100;
			token.ThrowIfCancellationRequested();
			// Any earlier stock refresh is cancelled first so only the newest one updates the
			// form; the new token also gives up after 60000 ms.
			_refreshMojodiToken?.Cancel();
			_refreshMojodiToken = new CancellationTokenSource(60000);
			CancellationToken cancellationToken = _refreshMojodiToken.Token;
			// This call is not awaited, so the stock refresh runs alongside the rest of the load.
			RefreshMojodiAsync(cancellationToken);
			line = 110;
			TXTDiscountRiali.Value = _str.Discount;
			TXTPardakht.Value = _str.RowSum;
			TXTDiscountpercent.Text = _str.DiscountPercentString;
			line = 115;
			if (_str.VisitorPrice1 != 0m)
			{
				line = 120;
				TXTBazaryabPercent.Text = _str.VisitorPrice1PercentString;
				TXTBazaryabRial.Value = _str.VisitorPrice1;
			}
			line = 125;
			if (_str.VisitorPrice2 != 0m)
			{
				line = 130;
				TXTB2Percent.Text = _str.VisitorPrice2PercentString;
				TXTB2Rial.Value = _str.VisitorPrice2;
			}
			if (_str.VisitorPrice3 != 0m)
			{
				line = 140;
				TXTB3Percent.Text = _str.VisitorPrice3PercentString;
				TXTB3Rial.Value = _str.VisitorPrice3;
			}
			line = 145;
			if (_str.VisitorPrice4 != 0m)
			{
				line = 146;
				TXTB4Percent.Text = _str.VisitorPrice4PercentString;
				TXTB4Rial.Value = _str.VisitorPrice4;
			}
			line = 150;
			if (_str.Tax != 0m)
			{
				line = 151;
				TXTMaliatPercent.Text = _str.TaxPercentString;
				TXTMaliatRial.Value = _str.Tax;
			}
			line = 155;
			if (_str.Avarez != 0m)
			{
				line = 156;
				TXTAvarezPercent.Text = _str.AvarezPercentString;
				TXTAvarezRial.Value = _str.Avarez;
			}
			line = 160;
			CMBVahed.Visible = await _str.GetIsMultivahedAsync();
			// A description made only of spaces does not open the extra fields.
			if (!string.IsNullOrEmpty(_str.Description) && Operators.CompareString(_str.Description.Trim(), "", TextCompare: false) != 0 && !CMSSayer.Checked)
			{
				// PerformClick runs the menu item's click handler, so the toggle and its side
				// effects stay in step, unlike setting Checked directly.
				CMSSayer.PerformClick();
			}
			line = 165;
			if ((_str.Tax != 0m || _str.Avarez != 0m) && !CMSShowTax.Checked)
			{
				CMSShowTax.PerformClick();
			}
			line = 170;
			if (_str.VisitorPrice1 != 0m && await _str.GetVisitorEnableAsync() && !CMSShowBazaryab.Checked)
			{
				CMSShowBazaryab.PerformClick();
			}
			line = 175;
			if ((_str.VisitorPrice2 != 0m || _str.VisitorPrice3 != 0m || _str.VisitorPrice4 != 0m) && await _str.GetVisitorEnableAsync() && !CMSShowBazaryab2.Checked)
			{
				CMSShowBazaryab2.PerformClick();
			}
			// The units are loaded a second time after the toggle clicks, and the stored amounts
			// are then written again, since the clicks and unit load can change the fields filled
			// above.
			await LoadVahedAsync();
			line = 180;
			CMBVahed.SelectedValue = _str?.VGuid ?? Guid.Empty;
			TXTDiscountRiali.Value = _str.Discount;
			TXTBazaryabRial.Value = _str.VisitorPrice1;
			line = 185;
			TXTB2Rial.Value = _str.VisitorPrice2;
			TXTB3Rial.Value = _str.VisitorPrice3;
			TXTB4Rial.Value = _str.VisitorPrice4;
			TXTMaliatRial.Value = _str.Tax;
			line = 190;
			TXTAvarezRial.Value = _str.Avarez;
			// The gross is shown as the row sum plus the discount; a row sum of 900 with a
			// discount of 100 shows 1000.
			TXTSum.Value = _str.RowSum + _str.Discount;
			TokenRefresh.Cancel();
			TokenRefresh = new CancellationTokenSource(60000);
			line = 195;
			CancellationToken token2 = TokenRefresh.Token;
			await RefreshFormAsync(token2);
			Draw();
			line = 2000;
			if (!IsDisposed)
			{
				line = 2001;
				// A null _str would have failed earlier, but this reports it with a clear message
				// inside the logged catch.
				if (_str == null)
				{
					throw new NullReferenceException("_str is null!!");
				}
				line = 2002;
				// Each handler is removed before it is added, so running the load again never
				// attaches a handler twice and events fire once per change.
				_str.OnQuantityChanged -= Det_OnQuantityChanged;
				line = 2003;
				_str.OnRowSumChanged -= Det_OnRowSumChanged;
				line = 2004;
				_str.OnDepotChanged -= _str_OnDepotChanged;
				line = 2005;
				_str.OnVisitorChanged -= Det_OnVisitorChanged;
				line = 2006;
				_str.OnQuantityChanged += Det_OnQuantityChanged;
				line = 2007;
				_str.OnRowSumChanged += Det_OnRowSumChanged;
				line = 2008;
				_str.OnDepotChanged += _str_OnDepotChanged;
				line = 2009;
				_str.OnVisitorChanged += Det_OnVisitorChanged;
			}
		}
		catch (Exception ex)
		{
			Log.Error(ex, $"#Line_{line}");
		}
	}
#endif

#if OTHER_VERSION // ShowProductKardexAsync: the same reference to a picked sale as FrmFactorDetail.Refresh.cs's ShowLinkedSellsAsync (built)
	/// <summary>
	/// Copies a line from an earlier sale that is being returned. If the dialog is cancelled or
	/// nothing is picked, the line is left unchanged.
	/// </summary>
	private async Task ShowProductKardexAsync(CancellationToken token, IEnumerable<KardexLinkedOrder> list)
	{
		if (IsDisposed || token.IsCancellationRequested)
		{
			return;
		}
		try
		{
			frmProductKardex frm = new frmProductKardex(ContextGuid, list);
			if (frm.ShowDialog(this) != DialogResult.OK || frm.CurrentKardex == null)
			{
				return;
			}
			_str.ReferenceGuid = frm.CurrentKardex.DetailGuid;
			_str.Description = Utilities.GetTranslate(" ارجاع به فاکتور فروش شماره " + frm.CurrentKardex.Id2 + " مورخ " + frm.CurrentKardex.DateSh);
			await _str.SetQuantityAsync(system, frm.CurrentKardex.RemainQuantity, token);
			if ((frm.CurrentKardex.V2Guid ?? Guid.Empty) != Guid.Empty)
			{
				await _str.SetV2QtAsync(system, frm.CurrentKardex.V2Quantity, token);
				await _str.SetVGuidAsync(system, frm.CurrentKardex.V2Guid, token);
				// The quantity is set again after the second unit and its quantity, so the
				// quantity from the earlier sale is the final value.
				await _str.SetQuantityAsync(system, frm.CurrentKardex.RemainQuantity, token);
				CMBVahed.SelectedValue = frm.CurrentKardex.V2Guid.Value;
				LBLQ2.Visible = LBLVahed1.Visible = LBLVahed2.Visible = TXTQuantity2.Visible = true;
			}
			_str.Avarez = frm.CurrentKardex.Avarez;
			await _str.SetDiscountAsync(system, frm.CurrentKardex.Discount, token);
			_str.SetTax(system, frm.CurrentKardex.Tax, token);
			// The price is set last, after quantity, discount and tax.
			await _str.SetPriceAsync(system, frm.CurrentKardex.SellUnitPrice, token);
			CMBPrice.Text = frm.CurrentKardex.SellUnitPriceForDisplay;
			if (!CMSShowTax.Checked && (_str.Tax != 0m || _str.Avarez != 0m))
			{
				CMSShowTax.Checked = true;
			}
			if (_str.Discount != 0m && !CMSShowDiscount.Checked)
			{
				CMSShowDiscount.Checked = true;
			}
			if (!TXTDescription.Visible && !ShowSayer.Checked)
			{
				ShowSayer.Checked = true;
			}
			TXTDescription.Text = _str.Description;
			Draw();
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}
#endif
}
