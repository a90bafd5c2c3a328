/*
 * Loads the Stimulsoft template for the GardeshSandogh report by paper size. GetSti readies the
 * report root and its subfolder through ReportPath.CreatePath, then routes to the A5, 8 cm or A4
 * loader. Each loader writes its embedded template only when no file is at the target path, loads
 * the file into the StiReport passed in and returns it. Every failure is logged to WebErrorLog and
 * returned as null rather than thrown.
 */
namespace PrintV6.SetSti.Gardesh
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    public class ClsGardeshSandogh
    {
        /// <summary>
        /// Subfolder name shared with the other Gardesh loaders; changing it here moves only this
        /// class's templates.
        /// </summary>
        public static string FolderName =>
            "گردش عملکردها";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // Parent path before child path, so the directory the loaders write into is
                // handled after its root.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // A5 and Thermal are special cases; A4 and all remaining values fall back to the
                // A4 layout.
                if (paper == ENPrintType.A5)
                {
                    return GardeshSandogh_A5(sti);
                }
                if (paper == ENPrintType.Thermal)
                {
                    return GardeshSandogh_8cm(sti);
                }
                return GardeshSandogh_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshSandogh_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshSandogh_A4.mrt";
                // Existing files are never overwritten, so an updated resource reaches disk only
                // after the old file is deleted.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshSandogh_A4);
                }
                // The returned report is the same instance that was passed in, now loaded from the
                // file.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // Null, not an exception, tells the caller that extraction or loading failed.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshSandogh_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshSandogh_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshSandogh_A5);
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
        /// Used for Thermal output.
        /// </summary>
        public static StiReport GardeshSandogh_8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshSandogh_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshSandogh_8cm);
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
