/*
 * Builds a page of on/off toggles that chooses which kinds of records are copied into the next
 * financial period, and writes each toggle's state straight into the shared
 * TransferMaliYearConfig.Instance flags. Every toggle's CheckedChanged handler stores its own flag
 * first. Many handlers then switch on the toggles that the chosen item depends on. Assigning
 * Checked runs the target toggle's own handler when its value changes, so one click can turn on a
 * whole chain of dependencies. Only switching on cascades; switching a toggle off just stores
 * false and leaves every other toggle as it is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom.ExtendedControls;
using Serilog;

namespace AccountingUi.TransferMali
{
    /// <summary>
    /// The toggles are not loaded from TransferMaliYearConfig when the page opens, so a config flag
    /// keeps whatever value it already had until its toggle changes.
    /// </summary>
    public class frm18_SelectEntities : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private Label label1;
        private Panel panel1;
        private CustomeToggleButton chbChequeSh;
        private Label label2;
        private CustomeToggleButton chbMoeinTafsilRelation;
        private CustomeToggleButton chbProductVahed;
        private CustomeToggleButton chbCustomerGroup;
        private CustomeToggleButton chbChequeBook;
        private CustomeToggleButton chbTafsilGroup;
        private CustomeToggleButton chbProductGroup;
        private CustomeToggleButton chbDesc;
        private CustomeToggleButton chbKol;
        private CustomeToggleButton chbSettings;
        private CustomeToggleButton chbDecimal;
        private Label label31;
        private Label label19;
        private Label label30;
        private Label label10;
        private Label label29;
        private Label label18;
        private Label label7;
        private Label label28;
        private Label label17;
        private Label label4;
        private CustomeToggleButton chbCustomerCard;
        private CustomeToggleButton chbProduct;
        private CustomeToggleButton chbCustomerTitle;
        private CustomeToggleButton chbCustomerSelected;
        private CustomeToggleButton chbTafsil;
        private CustomeToggleButton chbCashier;
        private CustomeToggleButton chbTolidFormula;
        private CustomeToggleButton chbHesabGroup;
        private CustomeToggleButton chbAghsatM;
        private CustomeToggleButton chbChequeM;
        private Label label27;
        private Label label16;
        private Label label26;
        private Label label9;
        private Label label25;
        private Label label15;
        private Label label6;
        private Label label24;
        private Label label14;
        private Label label3;
        private CustomeToggleButton chbVisitorArea;
        private CustomeToggleButton chbDepots;
        private Label label23;
        private Label label13;
        private CustomeToggleButton chbCustomers;
        private CustomeToggleButton chbMoein;
        private CustomeToggleButton chbProductSelected;
        private Label label22;
        private CustomeToggleButton chbUsers;
        private Label label21;
        private Label label8;
        private Label label12;
        private CustomeToggleButton chbHesabType;
        private CustomeToggleButton chbShortCut;
        private CustomeToggleButton chbAghsatSh;
        private Label label20;
        private Label label5;
        private Label label11;
        private CustomeToggleButton chbChequeKharjShode;
        private Label label32;
        private CustomeToggleButton chbWage;
        private CustomeToggleButton chbFileInfo;
        private Label label34;
        private Label label33;
        private CustomeToggleButton chbCustomerRole;
        private Label label35;
        private CustomeToggleButton chbReports;
        private Label label36;

        /// <summary>
        /// The context key is passed straight to the cache base form; the page adds no state of its
        /// own beyond the controls.
        /// </summary>
        public frm18_SelectEntities(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
            // The page is marked valid from the start and no handler changes this, so the user may
            // move on with any combination of toggles, including none.
            DataIsValid = true;
        }

        /// <summary>
        /// Bound to chbChequeSh in InitializeComponent, despite its name, and stores the ChequeSh
        /// flag.
        /// </summary>
        private void chbSanadEftetah_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The flag is written before the cascade, so the dependent handlers that follow
                // also see this choice already stored.
                TransferMaliYearConfig.Instance.ChequeSh = chbChequeSh.Checked;
                if (chbChequeSh.Checked)
                {
                    // The right-hand assignment runs first. Turning Cashier on checks Users, then
                    // Tafsil, which chains through TafsilGroup, Moein, Kol, HesabGroup and
                    // HesabType. Users then checks CustomerGroup, whose TafsilGroup is already on,
                    // so nothing more fires. When control returns here, Tafsil is already true, so
                    // its assignment changes nothing and raises no second event.
                    chbTafsil.Checked = chbCashier.Checked = true;
                }
            }
            catch (Exception exception)
            {
                // A failure anywhere in the cascade is logged and swallowed, so toggles already
                // switched on stay on and their flags stay written.
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same dependencies as chbChequeSh: Tafsil and Cashier, with Cashier pulling in Users and
        /// the account hierarchy.
        /// </summary>
        private void chbChequeM_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.ChequeM = chbChequeM.Checked;
                if (chbChequeM.Checked)
                {
                    chbTafsil.Checked = chbCashier.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Needs both Tafsil and Product; Product in turn switches on Depots, ProductGroup and
        /// ProductVahed.
        /// </summary>
        private void chbTolidFormula_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.TolidFormula = chbTolidFormula.Checked;
                if (chbTolidFormula.Checked)
                {
                    chbTafsil.Checked = chbProduct.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Turns on Product, Users and Cashier; Cashier's own handler would also have turned on
        /// Users, so that second assignment is already true and raises nothing.
        /// </summary>
        private void chbProductSelected_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.ProductSelected = chbProductSelected.Checked;
                if (chbProductSelected.Checked)
                {
                    chbProduct.Checked = chbUsers.Checked = chbCashier.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void chbCustomerSelected_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // This toggle stores the TafsilSelected flag, not a flag named after the toggle.
                TransferMaliYearConfig.Instance.TafsilSelected = chbCustomerSelected.Checked;
                if (chbCustomerSelected.Checked)
                {
                    // Checking Customers also pulls in CustomerGroup, CustomerTitle, VisitorArea
                    // and CustomerRole before Users, Cashier and Tafsil are set.
                    chbCustomers.Checked = chbUsers.Checked = chbCashier.Checked = chbTafsil.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Needs only Tafsil, which in turn brings in the account-group chain down to HesabType.
        /// </summary>
        private void chbChequeBook_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.ChequeBook = chbChequeBook.Checked;
                if (chbChequeBook.Checked)
                {
                    chbTafsil.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Turns on Tafsil, Moein, Users and Cashier. Most of these end up on via Cashier → Users →
        /// Tafsil before the outer assignments run.
        /// </summary>
        private void chbAghsatSh_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.AghsatSh = chbAghsatSh.Checked;
                if (chbAghsatSh.Checked)
                {
                    chbTafsil.Checked = chbMoein.Checked = chbUsers.Checked = chbCashier.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same dependencies as chbAghsatSh.
        /// </summary>
        private void chbAghsatM_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.AghsatM = chbAghsatM.Checked;
                if (chbAghsatM.Checked)
                {
                    chbTafsil.Checked = chbMoein.Checked = chbUsers.Checked = chbCashier.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Tafsil and CustomerGroup both lead to TafsilGroup, so whichever runs first triggers the
        /// Moein chain and the other finds it already on.
        /// </summary>
        private void chbUsers_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.User = chbUsers.Checked;
                if (chbUsers.Checked)
                {
                    chbTafsil.Checked = chbCustomerGroup.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        /// <summary>
        /// Cashier depends only on Users; Users supplies the rest of the chain.
        /// </summary>
        private void chbCashier_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Cashier = chbCashier.Checked;
                if (chbCashier.Checked)
                {
                    chbUsers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Depots, ProductGroup and ProductVahed only store their own flags, so the cascade stops
        /// after these three.
        /// </summary>
        private void chbProduct_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Product = chbProduct.Checked;
                if (chbProduct.Checked)
                {
                    chbDepots.Checked = chbProductGroup.Checked = chbProductVahed.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// CustomerTitle, VisitorArea and CustomerRole are leaf toggles, while Tafsil and
        /// CustomerGroup continue down the account hierarchy.
        /// </summary>
        private void chbCustomers_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Customer = chbCustomers.Checked;
                if (chbCustomers.Checked)
                {
                    chbTafsil.Checked = chbCustomerGroup.Checked = chbCustomerTitle.Checked = chbVisitorArea.Checked = chbCustomerRole.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Links customer groups into the account hierarchy via TafsilGroup → Moein → Kol →
        /// HesabGroup → HesabType.
        /// </summary>
        private void chbCustomerGroup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.CustomerGroup = chbCustomerGroup.Checked;
                if (chbCustomerGroup.Checked)
                {
                    chbTafsilGroup.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Bottom of the account hierarchy chain: HesabGroup needs HesabType, which stores its flag
        /// and stops.
        /// </summary>
        private void chbHesabGroup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.HesabGroup = chbHesabGroup.Checked;
                if (chbHesabGroup.Checked)
                {
                    chbHesabType.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Kol → HesabGroup → HesabType; the chain only runs downward, so checking Kol never turns
        /// on Moein or Tafsil.
        /// </summary>
        private void chbKol_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Kol = chbKol.Checked;
                if (chbKol.Checked)
                {
                    chbHesabGroup.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Moein needs Kol, so checking Moein alone ends with Kol, HesabGroup and HesabType also
        /// on.
        /// </summary>
        private void chbMoein_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Moein = chbMoein.Checked;
                if (chbMoein.Checked)
                {
                    chbKol.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Tafsil → TafsilGroup → Moein → Kol → HesabGroup → HesabType, which gives six flags set
        /// by one click.
        /// </summary>
        private void chbTafsil_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.Tafsil = chbTafsil.Checked;
                if (chbTafsil.Checked)
                {
                    chbTafsilGroup.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// CustomerCard needs Customers, which brings in every customer-related toggle and the
        /// account chain.
        /// </summary>
        private void chbCustomerCard_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.CustomerCard = chbCustomerCard.Checked;
                if (chbCustomerCard.Checked)
                {
                    chbCustomers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// TafsilGroup needs Moein, and no handler turns Tafsil back on from here, so the chain has
        /// no cycle and always ends.
        /// </summary>
        private void chbTafsilGroup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.TafsilGroup = chbTafsilGroup.Checked;
                if (chbTafsilGroup.Checked)
                {
                    chbMoein.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// TafsilGroup already checks Moein, so the second assignment finds it on and raises
        /// nothing.
        /// </summary>
        private void chbMoeinTafsilRelation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                TransferMaliYearConfig.Instance.MoeinTafsilRelation = chbMoeinTafsilRelation.Checked;
                if (chbMoeinTafsilRelation.Checked)
                {
                    chbTafsilGroup.Checked = chbMoein.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// This and every handler below have no dependencies and no try/catch; they only copy the
        /// toggle state into the matching config flag.
        /// </summary>
        private void chbDecimal_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Decimal = chbDecimal.Checked;
        }

        private void chbShortCut_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.ShortCut = chbShortCut.Checked;
        }

        private void chbDesc_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Desc = chbDesc.Checked;
        }

        private void chbSettings_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Setting = chbSettings.Checked;
        }

        private void chbProductGroup_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.ProductGroup = chbProductGroup.Checked;
        }

        private void chbDepots_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Depot = chbDepots.Checked;
        }

        private void chbProductVahed_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.ProductVahed = chbProductVahed.Checked;
        }

        private void chbCustomerTitle_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.CustomerTitle = chbCustomerTitle.Checked;
        }

        private void chbHesabType_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.HesabType = chbHesabType.Checked;
        }

        private void chbVisitorArea_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.VisitorArea = chbVisitorArea.Checked;
        }

        /// <summary>
        /// Stores ChequeKharjShode; no other toggle depends on it or is turned on by it.
        /// </summary>
        private void chbChequeKharjShode_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.ChequeKharjShode = chbChequeKharjShode.Checked;
        }

        private void chbFileInfo_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.FileInfo = chbFileInfo.Checked;
        }

        private void chbWage_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Wage = chbWage.Checked;
        }

        private void chbCustomerRole_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.CustomerRole = chbCustomerRole.Checked;
        }

        /// <summary>
        /// Stores the Reports flag only.
        /// </summary>
        private void chbReports_CheckedChanged(object sender, EventArgs e)
        {
            TransferMaliYearConfig.Instance.Reports = chbReports.Checked;
        }

        /// <summary>
        /// Disposes the designer container, if any, before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the panel and wires each toggle to its handler. Toggles sit in three columns, at
        /// x 523, 328 and 126, on rows 30 pixels apart, with each label placed to the left of its
        /// toggle. Handlers are attached during construction, while every toggle is still off, so
        /// no cascade runs until the user clicks.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.panel1 = new Panel();
            this.chbMoeinTafsilRelation = new CustomeToggleButton();
            this.chbProductVahed = new CustomeToggleButton();
            this.chbCustomerGroup = new CustomeToggleButton();
            this.chbChequeBook = new CustomeToggleButton();
            this.chbTafsilGroup = new CustomeToggleButton();
            this.chbProductGroup = new CustomeToggleButton();
            this.chbDesc = new CustomeToggleButton();
            this.chbKol = new CustomeToggleButton();
            this.chbSettings = new CustomeToggleButton();
            this.chbChequeKharjShode = new CustomeToggleButton();
            this.chbWage = new CustomeToggleButton();
            this.chbFileInfo = new CustomeToggleButton();
            this.chbCustomerRole = new CustomeToggleButton();
            this.chbDecimal = new CustomeToggleButton();
            this.label31 = new Label();
            this.label19 = new Label();
            this.label30 = new Label();
            this.label10 = new Label();
            this.label29 = new Label();
            this.label18 = new Label();
            this.label7 = new Label();
            this.label28 = new Label();
            this.label34 = new Label();
            this.label32 = new Label();
            this.label33 = new Label();
            this.label35 = new Label();
            this.label17 = new Label();
            this.label4 = new Label();
            this.chbCustomerCard = new CustomeToggleButton();
            this.chbProduct = new CustomeToggleButton();
            this.chbCustomerTitle = new CustomeToggleButton();
            this.chbCustomerSelected = new CustomeToggleButton();
            this.chbTafsil = new CustomeToggleButton();
            this.chbCashier = new CustomeToggleButton();
            this.chbTolidFormula = new CustomeToggleButton();
            this.chbHesabGroup = new CustomeToggleButton();
            this.chbAghsatM = new CustomeToggleButton();
            this.chbChequeM = new CustomeToggleButton();
            this.label27 = new Label();
            this.label16 = new Label();
            this.label26 = new Label();
            this.label9 = new Label();
            this.label25 = new Label();
            this.label15 = new Label();
            this.label6 = new Label();
            this.label24 = new Label();
            this.label14 = new Label();
            this.label3 = new Label();
            this.chbVisitorArea = new CustomeToggleButton();
            this.chbDepots = new CustomeToggleButton();
            this.label23 = new Label();
            this.label13 = new Label();
            this.chbCustomers = new CustomeToggleButton();
            this.chbMoein = new CustomeToggleButton();
            this.chbProductSelected = new CustomeToggleButton();
            this.label22 = new Label();
            this.chbUsers = new CustomeToggleButton();
            this.label21 = new Label();
            this.label8 = new Label();
            this.label12 = new Label();
            this.chbHesabType = new CustomeToggleButton();
            this.chbShortCut = new CustomeToggleButton();
            this.chbAghsatSh = new CustomeToggleButton();
            this.label20 = new Label();
            this.label5 = new Label();
            this.label11 = new Label();
            this.chbChequeSh = new CustomeToggleButton();
            this.label2 = new Label();
            this.label1 = new Label();
            this.label36 = new Label();
            this.chbReports = new CustomeToggleButton();
            this.panelEx1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(589, 408);
            this.panelEx1.Style.Alignment = StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel1.Controls.Add(this.chbMoeinTafsilRelation);
            this.panel1.Controls.Add(this.chbProductVahed);
            this.panel1.Controls.Add(this.chbCustomerGroup);
            this.panel1.Controls.Add(this.chbChequeBook);
            this.panel1.Controls.Add(this.chbTafsilGroup);
            this.panel1.Controls.Add(this.chbProductGroup);
            this.panel1.Controls.Add(this.chbDesc);
            this.panel1.Controls.Add(this.chbKol);
            this.panel1.Controls.Add(this.chbSettings);
            this.panel1.Controls.Add(this.chbChequeKharjShode);
            this.panel1.Controls.Add(this.chbWage);
            this.panel1.Controls.Add(this.chbFileInfo);
            this.panel1.Controls.Add(this.chbReports);
            this.panel1.Controls.Add(this.chbCustomerRole);
            this.panel1.Controls.Add(this.chbDecimal);
            this.panel1.Controls.Add(this.label31);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.label30);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label29);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label28);
            this.panel1.Controls.Add(this.label34);
            this.panel1.Controls.Add(this.label32);
            this.panel1.Controls.Add(this.label36);
            this.panel1.Controls.Add(this.label33);
            this.panel1.Controls.Add(this.label35);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.chbCustomerCard);
            this.panel1.Controls.Add(this.chbProduct);
            this.panel1.Controls.Add(this.chbCustomerTitle);
            this.panel1.Controls.Add(this.chbCustomerSelected);
            this.panel1.Controls.Add(this.chbTafsil);
            this.panel1.Controls.Add(this.chbCashier);
            this.panel1.Controls.Add(this.chbTolidFormula);
            this.panel1.Controls.Add(this.chbHesabGroup);
            this.panel1.Controls.Add(this.chbAghsatM);
            this.panel1.Controls.Add(this.chbChequeM);
            this.panel1.Controls.Add(this.label27);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.label26);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label25);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.chbVisitorArea);
            this.panel1.Controls.Add(this.chbDepots);
            this.panel1.Controls.Add(this.label23);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.chbCustomers);
            this.panel1.Controls.Add(this.chbMoein);
            this.panel1.Controls.Add(this.chbProductSelected);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.chbUsers);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.chbHesabType);
            this.panel1.Controls.Add(this.chbShortCut);
            this.panel1.Controls.Add(this.chbAghsatSh);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.chbChequeSh);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Location = new Point(3, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(583, 364);
            this.panel1.TabIndex = 20;
            // 
            // chbMoeinTafsilRelation
            // 
            this.chbMoeinTafsilRelation.BackColor = Color.Transparent;
            this.chbMoeinTafsilRelation.Location = new Point(126, 276);
            this.chbMoeinTafsilRelation.Name = "chbMoeinTafsilRelation";
            this.chbMoeinTafsilRelation.OffBackColor = Color.Gray;
            this.chbMoeinTafsilRelation.OfToggleColor = Color.DimGray;
            this.chbMoeinTafsilRelation.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbMoeinTafsilRelation.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbMoeinTafsilRelation.Size = new Size(51, 24);
            this.chbMoeinTafsilRelation.TabIndex = 2;
            this.chbMoeinTafsilRelation.Text = "chbMoeinTafsilRelation";
            this.chbMoeinTafsilRelation.UseVisualStyleBackColor = false;
            this.chbMoeinTafsilRelation.CheckedChanged += new EventHandler(this.chbMoeinTafsilRelation_CheckedChanged);
            // 
            // chbProductVahed
            // 
            this.chbProductVahed.BackColor = Color.Transparent;
            this.chbProductVahed.Location = new Point(126, 155);
            this.chbProductVahed.Name = "chbProductVahed";
            this.chbProductVahed.OffBackColor = Color.Gray;
            this.chbProductVahed.OfToggleColor = Color.DimGray;
            this.chbProductVahed.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbProductVahed.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbProductVahed.Size = new Size(51, 24);
            this.chbProductVahed.TabIndex = 2;
            this.chbProductVahed.Text = "chbProductVahed";
            this.chbProductVahed.UseVisualStyleBackColor = false;
            this.chbProductVahed.CheckedChanged += new EventHandler(this.chbProductVahed_CheckedChanged);
            // 
            // chbCustomerGroup
            // 
            this.chbCustomerGroup.BackColor = Color.Transparent;
            this.chbCustomerGroup.Location = new Point(126, 185);
            this.chbCustomerGroup.Name = "chbCustomerGroup";
            this.chbCustomerGroup.OffBackColor = Color.Gray;
            this.chbCustomerGroup.OfToggleColor = Color.DimGray;
            this.chbCustomerGroup.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomerGroup.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomerGroup.Size = new Size(51, 24);
            this.chbCustomerGroup.TabIndex = 2;
            this.chbCustomerGroup.Text = "chbCustomerGroup";
            this.chbCustomerGroup.UseVisualStyleBackColor = false;
            this.chbCustomerGroup.CheckedChanged += new EventHandler(this.chbCustomerGroup_CheckedChanged);
            // 
            // chbChequeBook
            // 
            this.chbChequeBook.BackColor = Color.Transparent;
            this.chbChequeBook.Location = new Point(126, 64);
            this.chbChequeBook.Name = "chbChequeBook";
            this.chbChequeBook.OffBackColor = Color.Gray;
            this.chbChequeBook.OfToggleColor = Color.DimGray;
            this.chbChequeBook.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbChequeBook.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbChequeBook.Size = new Size(51, 24);
            this.chbChequeBook.TabIndex = 2;
            this.chbChequeBook.Text = "chbChequeBook";
            this.chbChequeBook.UseVisualStyleBackColor = false;
            this.chbChequeBook.CheckedChanged += new EventHandler(this.chbChequeBook_CheckedChanged);
            // 
            // chbTafsilGroup
            // 
            this.chbTafsilGroup.BackColor = Color.Transparent;
            this.chbTafsilGroup.Location = new Point(126, 246);
            this.chbTafsilGroup.Name = "chbTafsilGroup";
            this.chbTafsilGroup.OffBackColor = Color.Gray;
            this.chbTafsilGroup.OfToggleColor = Color.DimGray;
            this.chbTafsilGroup.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbTafsilGroup.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbTafsilGroup.Size = new Size(51, 24);
            this.chbTafsilGroup.TabIndex = 2;
            this.chbTafsilGroup.Text = "chbTafsilGroup";
            this.chbTafsilGroup.UseVisualStyleBackColor = false;
            this.chbTafsilGroup.CheckedChanged += new EventHandler(this.chbTafsilGroup_CheckedChanged);
            // 
            // chbProductGroup
            // 
            this.chbProductGroup.BackColor = Color.Transparent;
            this.chbProductGroup.Location = new Point(126, 125);
            this.chbProductGroup.Name = "chbProductGroup";
            this.chbProductGroup.OffBackColor = Color.Gray;
            this.chbProductGroup.OfToggleColor = Color.DimGray;
            this.chbProductGroup.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbProductGroup.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbProductGroup.Size = new Size(51, 24);
            this.chbProductGroup.TabIndex = 2;
            this.chbProductGroup.Text = "chbProductGroup";
            this.chbProductGroup.UseVisualStyleBackColor = false;
            this.chbProductGroup.CheckedChanged += new EventHandler(this.chbProductGroup_CheckedChanged);
            // 
            // chbDesc
            // 
            this.chbDesc.BackColor = Color.Transparent;
            this.chbDesc.Location = new Point(126, 34);
            this.chbDesc.Name = "chbDesc";
            this.chbDesc.OffBackColor = Color.Gray;
            this.chbDesc.OfToggleColor = Color.DimGray;
            this.chbDesc.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbDesc.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbDesc.Size = new Size(51, 24);
            this.chbDesc.TabIndex = 2;
            this.chbDesc.Text = "chbDesc";
            this.chbDesc.UseVisualStyleBackColor = false;
            this.chbDesc.CheckedChanged += new EventHandler(this.chbDesc_CheckedChanged);
            // 
            // chbKol
            // 
            this.chbKol.BackColor = Color.Transparent;
            this.chbKol.Location = new Point(126, 216);
            this.chbKol.Name = "chbKol";
            this.chbKol.OffBackColor = Color.Gray;
            this.chbKol.OfToggleColor = Color.DimGray;
            this.chbKol.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbKol.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbKol.Size = new Size(51, 24);
            this.chbKol.TabIndex = 2;
            this.chbKol.Text = "chbKol";
            this.chbKol.UseVisualStyleBackColor = false;
            this.chbKol.CheckedChanged += new EventHandler(this.chbKol_CheckedChanged);
            // 
            // chbSettings
            // 
            this.chbSettings.BackColor = Color.Transparent;
            this.chbSettings.Location = new Point(126, 95);
            this.chbSettings.Name = "chbSettings";
            this.chbSettings.OffBackColor = Color.Gray;
            this.chbSettings.OfToggleColor = Color.DimGray;
            this.chbSettings.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbSettings.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbSettings.Size = new Size(51, 24);
            this.chbSettings.TabIndex = 2;
            this.chbSettings.Text = "chbSettings";
            this.chbSettings.TextAlign = ContentAlignment.MiddleCenter;
            this.chbSettings.UseVisualStyleBackColor = false;
            this.chbSettings.CheckedChanged += new EventHandler(this.chbSettings_CheckedChanged);
            // 
            // chbChequeKharjShode
            // 
            this.chbChequeKharjShode.BackColor = Color.Transparent;
            this.chbChequeKharjShode.Location = new Point(126, 4);
            this.chbChequeKharjShode.Name = "chbChequeKharjShode";
            this.chbChequeKharjShode.OffBackColor = Color.Gray;
            this.chbChequeKharjShode.OfToggleColor = Color.DimGray;
            this.chbChequeKharjShode.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbChequeKharjShode.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbChequeKharjShode.Size = new Size(51, 24);
            this.chbChequeKharjShode.TabIndex = 2;
            this.chbChequeKharjShode.Text = "chbDecimal";
            this.chbChequeKharjShode.UseVisualStyleBackColor = false;
            this.chbChequeKharjShode.CheckedChanged += new EventHandler(this.chbChequeKharjShode_CheckedChanged);
            // 
            // chbWage
            // 
            this.chbWage.BackColor = Color.Transparent;
            this.chbWage.Location = new Point(126, 306);
            this.chbWage.Name = "chbWage";
            this.chbWage.OffBackColor = Color.Gray;
            this.chbWage.OfToggleColor = Color.DimGray;
            this.chbWage.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbWage.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbWage.Size = new Size(51, 24);
            this.chbWage.TabIndex = 2;
            this.chbWage.Text = "chbDecimal";
            this.chbWage.UseVisualStyleBackColor = false;
            this.chbWage.CheckedChanged += new EventHandler(this.chbWage_CheckedChanged);
            // 
            // chbFileInfo
            // 
            this.chbFileInfo.BackColor = Color.Transparent;
            this.chbFileInfo.Location = new Point(328, 306);
            this.chbFileInfo.Name = "chbFileInfo";
            this.chbFileInfo.OffBackColor = Color.Gray;
            this.chbFileInfo.OfToggleColor = Color.DimGray;
            this.chbFileInfo.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbFileInfo.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbFileInfo.Size = new Size(51, 24);
            this.chbFileInfo.TabIndex = 2;
            this.chbFileInfo.Text = "chbDecimal";
            this.chbFileInfo.UseVisualStyleBackColor = false;
            this.chbFileInfo.CheckedChanged += new EventHandler(this.chbFileInfo_CheckedChanged);
            // 
            // chbCustomerRole
            // 
            this.chbCustomerRole.BackColor = Color.Transparent;
            this.chbCustomerRole.Location = new Point(523, 335);
            this.chbCustomerRole.Name = "chbCustomerRole";
            this.chbCustomerRole.OffBackColor = Color.Gray;
            this.chbCustomerRole.OfToggleColor = Color.DimGray;
            this.chbCustomerRole.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomerRole.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomerRole.Size = new Size(51, 24);
            this.chbCustomerRole.TabIndex = 2;
            this.chbCustomerRole.Text = "chbDecimal";
            this.chbCustomerRole.UseVisualStyleBackColor = false;
            this.chbCustomerRole.CheckedChanged += new EventHandler(this.chbCustomerRole_CheckedChanged);
            // 
            // chbDecimal
            // 
            this.chbDecimal.BackColor = Color.Transparent;
            this.chbDecimal.Location = new Point(523, 306);
            this.chbDecimal.Name = "chbDecimal";
            this.chbDecimal.OffBackColor = Color.Gray;
            this.chbDecimal.OfToggleColor = Color.DimGray;
            this.chbDecimal.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbDecimal.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbDecimal.Size = new Size(51, 24);
            this.chbDecimal.TabIndex = 2;
            this.chbDecimal.Text = "chbDecimal";
            this.chbDecimal.UseVisualStyleBackColor = false;
            this.chbDecimal.CheckedChanged += new EventHandler(this.chbDecimal_CheckedChanged);
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label31.Location = new Point(25, 281);
            this.label31.Name = "label31";
            this.label31.Size = new Size(95, 17);
            this.label31.TabIndex = 3;
            this.label31.Text = "رابطه معین و تفصیلی";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label19.Location = new Point(75, 160);
            this.label19.Name = "label19";
            this.label19.Size = new Size(45, 17);
            this.label19.TabIndex = 3;
            this.label19.Text = "واحد کالا";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label30.Location = new Point(58, 190);
            this.label30.Name = "label30";
            this.label30.Size = new Size(62, 17);
            this.label30.TabIndex = 3;
            this.label30.Text = "گروه اشخاص";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label10.Location = new Point(71, 71);
            this.label10.Name = "label10";
            this.label10.Size = new Size(49, 17);
            this.label10.TabIndex = 3;
            this.label10.Text = "دسته چک";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label29.Location = new Point(30, 251);
            this.label29.Name = "label29";
            this.label29.Size = new Size(90, 17);
            this.label29.TabIndex = 3;
            this.label29.Text = "گروه حساب تفصیلی";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label18.Location = new Point(76, 130);
            this.label18.Name = "label18";
            this.label18.Size = new Size(44, 17);
            this.label18.TabIndex = 3;
            this.label18.Text = "گروه کالا";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label7.Location = new Point(69, 39);
            this.label7.Name = "label7";
            this.label7.Size = new Size(51, 17);
            this.label7.TabIndex = 3;
            this.label7.Text = "شرح آماده";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label28.Location = new Point(70, 221);
            this.label28.Name = "label28";
            this.label28.Size = new Size(50, 17);
            this.label28.TabIndex = 3;
            this.label28.Text = "حساب کل";
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label34.Location = new Point(60, 311);
            this.label34.Name = "label34";
            this.label34.Size = new Size(60, 17);
            this.label34.TabIndex = 3;
            this.label34.Text = "کارمزد بانکی";
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label32.Location = new Point(37, 9);
            this.label32.Name = "label32";
            this.label32.Size = new Size(83, 17);
            this.label32.TabIndex = 3;
            this.label32.Text = "چک های خرج شده";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label33.Location = new Point(242, 311);
            this.label33.Name = "label33";
            this.label33.Size = new Size(80, 17);
            this.label33.TabIndex = 3;
            this.label33.Text = "فایل ها (تصاویر)";
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label35.Location = new Point(454, 340);
            this.label35.Name = "label35";
            this.label35.Size = new Size(63, 17);
            this.label35.TabIndex = 3;
            this.label35.Text = "نقش اشخاص";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label17.Location = new Point(78, 100);
            this.label17.Name = "label17";
            this.label17.Size = new Size(42, 17);
            this.label17.TabIndex = 3;
            this.label17.Text = "تنظیمات";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label4.Location = new Point(487, 311);
            this.label4.Name = "label4";
            this.label4.Size = new Size(30, 17);
            this.label4.TabIndex = 3;
            this.label4.Text = "ارزها";
            // 
            // chbCustomerCard
            // 
            this.chbCustomerCard.BackColor = Color.Transparent;
            this.chbCustomerCard.Location = new Point(328, 276);
            this.chbCustomerCard.Name = "chbCustomerCard";
            this.chbCustomerCard.OffBackColor = Color.Gray;
            this.chbCustomerCard.OfToggleColor = Color.DimGray;
            this.chbCustomerCard.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomerCard.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomerCard.Size = new Size(51, 24);
            this.chbCustomerCard.TabIndex = 2;
            this.chbCustomerCard.Text = "chbCustomerCard";
            this.chbCustomerCard.UseVisualStyleBackColor = false;
            this.chbCustomerCard.CheckedChanged += new EventHandler(this.chbCustomerCard_CheckedChanged);
            // 
            // chbProduct
            // 
            this.chbProduct.BackColor = Color.Transparent;
            this.chbProduct.Location = new Point(328, 155);
            this.chbProduct.Name = "chbProduct";
            this.chbProduct.OffBackColor = Color.Gray;
            this.chbProduct.OfToggleColor = Color.DimGray;
            this.chbProduct.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbProduct.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbProduct.Size = new Size(51, 24);
            this.chbProduct.TabIndex = 2;
            this.chbProduct.Text = "chbProduct";
            this.chbProduct.UseVisualStyleBackColor = false;
            this.chbProduct.CheckedChanged += new EventHandler(this.chbProduct_CheckedChanged);
            // 
            // chbCustomerTitle
            // 
            this.chbCustomerTitle.BackColor = Color.Transparent;
            this.chbCustomerTitle.Location = new Point(328, 185);
            this.chbCustomerTitle.Name = "chbCustomerTitle";
            this.chbCustomerTitle.OffBackColor = Color.Gray;
            this.chbCustomerTitle.OfToggleColor = Color.DimGray;
            this.chbCustomerTitle.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomerTitle.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomerTitle.Size = new Size(51, 24);
            this.chbCustomerTitle.TabIndex = 2;
            this.chbCustomerTitle.Text = "chbCustomerTitle";
            this.chbCustomerTitle.UseVisualStyleBackColor = false;
            this.chbCustomerTitle.CheckedChanged += new EventHandler(this.chbCustomerTitle_CheckedChanged);
            // 
            // chbCustomerSelected
            // 
            this.chbCustomerSelected.BackColor = Color.Transparent;
            this.chbCustomerSelected.Location = new Point(328, 64);
            this.chbCustomerSelected.Name = "chbCustomerSelected";
            this.chbCustomerSelected.OffBackColor = Color.Gray;
            this.chbCustomerSelected.OfToggleColor = Color.DimGray;
            this.chbCustomerSelected.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomerSelected.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomerSelected.Size = new Size(51, 24);
            this.chbCustomerSelected.TabIndex = 2;
            this.chbCustomerSelected.Text = "chbCustomerSelected";
            this.chbCustomerSelected.UseVisualStyleBackColor = false;
            this.chbCustomerSelected.CheckedChanged += new EventHandler(this.chbCustomerSelected_CheckedChanged);
            // 
            // chbTafsil
            // 
            this.chbTafsil.BackColor = Color.Transparent;
            this.chbTafsil.Location = new Point(328, 246);
            this.chbTafsil.Name = "chbTafsil";
            this.chbTafsil.OffBackColor = Color.Gray;
            this.chbTafsil.OfToggleColor = Color.DimGray;
            this.chbTafsil.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbTafsil.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbTafsil.Size = new Size(51, 24);
            this.chbTafsil.TabIndex = 2;
            this.chbTafsil.Text = "chbTafsil";
            this.chbTafsil.UseVisualStyleBackColor = false;
            this.chbTafsil.CheckedChanged += new EventHandler(this.chbTafsil_CheckedChanged);
            // 
            // chbCashier
            // 
            this.chbCashier.BackColor = Color.Transparent;
            this.chbCashier.Location = new Point(328, 125);
            this.chbCashier.Name = "chbCashier";
            this.chbCashier.OffBackColor = Color.Gray;
            this.chbCashier.OfToggleColor = Color.DimGray;
            this.chbCashier.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCashier.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCashier.Size = new Size(51, 24);
            this.chbCashier.TabIndex = 2;
            this.chbCashier.Text = "chbCashier";
            this.chbCashier.UseVisualStyleBackColor = false;
            this.chbCashier.CheckedChanged += new EventHandler(this.chbCashier_CheckedChanged);
            // 
            // chbTolidFormula
            // 
            this.chbTolidFormula.BackColor = Color.Transparent;
            this.chbTolidFormula.Location = new Point(328, 34);
            this.chbTolidFormula.Name = "chbTolidFormula";
            this.chbTolidFormula.OffBackColor = Color.Gray;
            this.chbTolidFormula.OfToggleColor = Color.DimGray;
            this.chbTolidFormula.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbTolidFormula.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbTolidFormula.Size = new Size(51, 24);
            this.chbTolidFormula.TabIndex = 2;
            this.chbTolidFormula.Text = "chbTolidFormula";
            this.chbTolidFormula.UseVisualStyleBackColor = false;
            this.chbTolidFormula.CheckedChanged += new EventHandler(this.chbTolidFormula_CheckedChanged);
            // 
            // chbHesabGroup
            // 
            this.chbHesabGroup.BackColor = Color.Transparent;
            this.chbHesabGroup.Location = new Point(328, 216);
            this.chbHesabGroup.Name = "chbHesabGroup";
            this.chbHesabGroup.OffBackColor = Color.Gray;
            this.chbHesabGroup.OfToggleColor = Color.DimGray;
            this.chbHesabGroup.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbHesabGroup.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbHesabGroup.Size = new Size(51, 24);
            this.chbHesabGroup.TabIndex = 2;
            this.chbHesabGroup.Text = "chbHesabGroup";
            this.chbHesabGroup.UseVisualStyleBackColor = false;
            this.chbHesabGroup.CheckedChanged += new EventHandler(this.chbHesabGroup_CheckedChanged);
            // 
            // chbAghsatM
            // 
            this.chbAghsatM.BackColor = Color.Transparent;
            this.chbAghsatM.Location = new Point(328, 95);
            this.chbAghsatM.Name = "chbAghsatM";
            this.chbAghsatM.OffBackColor = Color.Gray;
            this.chbAghsatM.OfToggleColor = Color.DimGray;
            this.chbAghsatM.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbAghsatM.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbAghsatM.Size = new Size(51, 24);
            this.chbAghsatM.TabIndex = 2;
            this.chbAghsatM.Text = "chbAghsatM";
            this.chbAghsatM.UseVisualStyleBackColor = false;
            this.chbAghsatM.CheckedChanged += new EventHandler(this.chbAghsatM_CheckedChanged);
            // 
            // chbChequeM
            // 
            this.chbChequeM.BackColor = Color.Transparent;
            this.chbChequeM.Location = new Point(328, 4);
            this.chbChequeM.Name = "chbChequeM";
            this.chbChequeM.OffBackColor = Color.Gray;
            this.chbChequeM.OfToggleColor = Color.DimGray;
            this.chbChequeM.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbChequeM.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbChequeM.Size = new Size(51, 24);
            this.chbChequeM.TabIndex = 2;
            this.chbChequeM.Text = "chbChequeM";
            this.chbChequeM.UseVisualStyleBackColor = false;
            this.chbChequeM.CheckedChanged += new EventHandler(this.chbChequeM_CheckedChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label27.Location = new Point(253, 281);
            this.label27.Name = "label27";
            this.label27.Size = new Size(69, 17);
            this.label27.TabIndex = 3;
            this.label27.Text = "کارت مشتریان";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label16.Location = new Point(291, 160);
            this.label16.Name = "label16";
            this.label16.Size = new Size(31, 17);
            this.label16.TabIndex = 3;
            this.label16.Text = "کالاها";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label26.Location = new Point(251, 190);
            this.label26.Name = "label26";
            this.label26.Size = new Size(71, 17);
            this.label26.TabIndex = 3;
            this.label26.Text = "عناوین اشخاص";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label9.Location = new Point(250, 69);
            this.label9.Name = "label9";
            this.label9.Size = new Size(72, 17);
            this.label9.TabIndex = 3;
            this.label9.Text = "اشخاص انتخابی";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label25.Location = new Point(254, 251);
            this.label25.Name = "label25";
            this.label25.Size = new Size(68, 17);
            this.label25.TabIndex = 3;
            this.label25.Text = "حساب تفصیلی";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label15.Location = new Point(283, 130);
            this.label15.Name = "label15";
            this.label15.Size = new Size(39, 17);
            this.label15.TabIndex = 3;
            this.label15.Text = "کاربران";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label6.Location = new Point(262, 39);
            this.label6.Name = "label6";
            this.label6.Size = new Size(60, 17);
            this.label6.TabIndex = 3;
            this.label6.Text = "فرمول تولید";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label24.Location = new Point(254, 221);
            this.label24.Name = "label24";
            this.label24.Size = new Size(68, 17);
            this.label24.TabIndex = 3;
            this.label24.Text = "گروه حساب ها";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label14.Location = new Point(254, 100);
            this.label14.Name = "label14";
            this.label14.Size = new Size(68, 17);
            this.label14.TabIndex = 3;
            this.label14.Text = "اقساط اشخاص";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label3.Location = new Point(264, 9);
            this.label3.Name = "label3";
            this.label3.Size = new Size(58, 17);
            this.label3.TabIndex = 3;
            this.label3.Text = "چک اشخاص";
            // 
            // chbVisitorArea
            // 
            this.chbVisitorArea.BackColor = Color.Transparent;
            this.chbVisitorArea.Location = new Point(523, 276);
            this.chbVisitorArea.Name = "chbVisitorArea";
            this.chbVisitorArea.OffBackColor = Color.Gray;
            this.chbVisitorArea.OfToggleColor = Color.DimGray;
            this.chbVisitorArea.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbVisitorArea.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbVisitorArea.Size = new Size(51, 24);
            this.chbVisitorArea.TabIndex = 2;
            this.chbVisitorArea.Text = "chbVisitorArea";
            this.chbVisitorArea.UseVisualStyleBackColor = false;
            this.chbVisitorArea.CheckedChanged += new EventHandler(this.chbVisitorArea_CheckedChanged);
            // 
            // chbDepots
            // 
            this.chbDepots.BackColor = Color.Transparent;
            this.chbDepots.Location = new Point(523, 155);
            this.chbDepots.Name = "chbDepots";
            this.chbDepots.OffBackColor = Color.Gray;
            this.chbDepots.OfToggleColor = Color.DimGray;
            this.chbDepots.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbDepots.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbDepots.Size = new Size(51, 24);
            this.chbDepots.TabIndex = 2;
            this.chbDepots.Text = "chbDepots";
            this.chbDepots.UseVisualStyleBackColor = false;
            this.chbDepots.CheckedChanged += new EventHandler(this.chbDepots_CheckedChanged);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label23.Location = new Point(452, 281);
            this.label23.Name = "label23";
            this.label23.Size = new Size(65, 17);
            this.label23.TabIndex = 3;
            this.label23.Text = "مسیر اشخاص";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label13.Location = new Point(482, 160);
            this.label13.Name = "label13";
            this.label13.Size = new Size(35, 17);
            this.label13.TabIndex = 3;
            this.label13.Text = "انبارها";
            // 
            // chbCustomers
            // 
            this.chbCustomers.BackColor = Color.Transparent;
            this.chbCustomers.Location = new Point(523, 185);
            this.chbCustomers.Name = "chbCustomers";
            this.chbCustomers.OffBackColor = Color.Gray;
            this.chbCustomers.OfToggleColor = Color.DimGray;
            this.chbCustomers.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbCustomers.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbCustomers.Size = new Size(51, 24);
            this.chbCustomers.TabIndex = 2;
            this.chbCustomers.Text = "chbCustomers";
            this.chbCustomers.UseVisualStyleBackColor = false;
            this.chbCustomers.CheckedChanged += new EventHandler(this.chbCustomers_CheckedChanged);
            // 
            // chbMoein
            // 
            this.chbMoein.BackColor = Color.Transparent;
            this.chbMoein.Location = new Point(523, 246);
            this.chbMoein.Name = "chbMoein";
            this.chbMoein.OffBackColor = Color.Gray;
            this.chbMoein.OfToggleColor = Color.DimGray;
            this.chbMoein.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbMoein.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbMoein.Size = new Size(51, 24);
            this.chbMoein.TabIndex = 2;
            this.chbMoein.Text = "chbMoein";
            this.chbMoein.UseVisualStyleBackColor = false;
            this.chbMoein.CheckedChanged += new EventHandler(this.chbMoein_CheckedChanged);
            // 
            // chbProductSelected
            // 
            this.chbProductSelected.BackColor = Color.Transparent;
            this.chbProductSelected.Location = new Point(523, 64);
            this.chbProductSelected.Name = "chbProductSelected";
            this.chbProductSelected.OffBackColor = Color.Gray;
            this.chbProductSelected.OfToggleColor = Color.DimGray;
            this.chbProductSelected.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbProductSelected.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbProductSelected.Size = new Size(51, 24);
            this.chbProductSelected.TabIndex = 2;
            this.chbProductSelected.Text = "chbProductSelected";
            this.chbProductSelected.UseVisualStyleBackColor = false;
            this.chbProductSelected.CheckedChanged += new EventHandler(this.chbProductSelected_CheckedChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label22.Location = new Point(477, 190);
            this.label22.Name = "label22";
            this.label22.Size = new Size(40, 17);
            this.label22.TabIndex = 3;
            this.label22.Text = "اشخاص";
            // 
            // chbUsers
            // 
            this.chbUsers.BackColor = Color.Transparent;
            this.chbUsers.Location = new Point(523, 125);
            this.chbUsers.Name = "chbUsers";
            this.chbUsers.OffBackColor = Color.Gray;
            this.chbUsers.OfToggleColor = Color.DimGray;
            this.chbUsers.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbUsers.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbUsers.Size = new Size(51, 24);
            this.chbUsers.TabIndex = 2;
            this.chbUsers.Text = "chbUsers";
            this.chbUsers.UseVisualStyleBackColor = false;
            this.chbUsers.CheckedChanged += new EventHandler(this.chbUsers_CheckedChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label21.Location = new Point(460, 251);
            this.label21.Name = "label21";
            this.label21.Size = new Size(57, 17);
            this.label21.TabIndex = 3;
            this.label21.Text = "حساب معین";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label8.Location = new Point(447, 69);
            this.label8.Name = "label8";
            this.label8.Size = new Size(70, 17);
            this.label8.TabIndex = 3;
            this.label8.Text = "کالاهای انتخابی";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label12.Location = new Point(440, 130);
            this.label12.Name = "label12";
            this.label12.Size = new Size(77, 17);
            this.label12.TabIndex = 3;
            this.label12.Text = "گروه های کاربری";
            // 
            // chbHesabType
            // 
            this.chbHesabType.BackColor = Color.Transparent;
            this.chbHesabType.Location = new Point(523, 216);
            this.chbHesabType.Name = "chbHesabType";
            this.chbHesabType.OffBackColor = Color.Gray;
            this.chbHesabType.OfToggleColor = Color.DimGray;
            this.chbHesabType.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbHesabType.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbHesabType.Size = new Size(51, 24);
            this.chbHesabType.TabIndex = 2;
            this.chbHesabType.Text = "chbHesabType";
            this.chbHesabType.UseVisualStyleBackColor = false;
            this.chbHesabType.CheckedChanged += new EventHandler(this.chbHesabType_CheckedChanged);
            // 
            // chbShortCut
            // 
            this.chbShortCut.BackColor = Color.Transparent;
            this.chbShortCut.Location = new Point(523, 34);
            this.chbShortCut.Name = "chbShortCut";
            this.chbShortCut.OffBackColor = Color.Gray;
            this.chbShortCut.OfToggleColor = Color.DimGray;
            this.chbShortCut.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbShortCut.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbShortCut.Size = new Size(51, 24);
            this.chbShortCut.TabIndex = 2;
            this.chbShortCut.Text = "chbShortCut";
            this.chbShortCut.UseVisualStyleBackColor = false;
            this.chbShortCut.CheckedChanged += new EventHandler(this.chbShortCut_CheckedChanged);
            // 
            // chbAghsatSh
            // 
            this.chbAghsatSh.BackColor = Color.Transparent;
            this.chbAghsatSh.Location = new Point(523, 95);
            this.chbAghsatSh.Name = "chbAghsatSh";
            this.chbAghsatSh.OffBackColor = Color.Gray;
            this.chbAghsatSh.OfToggleColor = Color.DimGray;
            this.chbAghsatSh.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbAghsatSh.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbAghsatSh.Size = new Size(51, 24);
            this.chbAghsatSh.TabIndex = 2;
            this.chbAghsatSh.Text = "chbAghsatSh";
            this.chbAghsatSh.UseVisualStyleBackColor = false;
            this.chbAghsatSh.CheckedChanged += new EventHandler(this.chbAghsatSh_CheckedChanged);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label20.Location = new Point(454, 221);
            this.label20.Name = "label20";
            this.label20.Size = new Size(63, 17);
            this.label20.TabIndex = 3;
            this.label20.Text = "نوع حساب ها";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label5.Location = new Point(448, 39);
            this.label5.Name = "label5";
            this.label5.Size = new Size(69, 17);
            this.label5.TabIndex = 3;
            this.label5.Text = "کلیدهای میانبر";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label11.Location = new Point(452, 100);
            this.label11.Name = "label11";
            this.label11.Size = new Size(65, 17);
            this.label11.TabIndex = 3;
            this.label11.Text = "اقساط شخصی";
            // 
            // chbChequeSh
            // 
            this.chbChequeSh.BackColor = Color.Transparent;
            this.chbChequeSh.Location = new Point(523, 4);
            this.chbChequeSh.Name = "chbChequeSh";
            this.chbChequeSh.OffBackColor = Color.Gray;
            this.chbChequeSh.OfToggleColor = Color.DimGray;
            this.chbChequeSh.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbChequeSh.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbChequeSh.Size = new Size(51, 24);
            this.chbChequeSh.TabIndex = 2;
            this.chbChequeSh.Text = "chbChequeSh";
            this.chbChequeSh.UseVisualStyleBackColor = false;
            this.chbChequeSh.CheckedChanged += new EventHandler(this.chbSanadEftetah_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label2.Location = new Point(462, 9);
            this.label2.Name = "label2";
            this.label2.Size = new Size(55, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "چک شخصی";
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Top;
            this.label1.Font = new Font("B Titr", 12F, FontStyle.Bold);
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Padding = new Padding(0, 5, 0, 5);
            this.label1.Size = new Size(589, 38);
            this.label1.TabIndex = 19;
            this.label1.Text = "انتخاب داده های انتخابی؛ جهت انتقال به دوره مالی بعد";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 178);
            this.label36.Location = new Point(257, 340);
            this.label36.Name = "label36";
            this.label36.Size = new Size(65, 17);
            this.label36.TabIndex = 3;
            this.label36.Text = "گزارشات پویا";
            // 
            // chbReports
            // 
            this.chbReports.BackColor = Color.Transparent;
            this.chbReports.Location = new Point(328, 335);
            this.chbReports.Name = "chbReports";
            this.chbReports.OffBackColor = Color.Gray;
            this.chbReports.OfToggleColor = Color.DimGray;
            this.chbReports.OnBackColor = Color.FromArgb(65, 81, 220);
            this.chbReports.OnToggleColor = Color.FromArgb(228, 236, 255);
            this.chbReports.Size = new Size(51, 24);
            this.chbReports.TabIndex = 2;
            this.chbReports.Text = "chbReports";
            this.chbReports.UseVisualStyleBackColor = false;
            this.chbReports.CheckedChanged += new EventHandler(this.chbReports_CheckedChanged);
            // 
            // frm18_SelectEntities
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(589, 408);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "frm18_SelectEntities";
            this.RightToLeft = RightToLeft.Yes;
            this.Text = "frm3";
            this.panelEx1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
