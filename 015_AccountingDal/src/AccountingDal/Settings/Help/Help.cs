using Serilog;
using System;

namespace AccountingDal.Settings.Help
{
    public class Help
    {
        /// <summary>
        /// Opens Telvebex.chm from the startup folder with parent as the owner of the help window.
        /// Failures are only logged.
        /// </summary>
        public static void Show(System.Windows.Forms.Control parent)
        {
            try
            {
                System.Windows.Forms.Help.ShowHelp(
                    parent,
                    System.Windows.Forms.Application.StartupPath + @"\Telvebex.chm");
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        public static void Show(HelpTopic topic)
        {
           
        }
    }
}
