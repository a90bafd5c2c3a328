using System;
using System.Collections.Generic;
using System.Drawing;
using AccountingDal;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting.Setting;

/// <summary>
/// One entry of the settings-page menu. The constructor is private, so GetAll is the only source of
/// entries.
/// </summary>
public class clsSettingMenu
{
    /// <summary>
    /// The icon is optional and defaults to null, but every entry built in GetAll passes one.
    /// </summary>
    private clsSettingMenu(EnSetting setting, Image icon = null)
    {
        Tag = setting;
        Icon = icon;
    }

    /// <summary>
    /// Computed on every read from the Tag's display value, so renaming a page changes only the
    /// display attribute, not this class.
    /// </summary>
    public string Title => PacketParser.Utilities.GetDisplay(Tag);
    public EnSetting Tag { get; private set; }
    public Image Icon { get; private set; }

    /// <summary>
    /// Returns a new list and new entries on each call, so callers may modify the result freely.
    /// Entries come in the order listed here. The Barcode entry uses the same image resource as the
    /// product menu's Barcode tab.
    /// </summary>
    public static List<clsSettingMenu> GetAll()
    {
        try
        {
            return new()
            {
                new clsSettingMenu(EnSetting.General, Properties.Resources.font),
                new clsSettingMenu(EnSetting.FinancialYears, Properties.Resources.Financial_period),
                new clsSettingMenu(EnSetting.Users, Properties.Resources.People),
                new clsSettingMenu(EnSetting.Printing, Properties.Resources.Print_Setting),
                new clsSettingMenu(EnSetting.Backup, Properties.Resources.Backup_Setting),
                new clsSettingMenu(EnSetting.Cheque, Properties.Resources.chek_Print2),
                new clsSettingMenu(EnSetting.ChequeReminder, Properties.Resources.Bank_check_reminder),
                new clsSettingMenu(EnSetting.ProductDocket, Properties.Resources.Kardex_Goods),
                new clsSettingMenu(EnSetting.Barcode, Properties.Resources.Barcode__2_),
                new clsSettingMenu(EnSetting.DocumentsAndNotes, Properties.Resources.Coding_and_documentation2),
                new clsSettingMenu(EnSetting.Scale, Properties.Resources.scale),
                new clsSettingMenu(EnSetting.Invoice, Properties.Resources.Invoice_Setting),
                new clsSettingMenu(EnSetting.Store, Properties.Resources.Store_invoice),
                new clsSettingMenu(EnSetting.Server, Properties.Resources.server_Setting),
                new clsSettingMenu(EnSetting.Isabel, Properties.Resources.setting_Gray),
                new clsSettingMenu(EnSetting.Pos, Properties.Resources.kiosk),
                new clsSettingMenu(EnSetting.Moadian, Properties.Resources.moadian),
                new clsSettingMenu(EnSetting.CardReader, Properties.Resources.Card_reader),
                new clsSettingMenu(EnSetting.Warehouse, Properties.Resources.Warehouse),
                new clsSettingMenu(EnSetting.AutoDocGenerator, Properties.Resources.Automated_documents),
                new clsSettingMenu(EnSetting.AddDescriptionSetting, Properties.Resources.Automatic_description),
                new clsSettingMenu(EnSetting.GoodsInReceipt, Properties.Resources.Goods_delivery_receipt),
                new clsSettingMenu(EnSetting.PcPosSetting, Properties.Resources.Lottery),
                new clsSettingMenu(EnSetting.Sms, Properties.Resources.sms_Gray),
                new clsSettingMenu(EnSetting.ProductResidueCommoditySetting, Properties.Resources.commodity),
                new clsSettingMenu(EnSetting.Loan, Properties.Resources.Installment_loan),
                new clsSettingMenu(EnSetting.Reservation, Properties.Resources.Reservation_Setting),
                new clsSettingMenu(EnSetting.DateAndTimeSetting, Properties.Resources.Date_and_time),
                new clsSettingMenu(EnSetting.TinySetting, Properties.Resources.NP_tiny4)
            };
        }
        catch (Exception e)
        {
            // Logs and rethrows, so the caller still sees the failure.
            Log.Error(e, "");
            throw;
        }
    }
}
