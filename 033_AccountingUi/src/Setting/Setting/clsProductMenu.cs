/*
 * Builds the fixed list of product-editor tabs, each pairing an EnProductTab with a normal image,
 * a disabled-state image and an enabled flag. GetAll creates twelve entries in display order. Only
 * the Warehouse tab's enabled flag depends on the product passed in. All the others are always
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting.Setting;

public class clsProductMenu
{
    /// <summary>
    /// Private, so instances come only from GetAll. With no enabled argument, a tab is enabled.
    /// </summary>
    private clsProductMenu(EnProductTab tag, Image icon, Image disableIcon = null, bool enabled = true)
    {
        Tag = tag;
        Icon = icon;
        DisableIcon = disableIcon;
        Enabled = enabled;
    }

    /// <summary>
    /// Worked out from Tag through GetDisplay on every read, so no title text is stored.
    /// </summary>
    public string Title => PacketParser.Utilities.GetDisplay(Tag);
    public EnProductTab Tag { get; private set; }
    public Image Icon { get; private set; }
    public Image DisableIcon { get; private set; }
    public bool Enabled { get; private set; }


    /// <summary>
    /// prd may be null, as when a product has not been saved yet.
    /// </summary>
    public static List<clsProductMenu> GetAll(EntityCache.Business.ProductBusiness prd)
    {
        try
        {
            // The Warehouse entry is enabled only when prd is non-null and its MasterGuid is not
            // Guid.Empty. A null prd falls back to Guid.Empty through ?? and so gives false.
            List<clsProductMenu> lst = new()
            {
                new clsProductMenu(EnProductTab.PublicInfo, Properties.Resources.Info,
                    Properties.Resources.NP_Info2),
                new clsProductMenu(EnProductTab.PriceInfo, Properties.Resources.NP_Price,
                    Properties.Resources.NP_Price2),
                new clsProductMenu(EnProductTab.SpecialInfo, Properties.Resources.Specifications,
                    Properties.Resources.NP_prd_info2),
                new clsProductMenu(EnProductTab.MultiUnit, Properties.Resources.Multiunit,
                    Properties.Resources.NP_multiunit2),
                new clsProductMenu(EnProductTab.OtherInfo, Properties.Resources.Other,
                    Properties.Resources.NP_browse2),
                new clsProductMenu(EnProductTab.TaxInfo, Properties.Resources.Tax,
                    Properties.Resources.NP_Tax2),
                new clsProductMenu(EnProductTab.BarcodeInfo, Properties.Resources.Barcode__2_,
                    Properties.Resources.NP_barcode2),
                new clsProductMenu(EnProductTab.OnlineShop, Properties.Resources.onlineshop,
                    Properties.Resources.NP_onlineshop2),

                new clsProductMenu(EnProductTab.Warehouse, Properties.Resources.chart,
                    Properties.Resources.NP_tree_chart2, (prd?.MasterGuid ?? Guid.Empty) != Guid.Empty),
                new clsProductMenu(EnProductTab.DecimalInfo, Properties.Resources.currency,
                    Properties.Resources.NP_currency2),
                new clsProductMenu(EnProductTab.TolidFormula, Properties.Resources.TolidFormula,
                    Properties.Resources.NP_Production_formula2)
                ,
                new clsProductMenu(EnProductTab.Tag, Properties.Resources.NP_Tag,
                    Properties.Resources.NP_Tag2)
            };

            return lst;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // The exception is logged and then rethrown, so the caller still sees the failure and
            // gets no partial list.
            throw;
        }
    }
}
