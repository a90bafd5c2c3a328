/*
 * Builds the menu entries for the product group screen's two tabs, pairing each tab value with its
 * display text from Utilities.GetDisplay and a pair of images from the project resources.
 */
using AccountingDal.Menu;
using AccountingUi.Properties;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AccountingUi.Products.products_group.Classes
{
    public class clsProductGroupMenu : MenuConfiguration
    {
        /// <summary>
        /// Passes every argument unchanged to MenuConfiguration; when omitted, the disabled icon is
        /// null and the entry is enabled.
        /// </summary>
        public clsProductGroupMenu(EnProductGroupTab tag, string title, Image icon, Image disableIcon = null, bool enabled = true) : base(tag, title, icon, disableIcon, enabled)
        {
        }

        /// <summary>
        /// Both entries use the constructor's default, so each comes back enabled.
        /// </summary>
        public static List<clsProductGroupMenu> GetAll()
        {
            try
            {
                // A fresh list is built on each call, always with PublicInfo first and TechnicalInfo
                // second.
                return new List<clsProductGroupMenu>
                {
                    new clsProductGroupMenu(EnProductGroupTab.PublicInfo, Utilities.GetDisplay(EnProductGroupTab.PublicInfo), Resources.Info, Resources.NP_Info2),
                    new clsProductGroupMenu(EnProductGroupTab.TechnicalInfo, Utilities.GetDisplay(EnProductGroupTab.TechnicalInfo), Resources.Specifications, Resources.NP_prd_info2),
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A bare throw rethrows after logging and keeps the original stack trace, so
                // callers still see the failure.
                throw;
            }
        }

    }
}
