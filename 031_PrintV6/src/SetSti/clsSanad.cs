/*
 * Loads accounting voucher report templates into a caller-supplied StiReport. The nested One class
 * handles a single voucher: its GetSti prepares the report root and the voucher subfolder, then
 * picks the A5, 8 cm or A4 template. Each template is written from embedded resources to disk only
 * when the file is missing, then loaded from there. The nested List class instead loads its
 * template straight from the embedded resource and never touches disk. Exceptions in One are
 * logged and turned into null.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    class ClsSanad
    {
        /// <summary>
        /// ClsSanadList uses the same folder name string, so both classes keep their templates in
        /// one directory.
        /// </summary>
        public static string FolderName
        {
            get { return "سند حسابداری"; }
        }
        public class One
        {
            public static StiReport GetSti(StiReport sti, ENPrintType paper)
            {
                try
                {
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                    ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                    if (paper == ENPrintType.RoziA5)
                    {
                        return Sanad_A5_One(sti);
                    }
                    if (paper == ENPrintType._8_cm)
                    {
                        return Sanad_8cm_One(sti);
                    }
                    // A4 and any unmatched paper type end up here.
                    return Sanad_A4_One(sti);
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
            }

            public static StiReport Sanad_A4_One(StiReport sti)
            {
                try
                {
                    var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Sanad_A4_Version6_One.mrt";
                    // The embedded copy is written only when the file is absent, so an edit made
                    // on disk survives later calls.
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.Sanad_A4_Version6_One);
                    sti.Load(path);
                    return sti;
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
            }

            public static StiReport Sanad_A5_One(StiReport sti)
            {
                try
                {
                    var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Sanad_A5_Version6_One.mrt";
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.Sanad_A5_Version6_One);
                    sti.Load(path);
                    return sti;
                }
                catch (Exception exp)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
            }

            public static StiReport Sanad_8cm_One(StiReport sti)
            {
                try
                {
                    var path = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Sanad_8cm_Version6_One.mrt";
                    // Same write-if-missing rule as the other layouts; the folder must already
                    // exist, and GetSti prepares it before calling here.
                    if (!System.IO.File.Exists(path))
                        System.IO.File.WriteAllBytes(path, Properties.Resources.Sanad_8cm_Version6_One);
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

        public class List
        {
            public static StiReport GetSti(StiReport sti)
            {
                // There is no folder setup or try/catch here, so a load error propagates to the
                // caller instead of becoming null, and any copy on disk is ignored.
                sti.Load(Properties.Resources.Sanad_List);
                return sti;
            }
        }
    }

}
