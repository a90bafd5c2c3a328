/*
 * Loads the product cardex template for A4, A5 or 8 cm paper into a caller-supplied StiReport.
 * GetSti calls ReportPath.CreatePath on the root and the product subfolder, then chooses a
 * format-specific method. That method extracts the embedded .mrt only if it is not already on
 * disk, loads it and returns the same report object. Errors are logged through WebErrorLog and
 * reported as null.
 */
using System;
using PacketParser.Entities;
using System.IO;

namespace PrintV6.SetSti.Products.ProductSTI
{
    public class ClsProductCardex
    {
       public ClsProductCardex()
        {
        }

        /// <summary>
        /// Shared with the other product loaders, so all product templates land in one subfolder.
        /// </summary>
        public static string FolderName { get => "کالاها"; }

        /// <summary>
        /// A5 and Serial8 have their own files, and any other value, A4 included, uses the A4
        /// template.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType.A5)
                {
                    return ProductCardex_A5(sti);
                }
                else if (paper == ENPrintType.Serial8)
                {
                    return ProductCardex_8cm(sti);
                }
                return ProductCardex_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// The path is &lt;root&gt;\&lt;FolderName&gt;\ProductCardex_A4_Version6.mrt. A file
        /// already there is loaded without being replaced by the resource.
        /// </summary>
        public static StiReport ProductCardex_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardex_A4_Version6.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardex_A4_Version6);
                }
                sti.Load(path);
                return sti;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }

        }
        public static StiReport ProductCardex_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardex_A5_Version6.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardex_A5_Version6);
                }
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Like the other public format methods, calling this directly skips CreatePath. A missing
        /// subfolder then makes the write throw and the result null.
        /// </summary>
        public static StiReport ProductCardex_8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardex_8cm_Version6.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardex_8cm_Version6);
                }
                sti.Load(path);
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
