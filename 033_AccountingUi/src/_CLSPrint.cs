/*
 * Feeds a list of objects to a Stimulsoft report, then prints it, previews it or opens its
 * designer. Each method first registers the list as an array under one fixed data source name,
 * which the report template must use. A global ShowDesign flag makes printing and previewing open
 * the designer instead. Failures show a message box and return a failure value instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Stimulsoft.Report;
using AccountingUi.SiteManagement;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

public class _CLSPrint : IHasContext
{

    public string ContextGuid { get; set; }

    public _CLSPrint(string contextGuid)
    {
        ContextGuid = contextGuid;
    }


    public bool Print2Printer(StiReport st, List<object> list)
    {
        try
        {
            st.RegData("لیست داده ها", list.ToArray());


            if (AccountingUi.SiteManagement.Classess.Print.ShowDesign)
                st.Design();
            else
                st.Print(false, 1);

            return true;

        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "خطا در چاپ گزارش", MessageBoxButtons.OK, MessageBoxIcon.Error);

            return false;
        }
    }


    public bool PrintPreview(StiReport st, List<object> list)
    {
        try
        {
            st.RegData("لیست داده ها", list.ToArray());

            if (AccountingUi.SiteManagement.Classess.Print.ShowDesign)
                st.Design();
            else
            {
                // The preview form gets the context GUID along with the report, and it is disposed
                // once the modal dialog closes.
                FRMPrintPreview frm = new FRMPrintPreview(ContextGuid,st);
                frm.ShowDialog();
                frm.Dispose();
            }
            
            return true;
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "خطا در چاپ گزارش", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    public string Design(StiReport st, List<object> list)
    {
        try
        {
            st.RegData("لیست داده ها", list.ToArray());

            st.Design();
            // Returns an empty string on success and the text false on failure, unlike the boolean
            // results of the other two methods.
            return "";
        }
        catch (Exception e)
        {
            MessageBox.Show(e.Message, "خطا در چاپ گزارش", MessageBoxButtons.OK, MessageBoxIcon.Error);

            return "false";
        }
    }
}
