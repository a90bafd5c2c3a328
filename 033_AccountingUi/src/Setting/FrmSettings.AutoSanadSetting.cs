/*
 * Shows on the settings form the account codes used for automatic vouchers, taken from a global
 * accounting settings object. For each entry it copies a Moein or Tafsil Guid from one of the
 * CodeSetting groups (sell, buy, back-sell, back-buy, check, bank activity and Tolid) into a
 * private field of the form. It then looks that Guid up through MoeinBusiness or TafsilBusiness
 * under ContextGuid and writes the name it finds into a matching label. The lookups are awaited
 * one at a time, in a fixed order, and any exception is logged with Serilog and rethrown to the
 * caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : FormCustom.AccountingBaseForm
    {

        // Methods
        public async Task GetAutoSanadSettingAsync(PacketParser.Settings.Accounting.AccGlobalSettings localSetting)
        {
            // The try covers every step, so a failed lookup stops all remaining assignments.
            // Fields and labels set before the failure keep their new values, and the rest keep
            // whatever they held before the call.
            try
            {
                // Each pair of lines stores the Guid in the field first and then uses that field
                // as the lookup key, so every label is resolved from the Guid its field now holds.
                // If a lookup returns null, the ?. yields null and the label gets null instead of
                // a name, while the field still keeps the Guid.
                this._sellProductMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product;
                // Moein lookups take the context Guid and the code Guid, while the Tafsil lookups
                // also pass EnSystem.Acc. When this method is called from the UI thread, each
                // await resumes there, so the label writes run on the thread that owns the
                // controls.
                this.LBLSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._sellProductMoein, ""))?.Name;
                this._sellProductTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product;
                this.LBLSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._sellProductTafsil, ""))?.Name;
                // In the sell group the product, tax and Avarez codes come from Credit properties,
                // and only the discount codes come from Debit properties.
                this._sellDiscountMoein = localSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount;
                this.LBLSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._sellDiscountMoein, ""))?.Name;
                this._sellDiscountTafsil = localSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount;
                this.LBLSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._sellDiscountTafsil, ""))?.Name;
                this._sellTaxMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax;
                this.LBLSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._sellTaxMoein, ""))?.Name;
                this._sellTaxTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax;
                this.LBLSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._sellTaxTafsil, ""))?.Name;
                this._sellAvarezMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez;
                this.LBLSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._sellAvarezMoein, ""))?.Name;
                this._sellAvarezTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez;
                this.LBLSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._sellAvarezTafsil, ""))?.Name;
                // The buy group takes the opposite sides from the sell group: product, tax, Avarez
                // and Keraye codes come from Debit properties, and the discount codes come from
                // Credit properties.
                this._buyProductMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product;
                this.LBLBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._buyProductMoein, ""))?.Name;
                this._buyProductTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product;
                this.LBLBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._buyProductTafsil, ""))?.Name;
                this._buyDiscountMoein = localSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount;
                this.LBLBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._buyDiscountMoein, ""))?.Name;
                this._buyDiscountTafsil = localSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount;
                this.LBLBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._buyDiscountTafsil, ""))?.Name;
                this._buyTaxMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
                this.LBLBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._buyTaxMoein, ""))?.Name;
                this._buyTaxTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax;
                this.LBLBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._buyTaxTafsil, ""))?.Name;
                this._buyAvarezMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
                this.LBLBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._buyAvarezMoein, ""))?.Name;
                this._buyAvarezTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez;
                this.LBLBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._buyAvarezTafsil, ""))?.Name;
                // The Haml field and labels are filled from the Keraye properties of BuyCoding.
                this._buyHamlMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye;
                this.LBLBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._buyHamlMoein, ""))?.Name;
                this._buyHamlTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye;
                this.LBLBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._buyHamlTafsil, ""))?.Name;
                // The back-sell group takes the opposite sides from the sell group: Debit for
                // product, tax and Avarez, and Credit for discount.
                this._backSellProductMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product;
                this.LBLBackSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backSellProductMoein, ""))?.Name;
                this._backSellProductTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product;
                this.LBLBackSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backSellProductTafsil, ""))?.Name;
                this._backSellDiscountMoein = localSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount;
                this.LBLBackSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backSellDiscountMoein, ""))?.Name;
                this._backSellDiscountTafsil = localSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount;
                this.LBLBackSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backSellDiscountTafsil, ""))?.Name;
                this._backSellTaxMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
                this.LBLBackSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backSellTaxMoein, ""))?.Name;
                this._backSellTaxTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax;
                this.LBLBackSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backSellTaxTafsil, ""))?.Name;
                this._backSellAvarezMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
                this.LBLBackSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backSellAvarezMoein, ""))?.Name;
                this._backSellAvarezTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez;
                this.LBLBackSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backSellAvarezTafsil, ""))?.Name;
                // The back-buy group takes the opposite sides from the buy group: Credit for
                // product, tax, Avarez and Keraye, and Debit for discount.
                this._backBuyProductMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product;
                this.LBLBackBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backBuyProductMoein, ""))?.Name;
                this._backBuyProductTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product;
                this.LBLBackBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backBuyProductTafsil, ""))?.Name;
                this._backBuyDiscountMoein = localSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount;
                this.LBLBackBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backBuyDiscountMoein, ""))?.Name;
                this._backBuyDiscountTafsil = localSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount;
                this.LBLBackBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backBuyDiscountTafsil, ""))?.Name;
                this._backBuyTaxMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
                this.LBLBackBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backBuyTaxMoein, ""))?.Name;
                this._backBuyTaxTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax;
                this.LBLBackBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backBuyTaxTafsil, ""))?.Name;
                this._backBuyAvarezMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
                this.LBLBackBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backBuyAvarezMoein, ""))?.Name;
                this._backBuyAvarezTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez;
                this.LBLBackBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backBuyAvarezTafsil, ""))?.Name;
                // As in the buy group, the Haml field and labels read the Keraye properties, here
                // from the Credit side of BackBuyCoding.
                this._backBuyHamlMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
                this.LBLBackBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._backBuyHamlMoein, ""))?.Name;
                this._backBuyHamlTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye;
                this.LBLBackBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._backBuyHamlTafsil, ""))?.Name;
                // Check reception reads only the Debit side of CheckMCoding. The Tafsil field is
                // named _CheckMReceptionTafsil, while the Moein field and both labels have no M,
                // so a renaming must keep each name exactly as it is.
                this._CheckReceptionMoein = localSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                this.LBLCheckReceptionMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._CheckReceptionMoein, ""))?.Name;
                this._CheckMReceptionTafsil = localSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                this.LBLCheckReceptionTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._CheckMReceptionTafsil, ""))?.Name;
                // Bank activity entries read KasrKarmozd from the Debit side and VarizSood from
                // the Credit side. These fields end in Guid and their labels use lowercase lbl
                // names, unlike the groups above.
                this._kasrKarmozdMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd;
                this.lblKasrKarmozdMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._kasrKarmozdMoeinGuid, ""))?.Name;
                this._kasrKarmozdTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd;
                this.lblKasrKarmozdTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._kasrKarmozdTafsilGuid, ""))?.Name;
                this._varizSoodMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood;
                this.lblVarizSoodMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._varizSoodMoeinGuid, ""))?.Name;
                this._varizSoodTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood;
                this.lblVarizSoodTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._varizSoodTafsilGuid, ""))?.Name;
                // TolidCoding properties carry no Debit or Credit prefix, so no side is chosen
                // here for the export and Mavad codes. Each still supplies one Moein Guid and one
                // Tafsil Guid, like the other groups.
                this._tolidExportMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid;
                this.lblTolidExportMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._tolidExportMoeinGuid, ""))?.Name;
                this._tolidExportTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid;
                this.lblTolidExportTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._tolidExportTafsilGuid, ""))?.Name;
                this._tolidMavadMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid;
                this.lblTolidMavadMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, this._tolidMavadMoeinGuid, ""))?.Name;
                this._tolidMavadTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid;
                this.lblTolidMavadTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, this._tolidMavadTafsilGuid, ""))?.Name;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message template, so the log entry carries
                // only the exception and its stack trace.
                Log.Error(ex, "");
                // The bare throw rethrows the same exception with its original stack trace, so the
                // caller sees the failure and must handle it. Without it the form would be left
                // partly filled with no sign of the error.
                throw;
            }
        }
    }
}
