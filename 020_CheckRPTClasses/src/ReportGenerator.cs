/*
 * Picks a keyword from a name and shows a modal FRMSelect dialog in check-entry mode with the
 * checks and bank header, logging any failure.
 */
using CheckPrint.Classes;
using CheckRPT.Forms;
using PacketParser.Entities;
using CheckSettings;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace CheckRPT.Classes
{
    public class ReportGenerator
    {
        /// <summary>
        /// A null Name throws on Trim and is only logged.
        /// </summary>
        public static  void PrintCheckVagozar(string ContextGuid ,  List<CheckInfo> Main, BankInfo Header,string Name ,IWin32Window owner )
        {


            try
            {
                
                var tmp1 = Name;
                if (Name.Trim() != "")
                {
                    // The first space-separated word is the default keyword.
                    tmp1 = Name.Split(' ')[0];
                }
                if (Name.Trim() == "")
                {
                    tmp1 = Name.Split(' ')[1];
                }

                // موسسه مالی اعتباری
                if (tmp1.Contains("بانک") || tmp1.Contains("موسسه") || tmp1.Contains("تعاونی"))
                {
                    // Institution-type first words are skipped, so "بانک X" yields "X".
                    tmp1 = Name.Split(' ')[1];
                }
                var f = new FRMSelect(ContextGuid , EnCheckPrintCallerForm.CheckEntry ,tmp1,Main,Header);
                // ShowDialog blocks until the dialog closes, and the dialog is disposed after
                // that.
                f.ShowDialog(owner);
                f.Dispose();
            }
            catch (Exception e)
            {
                // Failures such as a missing second word are logged and not rethrown.
                Log.Error(e, "");
            }
        }
    }
}
