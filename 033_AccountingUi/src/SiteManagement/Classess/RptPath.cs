/*
 * Locates the SiteManagement reports folder under the application's startup directory and creates
 * folders on demand.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.IO;
using System.Windows.Forms;

namespace AccountingUi.SiteManagement.Classess
{
    public class RptPath
    {
        /// <returns>مسیر مربوط به گزارشات را بر می گرداند</returns>
        public static string ReportPath
        {
            get
            {
                // This is recomputed on each read, so it always follows Application.StartupPath.
                return Application.StartupPath + "\\گزارشات SiteManagement";
            }
        }
        public static string Create()
        {
            try
            {
                CreatePath(ReportPath);
                return ReportPath;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        /// <summary>
        /// Creates the folder only if it is absent and returns the same path. Returns null if
        /// creation throws.
        /// </summary>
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
