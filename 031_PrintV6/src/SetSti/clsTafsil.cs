/*
 * Loads the detail-account list template into a caller-supplied StiReport. Only List.GetSti is
 * public: it prepares the report root and the detail-account subfolder, then a switch sends RoziA5
 * and _8_cm to their own layouts and everything else to A4. Each private loader writes its
 * embedded .mrt to disk only when the file is missing and loads it from there. Every method logs
 * exceptions through WebErrorLog.Instance and returns null.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    class clsTafsil
    {
        public static string FolderName
        {
            get { return "حساب تفصیلی"; }
        }
        public class List
        {
            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);

                    // Each case returns directly, so no break is needed; any value without a case,
                    // including A4, leaves the switch and reaches the A4 fallback.
                    switch (paper)
                    {
                        case ENPrintType.RoziA5: { return List_A5(sti); }
                        case ENPrintType._8_cm: { return List_8cm(sti); }
                    }
                    return List_A4(sti);
                }
                catch (Exception exp)
                {
                    // Errors are logged through WebErrorLog.Instance, not the ErrorLogInstance
                    // used by the other loaders.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    return null;
                }
            }

            /// <summary>
            /// Private, so it is reached only through GetSti, which calls CreatePath for this
            /// folder before any write happens.
            /// </summary>
            private static StiReport List_A4(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TafsilList_A4.mrt";
                    // Writing only when absent keeps any edited template on disk; delete the file
                    // to pick up a changed embedded resource.
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.TafsilList_A4);
                    sti.Load(path);
                    return sti;
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    return null;
                }
            }

            private static StiReport List_A5(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TafsilList_A5.mrt";
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.TafsilList_A5);
                    sti.Load(path);
                    return sti;
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    return null;
                }
            }

            private static StiReport List_8cm(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\TafsilList_8cm.mrt";
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.TafsilList_8cm);
                    sti.Load(path);
                    return sti;
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(exp);
                    return null;
                }
            }
        }
    }
}
