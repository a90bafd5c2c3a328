using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using TimeAttendanceDAL.Dal.DALNENORSanad;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// The payroll's accounting vouchers (اسناد حسابداری حقوق) that wait in the Sanad_Hoghogh folder for the
    /// accounting program: each voucher's description above, its lines (ledger, detail account, debit, credit)
    /// below. The main window passes the period its filter gave, shown in the title.
    /// </summary>
    public class FrmSanadMain : BaseForm
    {
        private readonly DataGridView DGrid = NewGrid(DockStyle.Top);
        private readonly DataGridView DGridDet = NewGrid(DockStyle.Fill);

        public FrmSanadMain(string contextGuid, Font font) : base(contextGuid)
        {
            Text = "[اسناد حسابداری حقوق]";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(800, 500);
            StartPosition = FormStartPosition.CenterParent;
            if (font != null) Font = font;
            DGrid.Height = 200;
            DGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(Sanad.Description), HeaderText = "شرح سند" });
            foreach (var (name, text) in new[] { (nameof(SanadDet.CodeMoein), "کد معین"), (nameof(SanadDet.CodeTafsil), "کد تفصیلی"), (nameof(SanadDet.Debit), "بدهکار"), (nameof(SanadDet.Credit), "بستانکار"), (nameof(SanadDet.Description), "شرح") })
                DGridDet.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = name, HeaderText = text });
            Controls.Add(DGridDet);
            Controls.Add(DGrid);
            DGrid.SelectionChanged += (s, e) => DGridDet.DataSource = (DGrid.CurrentRow?.DataBoundItem as Sanad)?.List;
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            // Read without deleting: the accounting program takes the files when it imports them.
            DGrid.DataSource = Directory.GetFiles(Sanad.DirectoryName).Select(f => new Sanad(f, false)).ToList();
        }

        public FrmSanadMain(string contextGuid, Font font, DateTime dateM1, DateTime dateM2) : this(contextGuid, font)
            => Text += $" {PacketParser.Utilities.MiladiToCalendar(dateM1)} - {PacketParser.Utilities.MiladiToCalendar(dateM2)}";

        private static DataGridView NewGrid(DockStyle dock) => new DataGridView
        {
            Dock = dock, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, MultiSelect = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
    }
}
