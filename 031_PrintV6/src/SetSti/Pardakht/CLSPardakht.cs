/*
 * Loads the payment report templates (.mrt files) into a StiReport, in two layouts, a single
 * payment (One) and a list (List), each in A4, A5 and 8 cm paper formats. A caller passes a report
 * and a paper type to a GetSti method. That method calls ReportPath.CreatePath on the report root
 * and the payment subfolder, then hands off to a per-format method. The per-format method writes
 * the embedded resource bytes to disk only when the template file is missing, loads the file and
 * returns the same report instance. Every failure is logged through WebErrorLog and returned as
 * null.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using System.IO;

namespace PrintV6.SetSti.Pardakht
{
    class ClsPardakht
    {
        /// <summary>
        /// Fixed subfolder name under the report root. Both nested classes build their template
        /// paths from it, so changing it moves where templates are written and read.
        /// </summary>
        public static string FolderName { get => "پرداخت"; }

        public ClsPardakht()
        {
        }

        public class One
        {
            /// <summary>
            /// Chooses the single-payment template by paper type. A5 and Serial8 have their own
            /// files, and every other ENPrintType value, A4 included, falls through to the A4 file.
            /// </summary>
            public static StiReport GetSti(string contextGuid, StiReport sti, ENPrintType paper)
            {
                try
                {
                    // CreatePath runs on the root and then on the subfolder before any template is
                    // written. File.WriteAllBytes throws when the target directory does not exist.
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName);
                    if (paper == ENPrintType.A5)
                    {
                        return Pardakht_A5_One(contextGuid, sti);
                    }
                    else if (paper == ENPrintType.Serial8)
                    {
                        return Pardakht_8cm_One(contextGuid, sti);
                    }
                    return Pardakht_A4_One(contextGuid, sti);
                }
                catch (Exception ex)
                {
                    // The per-format methods catch their own exceptions, so this catch mostly sees
                    // failures from CreatePath. In either case the caller gets null and must check
                    // for it.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// The resulting path is &lt;root&gt;\&lt;FolderName&gt;\Pardakht_A4_One_V6_new.mrt.
            /// </summary>
            static StiReport Pardakht_A4_One(string contextGuid, StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_A4_One_V6_new.mrt";
                    // The resource is extracted only when no file exists yet, so a template
                    // already on disk, including one edited after extraction, is loaded instead of
                    // the embedded copy.
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_A4_One_V6_new);
                    }
                    // Loads into the caller's StiReport and returns that same object. A null sti
                    // fails here, after the file has been written, and the catch returns null.
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// Same extract-then-load steps as the A4 method, using the A5 single-payment template.
            /// </summary>
            static StiReport Pardakht_A5_One(string contextGuid, StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_A5_One_V6_new.mrt";
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_A5_One_V6_new);
                    }
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// Same steps with the 8 cm template, chosen for ENPrintType.Serial8.
            /// </summary>
            static StiReport Pardakht_8cm_One(string contextGuid, StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_8cm_One_V6_new.mrt";
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_8cm_One_V6_new);
                    }
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            public One()
            {
            }
        }

        /// <summary>
        /// List layout of the payment report, with the same folder and dispatch rules as One. Its
        /// per-format methods are public and take no contextGuid.
        /// </summary>
        public class List
        {
            const string Prefix = "Pardakht";

            /// <summary>
            /// A5 goes to List_A5, Serial8 to List_8cm, and any other value to List_A4.
            /// </summary>
            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName);
                    if (paper == ENPrintType.A5)
                    {
                        return List_A5(sti);
                    }
                    else if (paper == ENPrintType.Serial8)
                    {
                        return List_8cm(sti);
                    }
                    return List_A4(sti);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// Can be called directly, bypassing GetSti. In that case the payment subfolder must
            /// already exist, or the write throws and the method returns null.
            /// </summary>
            public static StiReport List_A5(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_List_A5_V6.mrt";
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_List_A5_V6);
                    }
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// A4 list template, which is also the default for paper types without a dedicated
            /// file.
            /// </summary>
            public static StiReport List_A4(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_List_A4_V6.mrt";
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_List_A4_V6);
                    }
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            /// <summary>
            /// 8 cm list template, used for ENPrintType.Serial8.
            /// </summary>
            public static StiReport List_8cm(StiReport sti)
            {
                try
                {
                    string path = ReportPath.ReportPath_Renamed + "\\" + ClsPardakht.FolderName;
                    path += "\\Pardakht_List_8cm_V6.mrt";
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path
                            , Properties.Resources.Pardakht_List_8cm_V6);
                    }
                    sti.Load(path);
                    return sti;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
            public List()
            {
            }
        }
    }
}
