/*
 * Chooses and loads the report layout for the NameEdari letters by paper size. GetSti prepares the
 * report root and its FolderName subfolder. It then passes the caller's StiReport to the A4 or A5
 * method. That method writes an embedded .mrt resource to disk if the file is missing, then loads
 * it into the same report object. Any exception goes to WebErrorLog, and the caller gets null.
 */
using System;
using System.IO;
using PacketParser.Entities;
using Stimulsoft.Report;

namespace PrintV6.SetSti
{
    public class ClsNameEdari
    {
        public static StiReport GetSti(StiReport sti, ENPrintType paper)
        {
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);

                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
                // Only A5 has its own layout. Every other paper value, including _8cm, falls
                // through to the A4 file.
                if (paper == ENPrintType.A5)
                    return NameEdari_A5(sti);

                return NameEdari_A4(sti);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetSti");
                return null;
            }

        }

        public static StiReport NameEdari_A4(StiReport sti)
        {
            try
            {
                var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\NameEdari_A4.mrt";

                // An existing file is left as it is, so a layout already on disk is loaded instead
                // of the embedded copy.
                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.NameEdari_A4);
                }

                sti.Load(filePath);

                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "NameEdari_A4");
                return null;
            }

        }

        public static StiReport NameEdari_A5(StiReport sti)
        {
            try
            {
                var filePath = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\NameEdari_A5.mrt";

                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.NameEdari_A5);
                }

                sti.Load(filePath);

                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "NameEdari_A5");
                return null;
            }

        }

        public static string FolderName => "نامه های اداری";

    }
}
