/*
 * Runs the start-up window where the user picks a working year (a row of ClsMaliYear.DS) and,
 * through it, the database the program opens. Loading fills the grid and filters it by access
 * level. It may pick a year by itself from registry values, and otherwise counts down on a
 * one-second timer before pressing Ok. Ok builds a fresh cache context for the chosen connection,
 * updates the database when its stored version is older than the program, and then opens the login
 * and main windows. Add, edit, delete and restore sit behind a password dialog and reload the form
 * afterwards. The countdown stops on any key press or grid click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using FormCustom.BackUp;
using FormCustom.Cache;
using FormCustom.Waiting;
using Microsoft.Win32;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Attendance.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Database;
using TimeAttendanceDAL.Logger;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDAL.Utility.FarsiMessageBox;
using TimeAttendanceUI;
using TimeAttendanceUI.Forms.Other;
using TimeAttendanceUI.Forms.User;
using ContentAlignment = System.Drawing.ContentAlignment;
using Utilities = PacketParser.Utilities;

namespace TimeAttendance.MaliYear.MaliYear
{
    public class FrmMaliYearsMain : BaseForm
    {
        #region Disponse

        /// <summary>
        /// Standard designer disposal: it frees the component container (binding source and timer)
        /// only when called from Dispose(), and always lets the base form finish its own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Designer

        /// <summary>
        /// Owns the binding source and the timer, so disposing it stops the countdown timer as
        /// well.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal DsSetting DS1;
        internal BindingSource MaliYearBindingSource;
        internal DataGridViewX DGrid;
        private TextBox TextBox1;
        private DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.ButtonX BtnRestore;
        private DevComponents.DotNetBar.ButtonX BtnUpdate;
        private DevComponents.DotNetBar.ButtonX BtnDelete;
        private DevComponents.DotNetBar.ButtonX BtnAdd;
        private DevComponents.DotNetBar.ButtonX BtnOk;
        private DevComponents.DotNetBar.PanelEx PanelEx2;
        private Label Label1;
        private System.Windows.Forms.Timer Timer1;
        private PictureBox PictureBox1;
        private Label LblLevel;
        private DataGridViewTextBoxColumn IDColmn;
        private DataGridViewTextBoxColumn NameColumn;
        private ComboBox CmbCalendarType;
        private PictureBox pictureBox2;

        /// <summary>
        /// Builds the controls. The grid binds through MaliYearBindingSource to the MaliYear table.
        /// The hidden IDColmn carries each row's Id, which every button reads back from the current
        /// row. The timer is enabled here, so the countdown starts as soon as the form exists.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DGrid = new DataGridViewX();
            IDColmn = new DataGridViewTextBoxColumn();
            NameColumn = new DataGridViewTextBoxColumn();
            MaliYearBindingSource = new BindingSource(components);
            DS1 = new DsSetting();
            TextBox1 = new TextBox();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            PictureBox1 = new PictureBox();
            PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            pictureBox2 = new PictureBox();
            CmbCalendarType = new ComboBox();
            LblLevel = new Label();
            Label1 = new Label();
            BtnOk = new DevComponents.DotNetBar.ButtonX();
            BtnAdd = new DevComponents.DotNetBar.ButtonX();
            BtnDelete = new DevComponents.DotNetBar.ButtonX();
            BtnUpdate = new DevComponents.DotNetBar.ButtonX();
            BtnRestore = new DevComponents.DotNetBar.ButtonX();
            Timer1 = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize) DGrid).BeginInit();
            ((ISupportInitialize) MaliYearBindingSource).BeginInit();
            ((ISupportInitialize) DS1).BeginInit();
            PanelEx1.SuspendLayout();
            ((ISupportInitialize) PictureBox1).BeginInit();
            PanelEx2.SuspendLayout();
            ((ISupportInitialize) pictureBox2).BeginInit();
            SuspendLayout();
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DGrid.AutoGenerateColumns = false;
            DGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DGrid.BackgroundColor = Color.LightSlateGray;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] {IDColmn, NameColumn});
            DGrid.DataSource = MaliYearBindingSource;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Window;
            dataGridViewCellStyle1.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            dataGridViewCellStyle1.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(146, 107);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(423, 248);
            DGrid.TabIndex = 0;
            // 
            // IDColmn
            // 
            IDColmn.DataPropertyName = "Id";
            dataGridViewCellStyle2.Font = new Font("B Titr", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            IDColmn.DefaultCellStyle = dataGridViewCellStyle2;
            IDColmn.HeaderText = "Id";
            IDColmn.Name = "IDColmn";
            IDColmn.ReadOnly = true;
            IDColmn.Visible = false;
            // 
            // NameColumn
            // 
            NameColumn.DataPropertyName = "Name";
            dataGridViewCellStyle3.BackColor = Color.FromArgb(255, 255, 192);
            dataGridViewCellStyle3.Font = new Font("B Titr", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            dataGridViewCellStyle3.ForeColor = Color.Navy;
            NameColumn.DefaultCellStyle = dataGridViewCellStyle3;
            NameColumn.HeaderText = "[Onvan]";
            NameColumn.Name = "NameColumn";
            NameColumn.ReadOnly = true;
            // 
            // MaliYearBindingSource
            // 
            MaliYearBindingSource.DataMember = "MaliYear";
            MaliYearBindingSource.DataSource = DS1;
            MaliYearBindingSource.Filter = "st=TRUE";
            // 
            // DS1
            // 
            DS1.DataSetName = "DsSetting";
            DS1.SchemaSerializationMode = SchemaSerializationMode.IncludeSchema;
            // 
            // TextBox1
            // 
            TextBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TextBox1.BackColor = Color.LightSlateGray;
            TextBox1.BorderStyle = BorderStyle.FixedSingle;
            TextBox1.Location = new Point(146, 353);
            TextBox1.Name = "TextBox1";
            TextBox1.ReadOnly = true;
            TextBox1.Size = new Size(402, 20);
            TextBox1.TabIndex = 6;
            TextBox1.KeyDown += TextBox1_KeyDown;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(PictureBox1);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Controls.Add(PanelEx2);
            PanelEx1.Controls.Add(TextBox1);
            PanelEx1.Controls.Add(BtnOk);
            PanelEx1.Controls.Add(BtnAdd);
            PanelEx1.Controls.Add(BtnDelete);
            PanelEx1.Controls.Add(BtnUpdate);
            PanelEx1.Controls.Add(BtnRestore);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(576, 385);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // PictureBox1
            // 
            PictureBox1.Image = global::TimeAttendance.Properties.Resources.setting;
            PictureBox1.Location = new Point(548, 355);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(21, 19);
            PictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            PictureBox1.TabIndex = 17;
            PictureBox1.TabStop = false;
            PictureBox1.DoubleClick += PictureBox1_DoubleClick;
            // 
            // PanelEx2
            // 
            PanelEx2.CanvasColor = SystemColors.Control;
            PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx2.Controls.Add(pictureBox2);
            PanelEx2.Controls.Add(CmbCalendarType);
            PanelEx2.Controls.Add(LblLevel);
            PanelEx2.Controls.Add(Label1);
            PanelEx2.DisabledBackColor = Color.Empty;
            PanelEx2.Location = new Point(8, 12);
            PanelEx2.Name = "PanelEx2";
            PanelEx2.Size = new Size(561, 79);
            PanelEx2.Style.Alignment = StringAlignment.Center;
            PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.DoubleLine;
            PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx2.Style.BorderWidth = 2;
            PanelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx2.Style.GradientAngle = 90;
            PanelEx2.TabIndex = 15;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = global::TimeAttendance.Properties.Resources.language;
            pictureBox2.Location = new Point(522, 49);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(23, 21);
            pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox2.TabIndex = 36;
            pictureBox2.TabStop = false;
            // 
            // CmbCalendarType
            // 
            CmbCalendarType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            CmbCalendarType.FormattingEnabled = true;
            CmbCalendarType.Location = new Point(415, 49);
            CmbCalendarType.Name = "CmbCalendarType";
            CmbCalendarType.Size = new Size(101, 21);
            CmbCalendarType.TabIndex = 0;
            CmbCalendarType.SelectedIndexChanged += CmbCalendarType_SelectedIndexChanged;
            // 
            // LblLevel
            // 
            LblLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LblLevel.BackColor = Color.Transparent;
            LblLevel.Font = new Font("B Titr", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            LblLevel.ForeColor = Color.Crimson;
            LblLevel.Location = new Point(4, 43);
            LblLevel.Name = "LblLevel";
            LblLevel.Size = new Size(222, 27);
            LblLevel.TabIndex = 8;
            LblLevel.Text = "[VersionSoftWare]";
            LblLevel.TextAlign = ContentAlignment.BottomRight;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Font = new Font("B Titr", 21.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            Label1.ForeColor = Color.Crimson;
            Label1.Location = new Point(-12, -4);
            Label1.Name = "Label1";
            Label1.Size = new Size(588, 56);
            Label1.TabIndex = 7;
            Label1.Text = "[HozorStr5]";
            Label1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BtnOk
            // 
            BtnOk.AccessibleRole = AccessibleRole.PushButton;
            BtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            BtnOk.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            BtnOk.Location = new Point(12, 107);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new Size(128, 78);
            BtnOk.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnOk.TabIndex = 1;
            BtnOk.Text = "[SelectSaleKari]";
            BtnOk.Click += BtnOk_Click;
            // 
            // BtnAdd
            // 
            BtnAdd.AccessibleRole = AccessibleRole.PushButton;
            BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            BtnAdd.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            BtnAdd.Location = new Point(12, 191);
            BtnAdd.Name = "BtnAdd";
            BtnAdd.Size = new Size(128, 41);
            BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnAdd.TabIndex = 2;
            BtnAdd.Text = "[CreateSaleKari]";
            BtnAdd.Click += BtnAdd_Click;
            // 
            // BtnDelete
            // 
            BtnDelete.AccessibleRole = AccessibleRole.PushButton;
            BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            BtnDelete.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            BtnDelete.Location = new Point(12, 238);
            BtnDelete.Name = "BtnDelete";
            BtnDelete.Size = new Size(128, 41);
            BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnDelete.TabIndex = 3;
            BtnDelete.Text = "[DeleteSaleKari]";
            BtnDelete.Click += BtnDelete_Click;
            // 
            // BtnUpdate
            // 
            BtnUpdate.AccessibleRole = AccessibleRole.PushButton;
            BtnUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            BtnUpdate.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            BtnUpdate.Location = new Point(12, 285);
            BtnUpdate.Name = "BtnUpdate";
            BtnUpdate.Size = new Size(128, 41);
            BtnUpdate.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnUpdate.TabIndex = 4;
            BtnUpdate.Text = "[EditSaleKari]";
            BtnUpdate.Click += BtnUpdate_Click;
            // 
            // BtnRestore
            // 
            BtnRestore.AccessibleRole = AccessibleRole.PushButton;
            BtnRestore.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            BtnRestore.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            BtnRestore.Location = new Point(12, 332);
            BtnRestore.Name = "BtnRestore";
            BtnRestore.Size = new Size(128, 41);
            BtnRestore.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnRestore.TabIndex = 5;
            BtnRestore.Text = "[ReplaceDataBase]";
            BtnRestore.Click += BtnRestore_Click;
            // 
            // Timer1
            // 
            Timer1.Enabled = true;
            Timer1.Interval = 1000;
            Timer1.Tick += Timer1_Tick;
            // 
            // FrmMaliYearsMain
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(576, 385);
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmMaliYearsMain";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[SelectSaleKari]";
            Load += FRMMaliYears_Load;
            KeyDown += FRMMaliYears_KeyDown;
            ((ISupportInitialize) DGrid).EndInit();
            ((ISupportInitialize) MaliYearBindingSource).EndInit();
            ((ISupportInitialize) DS1).EndInit();
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            ((ISupportInitialize) PictureBox1).EndInit();
            PanelEx2.ResumeLayout(false);
            ((ISupportInitialize) pictureBox2).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set when a year was chosen by itself from the registry on load. It keeps this window
        /// hidden and is passed on to the login and main windows.
        /// </summary>
        private bool _NotshowUi;
        /// <summary>
        /// Seconds left before Ok is pressed automatically. Each timer tick shows the value and
        /// then decrements it. Load lowers it to 25 when only one year is listed.
        /// </summary>
        private int _tiks = 30;
        /// <summary>
        /// Translated texts keyed by their bracketed token. Until it is filled, StopTimer and
        /// RefreshDb fall back to their built-in text.
        /// </summary>
        private Dictionary<string, string> trDictionary = new Dictionary<string, string>();
        private CacheContext _context;

        /// <summary>The year's cache context: setting a new one moves the window (and the login and main window it opens) onto it.</summary>
        private CacheContext Context { get => _context ??= new CacheContext(ContextGuid); set { _context = value; ContextGuid = value?.ContextGuid; } }

        #endregion

        #region Ctor

        /// <summary>
        /// The translations are fetched on a thread-pool task that is not awaited, so they may
        /// arrive after the controls are built or after the first refresh.
        /// </summary>
        public FrmMaliYearsMain(string contextGuid)
            : base(contextGuid)
        {
            Task.Run(async () => { await SetTrDictionaryAsync(); });
            InitializeComponent();
        }

        #endregion

        #region Func

        /// <summary>
        /// Adds only keys that are still missing, so a repeated call does not throw on a duplicate
        /// key. A failed translation is logged, and the keys added before it stay.
        /// </summary>
        private async Task SetTrDictionaryAsync()
        {
            try
            {
                if (trDictionary == null)
                    trDictionary = new Dictionary<string, string>();
                if (!trDictionary.TryGetValue("[IspName]", out _))
                    trDictionary.Add("[IspName]", await Utilities.GetTranslateAsync("[IspName]"));
                if (!trDictionary.TryGetValue("[DatabaseName]", out _))
                    trDictionary.Add("[DatabaseName]", await Utilities.GetTranslateAsync("[DatabaseName]"));

                if (!trDictionary.TryGetValue("[SelectSaleKari]", out _))
                    trDictionary.Add("[SelectSaleKari]", await Utilities.GetTranslateAsync("[SelectSaleKari]"));
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Fills the language combo from the enum's name/value map after dropping four entries.
        /// Keys are displayed, and values are the enum numbers that the selection handler parses
        /// back.
        /// </summary>
        private void LoadCmbLanguage()
        {
            try
            {
                var d = Utility.GetEnumPersianName(typeof(LanguageTypes));
                d.Remove("English");
                d.Remove("Spanish");
                d.Remove("Turkish");
                d.Remove("InterNational");

                CmbCalendarType.DataSource = new BindingSource(d, null);
                CmbCalendarType.DisplayMember = "Key";
                CmbCalendarType.ValueMember = "Value";
                LanguageTypes x = Utility.GetLanguage();
                // Selects by the enum's numeric value used as a list index.
                CmbCalendarType.SelectedIndex = (int) x;
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Runs on Load and again after add, edit or delete, so each step here must tolerate a
        /// repeat run.
        /// </summary>
        private async void FRMMaliYears_Load(object sender, EventArgs e)
        {
            try
            {
                // The handler is detached while the combo is filled, because setting SelectedIndex
                // would otherwise save the language and restart the application.
                CmbCalendarType.SelectedIndexChanged -= CmbCalendarType_SelectedIndexChanged;
                LoadCmbLanguage();
                CmbCalendarType.SelectedIndexChanged += CmbCalendarType_SelectedIndexChanged;

                AttLogger.LoggerUi.Information("FRMMaliYears is loading");
                // The window stays hidden until it is clear whether a year will be picked by
                // itself.
                Hide();
                HelpButton = true;
                LblLevel.Text = await Utilities.GetTranslateAsync(
                    $"([VersionSoftWare] : {AccessLevelClass.Instance.LevelHozor})");
                DS1.Clear();
                // Replaces the designer dataset with the shared one from ClsMaliYear, then rebinds
                // so the grid shows its rows.
                DS1 = ClsMaliYear.DS;
                MaliYearBindingSource.DataSource = DS1;
                // With no year defined, the add dialog opens at once.
                if (DGrid.RowCount == 0)
                {
                    BtnAdd.PerformClick();
                }

                CheckAccessLevel();
                // When the NotShowUi value is non-zero and DtName holds a year title, the row with
                // that title is selected, its details shown and Ok pressed without user input. For
                // example, NotShowUi=1 and DtName equal to a listed title opens that year
                // directly.
                if ((Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\service", "NotShowUi", 0) ?? 0).ToString() !=
                    "0")
                {
                    var dt = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\service", "DtName", "") ?? "";
                    if ((string) dt != "")
                    {
                        if (DGrid.CurrentRow != null)
                            DGrid.CurrentRow.Selected = false;
                        foreach (DataGridViewRow row in DGrid.Rows)
                            if (row.Cells[NameColumn.Name].Value.ToString() == dt.ToString())
                            {
                                DGrid.CurrentCell = row.Cells[1];
                                row.Cells[1].Selected = true;
                                _NotshowUi = true;
                                RefreshDb();
                                BtnOk.PerformClick();
                                break;
                            }
                    }
                }

                // Grid events are attached only after loading, so the selection changes above do
                // not stop the countdown or refresh the text box.
                SeGridEvents(true);
                if (!_NotshowUi)
                    Show();
                // A single listed year shortens the countdown from 30 to 25 seconds.
                if (DGrid.RowCount == 1)
                    _tiks = 25;
                Application.DoEvents();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Attaches or detaches the four grid handlers that refresh the connection text and trigger
        /// Ok.
        /// </summary>
        private void SeGridEvents(bool enable)
        {
            try
            {
                if (enable)
                {
                    DGrid.CellClick += DGrid_CellClick;
                    DGrid.CellEnter += DGrid_CellEnter;
                    DGrid.DoubleClick += DGrid_DoubleClick;
                    DGrid.KeyDown += DGrid_KeyDown;
                }
                else
                {
                    DGrid.CellClick -= DGrid_CellClick;
                    DGrid.CellEnter -= DGrid_CellEnter;
                    DGrid.DoubleClick -= DGrid_DoubleClick;
                    DGrid.KeyDown -= DGrid_KeyDown;
                }
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// KeyPreview is on, so any key anywhere on the form stops the countdown. Escape also
        /// closes the form with Cancel.
        /// </summary>
        private void FRMMaliYears_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                StopTimer();
                if (e.KeyCode != Keys.Escape)
                    return;
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Shows the server and database name of the current row, read by loading ClsMaliYear for
        /// that row's Id. It shows "--" when no row is selected.
        /// </summary>
        private void RefreshDb()
        {
            try
            {
                TextBox1.Text = @"--";
                if (DGrid.RowCount == 0 || DGrid.CurrentRow == null)
                    return;

                var cls = new ClsMaliYear(Convert.ToInt32(DGrid[IDColmn.Index, DGrid.CurrentRow.Index].Value));
                TextBox1.Text = $"نام سرویس دهنده : {cls.ServerName} - نام بانک اطلاعاتی : {cls.DbName}";

                // Translated labels replace the built-in ones only when both keys have already
                // arrived.
                if (trDictionary.TryGetValue("[IspName]", out var isp) &&
                    trDictionary.TryGetValue("[DatabaseName]", out var db))
                    TextBox1.Text = $@"{isp} : {cls.ServerName}  - {db}: {cls.DbName}";
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Fires every 1000 ms. When the count reaches zero it stops the timer and presses Ok.
        /// Otherwise the Ok caption shows the remaining seconds.
        /// </summary>
        private async void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_tiks <= 0)
                {
                    StopTimer();
                    BtnOk.PerformClick();
                }

                BtnOk.Text = $"{await Utilities.GetTranslateAsync("[SelectSaleKari]")}\r\n" + _tiks--;
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Stops the countdown and restores the Ok caption with an "(Enter)" hint, because Enter on
        /// the grid presses Ok.
        /// </summary>
        private void StopTimer()
        {
            try
            {
                BtnOk.Text = "انتخاب سال کاری\r\n(Enter)";
                if (trDictionary.TryGetValue("[SelectSaleKari]", out var selectSaleKari))
                    BtnOk.Text = $"{selectSaleKari} \r\n (Enter)";
                Timer1.Stop();
                Timer1.Enabled = false;
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Restricts the list to years the access level allows. Position i is tested as CanInsert(i
        /// + 1), and the Id in grid row i is kept when allowed. For example, if positions 1 and 2
        /// pass and 3 fails, the filter becomes "Id in(a,b) and st='true'" with the Ids of the
        /// first two rows.
        /// </summary>
        private void CheckAccessLevel()
        {
            try
            {

                // Resets the filter to active rows first, so the Id list is built from the
                // unrestricted, active row order.
                MaliYearBindingSource.Filter = $"st='true'";
                if (MaliYearBindingSource.Count <= 0) return;
                var valueC = "";
                for (var i = 0; i < MaliYearBindingSource.Count; i++)
                {
                    var ret = AccessLevelClass.Instance.WorkYear.CanInsert(Convert.ToInt32(i + 1));
                    if (ret.HasError)
                    {
                        new FrmShowErrorMessage(ContextGuid, ret).ShowDialog();
                    }

                    if (ret.value)
                    {
                        if (valueC != "") valueC += ",";
                        valueC += DGrid[IDColmn.Index, i].Value?.ToString();
                    }
                }

                MaliYearBindingSource.Filter = $@"Id in({valueC}) and st='true'";
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the SQL engine settings dialog. TextBox1 also reaches it with Enter.
        /// </summary>
        private void PictureBox1_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                StopTimer();
                var frm = new FormCustom.BackUp.Forms.FRMSetSqlEngine(ContextGuid);
                frm.ShowDialog();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// A click both refreshes the connection text and ends the countdown. Entering a cell only
        /// refreshes it.
        /// </summary>
        private void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                RefreshDb();
                StopTimer();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        private void DGrid_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                RefreshDb();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        private void DGrid_DoubleClick(object sender, EventArgs e)
        {
            BtnOk.PerformClick();
        }

        /// <summary>
        /// Enter presses Ok, and Handled stops the grid from also moving to the next row.
        /// </summary>
        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    e.Handled = true;

                    BtnOk.PerformClick();
                }

                RefreshDb();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Restores a backup into the selected year's database after a password and a confirmation
        /// (default answer No). The form is disabled while it runs and re-enabled in finally.
        /// </summary>
        private async void BtnRestore_Click(object sender, EventArgs e)
        {
            var waiter = new Waiter("در حال بازگردانی اطلاعات", this);
            try
            {
                // Drops the current cache and switches this window to a new context before the
                // database is replaced.
                EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                Context = new CacheContext("Restore" + Guid.NewGuid());
                StopTimer();
                DGrid.Focus();
                if (!BtnRestore.Enabled || !BtnRestore.Visible || DGrid.RowCount == 0) return;
                var frm = new FrmGetPass(ContextGuid, FrmGetPass.GetPassEnum.ForMain);
                if (frm.ShowDialog() != DialogResult.OK) return;
                if (DGrid.CurrentRow != null)
                {
                    var replaceYearStr1 = await Utilities.GetTranslateAsync("[ReplaceSaleKariStr1] \r\n\n [ReplaceSaleKariStr2]");
                    var warning = await Utilities.GetTranslateAsync("[Warning]");
                    if (FMessageBox.Show(replaceYearStr1, warning, FMessageBox.FMessageBoxButtons.YesNo, FMessageBox.FMessageBoxIcon.Exclamation, FMessageBox.FMessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                    var id = 0;
                    Enabled = false;
                    if (DGrid.RowCount > 0 && DGrid.CurrentRow != null)
                        id = Utilities.ParseToInt(DGrid[IDColmn.Index, DGrid.CurrentRow.Index].Value.ToString());

                    var cls = new ClsMaliYear(id);

                    // The return value decides the outcome: on error a message is shown, on
                    // information a notification, and only on success does the code below run.
                    var ret = await DataBase.ReStoreStartAsync(this, cls.Connection, ENSource.Hozor,
                        "", true);

                    if (ret.HasError)
                    {
                        new FrmShowErrorMessage(ContextGuid, ret, "[ErrorReplaceData]").Show();
                    }
                    else if (ret.HasInformation)
                    {
                        Utility.MessageBoxShowByNotif(false, NotificationEnum.Information, ret.InformationMessage);
                    }
                    else
                    {
                        // On success the cache is rebuilt for the restored connection.
                        ClsConnection.CheckConnectionString(cls.Connection);

                        await EntityCacheConfig.InitAsync(ContextGuid, 
                            cls.Connection,
                            SystemInfoClass.SystemInfo(),
                            VersionManagment.Version);
                        #region DbGuid

                        // A new DbGuid is written to the restored database's settings.
                        await TimeAttendanceDAL.Dal.Other.SettingAttendance.SetValueAsync(ContextGuid, "DbGuid", Guid.NewGuid().ToString(), 0);
                    
                        #endregion

                        Utility.MessageBoxShow("[ReplaceDataIsOk]", ContextGuid);
                    }

                    cls = null;
                }

                RefreshDb();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
            finally
            {
                Enabled = true;
                waiter.Dispose();
            }
        }

        /// <summary>
        /// Password-gated edit of the selected year. When the edit dialog returns OK, the whole
        /// load routine runs again to refresh the list.
        /// </summary>
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                StopTimer();
                DGrid.Focus();
                if (!BtnUpdate.Enabled || !BtnUpdate.Visible)
                    return;
                if (DGrid.RowCount == 0)
                    return;
                var frm = new FrmGetPass(ContextGuid, FrmGetPass.GetPassEnum.ForMain);
                if (frm.ShowDialog() != DialogResult.OK) return;
                if (DGrid.CurrentRow != null)
                {
                    var id = Convert.ToInt32(DGrid[IDColmn.Index, DGrid.CurrentRow.Index].Value);
                    var frm1 = new FrmMaliYear(ContextGuid, id);
                    if (frm1.ShowDialog() == DialogResult.OK)
                        FRMMaliYears_Load(sender, e);
                    frm1.Dispose();
                }

                RefreshDb();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Password-gated delete. The confirmation names the year by title and defaults to No.
        /// </summary>
        private async void BtnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                StopTimer();
                DGrid.Focus();
                if (!BtnDelete.Enabled || !BtnDelete.Visible) return;
                if (DGrid.RowCount == 0)
                    return;
                var frm = new FrmGetPass(ContextGuid, FrmGetPass.GetPassEnum.ForMain);
                if (frm.ShowDialog() != DialogResult.OK) return;
                var id = 0;
                if (DGrid.CurrentRow != null)
                    id = Convert.ToInt32(DGrid[IDColmn.Index, DGrid.CurrentRow.Index].Value);
                var cls = new ClsMaliYear(id);
                var deleteYearStr1 = await Utilities.GetTranslateAsync($"[DeleteSaleKariStr1] ({cls.Title}) [FrmSanadStr2]");
                var warn = await Utilities.GetTranslateAsync("[Warning]");
                if (FMessageBox.Show(deleteYearStr1, warn, FMessageBox.FMessageBoxButtons.YesNo,
                        FMessageBox.FMessageBoxIcon.None, FMessageBox.FMessageBoxDefaultButton.Button2) ==
                    DialogResult.No)
                    return;
                cls.Delete();
                FRMMaliYears_Load(sender, e);
                RefreshDb();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Access is checked before anything else. Count + 1 asks whether one more year may be
        /// created, e.g. with 3 years CanInsert(4).
        /// </summary>
        private void BtnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                #region Access

                var canInsertRet =
                    AccessLevelClass.Instance.WorkYear.CanInsert(ClsMaliYear.DS.MaliYear.Count + 1);
                if (canInsertRet.HasError)
                {
                    new FrmShowErrorMessage(ContextGuid, canInsertRet).ShowDialog();
                }

                if (!canInsertRet.value)
                {
                    Utility.MessageBoxShowError("[NoAccessAddNewSalKari]", ContextGuid);
                    return;
                }

                #endregion

                StopTimer();
                DGrid.Focus();
                if (!BtnAdd.Enabled || !BtnAdd.Visible)
                    return;
                var frm = new FrmMaliYear(ContextGuid);
                if (frm.ShowDialog() == DialogResult.OK)
                    FRMMaliYears_Load(sender, e);
                frm.Dispose();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }

            // Runs after the try block finishes or fails, but not after the early returns above.
            RefreshDb();
        }

        /// <summary>
        /// Opens the selected year: new cache context, connection check, version upgrade, optional
        /// rebuild, then the login and main windows. Errors collected in ret are shown once in
        /// finally.
        /// </summary>
        private async void BtnOk_Click(object sender, EventArgs e)
        {
            var waiter = new Waiter("در حال پردازش", this);
            var ret=new ReturnedSaveFuncInfo();
            try
            {
                EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                Context = new CacheContext("MainContext" + Guid.NewGuid());
                DGrid.Focus();
                var id = 0;
                // With no rows, Ok turns into Add.
                if (DGrid.RowCount == 0)
                {
                    BtnAdd.PerformClick();
                    return;
                }

                if (DGrid.CurrentRow != null)
                    id = Convert.ToInt32(DGrid[IDColmn.Index, DGrid.CurrentRow.Index].Value);
                var cls = new ClsMaliYear(id);

                // An unreachable database adds an error and returns, and finally reports it.
                if (!ClsConnection.CheckConnectionString(cls.Connection))
                {
                    ret.AddError(EnSystem.DAL,await Utilities.GetTranslateAsync("[NoConectionToBank]"),
                        "");
                    return;
                }
                RefreshDb();

                try
                {
                    BtnOk.Enabled = false;
                    var retTemp = await EntityCacheConfig.InitAsync(Context.ContextGuid,
                        cls.Connection, SystemInfoClass.SystemInfo(), VersionManagment.Version);
                    ret.AddReturnedValue(retTemp);


                    // The stored Version setting is stripped to digits and its first three are
                    // read as a number, e.g. "1.2.3" becomes 123. This is compared with the
                    // program's three-digit version.
                    var version = 0;
                    var serverVersion = VersionManagment.AssemblyVersion3Num();
                    var tmp =
                        TextManager.Instance.RemoveNoNumbers(
                            await TimeAttendanceDAL.Dal.Other.SettingAttendance.GetValueAsync(ContextGuid, "Version", (short) 0), "");
                    if (!string.IsNullOrEmpty(tmp))
                        version = Convert.ToInt32(tmp.Substring(0, 3));

                    if (serverVersion != version)
                    {
                        // The database is older: it is backed up under the old version number,
                        // rebuilt with Bazsazi, and the new version is then written to the
                        // database and to the settings file in that order.
                        if (serverVersion > version)
                        {
                            waiter?.Dispose();
                            waiter = new Waiter(" در حال پشتیبان گیری از نسخه قبلی", this);
                            await CreateBackUpOldVer(version.ToString());

                            waiter?.Dispose();
                            retTemp = await Bazsazi.BazsaziDb(ContextGuid, true);
                            ClsConnection.NeedBazsazi = false;
                            if (retTemp.HasError)
                                new FrmShowErrorMessage(ContextGuid, retTemp).Show();
                            await TimeAttendanceDAL.Dal.Other.SettingAttendance.SetValueAsync(ContextGuid, "Version",
                                VersionManagment.AssemblyVersion3Num().ToString(), 0);

                            #region Save Version to Setting File //don't change order 

                            TimeAttendanceSettings.GeTimeAttendanceSettings(ContextGuid).Version =
                                VersionManagment.AssemblyVersion3Num().ToString();
                            TimeAttendanceSettings.GeTimeAttendanceSettings(ContextGuid).Save(ContextGuid);

                            #endregion
                        }
                        else
                        {
                            // The database is newer than the program: opening stops with a message
                            // that lists both versions and the stored version's three digits.
                            BtnOk.Enabled = true;
                            if (tmp != null)
                                Utility.MessageBoxShowError(
                                    await Utilities.GetTranslateAsync(
                                        $"[Str1Versin] {serverVersion} [Str2Versin] {version} [Str3Versin]") +
                                    $"\r\n http://updates.example/download/hozor/ {tmp.Substring(0, 1)}.{tmp.Substring(1, 1)}.{tmp.Substring(2, 1)}/hozor.exe",ContextGuid);
                            return;
                        }
                    }

                    // After any upgrade the cache is rebuilt once more in a fresh context, now
                    // with the extra flag set.
                    EntityCache.ClsCache.GetCache(ContextGuid)?.Dispose();
                    Context = new CacheContext("NewMainContext" + Guid.NewGuid());
                    await EntityCacheConfig.InitAsync(Context.ContextGuid,
                        cls.Connection, SystemInfoClass.SystemInfo(), VersionManagment.Version,true);
                }
                catch (Exception ext)
                {
                    ret.AddReturnedValue(ext);
                    ext.StartLog();
                    BtnOk.Enabled = true;
                    return;
                }

                // Runs the Bazsazi rebuild when the connection layer reports it is needed, while a
                // topmost wait window is shown. Its result joins ret.
                if (ClsConnection.NeedBazsazi)
                {
                    try
                    {
                        var frmWait = new FRMWait(ContextGuid) {TopMost = true};
                        frmWait.BringToFront();

                        await Task.Delay(100);

                        Application.DoEvents();
                        await Task.Delay(100);

                        waiter?.Dispose();

                        var retT = await Bazsazi.BazsaziDb(ContextGuid, false);
                        ret.AddReturnedValue(retT);
                        frmWait.Close();
                        frmWait.Dispose();
                        frmWait = null;
                    }
                    catch (Exception ext)
                    {
                        ret.AddReturnedValue(ext);
                        ext.StartLog();
                    }
                }

                waiter.Dispose();
                // Stores the chosen year's title (grid column 1) as DtName, which the next load
                // can use to select the year by itself.
                if (DGrid.CurrentRow != null)
                    Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\service", "DtName",
                        DGrid[1, DGrid.CurrentRow.Index].Value);

                if (ret.HasError) return;
                Hide();
                // The main window opens only when the login dialog returns OK, and both receive
                // the _NotshowUi flag.
                var frm2 = new FrmEnter(ContextGuid, _NotshowUi);
                frm2.TopMost = true;
                var dr = frm2.ShowDialog();
                frm2.Close();
                var frmM = new FrmMain(ContextGuid, _NotshowUi);

                if (dr == DialogResult.OK)
                {
                    frmM.ShowDialog();
                    if (!frmM.IsDisposed)
                    {
                        frmM.Show();
                        frmM.Hide();
                    }
                }

                while (true)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            catch (Exception ext)
            {
                ret.AddReturnedValue(ext);
                ext.StartLog();
            }
            finally
            {
                if (ret.HasError)
                {
                    this.ShowReturnedSavedFuncInfo(ret, @"خطا در باز کردن نرم افزار حضور غیاب");
                }
                BtnOk.Enabled = true;
                waiter.Dispose();
            }
        }

        /// <summary>
        /// Backs up the current database before an upgrade. The database name is the text after
        /// "Initial Catalog=" (16 characters) up to the next ';'. For example, "Data
        /// Source=.;Initial Catalog=Att;" gives "Att". Otherwise the name stays "Attendance". The
        /// file is Database\BackUp_&lt;name&gt;_Ver&lt;old&gt;.rar under the startup folder.
        /// </summary>
        private async Task CreateBackUpOldVer(string oldVersion)
        {
            try
            {
                var ibegin = -1;
                var iend = -1;
                string dbName = "Attendance";
                if (ContextGuid.GetSqlConnectionString().Contains("Initial Catalog="))
                    ibegin = ContextGuid.GetSqlConnectionString().IndexOf("Initial Catalog=", StringComparison.Ordinal) + 16;
                if (ibegin > 16)
                    iend = ContextGuid.GetSqlConnectionString().IndexOf(';', ibegin + 1);
                if (iend > 16)
                    dbName = ContextGuid.GetSqlConnectionString().Substring(ibegin, iend - ibegin);
                await DataBase.BackUpStartAsync(this, ContextGuid.GetSqlConnectionString(), ENSource.Hozor,
                    Path.Combine(Application.StartupPath, "Database\\BackUp_" + dbName + "_Ver" + oldVersion + ".rar"),
                    Guid.NewGuid(), BackUpMethod.Hybrid);
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        /// <summary>
        /// Saves the chosen language and restarts the application so that every text is loaded
        /// again in that language.
        /// </summary>
        private void CmbCalendarType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Utility.SetLanguage((LanguageTypes) short.Parse(CmbCalendarType.SelectedValue.ToString()));
                Application.Restart();
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        private void TextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Return)
                    PictureBox1_DoubleClick(sender, null);
            }
            catch (Exception ext)
            {
                ext.StartLog();
            }
        }

        private void PictureBox1_Click(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
