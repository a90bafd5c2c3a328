/*
 * Loads the report template kept under FolderName into a caller-supplied StiReport. GetSti creates
 * the root and sub folders, then picks a method by paper size. Each method writes the embedded
 * template to disk if no copy exists yet, loads that disk copy, and returns the same sti, or null
 * after logging any exception.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;

namespace PrintV6.SetSti.TTMS
{
    public class ClsttmsbBuy
    {

        /// <summary>
        /// Names the subfolder under the report root where the template copy lives. GetSti creates
        /// it before any method writes into it.
        /// </summary>
        public static string FolderName => "گزارشات فصلی برگشت از خرید";
        /// <summary>
        /// Returns null instead of throwing when any step fails, so callers must check the result.
        /// </summary>
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                // A5 and A8 get their own methods; every other paper value, not just A4, ends in
                // TTMSBBuy_A4.
                if (paper == ENPrintType.A5)
                {
                    return TTMSBBuy_A5(sti);
                }
                else if (paper == ENPrintType.A8)
                {
                    return TTMSBBuy_A8(sti);
                }
                return TTMSBBuy_A4(sti);
            }
            catch (Exception Exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }

        public static StiReport TTMSBBuy_A4(StiReport sti)
        {
            try
            {
                string ReportFile = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TTMSBBuy_A4.mrt";
                // Once the disk copy exists it is used in place of the resource, so extraction
                // happens only on the first call and later edits to the file are kept.
                if (!File.Exists(ReportFile))
                {
                    File.WriteAllBytes(ReportFile, Properties.Resources.TTMSBBuy_A4);
                }
                // Loads into the passed-in sti and returns that same instance. A null sti throws
                // here and ends in the catch as a null result.
                sti.Load(ReportFile);
                return sti;
            }
            catch (Exception Exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
        /// <summary>
        /// Uses the same write-once-then-load steps and the same error handling as TTMSBBuy_A4.
        /// </summary>
        public static StiReport TTMSBBuy_A5(StiReport sti)
        {
            try
            {
                string ReportFile = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TTMSBBuy_A4.mrt";
                if (!File.Exists(ReportFile))
                {
                    File.WriteAllBytes(ReportFile, Properties.Resources.TTMSBBuy_A4);
                }
                sti.Load(ReportFile);
                return sti;
            }
            catch (Exception Exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
        /// <summary>
        /// Called by GetSti for A8 paper and follows the same steps as the other two methods.
        /// </summary>
        public static StiReport TTMSBBuy_A8(StiReport sti)
        {
            try
            {
                string ReportFile = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TTMSBBuy_A4.mrt";
                if (!File.Exists(ReportFile))
                {
                    File.WriteAllBytes(ReportFile, Properties.Resources.TTMSBBuy_A4);
                }
                sti.Load(ReportFile);
                return sti;
            }
            catch (Exception Exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
    }
}
