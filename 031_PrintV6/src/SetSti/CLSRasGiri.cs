/*
 * Loads the RasGiri report layout that matches a paper size into the caller's StiReport. GetSti
 * prepares the report root and this class's subfolder before dispatching, because each size method
 * writes its .mrt file into that subfolder. Each size method writes its embedded resource to disk
 * only when the file is missing. It then loads the file and returns the same report instance. Any
 * exception is passed to WebErrorLog under the method's name and turned into null.
 */
using System;
using System.IO;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    class ClsRasGiri
    {
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);

                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                if (paper == ENPrintType.A4)
                    return A4(sti);

                if (paper == ENPrintType.A5)
                    return A5(sti);

                // Three sizes are matched explicitly. Any other value reaches the final line and
                // gets the A4 layout.
                if (paper == ENPrintType._8cm)
                    return _8cm(sti);

                return A4(sti);
            }
            catch (Exception e)
            {
                // A size method that fails returns null rather than throwing. That null passes
                // through GetSti without reaching this catch, so it is not reported a second time.
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetSti");
                return null;
            }

        }

        public static StiReport A4(StiReport sti)
        {
            try
            {
                var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\RasGiri_A4.mrt";

                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.RasGiri_A4);
                }

                sti.Load(filePath);

                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "A4");
                return null;
            }

        }

        public static StiReport A5(StiReport sti)
        {
            try
            {
                // For A5 the path is ReportPath_Renamed, a backslash, FolderName, then
                // \RasGiri_A5.mrt. The A4 and _8cm paths differ only in the file name.
                var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\RasGiri_A5.mrt";

                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.RasGiri_A5);
                }

                sti.Load(filePath);

                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "A5");
                return null;
            }

        }

        public static StiReport _8cm(StiReport sti)
        {
            try
            {
                var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\RasGiri_8cm.mrt";

                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.RasGiri_8cm);
                }

                sti.Load(filePath);

                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "_8cm");
                return null;
            }
        }

        public static string FolderName => "راس گیری";

    }
}
