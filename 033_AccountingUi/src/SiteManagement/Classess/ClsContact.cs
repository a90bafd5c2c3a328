/*
 * Picks and loads the Stimulsoft report template for a print type. Any missing template is first
 * written out from the embedded resources into a folder under RptPath.ReportPath. GetSTI creates
 * the folders and then hands off to ListContactus_A4 or ListNews_A4. Each of those writes its .mrt
 * file only when it is absent and then loads it into the given report.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Entities;
using Serilog;
using Stimulsoft.Report;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using AccountingUi.Properties;
using AccountingUi.SiteManagement.ApiConsumers;

namespace AccountingUi.SiteManagement.Classess
{
    public class ClsContact 
    {
        /// <summary>
        /// Static and shared by all callers, this field is read only by FolderName. The GetSTI
        /// parameter of the same name chooses the template but does not change the folder.
        /// </summary>
        public static PrintType _PrintType;
        /// <summary>
        /// Gives a folder name for FRMScripsConsole and another for FRMNewsMain. Any other value
        /// yields an empty string, which places templates directly in ReportPath.
        /// </summary>
        public static string FolderName
        {
            get
            {
                try
                {
                    if (_PrintType == PrintType.FRMScripsConsole)
                    {
                        return "مدیریت سایت";
                    }
                    else if (_PrintType == PrintType.FRMNewsMain)
                    {
                        return "لیست خبرها";
                    }
                    return "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    return "";
                }

            }
        }
        /// <summary>
        /// Returns the report loaded with the matching template, or the untouched report for an
        /// unrecognised print type. Returns null if folder creation or loading throws. Paper is not
        /// used.
        /// </summary>
        public static StiReport GetSTI(StiReport sti, ENPrintType Paper, PrintType _PrintType)
        {
            try
            {
                RptPath.CreatePath(RptPath.ReportPath);
                RptPath.CreatePath(RptPath.ReportPath + "\\" + FolderName);
                if (_PrintType == PrintType.FRMScripsConsole)
                {
                    return ListContactus_A4(sti);
                }
                else if(_PrintType == PrintType.FRMNewsMain)
                {
                    return ListNews_A4(sti);
                }
                return sti;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        public static StiReport ListContactus_A4(StiReport sti)
        {
            try
            {
                string path = RptPath.ReportPath + "\\" + FolderName + "\\ListContactus.mrt";
                // The template is written only when missing, so an edited copy already on disk
                // takes precedence over the resource.
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.ListContactus);
                }
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
        /// <summary>
        /// Follows the same write-if-missing-then-load steps as ListContactus_A4, using the news
        /// template.
        /// </summary>
        public static StiReport ListNews_A4(StiReport sti)
        {
            try
            {
                string path = RptPath.ReportPath + "\\" + FolderName + "\\ListNews.mrt";
                if (!File.Exists(path))
                {
                    File.WriteAllBytes(path, Resources.ListNews);
                }
                sti.Load(path);
                return sti;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }
    }
}
