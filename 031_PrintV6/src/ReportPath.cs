/*
 * Builds a fixed report folder path under the application's startup directory and creates that
 * folder when it is missing, logging any failure.
 */
using System.IO;
using PacketParser.Entities;

namespace PrintV6

{
    public class ReportPath
    {
        public static string ReportPath_Renamed => System.Windows.Forms.Application.StartupPath + @"\" + "گزارشات";

        public static string Create()
        {
            // The result of CreatePath is ignored, so Create still returns the path when creating
            // the folder failed.
            CreatePath(ReportPath_Renamed);

            return ReportPath_Renamed;
        }

        public static string CreatePath(string Path)

        {
            try
            {
                if (!Directory.Exists(Path))
                {
                    Directory.CreateDirectory(Path);
                }

                return Path;
            }
            catch (System.Exception exception)
            {

                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // Callers of CreatePath get null on failure instead of an exception.
                return null;
            }
           
        }
    }
}
