using Stimulsoft.Report;

namespace CheckPrint.CheckPrinter.OtherClass
{
    /// <summary>
    /// Sends a report of the older print path (ReportGenerator) to the printer, the preview or the designer; while
    /// PrintCls.ShowDesign is set the designer opens instead of printing. Errors reach the caller, which logs them.
    /// </summary>
    public class clsPrint
    {
        public bool Print2Printer(StiReport st)
        {
            if (PrintCls.ShowDesign)
                st.Design();
            else
                st.Print(false);
            return true;
        }

        public bool PrintPreview(StiReport st)
        {
            if (PrintCls.ShowDesign)
                st.Design();
            else
                st.Show(true);
            return true;
        }

        /// <summary>An empty string: the designer was opened.</summary>
        public string Design(StiReport st)
        {
            st.Design();
            return "";
        }
    }
}
