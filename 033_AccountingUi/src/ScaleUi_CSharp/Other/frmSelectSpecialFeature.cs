/*
 * Offers a small right-to-left menu panel of large buttons, each opening another tool form and
 * passing on this form's ContextGuid. The constructor reads the Default connection string once,
 * and the SQL button hands it to frmShowQueries with ENSource.ResourceManagement. The
 * received-invoice and access-level forms open modeless with this form as owner, while the SQL
 * form opens modal. Escape, the X button and closing all end in Dispose(true), guarded by
 * _IsDisposed.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.Cache;
using FormCustom.BackUp.Forms.SqlQuery;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities;
using Serilog;

namespace ScaleUi_CSharp.Other
{
    public class frmSelectSpecialFeature : CacheBaseForm
    {
        bool _IsDisposed;
        /// <summary>
        /// Null if reading the configuration failed in the constructor, and passed on to the query
        /// form as it is.
        /// </summary>
        readonly string connectionString;
        private System.ComponentModel.IContainer components;
        internal PanelEx PanelEx1;
        internal ButtonX BTN_TimeCheckEnableScale;
        internal ButtonX BTN_AccessLevel;
        internal ButtonX BTN_Close;
        internal ButtonX Btn_JamandehFactor;
        internal ItemContainer ItemContainer1;
        internal ButtonX btnSqlQuery;
        public frmSelectSpecialFeature(string contextGuid) : base(contextGuid)
        {
            if (_IsDisposed) return;
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent, so a failure here is logged while the buttons
                // still exist, with connectionString left null.
                connectionString = ScaleInitializer.ServiceProvider.GetService<IConfiguration>()
                    .GetConnectionString("Default");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTN_Close_Click(object sender, EventArgs e)
        {
            if (_IsDisposed) return;
            try
            {


                Close();

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }



        private void Btn_JamandehFactor_Click(object sender, EventArgs e)
        {
            if (_IsDisposed) return;
            try
            {
                // Show with an owner keeps the new form above this one without blocking it, so
                // several can be open at once.
                frmReciveJaFactor objfrmCalmenia = new frmReciveJaFactor(ContextGuid);
                objfrmCalmenia.Show(this);

            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSelectSpecialFeature_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        private void BTN_AccessLevel_Click(object sender, EventArgs e)
        {
            if (_IsDisposed) return;
            try
            {
                frmAccessLevel objAccess = new frmAccessLevel(ContextGuid);
                objAccess.Show(this);

            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTN_TimeCheckEnableScale_Click(object sender, EventArgs e)
        {
            if (_IsDisposed) return;

        }

        private void btnSqlQuery_Click(object sender, EventArgs e)
        {
            if (_IsDisposed) return;
            try
            {

                frmShowQueries objfrmShowQueries = new frmShowQueries(ContextGuid, connectionString,ENSource.ResourceManagement);
                // Modal: this menu waits until the query form closes.
                objfrmShowQueries.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void frmSelectSpecialFeature_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// True once either the base control or this form's own flag says the form is disposed.
        /// </summary>
        public new bool IsDisposed
        {
            get { return base.IsDisposed || _IsDisposed; }
        }

        /// <summary>
        /// Setting the flag before releasing anything means the FormClosed call and any later
        /// framework call dispose only once. Exceptions are logged and swallowed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            try
            {
                if (_IsDisposed) return;
                _IsDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void InitializeComponent()
        {
            PanelEx1 = new PanelEx();
            BTN_TimeCheckEnableScale = new ButtonX();
            BTN_AccessLevel = new ButtonX();
            BTN_Close = new ButtonX();
            btnSqlQuery = new ButtonX();
            Btn_JamandehFactor = new ButtonX();
            ItemContainer1 = new ItemContainer();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTN_TimeCheckEnableScale);
            PanelEx1.Controls.Add(BTN_AccessLevel);
            PanelEx1.Controls.Add(BTN_Close);
            PanelEx1.Controls.Add(btnSqlQuery);
            PanelEx1.Controls.Add(Btn_JamandehFactor);
            PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            PanelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            PanelEx1.Location = new System.Drawing.Point(-7, -3);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new System.Drawing.Size(540, 149);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 1;
            // 
            // BTN_TimeCheckEnableScale
            // 
            BTN_TimeCheckEnableScale.AccessibleRole = AccessibleRole.PushButton;
            BTN_TimeCheckEnableScale.ColorTable = eButtonColor.BlueWithBackground;
            BTN_TimeCheckEnableScale.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            BTN_TimeCheckEnableScale.Image = AccountingUi.Properties.Resources.NoSignal;
            BTN_TimeCheckEnableScale.ImagePosition = eImagePosition.Top;
            BTN_TimeCheckEnableScale.Location = new System.Drawing.Point(49, 29);
            BTN_TimeCheckEnableScale.Name = "BTN_TimeCheckEnableScale";
            BTN_TimeCheckEnableScale.Shape = new RoundRectangleShapeDescriptor(6);
            BTN_TimeCheckEnableScale.Size = new System.Drawing.Size(105, 114);
            BTN_TimeCheckEnableScale.Style = eDotNetBarStyle.StyleManagerControlled;
            BTN_TimeCheckEnableScale.TabIndex = 3;
            BTN_TimeCheckEnableScale.Text = "تعیین زمانبندی  برای چک کردن ترازوی فعال";
            BTN_TimeCheckEnableScale.Click += new EventHandler(BTN_TimeCheckEnableScale_Click);
            // 
            // BTN_AccessLevel
            // 
            BTN_AccessLevel.AccessibleRole = AccessibleRole.PushButton;
            BTN_AccessLevel.ColorTable = eButtonColor.BlueWithBackground;
            BTN_AccessLevel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            BTN_AccessLevel.Image = AccountingUi.Properties.Resources.AccLevel;
            BTN_AccessLevel.ImagePosition = eImagePosition.Top;
            BTN_AccessLevel.Location = new System.Drawing.Point(164, 29);
            BTN_AccessLevel.Name = "BTN_AccessLevel";
            BTN_AccessLevel.Shape = new RoundRectangleShapeDescriptor(6);
            BTN_AccessLevel.Size = new System.Drawing.Size(105, 114);
            BTN_AccessLevel.Style = eDotNetBarStyle.StyleManagerControlled;
            BTN_AccessLevel.TabIndex = 2;
            BTN_AccessLevel.Text = "تعیین سطوح دسترسی";
            BTN_AccessLevel.Click += new EventHandler(BTN_AccessLevel_Click);
            // 
            // BTN_Close
            // 
            BTN_Close.AccessibleRole = AccessibleRole.PushButton;
            BTN_Close.ColorTable = eButtonColor.BlueWithBackground;
            BTN_Close.Location = new System.Drawing.Point(511, 3);
            BTN_Close.Name = "BTN_Close";
            BTN_Close.Shape = new EllipticalShapeDescriptor();
            BTN_Close.Size = new System.Drawing.Size(26, 21);
            BTN_Close.Style = eDotNetBarStyle.StyleManagerControlled;
            BTN_Close.TabIndex = 1;
            BTN_Close.Text = "X";
            BTN_Close.Click += new EventHandler(BTN_Close_Click);
            // 
            // btnSqlQuery
            // 
            btnSqlQuery.AccessibleRole = AccessibleRole.PushButton;
            btnSqlQuery.ColorTable = eButtonColor.BlueWithBackground;
            btnSqlQuery.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnSqlQuery.Image = AccountingUi.Properties.Resources.iconfinder_Sql_file_database_extension_data_3876341;
            btnSqlQuery.ImagePosition = eImagePosition.Top;
            btnSqlQuery.Location = new System.Drawing.Point(394, 29);
            btnSqlQuery.Name = "btnSqlQuery";
            btnSqlQuery.Shape = new RoundRectangleShapeDescriptor(6);
            btnSqlQuery.Size = new System.Drawing.Size(105, 114);
            btnSqlQuery.Style = eDotNetBarStyle.StyleManagerControlled;
            btnSqlQuery.TabIndex = 0;
            btnSqlQuery.Text = "دستورات SQL";
            btnSqlQuery.Click += new EventHandler(btnSqlQuery_Click);
            // 
            // Btn_JamandehFactor
            // 
            Btn_JamandehFactor.AccessibleRole = AccessibleRole.PushButton;
            Btn_JamandehFactor.ColorTable = eButtonColor.BlueWithBackground;
            Btn_JamandehFactor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            Btn_JamandehFactor.Image = AccountingUi.Properties.Resources.invoice;
            Btn_JamandehFactor.ImagePosition = eImagePosition.Top;
            Btn_JamandehFactor.Location = new System.Drawing.Point(279, 29);
            Btn_JamandehFactor.Name = "Btn_JamandehFactor";
            Btn_JamandehFactor.Shape = new RoundRectangleShapeDescriptor(6);
            Btn_JamandehFactor.Size = new System.Drawing.Size(105, 114);
            Btn_JamandehFactor.Style = eDotNetBarStyle.StyleManagerControlled;
            Btn_JamandehFactor.TabIndex = 0;
            Btn_JamandehFactor.Text = "دریافت فاکتورهای جا مانده از ترازوی کارین";
            Btn_JamandehFactor.Click += new EventHandler(Btn_JamandehFactor_Click);
            // 
            // ItemContainer1
            // 
            ItemContainer1.Text = "";
            ItemContainer1.LayoutOrientation = eOrientation.Vertical;
            ItemContainer1.Name = "ItemContainer1";
            ItemContainer1.TitleMouseOverStyle.CornerType = eCornerType.Square;
            ItemContainer1.TitleStyle.CornerType = eCornerType.Square;
            // 
            // frmSelectSpecialFeature
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(533, 143);
            ControlBox = false;
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSelectSpecialFeature";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += new FormClosedEventHandler(frmSelectSpecialFeature_FormClosed);
            KeyDown += new KeyEventHandler(frmSelectSpecialFeature_KeyDown);
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
