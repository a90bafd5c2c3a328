/*
 * Loads one of three 2re MVahed product cardex templates into a Stimulsoft report based on the
 * print type. GetSti passes the report root and its FolderName subfolder to ReportPath.CreatePath,
 * then calls the A5, 8cm or A4 loader. Each loader first extracts its embedded .mrt resource to
 * that folder if the file is absent. It then loads the file into the given report and returns it.
 * The loaders are public, so they can also be called without GetSti and its folder setup.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;

namespace PrintV6.SetSti.Products.ProductSTI
{
    public class ClsProductCardexNewMVahed_2RePrint
    {

        /// <summary>
        /// Same literal as the other classes shown, so all four template families are read from one
        /// shared folder.
        /// </summary>
        public static string FolderName
        {
            get
            {
                return "کالاها";
            }
        }
        /// <summary>
        /// A5Paper goes to the A5 loader and ThermalPrinter to the 8cm loader. All remaining print
        /// types, not just A4, go to the A4 loader. A failure anywhere yields null after logging.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // Order matters: the subfolder lives under the root, and File.WriteAllBytes below
                // throws when its target folder is absent.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                if (paper == ENPrintType.A5Paper)
                {
                    return ProductCardexNew_MVahed_2re_A5(sti);
                }
                else if (paper == ENPrintType.ThermalPrinter)
                {
                    return ProductCardexNew_MVahed_2re_8cm(sti);
                }
                else
                {
                    return ProductCardexNew_MVahed_2re_A4(sti);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Called directly instead of through GetSti, this method relies on the folder already
        /// being there; if it is not, the write throws and null is returned.
        /// </summary>
        public static StiReport ProductCardexNew_MVahed_2re_A4(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_2re_A4.mrt";
                // Existing files are left untouched, so the embedded copy only seeds a missing
                // file and does not refresh an existing one.
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_2re_A4);
                }
                // Load puts the template into the same report object passed in, which is then
                // returned.
                sti.Load(Name);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        public static StiReport ProductCardexNew_MVahed_2re_A5(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_2re_A5.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_2re_A5);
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
        public static StiReport ProductCardexNew_MVahed_2re_8cm(StiReport sti)
        {
            try
            {
                String Name = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ProductCardexNew_MVahed_2re_8cm.mrt";
                if (!File.Exists(Name))
                {
                    File.WriteAllBytes(Name, Properties.Resources.ProductCardexNew_MVahed_2re_8cm);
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
