/*
 * Starts the application. The constructor checks the required fonts, administrator rights, the
 * license lock and its level, a fixed cutoff year and the .NET Framework version, and stops with a
 * message at the first check that fails. It then ends other running copies of this program,
 * registers COM controls and shows the main years form modally. The path properties derive sibling
 * .tmp files from the executable path and are shared by an update chain. That chain downloads a
 * version text file, compares its first line with the running version, downloads the new build to
 * a temp file, renames it once it is large enough and swaps it in on a later pass. Errors are
 * mostly logged through WebErrorLog rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance.Access;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using TimeAttendance.MaliYear.MaliYear;
using TimeAttendanceDAL.Logger;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceDAL.Utility.Settings;
using Application=System.Windows.Forms.Application;

namespace TimeAttendance.MaliYear.MaliYear
{

    /// <summary>
    /// All work happens in the constructor, and InitializeComponent runs only after every start-up
    /// check passes, so an early return leaves the form unlaid-out.
    /// </summary>
    public  class FrmStart : BaseForm
    {
        /// <summary>
        /// kernel dll
        /// </summary>
        /// 
        [DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibrary(string LibFileName);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string ProcName);

        [DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// This is the signature of the COM self-registration export; RegisterDllOcx ignores the
        /// uint result it returns.
        /// </summary>
        private delegate uint DllRegisterServer();

        /// <summary>
        /// Recomputed on every read from the first five characters of the assembly version, passed
        /// through RemoveNoNumbers and parsed; GetNewVersionTxtCompleted compares NewVer against
        /// it.
        /// </summary>
        private static int OldVer
        {
            get { return Convert.ToInt32(TextManager.Instance.RemoveNoNumbers(VersionManagment.AssemblyVersion.Substring(0, 5))); }
        }

        /// <summary>
        /// Stays 0 until GetNewVersionTxtCompleted parses a version, so until then the OldVer &lt;
        /// NewVer test cannot pass for a positive OldVer.
        /// </summary>
        private int NewVer { get; set; }

        private string HozorPath
        {
            get { return Application.ExecutablePath; }
        }
        /// <summary>
        /// Every ".exe" in the path is replaced, e.g. C:\App\Hozor.exe with NewVer 427 gives
        /// C:\App\Hozor427.tmp.
        /// </summary>
        private string NewVerPath
        {
            get { return HozorPath.Replace(".exe", string.Format("{0}.tmp", NewVer)); }
        }
        /// <summary>
        /// The new build downloads here first and is renamed to NewVerPath only after the size
        /// check in GetNewVersionHozorCompleted.
        /// </summary>
        private string TempPath
        {
            get { return HozorPath.Replace(".exe", ".tmp"); }
        }
        /// <summary>
        /// File.Replace saves the running executable under this name before overwriting it.
        /// </summary>
        private string OldVerBkPath
        {
            get { return HozorPath.Replace(".exe", string.Format("{0}.tmp", OldVer)); }
        }

        private static string UrlNewVerTxt
        {
            get
            {
                return @"http://updates.example/download/hozor/UrlHozorLastVersion.txt";
            }
        }
        /// <summary>
        /// The downloaded version text file is written here and read back by
        /// GetNewVersionTxtCompleted.
        /// </summary>
        private static string NewVerTxtPath
        {
            get { return Path.Combine(Application.StartupPath, "Url.txt"); }
        }

        private System.ComponentModel.Container components = null;

        public FrmStart(string contextGuid)
            : base(contextGuid)
        {

            // Runs on the thread pool and is not awaited, so the checks below go ahead at once and
            // its failures show only in the error log.
            Task.Run(DeleteLogFiles);

            try
            {
                AttLogger.LoggerUi.Information("test fonts is working");
                //باشد« متفاوت» یا« خالی» باید اخر خروجی تابع
                string res = TestFonts();
                // A non-empty result lists missing fonts; returning here skips InitializeComponent
                // and the main form.
                if (!string.IsNullOrEmpty(res))
                {
                    Utility.MessageBoxShowError("لطفا ابتدا فونت های زیر را نصب نمائید\n\n\r" + res, ContextGuid);
                    return;
                }
                AttLogger.LoggerUi.Information("test fonts is ok");


                AttLogger.LoggerUi.Information("test IsAdministrator is working");
                // A non-administrator sees the picture form and start-up ends.
                if (IsRunAdministrator.IsAdministrator() == false)
                {
                    FrmShowPicture show = new FrmShowPicture();
                    show.ShowDialog();
                    show.Dispose();
                    return;
                }
                AttLogger.LoggerUi.Information("test IsAdministrator is ok");

                string ver = VersionManagment.AssemblyVersion;

                var lock11 = LkOperations.GetLkOperations(ContextGuid);

                // The lock object is assigned before Instance is read, and the level checked below
                // comes from that instance.
                AccessLevelClass.LkActivation = lock11;
                AccessLevelClass accessLevel = AccessLevelClass.Instance;
                // A save error is only shown; start-up still continues.
                if (accessLevel.SaveFuncInfo.HasError)
                {
                    (new FrmShowErrorMessage(ContextGuid, accessLevel.SaveFuncInfo)).ShowDialog();
                }
                Level_Hozor level = accessLevel.LevelHozor;
                if (level == Level_Hozor.NotDetect)
                {
                    AttLogger.LoggerException.Error("Lock not detected. Therefore, the software does not run");

                    FMessageBox.Show("قفل نرم افزار شناسایی نشد. لذا اجرای نرم افزار امکان پذیر نیست", "خطای شناسایی قفل", FMessageBox.FMessageBoxButtons.OK,
                                     FMessageBox.FMessageBoxIcon.Error);
                    return;
                }

                string cod = lock11.LkSerial();

                // An empty serial becomes "0" so long.Parse below does not throw FormatException;
                // a non-numeric serial would still throw into the catch at the end.
                if (string.IsNullOrEmpty(cod))
                {
                    cod = "0";
                }


                // Produces text of the form "(os),(Hozor: Level),startup folder" for the start-up
                // message.
                string sysInfo = "(" + Utility.GetOsInfo() + ")," + "(Hozor: " + level.ToString() + ")," + Application.StartupPath;
                var x = long.Parse(cod);
                Utility.SendTelegramMessage(ContextGuid, $"Hozor start on ver #V{VersionManagment.AssemblyVersion3Num()}\r\n level: #{level}\r\n {sysInfo}\r\n");

                FormCustom.ErrorManager.Init(ENSource.Hozor, this);

                // Compares the current year with a fixed year; from that year on, a coded message
                // is sent and shown and start-up stops.
                if (double.Parse(DateTime.Now.ToString("yyyy")) >= double.Parse("2028"))
                {
                    Utility.SendTelegramMessage(ContextGuid, $"#ErrorCode13\r\n Hozor start on ver #V{VersionManagment.AssemblyVersion3Num()}\r\n level: #{level}\r\n {sysInfo}\r\n");
                    Utility.MessageBoxShowError("خطای کد 13 : لطفاً با پشتیبانی شرکت نمونه تماس بگیرید\r\nشماره تلفن : 05100000000  شماره موبایل : 09100000000\r\nWebSite: www.support.example", ContextGuid);
                    return;
                }



                AttLogger.LoggerUi.Information("ProductName= " + Application.ProductName);
                // Reached only after the font, administrator, lock and year checks all passed.
                InitializeComponent();


                Language.ChangeLanguage("fa-IR");
                //کردن دات نت فریم ورک  شناسایی

                if (DetectNetFramwork.GetVersionFromRegistry() == false)
                {
                    FMessageBox.Show("این سیستم احتیاج به \r\ndot Net FrameWork 4,8 \r\n یا بالاتر دارد آیا مایل به دانلود آن هستید؟", "خطا", FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Error, FMessageBox.FMessageBoxDefaultButton.Button1);
                    return;
                }

                //این برنمامه از حالت دوگانه جلوگیری نماید تا 
                foreach (Process process in Process.GetProcesses())
                {
                    // Kills every other process with this process's name, so only the current
                    // instance keeps running.
                    if (process.ProcessName == Process.GetCurrentProcess().ProcessName)
                        if (process.Id != Process.GetCurrentProcess().Id)
                            process.Kill();
                }

                Application.EnableVisualStyles();



                string system32 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.SystemX86);
                if (File.Exists(system32))
                {
                    CopyFile(Environment.CurrentDirectory + "\\RealSvrOcxTcp.ocx", system32 + "\\RealSvrOcxTcp.ocx");
                }
                // The copied control is registered first, then the device controls, all before the
                // main form opens.
                AutoRegister();
                RegisterManagement.RegisterManagement.RegisterOCXs_EBio();
                RegisterManagement.RegisterManagement.RegisterOCXs_Sybenix();
                RegisterManagement.RegisterManagement.Register_zkemkeeper();
                Application.DoEvents();


                using (FrmMaliYearsMain frmMain = new FrmMaliYearsMain(ContextGuid))
                {
                    // Cancel exits the application; any other result lets the constructor finish
                    // normally.
                    if (frmMain.ShowDialog() == DialogResult.Cancel)
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the checks or registrations lands here, is shown as a message
                // and then logged.
                Utility.MessageBoxShowError(e.Message, ContextGuid);
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        /// <summary>
        /// Deletes an existing target first because FileInfo.CopyTo without overwrite throws
        /// IOException when the destination exists; the catch rethrows unchanged.
        /// </summary>
        private static void CopyFile(string path, string path2)
        {
            try
            {
                var f1 = new FileInfo(path);
                var f2 = new FileInfo(path2);
                if (File.Exists(path2))
                {

                    f2.Delete();
                }
                f1.CopyTo(path2);
            }
            catch
            {
                throw;
            }
        }

        private static void AutoRegister()
        {
            //می باشد Ocx رجیستر
            RegisterDllOcx("RealSvrOcxTcp.ocx");
        }

        /// <summary>
        /// این فایل را به رجیستری کامپیوتر ثبت می کند
        /// </summary>
        /// <param name="fileName"></param>
        private static void RegisterDllOcx(string fileName)
        {

            // A bare file name makes LoadLibrary use the standard DLL search order; a zero handle
            // means nothing loaded, and registration is silently skipped.
            var lib = LoadLibrary(fileName);
            if (lib == IntPtr.Zero)
            {
                return;
            }

            var hFunctionDllRegisterServer = GetProcAddress(lib, "DllRegisterServer");
            if (hFunctionDllRegisterServer != IntPtr.Zero)
            {
                try
                {
                    var dd = (DllRegisterServer)Marshal.GetDelegateForFunctionPointer(
                    hFunctionDllRegisterServer, typeof(DllRegisterServer));
                    // Exceptions from the export are swallowed, and the library is freed either
                    // way.
                    dd();
                }
                catch { }
            }

            FreeLibrary(lib);
        }

        /// <summary>
        /// Failures on single entries are ignored so the loop continues; only a failure to
        /// enumerate is logged.
        /// </summary>
        private static void DeleteLogFiles()
        {
            try
            {
                string[] files = Directory.GetDirectories(Application.StartupPath, "*.txt",
                    SearchOption.AllDirectories);
                foreach (var item in files)
                {
                    try
                    {
                        System.IO.Directory.Delete(item);
                    }
                    catch (Exception)
                    {
                    }

                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }


        /// <summary>
        /// Returns an empty string when all listed fonts exist, otherwise their names joined by " ,
        /// ".
        /// </summary>
        private static String TestFonts()
        {
            try
            {
                string result = "";
                int size = 8;
                string[] fonts = new[] {
                "Tahoma", "B Titr", "Arial", "B Homa", "B Traffic"
        };
                foreach (var item in fonts)
                {
                    try
                    {
                        // GDI+ substitutes a fallback family for one that is not installed, so a
                        // missing font shows up as a Name that differs from the requested one.
                        using (var font = new Font(item, size, FontStyle.Regular, GraphicsUnit.Pixel))
                        {
                            if (font.Name != item)
                            {
                                result += item + " , ";
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                    }
                }
                if (result.Length > 0)
                {
                    // Cuts at the last comma, e.g. "B Titr , B Homa , " becomes "B Titr , B Homa "
                    // with its trailing space kept.
                    result = result.Substring(0, result.LastIndexOf(",", StringComparison.Ordinal));
                }
                return result;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
            // Reached only when the outer try threw, and the caller then treats an empty result as
            // all fonts present.
            return "";
        }

        /// <summary>
        /// Starts an asynchronous download of the version text file; the rest of the chain
        /// continues in GetNewVersionTxtCompleted.
        /// </summary>
        private void GetNewVersionTxtFile()
        {
            try
            {
                WebClient newVer = new WebClient();
                newVer.DownloadFileCompleted += GetNewVersionTxtCompleted;
                newVer.DownloadFileAsync(new Uri(UrlNewVerTxt), NewVerTxtPath);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
        private void GetNewVersionTxtCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (!File.Exists(NewVerTxtPath))
                {
                    return;
                }
                var txt = File.ReadAllLines(NewVerTxtPath);
                if (txt.Length == 0)
                {
                    return;
                }
                // If "hozor/" sits at position 9, index is 15; a missing match gives 5 and a match
                // at position 0 gives 6, and the test below rejects both.
                var index = txt[0].IndexOf(@"hozor/", StringComparison.Ordinal) + 6;
                if (index > 6 && txt[0].Length > index + 5)
                {
                    // Takes the five characters after "hozor/", and the length test requires at
                    // least one more character after them.
                    NewVer = Convert.ToInt32(TextManager.Instance.RemoveNoNumbers(txt[0].Substring(index, 5)));
                }

                // With a newer version, the build is downloaded when NewVerPath is absent;
                // otherwise a large enough NewVerPath file is swapped in.
                if (OldVer < NewVer && txt[0].Contains("http"))
                {
                    if (!File.Exists(NewVerPath))
                    {
                        GetNewVersionHozor(txt[0], TempPath);
                    }
                    else if (File.Exists(NewVerPath) && new FileInfo(NewVerPath).Length > 30000000)
                    {
                        // Overwrites the running executable with the new build, keeps the old one
                        // as OldVerBkPath and then starts the replaced executable.
                        File.Replace(NewVerPath, HozorPath, OldVerBkPath);

                        Process.Start(HozorPath);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// The new build downloads to clientPath, which is TempPath from the caller, and
        /// GetNewVersionHozorCompleted checks the result.
        /// </summary>
        private void GetNewVersionHozor(string url, string clientPath)
        {
            try
            {
                WebClient newVer = new WebClient();
                newVer.DownloadFileCompleted += GetNewVersionHozorCompleted;
                newVer.DownloadFileAsync(new Uri(url), clientPath);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        private void GetNewVersionHozorCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                // Only a file larger than 30000000 bytes is renamed; a smaller one stays at
                // TempPath. File.Move throws if NewVerPath already exists, and the catch logs it.
                if (File.Exists(TempPath) && new FileInfo(TempPath).Length > 30000000)
                {
                    File.Move(TempPath, NewVerPath);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }


        /// <summary>
        /// Disposes the designer components only when disposing is true.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Sets only the form's scaling, client size, name and caption; no controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            //FRMStart
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(292, 273);
            Name = "FRMStart";
            Text = "FRMStart";
            ResumeLayout(false);
        }

        #endregion

    }
}
