/*
 * A window for moving this year's base information into another fiscal year. On load it lists the
 * other active desktop years. Start confirms with the user and opens the chosen year's cache under
 * the year's guid if it is not already open. It then builds a clsTransferConfig with the default
 * entity settings and hands it to UcTransferMaliYear, which runs the steps and shows their
 * progress. The year list and start button are locked once a run begins.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.Setting;
using AccountingUi.TransferMali.Classes;
using AccountingUi.TransferMali.Classes.Configs;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.TransferMali.NewVersion
{
    /// <summary>
    /// The fiscal-year transfer (انتقال سال مالی): the base information of this year is copied into the fiscal year
    /// chosen here. Start opens the chosen year's cache, builds the transfer (clsTransferConfig, every part of the base
    /// information) and hands it to the transfer panel (UcTransferMaliYear), which runs it and shows each part's
    /// progress.
    /// </summary>
    public class frmTransferNew : CacheBaseForm
    {
        private readonly IMenuAccess _access;
        private readonly ComboBox CMBMaliYear;
        private readonly Button BTNStart;
        private readonly UcTransferMaliYear UcTransfer;

        /// <summary>
        /// Builds the layout in code. The start button follows the menu right MaliYearTransfer, and
        /// a null access leaves it enabled.
        /// </summary>
        public frmTransferNew(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 38, FlowDirection = FlowDirection.RightToLeft };
            CMBMaliYear = new ComboBox { Width = 320, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(SqlMaliYears.MaliYearNameForDisplay) };
            BTNStart = ListFormParts.NewButton("شروع انتقال");
            BTNStart.Enabled = access?.MaliYearTransfer ?? true;
            // The handler is async void. StartAsync catches and logs its own exceptions so none
            // escape to the message loop.
            BTNStart.Click += async (s, e) => await StartAsync();
            top.Controls.AddRange(new Control[] { new Label { AutoSize = true, Padding = new Padding(0, 6, 0, 0), Text = PacketParser.Utilities.GetTranslate("سال مالی مقصد") }, CMBMaliYear, BTNStart });
            UcTransfer = new UcTransferMaliYear { Dock = DockStyle.Fill };
            Controls.Add(UcTransfer);
            // The top bar is added after the fill control, so docking gives it its strip first and
            // the panel fills the rest.
            Controls.Add(top);
            ListFormParts.SetLook(this, "انتقال سال مالی", 900, 640);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>
        /// Load errors are only logged, which leaves the year list empty.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                // The active desktop fiscal years of every company, newest first, less this one.
                CMBMaliYear.DataSource = SqlCompany.GetAll()?
                    .Where(q => q.MaliYears != null)
                    .SelectMany(q => q.MaliYears)
                    .Where(p => p != null && p.ST && p.TypeApp == ENSource.Desktop && p.Guid.ToString() != ContextGuid)
                    .OrderByDescending(q => q.CreateTime)
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task StartAsync()
        {
            try
            {
                // Also covers an empty list or no selection.
                if (CMBMaliYear.SelectedItem is not SqlMaliYears year)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("سال مالی انتخاب شده معتبر نمی باشد"), Text);
                    return;
                }
                if (MessageBox.Show(this, PacketParser.Utilities.GetTranslate("آیا از انتقال اطلاعات پایه به سال مالی " + year.MaliYearNameForDisplay + " اطمینان دارید؟"),
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                // Locked to stop a second start. They are unlocked only on the two failure paths
                // below, so they stay locked after a transfer starts.
                BTNStart.Enabled = CMBMaliYear.Enabled = false;

                // The destination cache is keyed by the year's guid, which is also passed below as
                // ContextGuidTransferMaliYear.
                var target = year.Guid.ToString();
                if (EntityCache.ClsCache.GetCache(target) == null)
                {
                    var init = await EntityCachConfigAccounting.InitAsync(target, year.ConnectionString,
                        AccountingDal.Settings.Version.VersionManagment.ExeVersion, false, this,
                        new UserInterfaceAggregator(ContextGuid, ENSource.InterFace, this) { TransferDefault = new PacketParser.DefaultsCoding.TransferDefault() });
                    if (init.HasError)
                    {
                        MessageBox.Show(this, init.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        BTNStart.Enabled = CMBMaliYear.Enabled = true;
                        return;
                    }
                }

                // ChequeMDate is today's date one month back with the time dropped. Example: now
                // 15 May at 10:30 gives 15 April at 00:00.
                var config = new clsTransferConfig(ContextGuid, this)
                {
                    EntitiesConfig = new clsTransferEntitiesConfig(),
                    ChequeMDate = DateTime.Now.AddMonths(-1).Date,
                    NewYearConnectionString = year.ConnectionString,
                    ContextGuidTransferMaliYear = target
                };
                // Invalid entity settings stop the run before anything is copied, and the controls
                // are unlocked again.
                var check = config.EntitiesConfig.CheckValidation();
                if (check.HasError)
                {
                    MessageBox.Show(this, check.ErrorMessage, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    BTNStart.Enabled = CMBMaliYear.Enabled = true;
                    return;
                }
                // Uses the form's Token, so the run is tied to this window.
                await UcTransfer.InitAsync(ContextGuid, config, Token);
            }
            catch (Exception ex)
            {
                // Only logged. No message is shown and the controls are not unlocked here.
                Log.Error(ex, "");
            }
        }
    }
}
