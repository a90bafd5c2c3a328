/*
 * Loads the Stimulsoft template for the GardeshBank report in an A4, A5 or 8 cm layout. GetSti
 * calls ReportPath.CreatePath on the report root and then on this class's subfolder, and
 * dispatches on the paper type. Each loader extracts its embedded .mrt only when the file is
 * missing, loads it into the StiReport it was given and returns that same object. Errors at any
 * step are logged via WebErrorLog and surface as a null return.
 */
namespace PrintV6.SetSti.Gardesh
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    public class ClsGardeshBank
    {
        /// <summary>
        /// The same folder text as the other Gardesh classes, so these templates sit beside theirs.
        /// </summary>
        public static string FolderName =>
            "گردش عملکردها";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // The parent is passed before the child because WriteAllBytes below cannot create
                // missing directories.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // A5 goes to A5 and Thermal to 8cm; every other value, including A4, takes the A4
                // template.
                if (paper == ENPrintType.A5)
                {
                    return GardeshBank_A5(sti);
                }
                if (paper == ENPrintType.Thermal)
                {
                    return GardeshBank_8cm(sti);
                }
                return GardeshBank_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshBank_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshBank_A4.mrt";
                // A file that is already present wins over the embedded copy, so local edits to
                // the template survive later runs.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshBank_A4);
                }
                // Mutates and returns the passed-in report; if sti is null the exception is caught
                // and null is returned.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // The caller gets null and no exception, so the failure is visible only in the
                // log.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshBank_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshBank_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshBank_A5);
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
        /// The Thermal branch of GetSti ends here.
        /// </summary>
        public static StiReport GardeshBank_8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshBank_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshBank_8cm);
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
