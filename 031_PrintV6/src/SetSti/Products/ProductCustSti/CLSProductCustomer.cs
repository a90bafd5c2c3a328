/*
 * Loads the product-and-customer template for A4 or A5 paper into a StiReport. The first time it
 * is needed, the embedded .mrt file is extracted into its own subfolder under the report root. A
 * failure anywhere is logged and returns null.
 */
using System;
using PacketParser.Entities;
using System.IO;

namespace PrintV6.SetSti.Products.ProductCustSti
{
    class ClsProductCustomer
    {
        public ClsProductCustomer()
        {
        }
        public static string FolderName { get => "کالا و مشتری"; }


        /// <summary>
        /// Only A5 has a dedicated template here. Serial8 and every other value fall through to the
        /// A4 file.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType.A5)
                {
                    return ProductCustomer_A5(sti);
                }
                return ProductCustomer_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public static StiReport ProductCustomer_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCustomer_A4.mrt";
                // The resource is written only when the file is missing, so an existing copy is
                // loaded as it is.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCustomer_A4);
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
        /// When called directly rather than through GetSti, the subfolder must already exist for
        /// the write to succeed. Otherwise the catch returns null.
        /// </summary>
        public static StiReport ProductCustomer_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName;
                path += "\\ProductCustomer_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path
                        , Properties.Resources.ProductCustomer_A5);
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
