/*
 * Fills the settings form's automatic-voucher section from the locally stored coding settings. For
 * each posting slot it reads a GUID from one of the `localSetting.CodeSetting` groups: sell, buy,
 * back-sell, back-buy, received cheques, bank activity and tolid. The GUID is kept in a form
 * field, then looked up through `MoeinBusiness` or `TafsilBusiness` so the matching label shows
 * the account's name. The fields are the form's working copy of the selections, and the labels
 * only display them. Any failure is logged and rethrown to the caller.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingDal.Tools;
using AccountingDal.DataSet;
using AccountingDal.Migration;
using AccountingDal.Models.Systems;
using EntityCache.Business.Accounting;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using FormCustom;
using AccountingDal.Models;
using EntityCache.Business.System;
using EntityCache.Entities.System;

namespace AccountingUi.Setting
{
    public partial class FrmSettings : AccountingBaseForm
    {
        /// <summary>
        /// Loads every automatic-voucher account pair in a fixed order: sell, buy, back-sell,
        /// back-buy, cheque reception, bank, then tolid. Each slot follows the same two steps.
        /// First the GUID is copied from `localSetting` into its field, then the label is set from
        /// an awaited lookup. The lookups run one after another, not in parallel, so the total time
        /// is the sum of all of them. Label updates happen after each `await`, so this must be
        /// started on the UI thread; the WinForms synchronization context then resumes there and
        /// the control writes stay legal.
        /// </summary>
        private async Task GetAutoSanadSettingAsync()
        {
            // A single try covers the whole load, so one failed lookup stops every slot after it.
            // Those later fields and labels keep whatever values they held before this call.
            try
            {
                #region sell
                //sell product Moein
                _sellProductMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Product;
                // Moein lookups pass only `ContextGuid` and the GUID, while Tafsil lookups below
                // also pass `system`. The `?.` turns a lookup that finds nothing into a null
                // `Text`, which a WinForms label shows as blank instead of throwing. For example,
                // an empty or deleted account GUID leaves the label empty while the field still
                // holds that GUID.
                LBLSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellProductMoein))?.Name;

                //sell product Tafsil
                _sellProductTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Product;
                // The Tafsil half of the pair is read and shown independently of the Moein half,
                // so a Tafsil name can appear even when its Moein label is blank.
                LBLSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _sellProductTafsil))?.Name;

                //sell discount Moein
                _sellDiscountMoein = localSetting.CodeSetting.SellCoding.Debit_MoeinGuid_Discount;
                // In the sell group only the discount slot reads the `Debit_` properties. The
                // product, tax and avarez slots all read `Credit_` properties.
                LBLSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellDiscountMoein))?.Name;

                //sell discount Tafsil
                _sellDiscountTafsil = localSetting.CodeSetting.SellCoding.Debit_TafsilGuid_Discount;
                LBLSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _sellDiscountTafsil))?.Name;

                //sell tax Moein
                _sellTaxMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Tax;
                LBLSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellTaxMoein))?.Name;

                //sell tax Tafsil
                _sellTaxTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Tax;
                LBLSellTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _sellTaxTafsil))?.Name;

                //sell avarez Moein
                _sellAvarezMoein = localSetting.CodeSetting.SellCoding.Credit_MoeinGuid_Avarez;
                LBLSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _sellAvarezMoein))?.Name;
                //sell avarez Tafsil
                _sellAvarezTafsil = localSetting.CodeSetting.SellCoding.Credit_TafsilGuid_Avarez;
                LBLSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _sellAvarezTafsil))?.Name;



                #endregion

                #region buy
                //buy product Moein
                _buyProductMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Product;
                // The buy group reads the opposite sides from sell. Product, tax, avarez and
                // keraye come from `Debit_` properties, and discount comes from `Credit_`.
                LBLBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyProductMoein))?.Name;

                //buy product Tafsil
                _buyProductTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Product;
                LBLBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _buyProductTafsil))?.Name;

                //buy discount Moein
                _buyDiscountMoein = localSetting.CodeSetting.BuyCoding.Credit_MoeinGuid_Discount;
                LBLBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyDiscountMoein))?.Name;

                //buy discount Tafsil
                _buyDiscountTafsil = localSetting.CodeSetting.BuyCoding.Credit_TafsilGuid_Discount;
                LBLBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _buyDiscountTafsil))?.Name;

                //buy tax Moein
                _buyTaxMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Tax;
                LBLBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyTaxMoein))?.Name;

                //buy tax Tafsil
                _buyTaxTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Tax;
                LBLBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _buyTaxTafsil))?.Name;

                //buy avarez Moein
                _buyAvarezMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Avarez;
                LBLBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyAvarezMoein))?.Name;

                //buy avarez Tafsil
                _buyAvarezTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Avarez;
                LBLBuyAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _buyAvarezTafsil))?.Name;


                //buy hamlvanagari Moein
                _buyHamlMoein = localSetting.CodeSetting.BuyCoding.Debit_MoeinGuid_Keraye;
                // Only the buy and back-buy groups have a keraye (haml) pair; sell and back-sell
                // have no matching slot here.
                LBLBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _buyHamlMoein))?.Name;

                //buy hamlvanagari Tafsil
                _buyHamlTafsil = localSetting.CodeSetting.BuyCoding.Debit_TafsilGuid_Keraye;
                LBLBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _buyHamlTafsil))?.Name;


                #endregion



                #region BackSell

                //BackSell product Moein
                _backSellProductMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Product;
                // The back-sell group reads the same sides as buy: `Debit_` for product, tax and
                // avarez, and `Credit_` for discount.
                LBLBackSellProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellProductMoein))
                    ?.Name;

                //BackSell product Tafsil
                _backSellProductTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Product;
                // The call is split over several lines but does the same Tafsil lookup with
                // `system` as the other slots.
                LBLBackSellProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system,
                        _backSellProductTafsil))
                    ?.Name;

                //BackSell discount Moein
                _backSellDiscountMoein = localSetting.CodeSetting.BackSellCoding.Credit_MoeinGuid_Discount;
                LBLBackSellDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellDiscountMoein))
                    ?.Name;

                //BackSell discount Tafsil
                _backSellDiscountTafsil = localSetting.CodeSetting.BackSellCoding.Credit_TafsilGuid_Discount;
                LBLBackSellDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system,
                        _backSellDiscountTafsil))
                    ?.Name;

                //BackSell tax Moein
                _backSellTaxMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Tax;
                LBLBackSellTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellTaxMoein))?.Name;

                //BackSell tax Tafsil
                _backSellTaxTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Tax;
                LBLBackSellTaxTafsil.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, system, _backSellTaxTafsil))?.Name;

                //BackSell avarez Moein
                _backSellAvarezMoein = localSetting.CodeSetting.BackSellCoding.Debit_MoeinGuid_Avarez;
                LBLBackSellAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backSellAvarezMoein))
                    ?.Name;

                //BackSell avarez Tafsil
                _backSellAvarezTafsil = localSetting.CodeSetting.BackSellCoding.Debit_TafsilGuid_Avarez;
                LBLBackSellAvarezTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system,
                        _backSellAvarezTafsil))
                    ?.Name;


                #endregion



                #region BackBuy

                //BackBuy product Moein
                _backBuyProductMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Product;
                // The back-buy group reads the same sides as sell: `Credit_` for product, tax,
                // avarez and keraye, and `Debit_` for discount.
                LBLBackBuyProductMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyProductMoein))?.Name;

                //BackBuy product Tafsil
                _backBuyProductTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Product;
                LBLBackBuyProductTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _backBuyProductTafsil))
                    ?.Name;

                //BackBuy discount Moein
                _backBuyDiscountMoein = localSetting.CodeSetting.BackBuyCoding.Debit_MoeinGuid_Discount;
                LBLBackBuyDiscountMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyDiscountMoein))?.Name;

                //BackBuy discount Tafsil
                _backBuyDiscountTafsil = localSetting.CodeSetting.BackBuyCoding.Debit_TafsilGuid_Discount;
                LBLBackBuyDiscountTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _backBuyDiscountTafsil))
                    ?.Name;

                //BackBuy tax Moein
                _backBuyTaxMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Tax;
                LBLBackBuyTaxMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyTaxMoein))?.Name;

                //BackBuy tax Tafsil
                _backBuyTaxTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Tax;
                LBLBackBuyTaxTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _backBuyTaxTafsil))?.Name;

                //BackBuy avarez Moein
                _backBuyAvarezMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Avarez;
                LBLBackBuyAvarezMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyAvarezMoein))?.Name;

                //BackBuy avarez Tafsil
                _backBuyAvarezTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Avarez;
                LBLBackBuyAvarezTafsil.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, system, _backBuyAvarezTafsil))?.Name;


                //BackBuy hamlvanagari Moein
                _backBuyHamlMoein = localSetting.CodeSetting.BackBuyCoding.Credit_MoeinGuid_Keraye;
                // The back-buy keraye pair reads `Credit_` properties, the reverse of the buy
                // keraye pair above.
                LBLBackBuyHamlMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _backBuyHamlMoein))?.Name;

                //BackBuy hamlvanagari Tafsil
                _backBuyHamlTafsil = localSetting.CodeSetting.BackBuyCoding.Credit_TafsilGuid_Keraye;
                LBLBackBuyHamlTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _backBuyHamlTafsil))
                    ?.Name;

                #endregion


                #region CheckReception

                //CheckReception Moein
                _CheckReceptionMoein = localSetting.CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;
                // The cheque-reception pair reads from `CheckMCoding`. Its Tafsil field is named
                // `_CheckMReceptionTafsil`, while the label is `LBLCheckReceptionTafsil`, so a
                // search for one name will not find the other.
                LBLCheckReceptionMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _CheckReceptionMoein))?.Name;

                //CheckReception Tafsil
                _CheckMReceptionTafsil = localSetting.CodeSetting.CheckMCoding.Debit_TafsilGuid_Reception;
                LBLCheckReceptionTafsil.Text =
                    (await TafsilBusiness.GetAsync(ContextGuid, system, _CheckMReceptionTafsil))?.Name;

                #endregion

                #region Bank


                // Kasr Karmozd
                _kasrKarmozdMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Debit_MoeinGuid_KasrKarmozd;
                // The bank pairs and the tolid pairs below use lower-case `lbl` labels and fields
                // ending in `Guid`. They follow the same read-then-look-up steps as the earlier
                // groups.
                lblKasrKarmozdMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _kasrKarmozdMoeinGuid))?.Name;

                // The KasrKarmozd Tafsil GUID is read from the `Debit_` side, matching its Moein
                // GUID above.
                _kasrKarmozdTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Debit_TafsilGuid_KasrKarmozd;
                lblKasrKarmozdTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _kasrKarmozdTafsilGuid))?.Name;

                // Varize sood
                _varizSoodMoeinGuid = localSetting.CodeSetting.BankActivityCoding.Credit_MoeinGuid_VarizSood;
                // VarizSood reads both GUIDs from `Credit_` properties, the opposite side from
                // KasrKarmozd.
                lblVarizSoodMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _varizSoodMoeinGuid))?.Name;

                _varizSoodTafsilGuid = localSetting.CodeSetting.BankActivityCoding.Credit_TafsilGuid_VarizSood;
                lblVarizSoodTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _varizSoodTafsilGuid))?.Name;

                #region toolid

                //tolid export
                _tolidExportMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidExportMoeinGuid;
                // The tolid properties have no `Debit_` or `Credit_` prefix, so the side for each
                // pair is not set in this code.
                lblTolidExportMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _tolidExportMoeinGuid))?.Name;

                _tolidExportTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidExportTafsilGuid;
                lblTolidExportTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _tolidExportTafsilGuid))?.Name;

                // tolid mavad
                _tolidMavadMoeinGuid = localSetting.CodeSetting.TolidCoding.TolidMavadMoeinGuid;
                // The mavad pair is the final slot. When the method returns normally, every field
                // and label in the section has been refreshed from `localSetting`.
                lblTolidMavadMoein.Text = (await MoeinBusiness.GetAsync(ContextGuid, _tolidMavadMoeinGuid))?.Name;

                _tolidMavadTafsilGuid = localSetting.CodeSetting.TolidCoding.TolidMavadTafsilGuid;
                lblTolidMavadTafsil.Text = (await TafsilBusiness.GetAsync(ContextGuid, system, _tolidMavadTafsilGuid))?.Name;

                #endregion
                #endregion
            }
            catch (Exception e)
            {
                // The log entry has an empty message template, so the exception object is the only
                // detail recorded.
                Serilog.Log.Error(e, "");
                // A bare `throw` rethrows the same exception with its original stack trace, and
                // the awaiting caller receives it. The section stays partly loaded: labels and
                // fields before the failing lookup show new values, and those after it keep their
                // old ones.
                throw;
            }
        }
    }
}
