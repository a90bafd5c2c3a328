/*
 * Loads the Moein list report layout for a given paper size into the caller's StiReport. Only
 * List.GetSti can be called from outside, because the three size methods are private. It prepares
 * the report root and the FolderName subfolder before dispatching, so the size methods can write
 * into that folder. Each size method writes its embedded .mrt to disk when the file is missing,
 * then loads it and returns the same report. On any exception it reports through
 * WebErrorLog.Instance and returns null.
 */
using System;
using System.IO;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    class clsMoein
    {
        public class List
        {
            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);

                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                    // A5 and _8cm have their own layouts. The default branch sends A4 and any
                    // other value to List_A4.
                    switch (paper)
                    {
                        case ENPrintType.A5:
                            return List_A5(sti);
                        case ENPrintType._8cm:
                            return List_8cm(sti);
                        default:
                            return List_A4(sti);
                    }
                }

                catch (Exception e)
                {
                    // A size method that fails returns null rather than throwing. That null
                    // returns through here without being reported again, since no exception
                    // reaches this catch.
                    WebErrorLog.Instance.StartLog(e, "", "GetSti");
                    return null;
                }
            }

            private static StiReport List_A4(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\MoeinList_A4.mrt";

                    // A file already present is loaded as it is, so a layout edited on disk is not
                    // replaced by the embedded one.
                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.MoeinList_A4);
                    }

                    sti.Load(filePath);
                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "List_A4");
                    return null;
                }
            }

            private static StiReport List_A5(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\MoeinList_A5.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.MoeinList_A5);
                    }

                    sti.Load(filePath);

                    return sti;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "List_A5");
                    return null;
                }

            }

            private static StiReport List_8cm(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\MoeinList_8cm.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.MoeinList_8cm);
                    }

                    sti.Load(filePath);

                    return sti;
                }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e, "", "List_8cm");
                    return null;
                }
            }


        }

        /// <summary>
        /// The same name is used to create the subfolder and to build each layout path, so the two
        /// always agree.
        /// </summary>
        public static string FolderName => "حساب معین";

    }
}
