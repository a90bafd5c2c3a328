/*
 * Lets the user pick a fiscal-year database for the accounting app, or create a new one, and
 * returns the choice as SelectdItem with DialogResult.OK. The constructor stores the given list
 * and starts a background task. That task waits for the window handle, then binds the list to the
 * combo box on the UI thread. Changing the combo looks the entry up again in the shared
 * SqlListMaliYears registry by its Guid and shows its server and database names. Creating runs a
 * chain of async steps: create the database, prepare it, store transfer settings and run the
 * transfer script. It then adds the new year to the registry, saves the registry to file and
 * selects the new year.
 */
using AccountingDal;
using AccountingDal.Fendador;
using AccountingDal.SqlServerMaliYearClass;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Persistence.Repositories;
using BackUpDLL;
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = FormCustom.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.WizardForms
{
    /// <summary>
    /// Dialog form whose caller reads SelectdItem after it closes with DialogResult.OK; the select
    /// button and a successful create both close it that way.
    /// </summary>
    public class FrmValidMaliYear : CacheBaseForm
    {
        /// <summary>
        /// List handed in by the caller and bound to the combo; when it is null or empty, the
        /// selection handler does nothing.
        /// </summary>
        private List<SqlMaliYears> _lst;

        /// <summary>
        /// Hides the base property so the background binding task also sees the local flag, which
        /// Dispose sets before the base teardown runs.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private bool _isDisposed;

        /// <summary>
        /// Set by a combo selection or by a successful create, always from the registry's lookup by
        /// Guid, so it can be null when the Guid is not found there.
        /// </summary>
        public SqlMaliYears SelectdItem { get; set; }

        /// <summary>
        /// BeginInvoke needs a window handle, so this polls for one every 100 ms and gives up after
        /// 60000 ms (60 s, about 600 checks) or once the form is disposed. It then binds on the UI
        /// thread.
        /// </summary>
        private async Task BindingDataAsync()
        {
            try
            {
                var token = new System.Threading.CancellationTokenSource(60000).Token;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // The checks run again on the UI thread because the form may have been
                        // disposed, or the timeout reached, between queuing the call and running
                        // it.
                        if (IsDisposed || token.IsCancellationRequested) return;
                        var data = _lst?.ToSortableBindingList();

                        // The combo's DataSource is already this BindingSource from
                        // InitializeComponent, so replacing the binding's DataSource refills the
                        // combo; a null _lst leaves it empty.
                        MaliYearbinding.DataSource = data;
                        cmbMaliYear.DisplayMember = "MaliYearName";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// A second call returns at once. The flag is set before anything is released, so the
        /// polling loop and the queued binding stop touching controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Task.Run is not awaited, so the constructor returns before the handle exists;
        /// BindingDataAsync waits for the handle itself.
        /// </summary>
        public FrmValidMaliYear(string contextGuid, List<SqlMaliYears> lstDatabases) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _lst = lstDatabases;
                Task.Run(BindingDataAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void cmbMaliYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // With no ValueMember set, SelectedValue is the bound item itself, which is why it
                // can be cast to SqlMaliYears.
                if (_lst?.Any() != true || cmbMaliYear.SelectedValue == null) return;
                // The item is fetched again by Guid so SelectdItem is the registry's own entry,
                // not the copy from the caller's list.
                SelectdItem = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(((SqlMaliYears)cmbMaliYear.SelectedValue).Guid);
                // The null-conditionals leave both values blank when the registry has no entry for
                // that Guid.
                txtConnection.Text = "DataSource: " + SelectdItem?.ServerName + " \r\n" + " DatabaseName: " + SelectdItem?.DBName;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Closes with OK and whatever SelectdItem the last combo change set; it does not check
        /// that one was set.
        /// </summary>
        private void lblSelectMaliYear_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Names are tried as "Telvebex1" through "Telvebex499", in order; the loop stops at the
        /// first database that is created and set up, or at the first error. The Enabled guard and
        /// disabling both buttons stop a second click from starting a parallel run while awaits are
        /// pending.
        /// </summary>
        private async void lblCreate_Click(object sender, EventArgs e)
        {
            if (!lblCreate.Enabled) return;
            var ret = new ReturnedSaveFuncInfo();
            lblCreate.Enabled = lblSelectMaliYear.Enabled = false;
            try
            {
                var constr = new SqlConnectionStringBuilder(ContextGuid.GetSqlConnectionString());
                for (int i = 1; i < 500; i++)
                {
                    var res = await BackUpDLL.DataBaseAction.Instance.CreateDataBaseAsync(BackupSettingsRepo.GetInstance(ContextGuid),
                        "Telvebex" + i, JallaLio.AssistanceClasses.Settings.ServerConnectionsString);
                    if (res.Status != EnCreateDataBase.Success)
                    {
                        ret.AddReturnedValue(res.ReturnedSaveFuncInfo);
                    }
                    if (ret.HasError) return;
                    if (!res.ReturnedSaveFuncInfo.HasError)
                    {
                        // The new Guid becomes the context key for the new database; every
                        // per-context instance below is fetched with its string form.
                        var newContextGuid = Guid.NewGuid();


                        ret.AddReturnedValue(await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(newContextGuid.ToString())
                            .RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(res.ConnectionString));
                        if (ret.HasError) return;

                        // TransferDefault(false) is set before the aggregator is passed to
                        // InitCacheAsync, which receives it as its UI argument.
                        var ui = new UserInterfaceAggregator(newContextGuid.ToString(), ENSource.Accounting, this, null);
                        ui.TransferDefault = new TransferDefault(false);

                        ret.AddReturnedValue(await Bazsazi.BazsaziDataAccounting.GetBazsaziInstance(newContextGuid.ToString())
                            .InitCacheAsync(newContextGuid.ToString(), res.ConnectionString, false, this, ui));

                        if (!ret.HasError)
                        {
                            // Transfer settings are written only if the new database has the
                            // Acc_LocalSetting table; without it this step is skipped and no error
                            // is added.
                            var tables = await SqlServerTableInformation.GetAllAsync(newContextGuid.ToString().GetSqlConnectionString(),
                                new[] { "Acc_LocalSetting" });
                            if (tables?.Any() == true)
                            {
                                // Every transfer flag is switched on for a new fiscal year.
                                var transferSettings = new TransferSettings
                                {
                                    AghsatM = true,
                                    AghsatSh = true,
                                    AnbarGardani = true,
                                    CheckedSave = true,
                                    ChequeMOperation = true,
                                    ChequeShOperation = true,
                                    CusGroup = true,
                                    CusTitle = true,
                                    CustomerCard = true,
                                    CustomerMotefareghe = true,
                                    Customers = true,
                                    DasteCheck = true,
                                    Decimal = true,
                                    DecimalUpdate = true,
                                    Depot = true,
                                    DepotTransfer = true,
                                    Desc = true,
                                    HesabGroup = true,
                                    HesabType = true,
                                    Kol = true,
                                    Log = true,
                                    Lottery = true,
                                    LotteryScore = true,
                                    Moein = true,
                                    MoeinTafsliGroupRelation = true,
                                    OrderBackBuy = true,
                                    OrderBackSell = true,
                                    OrderBuy = true,
                                    OrderSell = true,
                                    OrderService = true,
                                    OrderZayeat = true,
                                    Pardakht = true,
                                    PishFactor = true,
                                    PrdGroup = true,
                                    PrdSerials = true,
                                    PrdVahed = true,
                                    Product = true,
                                    ProductList = true,
                                    Reception = true,
                                    Resid = true,
                                    Sanad = true,
                                    Sanads = true,
                                    Service = true,
                                    ServiceGroup = true,
                                    ServiceVahed = true,
                                    Settings = true,
                                    TableRelationShip = true,
                                    Tafsil = true,
                                    TafsilGroup = true,
                                    TafsilList = true,
                                    User = true,
                                    Vam = true,
                                    VisitorArea = true,
                                    Tolid = true,
                                    TolidFormula = true
                                };
                                
                                // The settings are stored as text under the key
                                // "Acc_TranferSettings", on the connection string resolved from
                                // the new context Guid.
                                ret.AddReturnedValue(await LocalSettingPersistenceRepository.SaveAsync(newContextGuid.ToString(),
                                    newContextGuid.ToString().GetSqlConnectionString(), "Acc_TranferSettings", transferSettings.ToString()));
                            }
                        }
                        // This runs even when InitCacheAsync added an error; on any error the
                        // fiscal year is not registered, the error is shown and the dialog stays
                        // open.
                        ret.AddReturnedValue(await clsData.RunScriptOnTransferAsync(newContextGuid.ToString(), res.ConnectionString, true));
                        if (ret.HasError) return;
                        
                        // The registry entry reuses the generated database name as its display
                        // name; for i = 3 both are "Telvebex3".
                        var item = new SqlMaliYears
                        {
                            ConnectionString = res.ConnectionString,
                            CreateTime = DateTime.Now,
                            Guid = newContextGuid,
                            MaliYearName = $"{"Telvebex" + i}",
                            ST = true,
                            TypeApp = ENSource.Accounting
                        };
                        // Adding to the list comes before SaveTOfile so that the saved file
                        // includes the new year.
                        SqlListMaliYears.ListMaliYearsInstance.MaliYear.Add(item);
                        SqlListMaliYears.ListMaliYearsInstance.SaveTOfile();

                        // Looked up again so SelectdItem points at the registry's entry; the
                        // return then lets finally close the dialog with OK.
                        SelectdItem = SqlListMaliYears.ListMaliYearsInstance.SelectMaliyears(item.Guid);

                        return;
                    }
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Putting the exception into ret makes finally show it instead of closing the
                // dialog.
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // The awaits can outlast the form, so controls are touched only while it is not
                // disposed.
                if (!IsDisposed)
                {
                    // Both buttons are re-enabled before any error is shown, so the user can retry
                    // or pick an existing year.
                    lblCreate.Enabled = lblSelectMaliYear.Enabled = true;
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ایجاد بانک اطلاعاتی");
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        internal DataGridViewCheckBoxColumn StatuseDataGridViewCheckBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn1;
        internal DataGridViewTextBoxColumn AccountDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn2;
        internal DataGridViewCheckBoxColumn StatusDataGridViewCheckBoxColumn;
        internal DataGridViewTextBoxColumn DataGridViewTextBoxColumn3;
        internal DataGridViewCheckBoxColumn DataGridViewCheckBoxColumn1;
        internal PanelEx PanelEx1;
        internal DataGridViewTextBoxColumn NameDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn AccountFirstDataGridViewTextBoxColumn;
        internal DataGridViewCheckBoxColumn StatusDataGridViewCheckBoxColumn1;
        internal DataGridViewTextBoxColumn DescriptionDataGridViewTextBoxColumn;
        internal DataGridViewCheckBoxColumn ManfiDataGridViewCheckBoxColumn;
        /// <summary>
        /// Container that owns MaliYearbinding; Dispose releases it before calling the base.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DataGridViewTextBoxColumn moeinGuidDataGridViewTextBoxColumn;
        internal PanelEx panelEx3;
        private TextBox txtConnection;
        private ComboBox cmbMaliYear;
        private Label label1;
        private Label lblSelectMaliYear;
        /// <summary>
        /// Sits between cmbMaliYear and the list; BindingDataAsync only sets its DataSource.
        /// </summary>
        private BindingSource MaliYearbinding;
        private Label lblCreate;

        /// <summary>
        /// Builds the layout: the combo, the connection text box and the two clickable labels used
        /// as buttons, with the combo's DataSource pointed at MaliYearbinding. It also wires the
        /// three event handlers, so it must run before BindingDataAsync binds the list.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.DataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.AccountDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            this.DataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.StatusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            this.DataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.DataGridViewCheckBoxColumn1 = new DataGridViewCheckBoxColumn();
            this.PanelEx1 = new PanelEx();
            this.panelEx3 = new PanelEx();
            this.txtConnection = new TextBox();
            this.cmbMaliYear = new ComboBox();
            this.MaliYearbinding = new BindingSource(this.components);
            this.label1 = new Label();
            this.lblSelectMaliYear = new Label();
            this.lblCreate = new Label();
            this.PanelEx1.SuspendLayout();
            this.panelEx3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.MaliYearbinding).BeginInit();
            this.SuspendLayout();
            // 
            // DataGridViewTextBoxColumn1
            // 
            this.DataGridViewTextBoxColumn1.DataPropertyName = "Name";
            this.DataGridViewTextBoxColumn1.HeaderText = "نام";
            this.DataGridViewTextBoxColumn1.Name = "DataGridViewTextBoxColumn1";
            this.DataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // AccountDataGridViewTextBoxColumn
            // 
            this.AccountDataGridViewTextBoxColumn.DataPropertyName = "Account";
            this.AccountDataGridViewTextBoxColumn.HeaderText = "حساب فعلی";
            this.AccountDataGridViewTextBoxColumn.Name = "AccountDataGridViewTextBoxColumn";
            this.AccountDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DataGridViewTextBoxColumn2
            // 
            this.DataGridViewTextBoxColumn2.DataPropertyName = "Account_First";
            this.DataGridViewTextBoxColumn2.HeaderText = "حساب اول دوره";
            this.DataGridViewTextBoxColumn2.Name = "DataGridViewTextBoxColumn2";
            this.DataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // StatusDataGridViewCheckBoxColumn
            // 
            this.StatusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.StatusDataGridViewCheckBoxColumn.HeaderText = "وضعیت";
            this.StatusDataGridViewCheckBoxColumn.Name = "StatusDataGridViewCheckBoxColumn";
            this.StatusDataGridViewCheckBoxColumn.ReadOnly = true;
            this.StatusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // DataGridViewTextBoxColumn3
            // 
            this.DataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.DataGridViewTextBoxColumn3.DataPropertyName = "Description";
            this.DataGridViewTextBoxColumn3.HeaderText = "توضیحات";
            this.DataGridViewTextBoxColumn3.Name = "DataGridViewTextBoxColumn3";
            this.DataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // DataGridViewCheckBoxColumn1
            // 
            this.DataGridViewCheckBoxColumn1.DataPropertyName = "Manfi";
            this.DataGridViewCheckBoxColumn1.HeaderText = "Manfi";
            this.DataGridViewCheckBoxColumn1.Name = "DataGridViewCheckBoxColumn1";
            this.DataGridViewCheckBoxColumn1.ReadOnly = true;
            this.DataGridViewCheckBoxColumn1.Visible = false;
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.lblCreate);
            this.PanelEx1.Controls.Add(this.panelEx3);
            this.PanelEx1.Controls.Add(this.lblSelectMaliYear);
            this.PanelEx1.DisabledBackColor = Color.Empty;
            this.PanelEx1.Dock = DockStyle.Fill;
            this.PanelEx1.Location = new Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new Size(321, 182);
            this.PanelEx1.Style.Alignment = StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 11;
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = SystemColors.Control;
            this.panelEx3.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelEx3.Controls.Add(this.txtConnection);
            this.panelEx3.Controls.Add(this.cmbMaliYear);
            this.panelEx3.Controls.Add(this.label1);
            this.panelEx3.DisabledBackColor = Color.Empty;
            this.panelEx3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx3.Location = new Point(0, 0);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new Size(321, 125);
            this.panelEx3.Style.Alignment = StringAlignment.Center;
            this.panelEx3.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            this.panelEx3.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            this.panelEx3.Style.Border = eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelEx3.Style.BorderWidth = 5;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelEx3.Style.GradientAngle = 90;
            this.panelEx3.TabIndex = 54;
            // 
            // txtConnection
            // 
            this.txtConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtConnection.Enabled = false;
            this.txtConnection.Location = new Point(13, 54);
            this.txtConnection.Multiline = true;
            this.txtConnection.Name = "txtConnection";
            this.txtConnection.ScrollBars = ScrollBars.Vertical;
            this.txtConnection.Size = new Size(298, 63);
            this.txtConnection.TabIndex = 7;
            // 
            // cmbMaliYear
            // 
            this.cmbMaliYear.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbMaliYear.Cursor = Cursors.Hand;
            this.cmbMaliYear.DataSource = this.MaliYearbinding;
            this.cmbMaliYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMaliYear.FormattingEnabled = true;
            this.cmbMaliYear.Location = new Point(12, 27);
            this.cmbMaliYear.Name = "cmbMaliYear";
            this.cmbMaliYear.Size = new Size(299, 21);
            this.cmbMaliYear.TabIndex = 5;
            this.cmbMaliYear.SelectedIndexChanged += new EventHandler(this.cmbMaliYear_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.ForeColor = Color.FromArgb(65, 81, 220);
            this.label1.Location = new Point(123, 11);
            this.label1.Name = "label1";
            this.label1.Size = new Size(191, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "لطفا سال مالی خود را انتخاب نمایید";
            // 
            // lblSelectMaliYear
            // 
            this.lblSelectMaliYear.BackColor = Color.FromArgb(0, 0, 192);
            this.lblSelectMaliYear.Cursor = Cursors.Hand;
            this.lblSelectMaliYear.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblSelectMaliYear.ForeColor = Color.White;
            this.lblSelectMaliYear.Location = new Point(168, 128);
            this.lblSelectMaliYear.Margin = new Padding(4, 0, 4, 0);
            this.lblSelectMaliYear.Name = "lblSelectMaliYear";
            this.lblSelectMaliYear.Size = new Size(149, 49);
            this.lblSelectMaliYear.TabIndex = 7;
            this.lblSelectMaliYear.Text = "انتخاب سال مالی";
            this.lblSelectMaliYear.TextAlign = ContentAlignment.MiddleCenter;
            this.lblSelectMaliYear.Click += new EventHandler(this.lblSelectMaliYear_Click);
            // 
            // lblCreate
            // 
            this.lblCreate.BackColor = Color.FromArgb(0, 0, 192);
            this.lblCreate.Cursor = Cursors.Hand;
            this.lblCreate.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblCreate.ForeColor = Color.White;
            this.lblCreate.Location = new Point(4, 128);
            this.lblCreate.Margin = new Padding(4, 0, 4, 0);
            this.lblCreate.Name = "lblCreate";
            this.lblCreate.Size = new Size(159, 49);
            this.lblCreate.TabIndex = 61;
            this.lblCreate.Text = "ایجاد سال مالی";
            this.lblCreate.TextAlign = ContentAlignment.MiddleCenter;
            this.lblCreate.Click += new EventHandler(this.lblCreate_Click);
            // 
            // FrmValidMaliYear
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(321, 182);
            this.Controls.Add(this.PanelEx1);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmValidMaliYear";
            this.RightToLeft = RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "انتخاب سال مالی";
            this.PanelEx1.ResumeLayout(false);
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.MaliYearbinding).EndInit();
            this.ResumeLayout(false);
        }
    }
}
