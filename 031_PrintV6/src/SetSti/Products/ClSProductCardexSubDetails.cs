/*
 * Loads the product cardex sub-details template for A4, A5 or 8 cm paper into a StiReport. GetSti
 * calls ReportPath.CreatePath on the root and the product subfolder, then picks a format. The
 * chosen method writes the embedded template to disk if no file exists yet, loads it and returns
 * the passed-in report. Any exception is logged and becomes null.
 */
using System;
using PacketParser.Entities;
using System.IO;

namespace PrintV6.SetSti.Products
{
    class ClSProductCardexSubDetails
    {
        public ClSProductCardexSubDetails()
        {
        }

        /// <summary>
        /// Same folder name as ClsProductCardex and CLSProducts, so these templates share one
        /// subfolder and are told apart only by file name.
        /// </summary>
        public static string FolderName { get => "کالاها"; }

        /// <summary>
        /// A5 and Serial8 map to their own templates, and every other paper value, A4 included,
        /// uses the A4 file.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType.A5)
                {
                    return ProductCardexSubDetails_A5(sti);
                }
                else if (paper == ENPrintType.Serial8)
                {
                    return ProductCardexSubDetails_8cm(sti);
                }
                return ProductCardexSubDetails_A4(sti);

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Public, so it can be called without GetSti. The subfolder must then already exist, or
        /// the write throws and null is returned.
        /// </summary>
        public static StiReport ProductCardexSubDetails_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardexSubDetails_A4.mrt";
                // An existing file is never overwritten, so a template changed on disk takes
                // precedence over the embedded resource.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardexSubDetails_A4);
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
        /// Private, and reached only through GetSti when paper is A5.
        /// </summary>
        static StiReport ProductCardexSubDetails_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardexSubDetails_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardexSubDetails_A5);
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
        /// 8 cm template for Serial8, read from
        /// &lt;root&gt;\&lt;FolderName&gt;\ProductCardexSubDetails_8cm.mrt.
        /// </summary>
        public static StiReport ProductCardexSubDetails_8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCardexSubDetails_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCardexSubDetails_8cm);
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
