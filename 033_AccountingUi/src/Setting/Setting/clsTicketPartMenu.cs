/*
 * Supplies the three tabs of a ticket part: public info, person and SMS. Each tab has a tag, its
 * display text from GetDisplay and a single icon. New objects come back on every call, and errors
 * are logged and rethrown.
 */
using AccountingDal.Menu;
using AccountingUi.Properties;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting;

public class clsTicketPartMenu:MenuConfiguration
{
    public clsTicketPartMenu(EnTicketPartTab tag, string title, Image icon) : base(tag, title, icon)
    {
    }

    public static List<clsTicketPartMenu> GetAll()
    {
        try
        {
            var lst = new List<clsTicketPartMenu>()
            {
                new(EnTicketPartTab.PublicInfo,EnTicketPartTab.PublicInfo.GetDisplay(),Resources.Info),
                new(EnTicketPartTab.Person , EnTicketPartTab.Person.GetDisplay(),Resources.People),
                new(EnTicketPartTab.Sms , EnTicketPartTab.Sms.GetDisplay() , Resources.Bank_check_reminder)
            };
            return lst;
        }
        catch (Exception e)
        {
            // Logging happens first, then the bare throw passes the original exception on to the
            // caller.
            WebErrorLog.Instance.StartLog(e); 
            throw;
        }
    }
        

}
