/*
 * Fills a Stimulsoft report with the product cardex template that matches a print type. GetSti
 * first passes the base report path and then its FolderName subfolder to ReportPath.CreatePath,
 * then hands the caller's report to one of three loaders. Each loader writes its embedded .mrt
 * resource into that folder only when no file is there yet. It then loads the file into the same
 * report object and returns it. Any exception is logged and becomes a null result.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;

namespace PrintV6.SetSti.Products.ProductSTI
{
    public class ClsProductCardexNew
    {
        /// <summary>
        /// Same literal as the other cardex classes shown, so all their templates share one
        /// subfolder under the report path.
        /// </summary>
        public static string FolderName
        {
            get
            {
                return "کالاها";
            }
        }
        /// <summary>
        /// A5Paper selects the A5 template and ThermalPrinter the 8cm one. Every other value, A4
        /// included, falls through to the A4 template. Returns the sti it was given, or null on
        /// failure, so callers must check for null.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The base path is passed before the subfolder inside it; File.WriteAllBytes in
                // the loaders throws if the target folder does not exist.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                if (paper == ENPrintType.A5Paper)
                {
                    return ProductCardexNew_A5(sti);
                }
                else if (paper == ENPrintType.ThermalPrinter)
                {
                    return ProductCardexNew_8cm(sti);
                }
                else
                {
                    return ProductCardexNew_A4(sti);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        private static StiReport ProductCardexNew_A4(StiReport sti)
        {
            try
            {
                // With base path R this gives R\<FolderName>\ProductCardexNew_A4_Version6.mrt; the
                // backslash separators assume a Windows-style path.
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_A4_Version6.mrt";
                // An existing file is never overwritten, so a template edited on disk is used
                // instead of the embedded resource.
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_A4_Version6);
                }
                // Load puts the template into the caller's report object, which is then returned
                // itself rather than a new report.
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        private static StiReport ProductCardexNew_A5(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_A5_Version6.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_A5_Version6);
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
        private static StiReport ProductCardexNew_8cm(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_8cm_V6.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_8cm_V6);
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
