/*
 * Loads the voucher list template for a given paper type into a caller-supplied StiReport. GetSti
 * prepares the report root and the shared voucher folder, then dispatches to A4, A5 or _8cm. Each
 * of those builds its path, writes the matching embedded resource only when no file exists there,
 * and loads the file. Every method logs its errors and returns null.
 */
using System;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    public class ClsSanadList
    {
        public static string FolderName
        {
            // Same literal as ClsSanad.FolderName, so voucher and voucher-list templates share one
            // directory.
            get { return "سند حسابداری"; }
        }
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType.A4)
                {
                    return A4(sti);
                }
                else if (paper == ENPrintType.RoziA5)
                {
                    return A5(sti);
                }
                else if (paper == ENPrintType._8_cm)
                {
                    return _8cm(sti);
                }
                // Paper types other than A4, RoziA5 and _8_cm also get the A4 layout, so the
                // explicit A4 branch and this fallback give the same result.
                return A4(sti);
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }
        public static StiReport A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\SanadList_A4_V6.mrt";
                // Existing files are left untouched. If this is called directly without GetSti and
                // the folder is missing, the write throws, the error is logged and null is
                // returned.
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.SanadList_A4_V6);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }
        public static StiReport A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\SanadList_A5_V6.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.SanadList_A5_V6);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }
        public static StiReport _8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\SanadList_8cm_V6.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.SanadList_8cm_V6);
                // The passed report instance itself is loaded and returned.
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
