/*
 * Maps a print type to one of three 2re V6 product cardex templates and loads it into a Stimulsoft
 * report. GetSti passes the report root and then its FolderName subfolder to ReportPath.CreatePath
 * before choosing the A5, 8cm or A4 loader. A loader writes its embedded .mrt resource to the
 * folder only if the file does not exist yet. It then loads the file into the caller's report and
 * returns that object. Every method logs a caught exception and returns null, and the public
 * loaders skip GetSti's folder setup when called directly.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;

namespace PrintV6.SetSti.Products.ProductSTI
{
    public class ClsProductCardexNew_2Re2Re
    {

        /// <summary>
        /// Matches the folder literal of the sibling cardex classes, so templates from every class
        /// here share one subfolder.
        /// </summary>
        public static string FolderName
        {
            get
            {
                return "کالاها";
            }
        }
        /// <summary>
        /// A5Paper and ThermalPrinter have explicit branches, and every other value ends in the A4
        /// template. Callers get either the same sti back or null.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The root is passed before the subfolder inside it, because each loader writes a
                // file into that subfolder and File.WriteAllBytes throws if it is missing.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                if (paper == ENPrintType.A5Paper)
                {
                    return ProductCardexNew_2re_A5(sti);
                }
                else if (paper == ENPrintType.ThermalPrinter)
                {
                    return ProductCardexNew_2re_8cm(sti);
                }
                else
                {
                    return ProductCardexNew_2re_A4(sti);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static StiReport ProductCardexNew_2re_A4(StiReport sti)
        {
            try
            {
                // With root R the template path is R\<FolderName>\ProductCardexNew_2re_A4_V6.mrt.
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_2re_A4_V6.mrt";
                // A file already on disk is kept as is and takes precedence over the embedded
                // resource on every later call.
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_2re_A4_V6);
                }
                // The report object passed in is loaded with the template and returned, so no new
                // report is created here.
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        public static StiReport ProductCardexNew_2re_A5(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_2re_A5_V6.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_2re_A5_V6);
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
        public static StiReport ProductCardexNew_2re_8cm(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_2re_8cm_V6.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_2re_8cm_V6);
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
