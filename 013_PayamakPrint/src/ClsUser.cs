/*
 * Loads the user-list report template that matches a printer paper type into a caller-supplied
 * Stimulsoft report. GetSTI first makes sure the report folder and its template subfolder exist,
 * then hands off to A4, A5 or _8cm. Each of these builds the path
 * FolderPath\FolderName\User_<size>.mrt and loads that file into the same report object. That
 * object is returned, so the caller's report is changed in place. Any exception is logged and
 * gives back null.
 */
using System;
using Microsoft.VisualBasic;
using PacketParser.Entities;

namespace PayamakPrint
{
    public class ClsUser
    {
        /// <summary>
        /// Subfolder under ReportPath.FolderPath that holds the user-list templates.
        /// </summary>
        public static string FolderName
        {
            get { return "كاربران"; }
        }

        /// <summary>
        /// Returns whatever the chosen loader returns. This catch only covers folder creation and
        /// the switch, because each loader catches and logs its own load failures and returns null
        /// itself.
        /// </summary>
        public static Stimulsoft.Report.StiReport GetSTI(Stimulsoft.Report.StiReport sti, ENPrinterType Paper)
        {
            Stimulsoft.Report.StiReport StiReport = default;
            try
            {
                // The parent folder is created before the template subfolder, so both exist before
                // any loader builds a path under them.
                ReportPath.CreatePath(ReportPath.FolderPath);
                ReportPath.CreatePath(ReportPath.FolderPath + @"\" + FolderName);
                switch (Paper)
                {
                    case ENPrinterType.AllA4Printers:
                        {
                            StiReport = A4(sti);
                            break;
                        }

                    case ENPrinterType.AllA5Printers:
                        {
                            StiReport = A5(sti);
                            break;
                        }

                    case ENPrinterType.RecieptPrinter8cm:
                        {
                            StiReport = _8cm(sti);
                            break;
                        }

                    // Any other paper type, including enum values not listed here, uses the A4
                    // template.
                    default:
                        {
                            StiReport = A4(sti);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetSTI", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\SetSti\ClsUser.vb", 23);
                StiReport = null;
            }

            return StiReport;
        }

        /// <summary>
        /// Loads User_A4.mrt into sti and returns that same instance. After a logged exception the
        /// default StiReport, which is null, is returned instead.
        /// </summary>
        public static Stimulsoft.Report.StiReport A4(Stimulsoft.Report.StiReport sti)
        {
            Stimulsoft.Report.StiReport StiReport = default;
            try
            {
                string st;
                // For example, a FolderPath of C:\R gives C:\R\<FolderName>\User_A4.mrt.
                st = ReportPath.FolderPath + @"\" + FolderName + @"\User_A4.mrt";
                if (!System.IO.File.Exists(st))
                {
                }

                sti.Load(st);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "A4", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\SetSti\ClsUser.vb", 37);
            }

            return StiReport;
        }

        /// <summary>
        /// Same pattern as A4, but loads User_A5.mrt for the A5 paper type.
        /// </summary>
        public static Stimulsoft.Report.StiReport A5(Stimulsoft.Report.StiReport sti)
        {
            Stimulsoft.Report.StiReport StiReport = default;
            try
            {
                string st;
                st = ReportPath.FolderPath + @"\" + FolderName + @"\User_A5.mrt";
                if (!System.IO.File.Exists(st))
                {
                }

                sti.Load(st);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "A5", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\SetSti\ClsUser.vb", 51);
            }

            return StiReport;
        }

        /// <summary>
        /// Same pattern as A4, but loads User_8cm.mrt for the 8 cm receipt printer.
        /// </summary>
        public static Stimulsoft.Report.StiReport _8cm(Stimulsoft.Report.StiReport sti)
        {
            Stimulsoft.Report.StiReport StiReport = default;
            try
            {
                string st;
                st = ReportPath.FolderPath + @"\" + FolderName + @"\User_8cm.mrt";
                if (!System.IO.File.Exists(st))
                {
                }

                sti.Load(st);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "_8cm", @"D:\Projects\IXRIVAN\WebService_Team\Accounting6\Payamak\PayamakPrint\PayamakPrint\SetSti\ClsUser.vb", 65);
            }

            // This is only reached after an exception has been logged, so the result is null.
            return StiReport;
        }
    }
}
