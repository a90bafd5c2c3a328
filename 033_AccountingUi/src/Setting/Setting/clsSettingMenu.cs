/*
 * Builds the list of entries for the settings menu. Each entry pairs an EnSetting value with the
 * image shown beside it, and its title comes from that enum value's display text. GetAll returns a
 * new list of twenty-nine entries on each call, in the order the menu shows them. Any exception
 * while building the list is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using AccountingDal;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting.Setting;

/// <summary>
/// Entries are read-only after construction, because every setter is private.
/// </summary>
public class clsSettingMenu
{
    /// <summary>
    /// Only GetAll calls this, and every call there passes an image, so the null default for icon
    /// is never used.
    /// </summary>
    private clsSettingMenu(EnSetting setting, Image icon = null)
    {
        Tag = setting;
        Icon = icon;
    }

    /// <summary>
    /// Worked out on each read through GetDisplay, so a change to the enum's display text shows up
    /// without changing this class.
    /// </summary>
    public string Title => PacketParser.Utilities.GetDisplay(Tag);
    /// <summary>
    /// A caller can match the chosen entry by this enum value.
    /// </summary>
    public EnSetting Tag { get; private set; }
    public Image Icon { get; private set; }

    /// <summary>
    /// A fresh list and fresh entries are built each time, so changes a caller makes to the list do
    /// not carry over.
    /// </summary>
    public static List<clsSettingMenu> GetAll()
    {
        try
        {
            // The order of these initializers is the order of the returned list. Adding a setting
            // means adding an entry here with its image.
            return new()
            {
                new clsSettingMenu(EnSetting.Font, Properties.Resources.font),
                new clsSettingMenu(EnSetting.Company, Properties.Resources.Financial_period),
                new clsSettingMenu(EnSetting.Customer, Properties.Resources.People),
                new clsSettingMenu(EnSetting.Print, Properties.Resources.Print_Setting),
                new clsSettingMenu(EnSetting.BackUp, Properties.Resources.Backup_Setting),
                new clsSettingMenu(EnSetting.ChequePrint, Properties.Resources.chek_Print2),
                new clsSettingMenu(EnSetting.Reminder, Properties.Resources.Bank_check_reminder),
                new clsSettingMenu(EnSetting.Kardex, Properties.Resources.Kardex_Goods),
                new clsSettingMenu(EnSetting.Barcode, Properties.Resources.Barcode__2_),
                new clsSettingMenu(EnSetting.Coding, Properties.Resources.Coding_and_documentation2),
                new clsSettingMenu(EnSetting.Scale, Properties.Resources.scale),
                new clsSettingMenu(EnSetting.Order, Properties.Resources.Invoice_Setting),
                new clsSettingMenu(EnSetting.InvoiceOrder, Properties.Resources.Store_invoice),
                new clsSettingMenu(EnSetting.Server, Properties.Resources.server_Setting),
                new clsSettingMenu(EnSetting.Isabel, Properties.Resources.setting_Gray),
                new clsSettingMenu(EnSetting.Kiosk, Properties.Resources.kiosk),
                new clsSettingMenu(EnSetting.TaxService, Properties.Resources.moadian),
                new clsSettingMenu(EnSetting.PcPoss, Properties.Resources.Card_reader),
                new clsSettingMenu(EnSetting.Depot, Properties.Resources.Warehouse),
                new clsSettingMenu(EnSetting.Document, Properties.Resources.Automated_documents),
                new clsSettingMenu(EnSetting.Description, Properties.Resources.Automatic_description),
                new clsSettingMenu(EnSetting.Receipt, Properties.Resources.Goods_delivery_receipt),
                new clsSettingMenu(EnSetting.Lottery, Properties.Resources.Lottery),
                new clsSettingMenu(EnSetting.Sms, Properties.Resources.sms_Gray),
                new clsSettingMenu(EnSetting.Product, Properties.Resources.commodity),
                new clsSettingMenu(EnSetting.Installment, Properties.Resources.Installment_loan),
                new clsSettingMenu(EnSetting.Reservation, Properties.Resources.Reservation_Setting),
                new clsSettingMenu(EnSetting.DateAndTime, Properties.Resources.Date_and_time),
                new clsSettingMenu(EnSetting.TinySetting, Properties.Resources.NP_tiny4)
            };
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            // Rethrowing keeps the failure visible to the caller after it is logged.
            throw;
        }
    }
}
