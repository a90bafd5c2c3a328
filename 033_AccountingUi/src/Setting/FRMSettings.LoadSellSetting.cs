/*
 * Fills the settings form's posting-account section from the stored code settings. For each
 * posting role (sale, purchase, sale return, purchase return, check reception, bank fee and
 * interest, production export and materials) it copies a stored Moein Guid and a Tafsil Guid into
 * fields on this partial form class. It then looks up each Guid and shows the record's name in a
 * matching label. The fields hold the current selection, so other parts of the form can read or
 * replace them after loading.
 */
using System;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AccountingDal.Accounting;
using AccountingDal.Global;
using AccountingPersistence.Accounting.Setting;
using AccountingUi.Accounting.Moein;
using AccountingUi.Accounting.Setting;
using AccountingUi.Accounting.Tafsil;
using AccountingUi.Common;
using AccountingUi.Common.Payment;
using AccountingUi.Finance.SandoqPaymentCoding;
using AccountingUi.Finance.SendMessage;
using AccountingUi.General.Setting;
using AccountingUi.General.TelCodes;
using AccountingUI.Forms;
using AccountingUI.Forms.Transess;
using BackUpDLL;
using DAL.Sanad;
using DAL.Setting;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Rendering;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Setting;
using EntityCache.Business.Finance;
using EntityCache.Business.Generic;
using EntityCache.Cache;
using EntityCache.Entity.Accounting;
using EntityCache.Entity.Accounting.Setting;
using EntityCache.Entity.Finance;
using EntityCache.Entity.Generic;
using EntityCache.Repository.Generic;
using EntityCache.ViewModel.Accounting;
using EntityCache.ViewModel.Accounting.Setting;
using EntityCache.ViewModel.Finance;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using Modem;
using PacketParser.Accounting;
using PacketParser.COMON;
using PacketParser.Entities;
using PacketParser.Helpers;
using Serilog;
using SmartAssembly.Attributes;
using StringExtensionHelper;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace AccountingUi.Setting;

public partial class FRMSettings : CacheBaseForm
{
	/// <summary>
	/// Being async void, callers cannot await it, so code that runs right after the call may see
	/// the fields and labels only partly filled. Each lookup is awaited one after another, not in
	/// parallel, so labels fill in the order written. When started on the UI thread, every
	/// continuation resumes there, so the label assignments run on that thread.
	/// </summary>
	private async void LoadSellSetting()
	{
		// A failure partway through leaves every field assigned before it set and every later one
		// holding its previous value.
		try
		{
			// Each pair follows the same order: the field is set first, then its label is filled
			// from a lookup of that field. The field is therefore stored even if the lookup that
			// follows throws.
			_sellProductMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product;
			// The null-conditional access gives the label null instead of throwing when no Moein
			// matches the Guid, for example an unset or deleted account.
			LBLSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellProductMoein))?.Name;
			_sellProductTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product;
			// Tafsil lookups also take EnSystem.Acc as a system argument, while Moein lookups take
			// only the context Guid and the key.
			LBLSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _sellProductTafsil))?.Name;
			// For sale, the product, tax and Avarez entries come from Credit_ properties, and the
			// discount entries come from Debit_ properties.
			_sellDiscountMoein = localSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount;
			LBLSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellDiscountMoein))?.Name;
			_sellDiscountTafsil = localSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount;
			LBLSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _sellDiscountTafsil))?.Name;
			_sellTaxMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax;
			LBLSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellTaxMoein))?.Name;
			_sellTaxTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax;
			LBLSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _sellTaxTafsil))?.Name;
			_sellAvarezMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez;
			LBLSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellAvarezMoein))?.Name;
			_sellAvarezTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez;
			LBLSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _sellAvarezTafsil))?.Name;
			// Purchase reads the opposite sides from sale: Debit_ for product, tax and Avarez, and
			// Credit_ for discount.
			_buyProductMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product;
			LBLBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyProductMoein))?.Name;
			_buyProductTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product;
			LBLBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _buyProductTafsil))?.Name;
			_buyDiscountMoein = localSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount;
			LBLBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyDiscountMoein))?.Name;
			_buyDiscountTafsil = localSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount;
			LBLBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _buyDiscountTafsil))?.Name;
			_buyTaxMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
			LBLBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyTaxMoein))?.Name;
			_buyTaxTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax;
			LBLBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _buyTaxTafsil))?.Name;
			_buyAvarezMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
			LBLBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyAvarezMoein))?.Name;
			_buyAvarezTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez;
			LBLBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _buyAvarezTafsil))?.Name;
			// Only the purchase and purchase-return groups have a Keraye pair, shown in the labels
			// named Haml.
			_buyHamlMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye;
			LBLBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyHamlMoein))?.Name;
			_buyHamlTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye;
			LBLBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _buyHamlTafsil))?.Name;
			// Sale return reads the sides opposite to sale: Debit_ for product, tax and Avarez,
			// and Credit_ for discount.
			_backSellProductMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product;
			LBLBackSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellProductMoein))?.Name;
			_backSellProductTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product;
			LBLBackSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backSellProductTafsil))?.Name;
			_backSellDiscountMoein = localSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount;
			LBLBackSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellDiscountMoein))?.Name;
			_backSellDiscountTafsil = localSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount;
			LBLBackSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backSellDiscountTafsil))?.Name;
			_backSellTaxMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
			LBLBackSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellTaxMoein))?.Name;
			_backSellTaxTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax;
			LBLBackSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backSellTaxTafsil))?.Name;
			_backSellAvarezMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
			LBLBackSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellAvarezMoein))?.Name;
			_backSellAvarezTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez;
			LBLBackSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backSellAvarezTafsil))?.Name;
			// Purchase return reads the sides opposite to purchase: Credit_ for product, tax,
			// Avarez and Keraye, and Debit_ for discount.
			_backBuyProductMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product;
			LBLBackBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyProductMoein))?.Name;
			_backBuyProductTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product;
			LBLBackBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backBuyProductTafsil))?.Name;
			_backBuyDiscountMoein = localSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount;
			LBLBackBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyDiscountMoein))?.Name;
			_backBuyDiscountTafsil = localSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount;
			LBLBackBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backBuyDiscountTafsil))?.Name;
			_backBuyTaxMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
			LBLBackBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyTaxMoein))?.Name;
			_backBuyTaxTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax;
			LBLBackBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backBuyTaxTafsil))?.Name;
			_backBuyAvarezMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
			LBLBackBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyAvarezMoein))?.Name;
			_backBuyAvarezTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez;
			LBLBackBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backBuyAvarezTafsil))?.Name;
			// Keraye values are kept in the fields and labels named Haml, so a search by either
			// name finds only half of the pair.
			_backBuyHamlMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
			LBLBackBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyHamlMoein))?.Name;
			_backBuyHamlTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye;
			LBLBackBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _backBuyHamlTafsil))?.Name;
			// The check-reception pair reads the Debit_ Reception properties of CheckMCoding. The
			// Moein field is named _CheckReceptionMoein, while the Tafsil field is named
			// _CheckMReceptionTafsil.
			_CheckReceptionMoein = localSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
			LBLCheckReceptionMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _CheckReceptionMoein))?.Name;
			_CheckMReceptionTafsil = localSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
			LBLCheckReceptionTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _CheckMReceptionTafsil))?.Name;
			// The bank-activity Guids go into fields ending in Guid, and their labels use
			// lower-case lbl names, unlike the LBL labels above.
			_kasrKarmozdMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd;
			lblKasrKarmozdMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _kasrKarmozdMoeinGuid))?.Name;
			_kasrKarmozdTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd;
			lblKasrKarmozdTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _kasrKarmozdTafsilGuid))?.Name;
			// VarizSood is read from the Credit_ side of BankActivityCoding, while KasrKarmozd
			// above is read from the Debit_ side.
			_varizSoodMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood;
			lblVarizSoodMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _varizSoodMoeinGuid))?.Name;
			_varizSoodTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood;
			lblVarizSoodTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _varizSoodTafsilGuid))?.Name;
			// TolidCoding properties carry no Debit_ or Credit_ prefix, so this code does not show
			// which side the production entries use.
			_tolidExportMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid;
			lblTolidExportMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _tolidExportMoeinGuid))?.Name;
			_tolidExportTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid;
			lblTolidExportTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _tolidExportTafsilGuid))?.Name;
			_tolidMavadMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid;
			lblTolidMavadMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _tolidMavadMoeinGuid))?.Name;
			_tolidMavadTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid;
			lblTolidMavadTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, _tolidMavadTafsilGuid))?.Name;
		}
		catch (Exception exception)
		{
			// Every lookup above runs inside this one try, so a single error is logged once
			// through Serilog with its exception, and the remaining lookups are skipped.
			Log.Error(exception, "");
			// The bare throw rethrows with the original stack trace. Since the method is async
			// void, the exception goes to the synchronization context that started it rather than
			// to the caller.
			throw;
		}
	}
}
