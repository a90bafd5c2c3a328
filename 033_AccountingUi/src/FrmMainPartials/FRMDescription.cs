/*
 * Builds a read-only two-column list of the program's details. The constructor lays out the list
 * and hooks Load to fill it asynchronously. Program, runtime and machine rows are added at once.
 * Company rows are added only after the local settings finish loading, and only if the form is
 * still open and the settings include company information. Escape closes the form. Any exception
 * while filling is logged, and rows added before the failure stay in the list.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.FrmMainPartials
{
    /// <summary>
    /// The software's specifications (مشخصات نرم افزار, Help menu): the program's name, version and build date, the
    /// runtime and system it runs on, and the company the data belongs to (from the local settings).
    /// </summary>
    public class FRMDescription : CacheBaseForm
    {
        private readonly ListView lst = new ListView
        {
            Dock = DockStyle.Fill,
            View = View.Details,
            FullRowSelect = true,
            HeaderStyle = ColumnHeaderStyle.None,
            RightToLeftLayout = true
        };

        public FRMDescription(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetDialogLook(this, "مشخصات نرم افزار", 520, 360);
            lst.Columns.Add("", 180);
            lst.Columns.Add("", 320);
            Controls.Add(lst);
            // An async lambda on an event handler cannot be awaited by the caller. LoadDataAsync
            // therefore catches its own exceptions so none escape the handler.
            Load += async (s, e) => await LoadDataAsync();
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// Translates the title, and shows a null value as an empty cell instead of failing.
        /// </summary>
        private void Add(string title, string value)
            => lst.Items.Add(new ListViewItem(new[] { PacketParser.Utilities.GetTranslate(title), value ?? "" }));

        private async Task LoadDataAsync()
        {
            try
            {
                var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                Add("نام برنامه", Application.ProductName);
                Add("نسخه", Application.ProductVersion);
                // Location is empty when the assembly has no file on disk, so the build-date row
                // is left out.
                if (!string.IsNullOrEmpty(assembly.Location) && File.Exists(assembly.Location))
                    Add("تاریخ ساخت", PacketParser.Calendar.MiladiToShamsi(File.GetLastWriteTime(assembly.Location)));
                Add("محیط اجرا", Environment.Version.ToString());
                Add("سیستم عامل", Environment.OSVersion.ToString());
                Add("نام رایانه", Environment.MachineName);
                Add("مسیر برنامه", Application.StartupPath);
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // The form may close while the settings load. Stopping here avoids adding items to
                // a disposed list. Missing settings or company information just leave the company
                // rows out.
                if (IsDisposed || setting?.CompanyInfo == null)
                    return;
                Add("نام شرکت", setting.CompanyInfo.CompanyTitle);
                Add("تلفن", setting.CompanyInfo.Telephone);
                Add("نشانی", setting.CompanyInfo.Address);
            }
            catch (Exception ex)
            {
                // Logging ends the load quietly, and the rows already shown remain.
                Log.Error(ex, "");
            }
        }
    }
}
