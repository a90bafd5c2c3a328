/*
 * Binds a DataSet to a Stimulsoft report, then prints it, previews it or opens the designer. Each
 * method first passes the data set through STIPrint.SetDSDefaults and registers it under the same
 * fixed data source name, so the report's data source must use that name. When Print.ShowDesign is
 * set, printing and preview open the designer instead. Exceptions are caught and turned into a
 * return value.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;

namespace PayamakPrint
{
    public class _CLSPrint
    {
        /// <summary>
        /// Returns false and shows the error in a message box if registration or printing throws.
        /// </summary>
        public bool Print2Printer(StiReport st, DataSet ds)
        {
            bool result;
            try
            {
                st.RegData("منبع داده ها", STIPrint.SetDSDefaults(ds));
                if (Print.ShowDesign)
                    st.Design();
                else
                    st.Print(false, 1);
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "خطا در چاپ گزارش", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                result = false;
            }

            return result;
        }

        public bool PrintPreview(StiReport st, DataSet ds)
        {
            bool result;
            try
            {
                st.RegData("منبع داده ها", STIPrint.SetDSDefaults(ds));
                if (Print.ShowDesign)
                    st.Design();
                else
                    st.Show(true);
                result = true;
            }
            catch (Exception)
            {
                // Fails silently, unlike the other two methods.
                result = false;
            }

            return result;
        }

        public string Design(StiReport st, DataSet ds)
        {
            string result;
            try
            {
                st.RegData("منبع داده ها", STIPrint.SetDSDefaults(ds));
                st.Design();
                result = "";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "خطا در چاپ گزارش", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Success gives an empty string, failure the text "False".
                result = Conversions.ToString(false);
            }

            return result;
        }
    }
}
