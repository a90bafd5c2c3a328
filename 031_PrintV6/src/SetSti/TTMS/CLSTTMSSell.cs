/*
 * Loads a Stimulsoft template for the TTMSSell report by paper type. GetSti prepares the report
 * root and its subfolder through ReportPath.CreatePath, then routes A5 to TTMSSell_A5, Thermal to
 * TTMSSell_A8 and everything else to TTMSSell_A4. Each loader extracts an embedded template to
 * disk when no file is at its path, loads that file into the caller's StiReport and returns the
 * same object. Exceptions are logged via WebErrorLog and returned as null.
 */
namespace PrintV6.SetSti.TTMS
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    internal class ClsttmsSell
    {
        /// <summary>
        /// A subfolder of its own, apart from the Gardesh and Glasses folders.
        /// </summary>
        public static string FolderName =>
            "گزارشات فصلی فروش";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The root is passed first, then the subfolder, so that the loaders' file writes
                // have a directory to land in.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // Any value other than A5 or Thermal, including A4, ends at TTMSSell_A4.
                if (paper == ENPrintType.A5)
                {
                    return TTMSSell_A5(sti);
                }
                else if (paper == ENPrintType.Thermal)
                {
                    return TTMSSell_A8(sti);
                }
                return TTMSSell_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport TTMSSell_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\TTMSSell_A4.mrt";
                // A template already on disk is used as is and never replaced from Resources.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.TTMSSell_A4);
                }
                // Loads into and returns the caller's instance; a null sti is caught and logged,
                // and null is returned.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // The caller sees only null; details go to the log.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Follows the same write-if-missing, then load pattern.
        /// </summary>
        public static StiReport TTMSSell_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Buy_A5_One.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.TTMSSell_A4);
                }
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        /// <summary>
        /// Reached from GetSti for Thermal paper.
        /// </summary>
        public static StiReport TTMSSell_A8(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\TTMSSell_A4.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.TTMSSell_A4);
                }
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }
    }
}
