/*
 * Loads the daily journal template into a caller-supplied StiReport, choosing between the A5 and
 * A4 layouts. GetSti prepares the report root and the journal subfolder, then delegates to a
 * layout method. Each layout method writes its embedded .mrt resource only when the file is
 * missing, loads it, and on any exception logs it and returns null.
 */
using System;
using Stimulsoft.Report;
using PacketParser.Entities;

namespace PrintV6.SetSti
{
    class ClsRoznameh
    {
        public static string FolderName
        {
            get { return "دفتر روزنامه"; }
        }
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                if (paper == ENPrintType.RoziA5)
                {
                    return Rozname_A5(sti);
                }
                // Only RoziA5 selects the A5 layout; _8_cm and every other value get the A4
                // template.
                return Rozname_A4(sti);
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }

        public static StiReport Rozname_A4(StiReport sti)
        {
            try
            {
                var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Rozname_A4.mrt";
                // Because the file is written only when absent, a changed embedded resource has no
                // effect until the old file is deleted.
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.Rozname_A4);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
        }

        public static StiReport Rozname_A5(StiReport sti)
        {
            try
            {
                var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Rozname_A5.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.Rozname_A5);
                // Load fills the report instance that was passed in, and that same instance is
                // returned.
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
