/*
 * Loads the monthly chart report template into a caller-supplied StiReport. It prepares the report
 * root and the chart subfolder, then writes the embedded Sood_Monthly_2 resource to disk only if
 * the file is missing, so a copy already on disk is what gets used.
 */
using System;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    public class CLSSoodMonthly
    {
        public static string FolderName
        {
            get { return "گزارشات نموداری"; }
        }
        public static StiReport GetSTI(StiReport sti)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);

                // Load report form file
                string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Sood_Monthly_2.mrt";
                if (!System.IO.File.Exists(path))
                    System.IO.File.WriteAllBytes(path, Properties.Resources.Sood_Monthly_2);
                sti.Load(path);
                return sti;
            }
            catch (Exception exp)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                // Any failure, such as an unwritable folder or a bad template, is logged and
                // returned as null, so callers must check the result.
                return null;
            }
        }
    }
}
