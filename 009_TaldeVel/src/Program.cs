/*
 * Starts the application. It writes the executable version, applies the language stored in the
 * registry and checks administrator rights and a framework registry test. It then hooks
 * unhandled-exception logging and starts background updater and process-killer work. Finally it
 * makes sure a Database folder exists beside the executable and runs the message loop under
 * ApplicationContext until that context exits. Any exception that escapes startup is logged, and
 * the finally block flushes the Serilog logger on every way out of Main, including the early
 * returns.
 */
using System;
using System.IO;
using System.Windows.Forms;

using AccountingUi.Assistance;

using AccountingDal.Settings.Version;
using System.Reflection;
using FormCustom.Forms;
using FormCustom.Assistance;
using AccountingDal.Logger;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using Microsoft.Win32;
using System.Runtime.ConstrainedExecution;
using System.Runtime;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System.Windows.Forms.VisualStyles;
using FormCustom.Fonts;
using AccountingUi.FrmMainPartials;
using WeltaTix;
using FormCustom;
using FormCustom.ServiceManagement;



#nullable enable
namespace TaldeVel
{
    static class Program
    {
        /// <summary>
        /// Created once per process, as "main_" followed by a new GUID string, and used as the key
        /// for the admin prompt form and the cache lookup.
        /// </summary>
        public static string ContextGuid { get; set; } = $"main_{Guid.NewGuid()}";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // Swallows its own errors, so a failed file write never stops startup.
                WriteFileVersion();

                LanguageAndCalendar.Instance.ChangeLanguage(GetLanguage(), TextResourceManagement.TextLanguagePersianAccounting, true);

                PacketParser.ResourceManagement.TextBrandResourceManagement = WeltaTix.TextResourceManagement.TextResource;

                AccLogger.UiLogger.Information("starting accounting....");
                // Without administrator rights, only the prompt form is shown modally and Main
                // returns. The finally block still flushes the log.
                if (!IsRunAdministrator.IsAdministrator())
                {
                    var frmRun = new FrmRunAsAdmin(ContextGuid);
                    frmRun.ShowDialog();
                    return;
                }

                Serilog.Log.Error("test logger!!!!!");

                // A false result shows a message box and stops before any message loop runs.
                if (DetectNetFramwork.GetVersionFromRegistry() == false)
                {
                    MessageBox.Show("لطفا ابتدا .NetFramework 4.8 را نصب کنید");
                    return;
                }

                // Registered after the early exits, so errors before this point are caught only by
                // the surrounding try.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                Internet_Updater.Start();



                Application.EnableVisualStyles();


                // Must run before the application creates its first window, otherwise WinForms
                // throws InvalidOperationException.
                Application.SetCompatibleTextRenderingDefault(false);

                VersionManagment.ExeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                // Not awaited, so startup continues while the task runs, and its exceptions are
                // not observed here.
                Task.Run(() => NssmServiceManager.StartProcessKillerAsync());
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed

                var s = EntityCache.ClsCache.GetCache(Program.ContextGuid)?.Source;

                // Built from the executable's folder, not the current directory, and created only
                // when missing.
                var folder = Path.Combine(Application.StartupPath, "Database");
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // Blocks until the context calls ExitThread, which happens after a login Cancel, a
                // main-form close or an error.
                Application.Run(new ApplicationContext(args));

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                Serilog.Log.CloseAndFlush();
            }
        }

        private static void WriteFileVersion()
        {
            try
            {
                var x = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

                System.IO.File.WriteAllText(Path.Combine(".", "AccountingVersion.txt"), x.ToString());
            }
            catch
            {
            }
        }

        static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                Serilog.Log.Error(e.Exception, "Thread exception occured Sender is: " + PacketParser.Json.ToStringJson(sender));
            }
            catch
            {

            }
        }

        /// <summary>
        /// Flushes right away because the process may end after this event. Any error while logging
        /// is swallowed.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Serilog.Log.Error(e.ExceptionObject as Exception, "Unhandled exception occured");
                Serilog.Log.CloseAndFlush();
            }
            catch
            {

            }

        }


        public static LanguageTypes GetLanguage()
        {
            var val = 0;
            try
            {
                // GetValue returns null when the key is missing and "0" when only the value is
                // missing, and both become 0. Text that is not a number, or is outside the short
                // range, throws; the error is logged and val stays 0. For example, a stored "2"
                // yields (LanguageTypes)2.
                val = short.Parse((Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Telvebex\\LanguageSetting", "Language", "0") ?? "0").ToString());
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return (LanguageTypes)(short)val;

        }

    }
}
