/*
 * Loads the Stimulsoft template for the Glasses report in A4, A5 or 8 cm layout. GetSti prepares
 * the report root and this class's own subfolder, then selects a loader from the paper type. Each
 * loader writes its embedded resource to disk only when the file is missing, loads it into the
 * caller's StiReport and returns that same object. Exceptions are logged via WebErrorLog and yield
 * null.
 */
namespace PrintV6.SetSti.Glasses
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    public class ClsGlasses
    {
        /// <summary>
        /// A folder separate from the Gardesh classes, so these templates do not mix with theirs.
        /// </summary>
        public static string FolderName =>
            "عینک سازی";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The subfolder must exist before any loader calls File.WriteAllBytes into it.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // A4 is matched explicitly and is also the fallback after the chain, so any
                // unlisted ENPrintType value prints as A4.
                if (paper == ENPrintType.A4)
                {
                    return A4(sti);
                }
                else if (paper == ENPrintType.A5)
                {
                    return A5(sti);
                }
                else if (paper == ENPrintType.Thermal)
                {
                    return _8cm(sti);
                }
                return A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Glasses_A4.mrt";
                // Extraction happens only if the file is absent; a file already on disk, edited or
                // not, is what gets loaded.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.Glasses_A4);
                }
                // Fills and returns the caller's report; a null argument ends in the catch and a
                // null return.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; GetSti passes this null on to its caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Glasses_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.Glasses_A5);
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
        /// Reached for Thermal paper through GetSti.
        /// </summary>
        public static StiReport _8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Glasses_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.Glasses_8cm);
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
