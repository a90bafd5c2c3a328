/*
 * Loads the Stimulsoft template for the GardeshAmalkard report, picking the layout by paper type.
 * GetSti prepares the report root and this class's subfolder through ReportPath.CreatePath, then
 * hands the caller's StiReport to one of three loaders. Each loader copies its embedded resource
 * to disk only when no file is at its path, then loads that file into the same StiReport and
 * returns it. Any exception, whether from dispatch, writing or loading, is logged through
 * WebErrorLog and returned as null, so callers must null-check the result.
 */
namespace PrintV6.SetSti.Gardesh
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    internal class ClsGardesh
    {
        /// <summary>
        /// Subfolder under ReportPath_Renamed where every .mrt of this class is written and read;
        /// the other Gardesh classes use the same text, so all their templates share one folder.
        /// </summary>
        public static string FolderName =>
            "گردش عملکردها";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // Root first, then subfolder: the loaders write into the subfolder, and
                // File.WriteAllBytes throws DirectoryNotFoundException if that directory does not
                // exist.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // Only A5 and Thermal are matched; every other ENPrintType value, A4 included,
                // falls through to the A4 template.
                if (paper == ENPrintType.A5)
                {
                    return GardeshAmalkard_A5(sti);
                }
                if (paper == ENPrintType.Thermal)
                {
                    return GardeshAmalkard_8cm(sti);
                }
                return GardeshAmalkard_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshAmalkard_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshAmalkard_A4.mrt";
                // The resource is written only on first use, so an edited file already on disk is
                // loaded as is and is never refreshed from Resources.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshAmalkard_A4);
                }
                // Load fills the caller's instance in place, so the result is the very object
                // passed in; a null sti throws here, after the file may already have been written.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // Write and load failures are not rethrown; null is the only failure signal.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshAmalkard_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshAmalkard_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshAmalkard_A5);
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
        public static StiReport GardeshAmalkard_8cm(StiReport sti)
        {
            try
            {
                // Thermal requests land here through GetSti; the template is laid out for 8 cm
                // paper.
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshAmalkard_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshAmalkard_8cm);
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
