/*
 * Builds the fixed set of product tabs on the shared MenuConfiguration base. Each tab pairs an
 * EnProductTab value with its display text, an enabled icon and a disabled icon. GetAll returns
 * new objects on every call, and only the competitor-price entry depends on the product passed in.
 */
using AccountingDal.Menu;
using AccountingUi.Properties;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting;

public class clsProductMenu : MenuConfiguration
{
    /// <summary>
    /// Passes every argument to the base unchanged; when omitted, disableIcon is null and enabled
    /// is true.
    /// </summary>
    public clsProductMenu(EnProductTab tag, string title, Image icon, Image disableIcon = null, bool enabled = true) : base(tag, title, icon, disableIcon, enabled)
    {
    }

    public static List<clsProductMenu> GetAll(ProductBusiness prd)
    {
        try
        {
            // Twelve entries in tab order, each caption taken from GetDisplay on its own tag. Only
            // CompetitorsPrice sets enabled, and it is true just when prd is non-null and its
            // MasterGuid is not Guid.Empty, so a null prd gives a disabled tab.
            var lst = new List<clsProductMenu>()
            {
                new(EnProductTab.Info , EnProductTab.Info.GetDisplay()  , Resources.Info,Resources.NP_Info2),
                new(EnProductTab.Price , EnProductTab.Price.GetDisplay()  , Resources.NP_Price,Resources.NP_Price2),
                new(EnProductTab.Specifications , EnProductTab.Specifications.GetDisplay()  , Resources.Specifications,Resources.NP_prd_info2),
                new(EnProductTab.UnitMulti , EnProductTab.UnitMulti.GetDisplay()  , Resources.Multiunit,Resources.NP_multiunit2),
                new(EnProductTab.Other , EnProductTab.Other.GetDisplay()  , Resources.Other,Resources.NP_browse2),
                new(EnProductTab.Tax , EnProductTab.Tax.GetDisplay()  , Resources.Tax,Resources.NP_Tax2),
                new(EnProductTab.Barcode , EnProductTab.Barcode.GetDisplay()  , Resources.Barcode__2_,Resources.NP_barcode2),
                new(EnProductTab.Online , EnProductTab.Online.GetDisplay()  , Resources.onlineshop,Resources.NP_onlineshop2),
                new(EnProductTab.CompetitorsPrice , EnProductTab.CompetitorsPrice.GetDisplay()  , Resources.chart,Resources.NP_tree_chart2 , (prd?.MasterGuid ?? Guid.Empty) !=Guid.Empty),
                new(EnProductTab.Currency , EnProductTab.Currency.GetDisplay()  , Resources.currency,Resources.NP_currency2),
                new(EnProductTab.Formula , EnProductTab.Formula.GetDisplay()  , Resources.TolidFormula,Resources.NP_Production_formula2),
                new(EnProductTab.Tag , EnProductTab.Tag.GetDisplay()  , Resources.NP_Tag,Resources.NP_Tag2),
            };


            return lst;
        }
        catch (Exception e)
        {
            // Logs the failure, then rethrows with a bare throw, which keeps the original stack
            // trace.
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
    }
}
