/*
 * Supplies the fixed list of settings sections on the shared MenuConfiguration base, each tying an
 * EnSetting value to its display text and a single icon. Unlike the product tabs, these entries
 * carry no disabled icon and no enabled flag. The list takes no input, so every call yields the
 * same 29 entries in the same order as new objects. Failures while building the list are logged
 * and rethrown.
 */
using AccountingUi.Properties;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting;

public class clsSettingMenu:AccountingDal.Menu.MenuConfiguration
{

    /// <summary>
    /// The icon is optional and defaults to null. Only the tag, title and icon reach the base
    /// constructor, so any further base parameters keep their own defaults.
    /// </summary>
    public clsSettingMenu(EnSetting setting, string title,Image icon=null ) : base(setting, title, icon)
    {
    }

    /// <summary>
    /// Callers receive the entries in the order they are written here. To add a section, add a line
    /// that pairs an EnSetting value with GetDisplay on that same value and an icon resource; its
    /// place in the initializer sets its place in the list.
    /// </summary>
    public static List<clsSettingMenu>  GetAll()
    {
        try
        {
            // The whole list is built before it is returned, so if any resource lookup or
            // GetDisplay call throws, no partial list reaches the caller.
            return new List<clsSettingMenu>()
            {
                new(EnSetting.PrintSetting,EnSetting.PrintSetting.GetDisplay(),Resources.font),
                new(EnSetting.FinancialPeriod,EnSetting.FinancialPeriod.GetDisplay(),Resources.Financial_period),
                new(EnSetting.ClientSetting,EnSetting.ClientSetting.GetDisplay(),Resources.People),
                new(EnSetting.FormConfiguration , EnSetting.FormConfiguration.GetDisplay() , Resources.Print_Setting),
                new(EnSetting.BackupSetting , EnSetting.BackupSetting.GetDisplay() , Resources.Backup_Setting),
                new(EnSetting.CheckPrintSetting , EnSetting.CheckPrintSetting.GetDisplay() , Resources.chek_Print2),
                new(EnSetting.ChecKConfirmationSetting , EnSetting.ChecKConfirmationSetting.GetDisplay(),Resources.Bank_check_reminder),
                new(EnSetting.KardexSetting,EnSetting.KardexSetting.GetDisplay() , Resources.Kardex_Goods),
                new(EnSetting.Barcode , EnSetting.Barcode.GetDisplay() , Resources.Barcode__2_),
                new(EnSetting.CodingSetting,EnSetting.CodingSetting.GetDisplay(),Resources.Coding_and_documentation2),
                new(EnSetting.ScaleInspection,EnSetting.ScaleInspection.GetDisplay(),Resources.scale),
                new(EnSetting.InvoiceSetting,EnSetting.InvoiceSetting.GetDisplay(),Resources.Invoice_Setting),
                new(EnSetting.StoreAndInvoice , EnSetting.StoreAndInvoice.GetDisplay() , Resources.Store_invoice),
                new(EnSetting.TransferFile , EnSetting.TransferFile.GetDisplay() , Resources.server_Setting),
                new(EnSetting.ShareSetting , EnSetting.ShareSetting.GetDisplay() , Resources.setting_Gray),
                new(EnSetting.IndoorServicesCenter , EnSetting.IndoorServicesCenter.GetDisplay() , Resources.kiosk),
                new(EnSetting.Moadian , EnSetting.Moadian.GetDisplay() , Resources.moadian),
                new(EnSetting.DeviceRead , EnSetting.DeviceRead.GetDisplay() , Resources.Card_reader),
                new(EnSetting.Store,EnSetting.Store.GetDisplay(),Resources.Warehouse),
                new(EnSetting.AutomatedDoc,EnSetting.AutomatedDoc.GetDisplay(),Resources.Automated_documents),
                new(EnSetting.AutomatedTxtSetting,EnSetting.AutomatedTxtSetting.GetDisplay(),Resources.Automatic_description),
                new(EnSetting.Receipt , EnSetting.Receipt.GetDisplay() , Resources.Goods_delivery_receipt),
                new(EnSetting.OnlineStore , EnSetting.OnlineStore.GetDisplay() , Resources.Lottery),
                new(EnSetting.Sms , EnSetting.Sms.GetDisplay() , Resources.sms_Gray),
                new(EnSetting.AccCommodity , EnSetting.AccCommodity.GetDisplay() ,Resources.commodity ),
                new(EnSetting.DefaultSetting , EnSetting.DefaultSetting.GetDisplay() ,Resources.Installment_loan ),
                new(EnSetting.Reservation , EnSetting.Reservation.GetDisplay() , Resources.Reservation_Setting),
                new(EnSetting.Readonly , EnSetting.Readonly.GetDisplay() , Resources.Date_and_time),
                new(EnSetting.BillingSoftware , EnSetting.BillingSoftware.GetDisplay() , Resources.NP_tiny4 ),
            };
        }
        catch (Exception e)
        {
            // Records the failure through the shared WebErrorLog instance first. The bare throw
            // then keeps the original stack trace, so callers must still handle the exception.
            WebErrorLog.Instance.StartLog(e);
            throw;
        }
    }
}
