/*
 * Loads customer receipt layouts into a caller-supplied StiReport, with one group for a single
 * receipt and one for a list. The nested One and List classes share the outer FolderName. Both
 * groups therefore keep their .mrt files in one subfolder and are told apart by file name. Each
 * GetSti prepares the report root and subfolder, then picks a layout method by paper size. That
 * method writes the embedded resource to disk if the file is absent, loads it into the report and
 * returns the report. Exceptions are passed to WebErrorLog and become null.
 */
using System;
using System.IO;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    class ClsResid
    {
        /// <summary>
        /// Single-receipt layouts come in A4, A5 and 8 cm widths.
        /// </summary>
        public class One
        {
            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);

                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);

                    // A5 maps to Resid_One_A5 and _8cm to Resid_One_8cm. Every other value,
                    // including A4, maps to Resid_One_A4.
                    if (paper == ENPrintType.A5)
                    {
                        return Resid_One_A5(sti);
                    }
                    else if (paper == ENPrintType._8cm)
                    {
                        return Resid_One_8cm(sti);
                    }
                    else
                    {
                        return Resid_One_A4(sti);
                    }


                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetSti");
                    return null;
                }

            }

            /// <summary>
            /// This method is public, so it can be called without GetSti. In that case the
            /// subfolder must already exist, or File.WriteAllBytes throws and the method returns
            /// null.
            /// </summary>
            public static StiReport Resid_One_A4(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Resid_One_A4.mrt";

                    // The embedded copy is written only when the file is missing, so a layout file
                    // already on disk is loaded as it stands.
                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.Resid_One_A4);
                    }

                    // Load fills the instance passed in, and that same instance is returned rather
                    // than a new report.
                    sti.Load(filePath);

                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "Resid_One_A4");
                    return null;
                }
            }

            public static StiReport Resid_One_A5(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Resid_One_A5.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.Resid_One_A5);
                    }

                    sti.Load(filePath);

                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "Resid_One_A5");
                    return null;
                }
            }

            public static StiReport Resid_One_8cm(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\Resid_One_8cm.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.Resid_One_8cm);
                    }

                    sti.Load(filePath);

                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "Resid_One_8cm");
                    return null;
                }
            }
        }

        /// <summary>
        /// Receipt list layouts exist only for A4 and A5.
        /// </summary>
        public class List
        {

            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);

                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);

                    // With only two layouts, _8cm and any other value that is not A5 get the A4
                    // list layout.
                    if (paper == ENPrintType.A5)
                    {
                        return Resid_List_A5(sti);
                    }

                    return Resid_List_A4(sti);
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetSti");
                    return null;
                }

            }

            public static StiReport Resid_List_A4(StiReport sti)
            {
                try
                {
                    // List files are named ResidList_*, so they sit beside the Resid_One_* files
                    // in the shared folder without clashing.
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ResidList_A4.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.ResidList_A4);
                    }

                    sti.Load(filePath);

                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "Resid_List_A4");
                    return null;
                }


            }

            public static StiReport Resid_List_A5(StiReport sti)
            {
                try
                {
                    var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\ResidList_A5.mrt";

                    if (!File.Exists(filePath))
                    {
                        File.WriteAllBytes(filePath, Properties.Resources.ResidList_A5);
                    }

                    sti.Load(filePath);

                    return sti;
                }

                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, "", "Resid_List_A5");
                    return null;
                }

            }

        }

        /// <summary>
        /// This name is shared by One and List, and changing it moves the files of both groups.
        /// Layouts already written under the old name are then no longer found, so fresh copies are
        /// written from the embedded resources.
        /// </summary>
        public static string FolderName => "رسید مشتری";
    }
}
