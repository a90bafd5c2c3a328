/*
 * Shows the level and packages from an online activation. The constructor stores both values,
 * builds the controls in code, and then fills a label and a read-only grid. OK closes the dialog
 * with DialogResult.OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.LkService;

namespace FormCustom.LockService.Forms
{
    /// <summary>
    /// The result of an online activation (ActivationPackage): the accounting level the licence server
    /// gave and each package with whether it is active.
    /// </summary>
    public class frmPackageResult : CacheBaseForm
    {
        internal Label LblLevel;
        internal DataGridView DgvPackages;
        internal Button BtnOk;

        public Level_Accounting Level { get; private set; }
        public List<PackageContainer> Packages { get; private set; }

        public frmPackageResult(string contextGuid, Level_Accounting level, List<PackageContainer> packages) : base(contextGuid)
        {
            Level = level;
            // A null list becomes an empty one, so the grid binding below does not get null.
            Packages = packages ?? new List<PackageContainer>();
            InitializeComponent();
            LblLevel.Text = "سطح نرم افزار حسابداری: " + Utilities.GetDisplay(level);
            // The grid column headers are taken from these anonymous property names.
            DgvPackages.DataSource = Packages
                .Select(q => new { زیربسته = q.FacilityForDisplay, فعال = q.IsActive })
                .ToList();
        }

        /// <summary>
        /// The Fill grid is added before the Top label and Bottom button, so it gets only the space
        /// that they leave.
        /// </summary>
        private void InitializeComponent()
        {
            LblLevel = new Label();
            DgvPackages = new DataGridView();
            BtnOk = new Button();
            SuspendLayout();
            LblLevel.Dock = DockStyle.Top;
            LblLevel.Size = new Size(420, 40);
            LblLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            LblLevel.Name = "LblLevel";
            DgvPackages.Dock = DockStyle.Fill;
            DgvPackages.ReadOnly = true;
            DgvPackages.AllowUserToAddRows = false;
            DgvPackages.AllowUserToDeleteRows = false;
            DgvPackages.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DgvPackages.Name = "DgvPackages";
            BtnOk.Dock = DockStyle.Bottom;
            BtnOk.Text = "تایید";
            BtnOk.Name = "BtnOk";
            BtnOk.DialogResult = DialogResult.OK;
            ClientSize = new Size(420, 360);
            Controls.Add(DgvPackages);
            Controls.Add(LblLevel);
            Controls.Add(BtnOk);
            AcceptButton = BtnOk;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmPackageResult";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "نتیجه فعالسازی";
            ResumeLayout(false);
        }
    }
}
