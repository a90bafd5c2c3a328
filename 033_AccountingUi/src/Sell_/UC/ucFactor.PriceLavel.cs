/*
 * Pairs a price type with the label shown for it in price-level choices. When global settings are
 * given, sell1 to sell8 use the names configured in setting.Products, so the user can rename them.
 * NameHasDefaulPrice gets a fixed Persian label. Any other type, or a null setting, falls back to
 * the enum's GetDisplay text.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.User;
using ClientHub;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting;
using FormCustom;
using FormCustom.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;
using CashierBusiness = EntityCache.Business.Accounting.CashierBusiness;
using TextAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Sell_.UC
{
    public class PriceLevelForDisplay
    {
        /// <summary>
        /// Set before the label, so it stays valid even if building the label throws.
        /// </summary>
        public EnPriceType Type { get; private set; }
        /// <summary>
        /// Stays null when the constructor catches an exception.
        /// </summary>
        public string TypeForDisplay { get; private set; }

        public PriceLevelForDisplay(EnPriceType _type, AccGlobalSettings setting)
        {
            try
            {
                this.Type = _type;
                // A null setting skips the switch entirely, so even sell1 to sell8 show GetDisplay
                // text.
                if (setting == null)
                {
                    this.TypeForDisplay = _type.GetDisplay();
                    return;
                }

                switch (_type)
                {
                    case EnPriceType.NameHasDefaulPrice:
                        this.TypeForDisplay = "اعمال تخفیفات ثبت شده کالاها";
                        break;
                    case EnPriceType.sell1:
                        // A null or empty configured name is copied as it is.
                        this.TypeForDisplay = setting.Products.Sell1Name;
                        break;
                    case EnPriceType.sell2:
                        this.TypeForDisplay = setting.Products.Sell2Name;
                        break;
                    case EnPriceType.sell3:
                        this.TypeForDisplay = setting.Products.Sell3Name;
                        break;
                    case EnPriceType.sell4:
                        this.TypeForDisplay = setting.Products.Sell4Name;
                        break;
                    case EnPriceType.sell5:
                        this.TypeForDisplay = setting.Products.Sell5Name;
                        break;
                    case EnPriceType.sell6:
                        this.TypeForDisplay = setting.Products.Sell6Name;
                        break;
                    case EnPriceType.sell7:
                        this.TypeForDisplay = setting.Products.Sell7Name;
                        break;
                    case EnPriceType.sell8:
                        this.TypeForDisplay = setting.Products.Sell8Name;
                        break;
                    default:
                        this.TypeForDisplay = _type.GetDisplay();
                        break;
                }
            }
            catch (Exception ex)
            {
                // If setting.Products is null, the sellN branches throw NullReferenceException. It
                // is logged here, leaving Type set and TypeForDisplay null.
                Log.Error(ex, "");
            }
        }
    }
}
