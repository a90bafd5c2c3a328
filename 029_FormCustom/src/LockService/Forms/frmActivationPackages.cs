/*
 * Collects up to twelve activation codes, each entered in its own text box, and returns them to
 * the caller as a list. Each text box has a picture box beside it that switches between the stop
 * and accept images as the user types, depending on whether the text is exactly 14 characters
 * long. Clicking OK turns each 14-character entry into a PackageContainer tagged with a fixed
 * EnLK_SpecialFacilities value, stores the list in Packages, sets DialogResult to OK and closes
 * the form. Closing the form, whether by OK or Cancel, runs Dispose through the FormClosed
 * handler.
 */
using System;
using System.Collections.Generic;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.LkService;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.LockService.Forms
{
    public class frmActivationPackages : CacheBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return early; the FormClosed handler
        /// and the framework can both dispose this form.
        /// </summary>
        private bool _isDisposed = false;
        private System.ComponentModel.Container components;
        /// <summary>
        /// Hides the base property with `new`, so it is consulted only through a
        /// frmActivationPackages reference. It becomes true as soon as the local flag is set,
        /// before base disposal has finished.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        internal Button Btn_Ok;
        internal Label Label1;
        internal Label Label2;
        internal Button Btn_ecp;
        internal Panel Panel1;
        internal Label Label3;
        internal PictureBox Pbox_tolid;
        internal PictureBox Pbox_barcode;
        internal Label Label4;
        internal PictureBox Pbox_Special;
        internal Label Label5;
        private TextBox Txt_Tolid;
        private TextBox TxT_Barcode;
        private TextBox TXT_Special;
        internal PictureBox pboxProductSerial;
        private TextBox txtProductSerial;
        internal Label label13;
        internal PictureBox pboxVoiceCall;
        private TextBox txtVoiceCall;
        internal Label label12;
        internal PictureBox pboxService;
        private TextBox txtService;
        internal Label label11;
        internal PictureBox pboxProductDepot_Pishrafteh;
        private TextBox txtProductDepot_Pishrafteh;
        internal Label label10;
        internal PictureBox pboxCustomerClub;
        private TextBox txtCustomerClub;
        internal Label label9;
        internal PictureBox pboxCheque_Khazane;
        private TextBox txtCheque_Khazane;
        internal Label label8;
        internal PictureBox pboxAghsat;
        private TextBox txtAghsat;
        internal Label label7;
        internal PictureBox pboxTax;
        private TextBox txtTax;
        internal Label label6;
        internal PictureBox pboxMultiCurrency;
        private TextBox txtMultiCurrency;
        internal Label label14;

        /// <summary>
        /// Null until OK is clicked, and replaced with a new list on every OK click. Entries follow
        /// the order of the checks in Btn_Ok_Click, not the on-screen order: the barcode box is
        /// checked before the production box even though production sits above it.
        /// </summary>
        public List<PackageContainer> Packages { get; private set; }
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag is set before any disposal work, so a re-entrant call made during
                // component or base disposal returns here.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // A disposal failure is logged and swallowed. The flag is already true, so no
                // later call retries the disposal.
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// contextGuid goes to CacheBaseForm. InitializeComponent creates the controls and wires
        /// every TextChanged and Click handler, so the form cannot be used before it returns.
        /// </summary>
        public frmActivationPackages(string contextGuid) : base(contextGuid)
        {
            InitializeComponent();
        }

       
        public void Btn_ecp_Click(object sender, System.EventArgs e)
        {
            // The designer also gives Btn_ecp DialogResult.Cancel and makes it the CancelButton.
            // ShowDialog therefore returns Cancel, and Esc has the same effect.
            this.Close();
        }

        
        private void FRM_Activation_Barcod_Tolid_Special_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Disposes the form as soon as it closes. Any later Dispose call hits the _isDisposed
            // guard and does nothing.
            this.Dispose(true);
        }

        
        private void Btn_Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A fresh list on each click, so pressing OK twice does not produce duplicate
                // entries.
                Packages = new List<PackageContainer>();
                // Only an exact length of 14 is accepted. For example, "12345678901234" is added,
                // while 13 or 15 characters, or an empty box, are skipped silently with no
                // message. The same rule repeats for every box below.
                if (!string.IsNullOrEmpty(TxT_Barcode.Text) && TxT_Barcode.Text.Length == 14)
                {
                    // The true flag and the raw text are passed unchanged. The code does not check
                    // what the 14 characters contain.
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.بارکد, true, TxT_Barcode.Text));
                }

                if (!string.IsNullOrEmpty(Txt_Tolid.Text) && Txt_Tolid.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Prodution, true, Txt_Tolid.Text));
                }

                if (!string.IsNullOrEmpty(TXT_Special.Text) && TXT_Special.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Special, true, TXT_Special.Text));
                }

                // From here on, each box maps to its own enum member (Tax, Aghsat, Cheque_Khazane
                // and so on). Adding a new row to the dialog means adding another block like this
                // one.
                if (!string.IsNullOrEmpty(txtTax.Text) && txtTax.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Tax, true, txtTax.Text));
                }

                if (!string.IsNullOrEmpty(txtAghsat.Text) && txtAghsat.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Aghsat, true, txtAghsat.Text));
                }

                if (!string.IsNullOrEmpty(txtCheque_Khazane.Text) && txtCheque_Khazane.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Cheque_Khazane, true, txtCheque_Khazane.Text));
                }

                if (!string.IsNullOrEmpty(txtCustomerClub.Text) && txtCustomerClub.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.باشگاه_مشتريان, true, txtCustomerClub.Text));
                }

                if (!string.IsNullOrEmpty(txtProductDepot_Pishrafteh.Text) && txtProductDepot_Pishrafteh.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.ProductDepot_Pishrafteh, true, txtProductDepot_Pishrafteh.Text));
                }

                if (!string.IsNullOrEmpty(txtService.Text) && txtService.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.Service, true, txtService.Text));
                }

                if (!string.IsNullOrEmpty(txtVoiceCall.Text) && txtVoiceCall.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.تلفن_گويا, true, txtVoiceCall.Text));
                }

                if (!string.IsNullOrEmpty(txtProductSerial.Text) && txtProductSerial.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.ProductSerial_Mojoodi, true, txtProductSerial.Text));
                }

                if (!string.IsNullOrEmpty(txtMultiCurrency.Text) && txtMultiCurrency.Text.Length == 14)
                {
                    Packages.Add(new PackageContainer(EnLK_SpecialFacilities.چند_نرخی_ارزی, true, txtMultiCurrency.Text));
                }

                // This is reached even when no box qualified. In that case the caller gets
                // DialogResult.OK with an empty Packages list, not null.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // If an exception is thrown, DialogResult is not set and the form stays open.
                // Packages may then hold the entries added before the failure.
                Serilog.Log.Error(ex, "");
            }
        }

        public void TxT_Barcode_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The designer gives the picture box no image, so the icon appears only after the
                // first edit. For example, typing the 14th character switches stop to accept, and
                // deleting one character switches it back.
                Pbox_barcode.Visible = true;
                if (TxT_Barcode.Text.Length != 14)
                    Pbox_barcode.Image = Properties.Resources.stop;
                else
                    Pbox_barcode.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void Txt_Tolid_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The length rule here must stay in step with the check in Btn_Ok_Click; otherwise
                // the icon and the submitted list disagree.
                Pbox_tolid.Visible = true;
                if (Txt_Tolid.Text.Length != 14)
                    Pbox_tolid.Image = Properties.Resources.stop;
                else
                    Pbox_tolid.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TXT_Special_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Uses the same 14-character rule as the other handlers. The icon updates on every
                // keystroke, including pastes.
                Pbox_Special.Visible = true;
                if (TXT_Special.Text.Length != 14)
                    Pbox_Special.Image = Properties.Resources.stop;
                else
                    Pbox_Special.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtTax_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Handlers from here down refer to their controls through `this`, but they behave
                // the same as the three above.
                this.pboxTax.Visible = true;
                if (txtTax.Text.Length != 14)
                    this.pboxTax.Image = Properties.Resources.stop;
                else
                    this.pboxTax.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtAghsat_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The accept icon here means only that the length is 14. Whether the code is
                // accepted for the package is decided outside this form.
                this.pboxAghsat.Visible = true;
                if (txtAghsat.Text.Length != 14)
                    this.pboxAghsat.Image = Properties.Resources.stop;
                else
                    this.pboxAghsat.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtCheque_Khazane_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Exceptions are logged and swallowed, so a failed icon update never blocks
                // typing.
                this.pboxCheque_Khazane.Visible = true;
                if (txtCheque_Khazane.Text.Length != 14)
                    this.pboxCheque_Khazane.Image = Properties.Resources.stop;
                else
                    this.pboxCheque_Khazane.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtCustomerClub_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Only the icon is changed; the text is never trimmed or altered, so spaces count
                // toward the 14.
                this.pboxCustomerClub.Visible = true;
                if (txtCustomerClub.Text.Length != 14)
                    this.pboxCustomerClub.Image = Properties.Resources.stop;
                else
                    this.pboxCustomerClub.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtProductDepot_Pishrafteh_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Paired with pboxProductDepot_Pishrafteh, which sits at the same vertical
                // position in the panel.
                this.pboxProductDepot_Pishrafteh.Visible = true;
                if (txtProductDepot_Pishrafteh.Text.Length != 14)
                    this.pboxProductDepot_Pishrafteh.Image = Properties.Resources.stop;
                else
                    this.pboxProductDepot_Pishrafteh.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtService_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Updates the icon beside the service row; as elsewhere, it reflects length only.
                this.pboxService.Visible = true;
                if (txtService.Text.Length != 14)
                    this.pboxService.Image = Properties.Resources.stop;
                else
                    this.pboxService.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtVoiceCall_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The voice-call row sits lower on screen than the service row's position in the
                // OK logic would suggest. The tab order follows the designer's TabIndex values.
                this.pboxVoiceCall.Visible = true;
                if (txtVoiceCall.Text.Length != 14)
                    this.pboxVoiceCall.Image = Properties.Resources.stop;
                else
                    this.pboxVoiceCall.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtProductSerial_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The serial-number row is checked near the end of Btn_Ok_Click even though it
                // appears mid-panel.
                this.pboxProductSerial.Visible = true;
                if (txtProductSerial.Text.Length != 14)
                    this.pboxProductSerial.Image = Properties.Resources.stop;
                else
                    this.pboxProductSerial.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtMultiCurrency_TextChanged(object sender, System.EventArgs e)
        {
            try
            {
                // This is the last handler. Its box is added last to Packages when it holds 14
                // characters.
                this.pboxMultiCurrency.Visible = true;
                if (txtMultiCurrency.Text.Length != 14)
                    this.pboxMultiCurrency.Image = Properties.Resources.stop;
                else
                    this.pboxMultiCurrency.Image = Properties.Resources.accept;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the dialog. Layout is suspended and the picture boxes are put into BeginInit
        /// while properties are set, then everything is resumed at the end. Btn_Ok is the
        /// AcceptButton, so Enter runs Btn_Ok_Click, and Btn_ecp is the CancelButton. Each text box
        /// gets its TextChanged handler here. FixedDialog with the maximize and minimize buttons
        /// removed keeps the panel at 556x450 inside a 568x583 client area.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.Btn_Ok = new Button();
            this.Label1 = new Label();
            this.Label2 = new Label();
            this.Txt_Tolid = new TextBox();
            this.TxT_Barcode = new TextBox();
            this.Btn_ecp = new Button();
            this.Panel1 = new Panel();
            this.pboxMultiCurrency = new PictureBox();
            this.txtMultiCurrency = new TextBox();
            this.label14 = new Label();
            this.pboxProductSerial = new PictureBox();
            this.txtProductSerial = new TextBox();
            this.label13 = new Label();
            this.pboxVoiceCall = new PictureBox();
            this.txtVoiceCall = new TextBox();
            this.label12 = new Label();
            this.pboxService = new PictureBox();
            this.txtService = new TextBox();
            this.label11 = new Label();
            this.pboxProductDepot_Pishrafteh = new PictureBox();
            this.txtProductDepot_Pishrafteh = new TextBox();
            this.label10 = new Label();
            this.pboxCustomerClub = new PictureBox();
            this.txtCustomerClub = new TextBox();
            this.label9 = new Label();
            this.pboxCheque_Khazane = new PictureBox();
            this.txtCheque_Khazane = new TextBox();
            this.label8 = new Label();
            this.pboxAghsat = new PictureBox();
            this.txtAghsat = new TextBox();
            this.label7 = new Label();
            this.pboxTax = new PictureBox();
            this.txtTax = new TextBox();
            this.label6 = new Label();
            this.Pbox_Special = new PictureBox();
            this.TXT_Special = new TextBox();
            this.Label5 = new Label();
            this.Pbox_tolid = new PictureBox();
            this.Pbox_barcode = new PictureBox();
            this.Label3 = new Label();
            this.Label4 = new Label();
            this.Panel1.SuspendLayout();
            ((ISupportInitialize)this.pboxMultiCurrency).BeginInit();
            ((ISupportInitialize)this.pboxProductSerial).BeginInit();
            ((ISupportInitialize)this.pboxVoiceCall).BeginInit();
            ((ISupportInitialize)this.pboxService).BeginInit();
            ((ISupportInitialize)this.pboxProductDepot_Pishrafteh).BeginInit();
            ((ISupportInitialize)this.pboxCustomerClub).BeginInit();
            ((ISupportInitialize)this.pboxCheque_Khazane).BeginInit();
            ((ISupportInitialize)this.pboxAghsat).BeginInit();
            ((ISupportInitialize)this.pboxTax).BeginInit();
            ((ISupportInitialize)this.Pbox_Special).BeginInit();
            ((ISupportInitialize)this.Pbox_tolid).BeginInit();
            ((ISupportInitialize)this.Pbox_barcode).BeginInit();
            this.SuspendLayout();
            // 
            // Btn_Ok
            // 
            this.Btn_Ok.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Btn_Ok.Image = Properties.Resources.accept;
            this.Btn_Ok.ImageAlign = ContentAlignment.MiddleRight;
            this.Btn_Ok.Location = new Point(103, 528);
            this.Btn_Ok.Name = "Btn_Ok";
            this.Btn_Ok.Size = new Size(92, 40);
            this.Btn_Ok.TabIndex = 3;
            this.Btn_Ok.Text = "تائید";
            this.Btn_Ok.TextAlign = ContentAlignment.MiddleLeft;
            this.Btn_Ok.UseVisualStyleBackColor = true;
            this.Btn_Ok.Click += new EventHandler(this.Btn_Ok_Click);
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label1.Location = new Point(254, 55);
            this.Label1.Name = "Label1";
            this.Label1.RightToLeft = RightToLeft.Yes;
            this.Label1.Size = new Size(178, 13);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "کد فعال  سازی زیر بسته ی بارکد:";
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label2.Location = new Point(254, 20);
            this.Label2.Name = "Label2";
            this.Label2.RightToLeft = RightToLeft.Yes;
            this.Label2.Size = new Size(183, 13);
            this.Label2.TabIndex = 2;
            this.Label2.Text = "کد فعال  سازی زیر بسته ی تولید : ";
            // 
            // Txt_Tolid
            // 
            this.Txt_Tolid.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Txt_Tolid.Location = new Point(56, 13);
            this.Txt_Tolid.Name = "Txt_Tolid";
            this.Txt_Tolid.RightToLeft = RightToLeft.No;
            this.Txt_Tolid.Size = new Size(191, 26);
            this.Txt_Tolid.TabIndex = 2;
            this.Txt_Tolid.TextChanged += new EventHandler(this.Txt_Tolid_TextChanged);
            // 
            // TxT_Barcode
            // 
            this.TxT_Barcode.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.TxT_Barcode.Location = new Point(56, 48);
            this.TxT_Barcode.Name = "TxT_Barcode";
            this.TxT_Barcode.RightToLeft = RightToLeft.No;
            this.TxT_Barcode.Size = new Size(191, 26);
            this.TxT_Barcode.TabIndex = 1;
            this.TxT_Barcode.TextChanged += new EventHandler(this.TxT_Barcode_TextChanged);
            // 
            // Btn_ecp
            // 
            this.Btn_ecp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Btn_ecp.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.Btn_ecp.Image = Properties.Resources.stop;
            this.Btn_ecp.ImageAlign = ContentAlignment.MiddleRight;
            this.Btn_ecp.Location = new Point(8, 528);
            this.Btn_ecp.Name = "Btn_ecp";
            this.Btn_ecp.Size = new Size(92, 40);
            this.Btn_ecp.TabIndex = 4;
            this.Btn_ecp.Text = "انصراف";
            this.Btn_ecp.TextAlign = ContentAlignment.MiddleLeft;
            this.Btn_ecp.UseVisualStyleBackColor = true;
            this.Btn_ecp.Click += new EventHandler(this.Btn_ecp_Click);
            // 
            // Panel1
            // 
            this.Panel1.BorderStyle = BorderStyle.Fixed3D;
            this.Panel1.Controls.Add(this.pboxMultiCurrency);
            this.Panel1.Controls.Add(this.txtMultiCurrency);
            this.Panel1.Controls.Add(this.label14);
            this.Panel1.Controls.Add(this.pboxProductSerial);
            this.Panel1.Controls.Add(this.txtProductSerial);
            this.Panel1.Controls.Add(this.label13);
            this.Panel1.Controls.Add(this.pboxVoiceCall);
            this.Panel1.Controls.Add(this.txtVoiceCall);
            this.Panel1.Controls.Add(this.label12);
            this.Panel1.Controls.Add(this.pboxService);
            this.Panel1.Controls.Add(this.txtService);
            this.Panel1.Controls.Add(this.label11);
            this.Panel1.Controls.Add(this.pboxProductDepot_Pishrafteh);
            this.Panel1.Controls.Add(this.txtProductDepot_Pishrafteh);
            this.Panel1.Controls.Add(this.label10);
            this.Panel1.Controls.Add(this.pboxCustomerClub);
            this.Panel1.Controls.Add(this.txtCustomerClub);
            this.Panel1.Controls.Add(this.label9);
            this.Panel1.Controls.Add(this.pboxCheque_Khazane);
            this.Panel1.Controls.Add(this.txtCheque_Khazane);
            this.Panel1.Controls.Add(this.label8);
            this.Panel1.Controls.Add(this.pboxAghsat);
            this.Panel1.Controls.Add(this.txtAghsat);
            this.Panel1.Controls.Add(this.label7);
            this.Panel1.Controls.Add(this.pboxTax);
            this.Panel1.Controls.Add(this.txtTax);
            this.Panel1.Controls.Add(this.label6);
            this.Panel1.Controls.Add(this.Pbox_Special);
            this.Panel1.Controls.Add(this.TXT_Special);
            this.Panel1.Controls.Add(this.Label5);
            this.Panel1.Controls.Add(this.Pbox_tolid);
            this.Panel1.Controls.Add(this.Pbox_barcode);
            this.Panel1.Controls.Add(this.TxT_Barcode);
            this.Panel1.Controls.Add(this.Txt_Tolid);
            this.Panel1.Controls.Add(this.Label2);
            this.Panel1.Controls.Add(this.Label1);
            this.Panel1.Location = new Point(8, 62);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(556, 450);
            this.Panel1.TabIndex = 6;
            // 
            // pboxMultiCurrency
            // 
            this.pboxMultiCurrency.Location = new Point(8, 325);
            this.pboxMultiCurrency.Name = "pboxMultiCurrency";
            this.pboxMultiCurrency.Size = new Size(43, 32);
            this.pboxMultiCurrency.TabIndex = 34;
            this.pboxMultiCurrency.TabStop = false;
            // 
            // txtMultiCurrency
            // 
            this.txtMultiCurrency.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtMultiCurrency.Location = new Point(56, 328);
            this.txtMultiCurrency.Name = "txtMultiCurrency";
            this.txtMultiCurrency.RightToLeft = RightToLeft.No;
            this.txtMultiCurrency.Size = new Size(191, 26);
            this.txtMultiCurrency.TabIndex = 32;
            this.txtMultiCurrency.TextChanged += new EventHandler(this.txtMultiCurrency_TextChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label14.Location = new Point(254, 335);
            this.label14.Name = "label14";
            this.label14.RightToLeft = RightToLeft.Yes;
            this.label14.Size = new Size(199, 13);
            this.label14.TabIndex = 33;
            this.label14.Text = "کد فعال  سازی زیر بسته ی چند ارزی:";
            // 
            // pboxProductSerial
            // 
            this.pboxProductSerial.Location = new Point(8, 255);
            this.pboxProductSerial.Name = "pboxProductSerial";
            this.pboxProductSerial.Size = new Size(43, 32);
            this.pboxProductSerial.TabIndex = 31;
            this.pboxProductSerial.TabStop = false;
            // 
            // txtProductSerial
            // 
            this.txtProductSerial.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtProductSerial.Location = new Point(56, 258);
            this.txtProductSerial.Name = "txtProductSerial";
            this.txtProductSerial.RightToLeft = RightToLeft.No;
            this.txtProductSerial.Size = new Size(191, 26);
            this.txtProductSerial.TabIndex = 29;
            this.txtProductSerial.TextChanged += new EventHandler(this.txtProductSerial_TextChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label13.Location = new Point(254, 265);
            this.label13.Name = "label13";
            this.label13.RightToLeft = RightToLeft.Yes;
            this.label13.Size = new Size(240, 13);
            this.label13.TabIndex = 30;
            this.label13.Text = "کد فعال  سازی زیر بسته ی کالای سریال دار: ";
            // 
            // pboxVoiceCall
            // 
            this.pboxVoiceCall.Location = new Point(8, 360);
            this.pboxVoiceCall.Name = "pboxVoiceCall";
            this.pboxVoiceCall.Size = new Size(43, 32);
            this.pboxVoiceCall.TabIndex = 28;
            this.pboxVoiceCall.TabStop = false;
            // 
            // txtVoiceCall
            // 
            this.txtVoiceCall.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtVoiceCall.Location = new Point(56, 363);
            this.txtVoiceCall.Name = "txtVoiceCall";
            this.txtVoiceCall.RightToLeft = RightToLeft.No;
            this.txtVoiceCall.Size = new Size(191, 26);
            this.txtVoiceCall.TabIndex = 26;
            this.txtVoiceCall.TextChanged += new EventHandler(this.txtVoiceCall_TextChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label12.Location = new Point(254, 370);
            this.label12.Name = "label12";
            this.label12.RightToLeft = RightToLeft.Yes;
            this.label12.Size = new Size(280, 13);
            this.label12.TabIndex = 27;
            this.label12.Text = "کد فعال  سازی زیر بسته ی فراخوان فراخوان صوتی: ";
            // 
            // pboxService
            // 
            this.pboxService.Location = new Point(8, 395);
            this.pboxService.Name = "pboxService";
            this.pboxService.Size = new Size(43, 32);
            this.pboxService.TabIndex = 25;
            this.pboxService.TabStop = false;
            // 
            // txtService
            // 
            this.txtService.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtService.Location = new Point(56, 398);
            this.txtService.Name = "txtService";
            this.txtService.RightToLeft = RightToLeft.No;
            this.txtService.Size = new Size(191, 26);
            this.txtService.TabIndex = 23;
            this.txtService.TextChanged += new EventHandler(this.txtService_TextChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label11.Location = new Point(254, 405);
            this.label11.Name = "label11";
            this.label11.RightToLeft = RightToLeft.Yes;
            this.label11.Size = new Size(247, 13);
            this.label11.TabIndex = 24;
            this.label11.Text = "کد فعال  سازی زیر بسته ی سرویس و خدمات: ";
            // 
            // pboxProductDepot_Pishrafteh
            // 
            this.pboxProductDepot_Pishrafteh.Location = new Point(8, 290);
            this.pboxProductDepot_Pishrafteh.Name = "pboxProductDepot_Pishrafteh";
            this.pboxProductDepot_Pishrafteh.Size = new Size(43, 32);
            this.pboxProductDepot_Pishrafteh.TabIndex = 22;
            this.pboxProductDepot_Pishrafteh.TabStop = false;
            // 
            // txtProductDepot_Pishrafteh
            // 
            this.txtProductDepot_Pishrafteh.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtProductDepot_Pishrafteh.Location = new Point(56, 293);
            this.txtProductDepot_Pishrafteh.Name = "txtProductDepot_Pishrafteh";
            this.txtProductDepot_Pishrafteh.RightToLeft = RightToLeft.No;
            this.txtProductDepot_Pishrafteh.Size = new Size(191, 26);
            this.txtProductDepot_Pishrafteh.TabIndex = 20;
            this.txtProductDepot_Pishrafteh.TextChanged += new EventHandler(this.txtProductDepot_Pishrafteh_TextChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label10.Location = new Point(254, 300);
            this.label10.Name = "label10";
            this.label10.RightToLeft = RightToLeft.Yes;
            this.label10.Size = new Size(254, 13);
            this.label10.TabIndex = 21;
            this.label10.Text = "کد فعال  سازی زیر بسته ی کالا و انبار پیشرفته: ";
            // 
            // pboxCustomerClub
            // 
            this.pboxCustomerClub.Location = new Point(8, 220);
            this.pboxCustomerClub.Name = "pboxCustomerClub";
            this.pboxCustomerClub.Size = new Size(43, 32);
            this.pboxCustomerClub.TabIndex = 19;
            this.pboxCustomerClub.TabStop = false;
            // 
            // txtCustomerClub
            // 
            this.txtCustomerClub.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtCustomerClub.Location = new Point(56, 223);
            this.txtCustomerClub.Name = "txtCustomerClub";
            this.txtCustomerClub.RightToLeft = RightToLeft.No;
            this.txtCustomerClub.Size = new Size(191, 26);
            this.txtCustomerClub.TabIndex = 17;
            this.txtCustomerClub.TextChanged += new EventHandler(this.txtCustomerClub_TextChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label9.Location = new Point(254, 230);
            this.label9.Name = "label9";
            this.label9.RightToLeft = RightToLeft.Yes;
            this.label9.Size = new Size(243, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "کد فعال  سازی زیر بسته ی باشگاه مشتریان: ";
            // 
            // pboxCheque_Khazane
            // 
            this.pboxCheque_Khazane.Location = new Point(8, 185);
            this.pboxCheque_Khazane.Name = "pboxCheque_Khazane";
            this.pboxCheque_Khazane.Size = new Size(43, 32);
            this.pboxCheque_Khazane.TabIndex = 16;
            this.pboxCheque_Khazane.TabStop = false;
            // 
            // txtCheque_Khazane
            // 
            this.txtCheque_Khazane.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtCheque_Khazane.Location = new Point(56, 188);
            this.txtCheque_Khazane.Name = "txtCheque_Khazane";
            this.txtCheque_Khazane.RightToLeft = RightToLeft.No;
            this.txtCheque_Khazane.Size = new Size(191, 26);
            this.txtCheque_Khazane.TabIndex = 14;
            this.txtCheque_Khazane.TextChanged += new EventHandler(this.txtCheque_Khazane_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label8.Location = new Point(254, 195);
            this.label8.Name = "label8";
            this.label8.RightToLeft = RightToLeft.Yes;
            this.label8.Size = new Size(217, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "کد فعال  سازی زیر بسته ی چک و خزانه: ";
            // 
            // pboxAghsat
            // 
            this.pboxAghsat.Location = new Point(8, 150);
            this.pboxAghsat.Name = "pboxAghsat";
            this.pboxAghsat.Size = new Size(43, 32);
            this.pboxAghsat.TabIndex = 13;
            this.pboxAghsat.TabStop = false;
            // 
            // txtAghsat
            // 
            this.txtAghsat.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtAghsat.Location = new Point(56, 153);
            this.txtAghsat.Name = "txtAghsat";
            this.txtAghsat.RightToLeft = RightToLeft.No;
            this.txtAghsat.Size = new Size(191, 26);
            this.txtAghsat.TabIndex = 11;
            this.txtAghsat.TextChanged += new EventHandler(this.txtAghsat_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label7.Location = new Point(254, 160);
            this.label7.Name = "label7";
            this.label7.RightToLeft = RightToLeft.Yes;
            this.label7.Size = new Size(216, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "کد فعال  سازی زیر بسته ی وام و قسط : ";
            // 
            // pboxTax
            // 
            this.pboxTax.Location = new Point(8, 115);
            this.pboxTax.Name = "pboxTax";
            this.pboxTax.Size = new Size(43, 32);
            this.pboxTax.TabIndex = 10;
            this.pboxTax.TabStop = false;
            // 
            // txtTax
            // 
            this.txtTax.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtTax.Location = new Point(56, 118);
            this.txtTax.Name = "txtTax";
            this.txtTax.RightToLeft = RightToLeft.No;
            this.txtTax.Size = new Size(191, 26);
            this.txtTax.TabIndex = 8;
            this.txtTax.TextChanged += new EventHandler(this.txtTax_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.label6.Location = new Point(254, 125);
            this.label6.Name = "label6";
            this.label6.RightToLeft = RightToLeft.Yes;
            this.label6.Size = new Size(236, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "کد فعال  سازی زیر بسته ی سامانه مودیان : ";
            // 
            // Pbox_Special
            // 
            this.Pbox_Special.Location = new Point(8, 80);
            this.Pbox_Special.Name = "Pbox_Special";
            this.Pbox_Special.Size = new Size(43, 32);
            this.Pbox_Special.TabIndex = 7;
            this.Pbox_Special.TabStop = false;
            // 
            // TXT_Special
            // 
            this.TXT_Special.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.TXT_Special.Location = new Point(56, 83);
            this.TXT_Special.Name = "TXT_Special";
            this.TXT_Special.RightToLeft = RightToLeft.No;
            this.TXT_Special.Size = new Size(191, 26);
            this.TXT_Special.TabIndex = 5;
            this.TXT_Special.TextChanged += new EventHandler(this.TXT_Special_TextChanged);
            // 
            // Label5
            // 
            this.Label5.AutoSize = true;
            this.Label5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label5.Location = new Point(254, 90);
            this.Label5.Name = "Label5";
            this.Label5.RightToLeft = RightToLeft.Yes;
            this.Label5.Size = new Size(224, 13);
            this.Label5.TabIndex = 6;
            this.Label5.Text = "کد فعال  سازی زیر بسته ی امکانات ویژه : ";
            // 
            // Pbox_tolid
            // 
            this.Pbox_tolid.Location = new Point(8, 10);
            this.Pbox_tolid.Name = "Pbox_tolid";
            this.Pbox_tolid.Size = new Size(43, 32);
            this.Pbox_tolid.TabIndex = 4;
            this.Pbox_tolid.TabStop = false;
            // 
            // Pbox_barcode
            // 
            this.Pbox_barcode.Location = new Point(8, 45);
            this.Pbox_barcode.Name = "Pbox_barcode";
            this.Pbox_barcode.Size = new Size(43, 32);
            this.Pbox_barcode.TabIndex = 3;
            this.Pbox_barcode.TabStop = false;
            // 
            // Label3
            // 
            this.Label3.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Label3.AutoSize = true;
            this.Label3.Font = new Font("B Titr", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label3.ForeColor = Color.Red;
            this.Label3.Location = new Point(80, 9);
            this.Label3.Name = "Label3";
            this.Label3.Size = new Size(403, 26);
            this.Label3.TabIndex = 7;
            this.Label3.Text = "در صورتی که کد فعال سازی زیر بسته های تولید، بارکد و امکانات ویژه را ";
            // 
            // Label4
            // 
            this.Label4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.Label4.AutoSize = true;
            this.Label4.Font = new Font("B Titr", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.Label4.ForeColor = Color.Red;
            this.Label4.Location = new Point(131, 33);
            this.Label4.Name = "Label4";
            this.Label4.Size = new Size(318, 26);
            this.Label4.TabIndex = 8;
            this.Label4.Text = "از طریق پیامک در یافت کرده اید در قسمت ذیل وارد کنید";
            // 
            // frmActivationPackages
            // 
            this.AcceptButton = this.Btn_Ok;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.Btn_ecp;
            this.ClientSize = new Size(568, 583);
            this.Controls.Add(this.Label4);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.Btn_ecp);
            this.Controls.Add(this.Btn_Ok);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmActivationPackages";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "فعال سازی زیر بسته های تولید و بارکد امکانات ویژه";
            this.FormClosed += new FormClosedEventHandler(this.FRM_Activation_Barcod_Tolid_Special_FormClosed);
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            ((ISupportInitialize)this.pboxMultiCurrency).EndInit();
            ((ISupportInitialize)this.pboxProductSerial).EndInit();
            ((ISupportInitialize)this.pboxVoiceCall).EndInit();
            ((ISupportInitialize)this.pboxService).EndInit();
            ((ISupportInitialize)this.pboxProductDepot_Pishrafteh).EndInit();
            ((ISupportInitialize)this.pboxCustomerClub).EndInit();
            ((ISupportInitialize)this.pboxCheque_Khazane).EndInit();
            ((ISupportInitialize)this.pboxAghsat).EndInit();
            ((ISupportInitialize)this.pboxTax).EndInit();
            ((ISupportInitialize)this.Pbox_Special).EndInit();
            ((ISupportInitialize)this.Pbox_tolid).EndInit();
            ((ISupportInitialize)this.Pbox_barcode).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
