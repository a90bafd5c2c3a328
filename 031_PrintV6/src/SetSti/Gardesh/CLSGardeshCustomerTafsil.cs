/*
 * Loads the Stimulsoft template for the GardeshCustTafsil report, choosing the A4, A5 or 8 cm file
 * from the paper type. GetSti first makes sure the report root and then this class's subfolder are
 * prepared, then hands the caller's report to a loader. Each loader writes the embedded resource
 * bytes to disk when the file is absent, loads the file into the given StiReport and returns it.
 * Exceptions are logged with WebErrorLog and turn into a null result.
 */
namespace PrintV6.SetSti.Gardesh
{
    using PacketParser.Entities;
    using PrintV6.Properties;
    using Stimulsoft.Report;
    using System;
    using System.IO;

    public class ClsGardeshCustomerTafsil
    {
        /// <summary>
        /// Resolved under ReportPath_Renamed; this text matches the other Gardesh classes, so all
        /// their .mrt files live in one directory.
        /// </summary>
        public static string FolderName =>
            "گردش عملکردها";

        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                // Order matters: the subfolder sits inside the root, and the loaders' file writes
                // fail if the subfolder is missing.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // Two explicit cases; A4 and any other or unknown ENPrintType value use the A4
                // template.
                if (paper == ENPrintType.A5)
                {
                    return GardeshCustTafsil_A5(sti);
                }
                if (paper == ENPrintType.Thermal)
                {
                    return GardeshCustTafsil_8cm(sti);
                }
                return GardeshCustTafsil_A4(sti);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshCustTafsil_A4(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshCustTafsil_A4.mrt";
                // The bytes are extracted only once; after that the disk copy is used, and a
                // damaged disk copy makes Load throw rather than being replaced.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshCustTafsil_A4);
                }
                // The template is loaded into the caller's object, which is returned unchanged in
                // identity.
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                // Failures become null here, and the GetSti caller sees that null too.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                return null;
            }
        }

        public static StiReport GardeshCustTafsil_A5(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshCustTafsil_A5.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshCustTafsil_A5);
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
        /// Chosen for Thermal paper.
        /// </summary>
        public static StiReport GardeshCustTafsil_8cm(StiReport sti)
        {
            try
            {
                string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\GardeshCustTafsil_8cm.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.GardeshCustTafsil_8cm);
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
