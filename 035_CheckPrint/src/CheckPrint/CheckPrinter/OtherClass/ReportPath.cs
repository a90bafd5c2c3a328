/*
 * Builds the reports folder path under the application's startup directory and creates that folder
 * on demand. If creation fails, the error is logged rather than thrown.
 */
using System.IO;

using System;

namespace CheckPrint.CheckPrinter.OtherClass
{
    public class ReportPath
    {
        public static string Report_Path { get => System.Windows.Forms.Application.StartupPath + "\\گزارشات"; }

        public static string Create()
        {
            try
            {
                // Create returns Report_Path whether or not the folder could be created, so
                // callers cannot assume the folder exists.
                _ = CreatePath(Report_Path);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Report_Path;
        }
        public static string CreatePath(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    _ = Directory.CreateDirectory(path);
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return path;
        }
    }
}
