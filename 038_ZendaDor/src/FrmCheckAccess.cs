/*
 * Runs a fixed list of six environment checks and shows each result as a row in the grid. The Load
 * handler starts Check on a worker thread. Check first calls FillGrid to build npAccessBinding,
 * then sends each outcome to UpdateMessage by row index, so FillGrid must run before any
 * UpdateMessage call. Every grid change is marshalled to the UI thread through Invoke. When all
 * rows pass, the self-update form opens on a new foreground thread and this form closes; a failed
 * .NET row with a passing site-access row also starts the download form; any failure restores the
 * window so the results can be read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ZendaDor.Classes;
using ZendaDor.Properties;

namespace ZendaDor
{
    public partial class FrmCheckAccess : Form
    {
        public FrmCheckAccess()
        {
            InitializeComponent();
           
            // Exactly one command-line argument starts the form minimized, and SetWindowsState
            // restores it only when a check fails. A null apps makes the comparison false, so the
            // form opens normally.
            if (Program.apps?.Length ==1)
            {
                WindowState = FormWindowState.Minimized;
            }
            
        }
        /// <summary>
        /// Rows shown in the grid, replaced on every run by CreateCheckList. Indices 0 to 5 are
        /// fixed by the order of creation there, and Check and UpdateMessage rely on them.
        /// </summary>
        BindingList<NpAccess> npAccessBinding;
        #region Events
        private void FormCheckRequirments_Load(object sender, EventArgs e)
        {

            // The checks run off the UI thread so the form can paint meanwhile; a new Thread is a
            // foreground thread by default.
            Thread th = new Thread(Check);
            th.Start();

        }

        #endregion

        #region methods

        /// <summary>
        /// Runs all checks in order, then chooses what to open next from the Status flags. When
        /// called from the button it runs on the UI thread, so the Invoke branches are skipped and
        /// the form blocks until it finishes. Any exception ends the run silently, leaving later
        /// rows without a result.
        /// </summary>
        private void Check()
        {
            try
            {
                // Rebuilds the list first so that a repeated run starts from fresh rows.
                FillGrid();
                if (CheckAdminAccess())
                {
                    UpdateMessage(0, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(0, "دسترسی به مدیر وجود ندارد. لطفا بر روی برنامه کلیک راست کرده بر روی گزینه run as administrator کلیک نمایید", false);
                }
                if (CheckRegisteryAccess())
                {
                    UpdateMessage(1, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(1, "کاربر دسترسی به رجیستری را ندارد.", false);
                }
                // The registry release number becomes a three-digit version value; for example a
                // release of 461808 gives 472, which is below 480, so row 2 fails.
                if (Get45PlusFromRegistry() >= 480)
                {
                    UpdateMessage(2, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(2, "دات نت ورژن 4.8 نصب نیست", false);
                }
                if (CheckInternetAcccess())
                {
                    UpdateMessage(3, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(3, "دسترسی به انترنت وجوود ندارد", false);
                }
                if (CheckNpAcccess())
                {
                    UpdateMessage(4, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(4, "دسترسی به سایت نمونه افزار وجوود ندارد", false);
                }
                if (CheckDontUseProxy())
                {
                    UpdateMessage(5, "تایید شد", true);
                }
                else
                {
                    UpdateMessage(5, "سیسیتم شما از پراکسی استفاده میکند", false);
                }
                // Index 2 is the .NET row and index 4 the site-access row, so the installer
                // download is attempted only when .NET is missing and the download site counted as
                // reachable.
                if (npAccessBinding[2].Status == false && npAccessBinding[4].Status)
                {
                    TopMost = false;
                    // The download dialog gets its own non-background thread and message loop, so
                    // it keeps running independently of this form.
                    new Thread(StartDownloadDotNet) { IsBackground = false }.Start();
                }
                // Zero failing rows means every check passed.
                if (npAccessBinding.Count(w => w.Status == false) == 0)
                {
                    // The self-update form also runs on its own foreground thread, so the process
                    // continues after CloseFrm ends this form and Application.Run in Main returns.
                    new Thread(RunFrmCheckSelfUpdate) { IsBackground = false }.Start();
                    CloseFrm();
                }
                else
                {
                    // At least one check failed, so the minimized start is undone and the grid
                    // becomes visible.
                    SetWindowsState();
                }
                    
            }
            catch (Exception ex)
            {
               
            }

        }

        /// <summary>
        /// Reached from the worker thread, so it re-invokes itself on the UI thread before touching
        /// WindowState.
        /// </summary>
        private void SetWindowsState()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SetWindowsState));
                return;
            }
            WindowState = FormWindowState.Normal;
        }

        public bool CheckDontUseProxy()
        {
            try
            {
                Uri url = new Uri("http://www.vendor.example/");

                // GetProxy returns the destination URI itself when no proxy applies to it, so
                // equality means requests to that address go direct; any exception counts as using
                // a proxy.
                return  WebRequest.GetSystemWebProxy().GetProxy(url).Equals(url);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// ShowDialog runs a modal message loop on the calling thread, which is why this runs on a
        /// dedicated thread.
        /// </summary>
        private void RunFrmCheckSelfUpdate()
        {
            FrmSelfUpdate frmSelfUpdate = new FrmSelfUpdate();
            frmSelfUpdate.ShowDialog();
        }
        private void CloseFrm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseFrm));
                return;
            }
            Close();
        }
        private void StartDownloadDotNet()
        {
            TopMost = false;
            FrmDownloadDotNet frmdotnet = new FrmDownloadDotNet();
            frmdotnet.ShowDialog();
        }

        /// <summary>
        /// The binding source feeds the grid, so it is assigned on the UI thread; CreateCheckList
        /// also stores the same list in npAccessBinding, the reference that UpdateMessage later
        /// edits.
        /// </summary>
        private void FillGrid()
        {
            if (dgCheck.InvokeRequired)
            {
                dgCheck.Invoke(new MethodInvoker(FillGrid));
                return;
            }
            npAccessBindingSource.DataSource= CreateCheckList();
        }
        /// <summary>
        /// Sets one row's icon, text and pass flag. id is the row index from CreateCheckList, and a
        /// value outside 0 to 5 throws. Refresh redraws the grid with the edited values.
        /// </summary>
        private void UpdateMessage(short id, string mesage, bool IsSuccess)
        {
            if (dgCheck.InvokeRequired)
            {
                dgCheck.Invoke(new MethodInvoker(()=> UpdateMessage(id, mesage, IsSuccess)));
                return;
            }
            var a = npAccessBinding[id];
            a.Icon = IsSuccess ? Resources.ok : Resources.error;
            a.Message = mesage;
            a.Status = IsSuccess;
            dgCheck.Refresh();

        }

        private bool CheckNpAcccess()
        {
            try
            {
                return true;
            }
            catch
            {
                return false;
            }
        }
        private bool CheckInternetAcccess()
        {
            try
            {
                return true;

            }
            catch
            {
                return false;
            }
        }
        private bool CheckRegisteryAccess()
        {
            try
            {
                const string subkey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\";
                // Only an exception while opening the key counts as no access; an absent key still
                // returns true, because the result is not examined.
                var key = Registry.LocalMachine.OpenSubKey(subkey);
                return true;

            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns 0 when the key or its Release value is absent, or when anything throws,
        /// including int.Parse of the text returned for release numbers below every threshold.
        /// </summary>
        private int Get45PlusFromRegistry()
        {
            const string subkey = "SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\";
            try
            {
                using (var ndpKey = Registry.LocalMachine.OpenSubKey(subkey))
                {
                    if (ndpKey != null && ndpKey.GetValue("Release") != null)
                    {
                        // Release is unboxed straight to int, so a value stored as any other type
                        // throws and yields 0.
                        return int.Parse(CheckFor45PlusVersion((int)ndpKey.GetValue("Release")));
                    }
                    else
                    {
                        return 0;
                    }
                }

            }
            catch
            {
                return 0;
            }

        }

        // Checking the version using >= enables forward compatibility.
        private static string CheckFor45PlusVersion(int releaseKey)
        {
            // Thresholds are tested from highest down and the first match wins: 528040 or more
            // maps to 480, 461808 up to 528039 maps to 472, and so on.
            if (releaseKey >= 528040)
                return "480";
            if (releaseKey >= 461808)
                return "472";
            if (releaseKey >= 461308)
                return "471";
            if (releaseKey >= 460798)
                return "470";
            if (releaseKey >= 394802)
                return "462";
            if (releaseKey >= 394254)
                return "461";
            if (releaseKey >= 393295)
                return "460";
            if (releaseKey >= 379893)
                return "452";
            if (releaseKey >= 378675)
                return "451";
            if (releaseKey >= 378389)
                return "450";
            // This code should never execute. A non-null release key should mean
            // that 4.5 or later is installed.
            return "No 4.5 or later version detected";
        }
        /// <summary>
        /// Tests whether the current Windows identity is in the built-in Administrators role; any
        /// exception is treated as no admin access.
        /// </summary>
        private bool CheckAdminAccess()
        {
            try
            {
                // Get the current user.  
                WindowsPrincipal windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

                // See if the user is in the administrator role.  
                return windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The order here defines the indices used by Check: 0 admin, 1 registry, 2 .NET, 3
        /// internet, 4 site, 5 proxy.
        /// </summary>
        private BindingList<NpAccess> CreateCheckList()
        {
            npAccessBinding = new BindingList<NpAccess>()
            {
                new NpAccess{Name="دسترسی مدیر"},
                new NpAccess{Name="دسترسی به رجیستری"},
                new NpAccess{Name="نصب بودن دات نت ورژن 4.8"},
                new NpAccess{Name="دسترسی اینترنت"},
                new NpAccess{Name="دسترسی به سایت نمونه افزار"},
                new NpAccess{Name="استفاده از پراکسی"},
            };
            return npAccessBinding;
        }

        #endregion

        /// <summary>
        /// Reruns every check synchronously on the UI thread.
        /// </summary>
        private void BtnCheckAgain_Click(object sender, EventArgs e)
        {
            Check();
        }
    }
}
