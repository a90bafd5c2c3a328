/*
 * Picks one of three transfer-summary report templates by paper type and loads it into the given
 * StiReport. GetSti prepares the report root and the shared folder, then dispatches to Print_8cm,
 * Print_A5 or Print_A4. Each of those builds the template path, writes the matching embedded
 * resource there only if the file is absent, and loads it. Every method logs exceptions and
 * returns null instead of throwing.
 */
using System;
using PrintV6.SetSti.Products;
using Stimulsoft.Report;
using PacketParser.Entities;

namespace PrintV6.SetSti
{
    class ClsrpptSumDptEnteghal
    {
        public static string FolderName
        {
            // Reuses the products folder name, so these templates sit in the same directory as the
            // products reports.
            get { return CLSProducts.FolderName; }
        }
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType._8_cm)
                {
                    return Print_8cm(sti);
                }
                if (paper == ENPrintType.RoziA5)
                {
                    return Print_A5(sti);
                }
                // Any paper type other than _8_cm and RoziA5, including A4, falls through to the
                // A4 template.
                return Print_A4(sti);
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }

        public static StiReport Print_A4(StiReport sti)
        {
            try
            {
                var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\RPTSumDPTEnteghal_A4.mrt";
                // An existing file is never overwritten, so a template edited on disk keeps being
                // used. The Print_* methods don't prepare the folder themselves; if one is called
                // directly before GetSti has run, the write can fail and the method returns null.
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.RPTSumDPTEnteghal_A4);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }

        public static StiReport Print_A5(StiReport sti)
        {
            try
            {
                var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\RPTSumDPTEnteghal_A5.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.RPTSumDPTEnteghal_A5);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }

        public static StiReport Print_8cm(StiReport sti)
        {
            try
            {
                var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\RPTSumDPTEnteghal_8cm.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.RPTSumDPTEnteghal_8cm);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }
    }
}
