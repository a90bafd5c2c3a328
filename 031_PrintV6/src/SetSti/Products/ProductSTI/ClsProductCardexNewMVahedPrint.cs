/*
 * Chooses and loads the MVahed variant of the product cardex template into a Stimulsoft report
 * according to the print type. GetSti passes the report root and then its FolderName subfolder to
 * ReportPath.CreatePath before dispatching to a loader for A5, thermal 8cm or A4. A loader copies
 * its embedded .mrt resource to disk only when the file is missing. It then loads that file into
 * the passed-in report and returns the same object. Exceptions are written to WebErrorLog, and the
 * method that caught them returns null.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;

namespace PrintV6.SetSti.Products.ProductSTI
{
    public class ClsProductCardexNewMVahedPrint
    {
        /// <summary>
        /// Identical to the folder literal in the sibling cardex classes, so these templates sit
        /// beside theirs in one folder.
        /// </summary>
        public static string FolderName
        {
            get
            {
                return "کالاها";
            }
        }
        /// <summary>
        /// Only A5Paper and ThermalPrinter get their own branches; any other print type value loads
        /// the A4 template. A null return means a step failed and was logged.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The root must come before the subfolder under it, since the later
                // File.WriteAllBytes call needs the folder to be present.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                if (paper == ENPrintType.A5Paper)
                {
                    return ProductCardexNew_MVahed_A5(sti);
                }
                else if (paper == ENPrintType.ThermalPrinter)
                {
                    return ProductCardexNew_MVahed_8cm(sti);
                }
                else
                {
                    return ProductCardexNew_MVahed_A4(sti);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        private static StiReport ProductCardexNew_MVahed_A4(StiReport sti)
        {
            try
            {
                // For a root R the path becomes R\<FolderName>\ProductCardexNew_MVahed_A4.mrt.
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_A4.mrt";
                // The resource is written once; after that the file on disk is reused, including
                // any changes made to it there.
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_A4);
                }
                // The caller's report instance receives the template and is handed back, so the
                // return value and the argument are the same object.
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        private static StiReport ProductCardexNew_MVahed_A5(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_A5.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_A5);
                }
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        private static StiReport ProductCardexNew_MVahed_8cm(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_8cm.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_8cm);
                }
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
    }
}
