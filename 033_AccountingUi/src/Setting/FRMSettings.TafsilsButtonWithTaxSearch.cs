/*
 * Lets the user pick a sub-ledger account for one of the settings form's mapping slots and shows
 * its name beside the button that was clicked. One handler serves all the picker buttons. It opens
 * the Tafsil selection dialog modally, then matches the clicked button's Name against each known
 * button. For the matching slot it looks up the chosen record's name for the label and stores its
 * Guid in the backing field. These are the same fields GetAutoSanadSettingAsync fills from the
 * saved settings, so a pick here replaces one Tafsil value and leaves the paired Moein field
 * untouched.
 */
using System;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting;

public partial class FrmSettings
{
	/// <summary>
	/// Many buttons share this handler. It is async void, so no caller awaits it, and any failure
	/// ends in the catch at the bottom.
	/// </summary>
	private async void BTNTafsils_Click(object sender, EventArgs e)
	{
		try
		{
			var frm = new FRMTafsil_Main(ContextGuid, Access, "", null, EnMoeinTafsilRelationLevel.One);
			FormCustom.Utilities.CheckVisibility(this);
			// Cancelling or closing the dialog returns before any label or field changes, so the
			// previous choice stays in place.
			if (frm.ShowDialog(this) != DialogResult.OK)
			{
				return;
			}

			// The branch is chosen by the control's Name, not by reference. If sender is not a
			// Button the cast throws and the catch logs it. A button whose name matches none of
			// the branches falls through, and the dialog's selection is discarded.
			string buttonName = ((Button)sender).Name;
			if (buttonName == BTNSellProductTafsil.Name)
			{
				// Each branch sets the label first and the field second. If the lookup throws,
				// neither changes. If the lookup returns null, the label goes blank but the field
				// still takes the selected Guid.
				LBLSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_sellProductTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNSellDiscountTafsil.Name)
			{
				LBLSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_sellDiscountTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNSellTaxTafsil.Name)
			{
				LBLSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_sellTaxTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNSellAvarezTafsil.Name)
			{
				LBLSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_sellAvarezTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBuyProductTafsil.Name)
			{
				LBLBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_buyProductTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBuyDiscountTafsil.Name)
			{
				LBLBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_buyDiscountTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBuyTaxTafsil.Name)
			{
				LBLBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_buyTaxTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBuyAvarezTafsil.Name)
			{
				LBLBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_buyAvarezTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBuyHamlTafsil.Name)
			{
				LBLBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_buyHamlTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackSellProductTafsil.Name)
			{
				LBLBackSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backSellProductTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackSellDiscountTafsil.Name)
			{
				LBLBackSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backSellDiscountTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackSellTaxTafsil.Name)
			{
				LBLBackSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backSellTaxTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackSellAvarezTafsil.Name)
			{
				LBLBackSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backSellAvarezTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackBuyProductTafsil.Name)
			{
				LBLBackBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backBuyProductTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackBuyDiscountTafsil.Name)
			{
				LBLBackBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backBuyDiscountTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackBuyTaxTafsil.Name)
			{
				LBLBackBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backBuyTaxTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackBuyAvarezTafsil.Name)
			{
				LBLBackBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backBuyAvarezTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNBackBuyHamlTafsil.Name)
			{
				LBLBackBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_backBuyHamlTafsil = frm.SelectedGuid;
			}
			else if (buttonName == BTNCheckMReceptionTafsil.Name)
			{
				// This button and its label use CheckReception naming while the field uses
				// CheckMReception. Only this branch ties them together, so renaming either side
				// means updating the match here.
				LBLCheckReceptionTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_CheckMReceptionTafsil = frm.SelectedGuid;
			}
			else if (buttonName == btnTaxTafsilSearch.Name)
			{
				// The first branch whose Name matches wins. If two buttons shared a Name, both
				// would update only the earlier slot, so the designer names of these lower-camel
				// buttons must differ from every name checked above.
				lblTaxTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_TaxTafsilGuid = frm.SelectedGuid;
			}
			else if (buttonName == btnAvarezTafsilSearch.Name)
			{
				lblAvarezTafsilName.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_AvarezTafsilGuid = frm.SelectedGuid;
			}
			else if (buttonName == btnKasrKarmozdTafsil.Name)
			{
				lblKasrKarmozdTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_kasrKarmozdTafsilGuid = frm.SelectedGuid;
			}
			else if (buttonName == btnVarizSoodTafsil.Name)
			{
				lblVarizSoodTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_varizSoodTafsilGuid = frm.SelectedGuid;
			}
			else if (buttonName == btnTolidExportTafsil.Name)
			{
				lblTolidExportTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_tolidExportTafsilGuid = frm.SelectedGuid;
			}
			else if (buttonName == btnTolidMavadTafsil.Name)
			{
				lblTolidMavadTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name;
				_tolidMavadTafsilGuid = frm.SelectedGuid;
			}
		}
		catch (Exception ex)
		{
			// The error is logged with an empty message template and not rethrown, so the user
			// gets no sign that the pick failed.
			Log.Error(ex, "");
		}
	}
}
