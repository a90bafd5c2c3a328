/*
 * A WinForms control for one location entry (state, city, address, email, website) that exposes
 * what the user entered through read-only properties. InitAsync fetches state and city lists and
 * waits until the hosting form has a handle. It then queues the combo filling and any existing
 * values onto the UI thread with BeginInvoke. InitAsync also gives the control a new Guid, which
 * the close picture passes to OnDeleteRequest so the owner knows which instance to remove.
 */
using EntityCache.Business.Global.Tasks;
using FormCustom;
using PacketParser;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SarNakh.UserControls
{
    public class UcSarNakhLocation : UserControl
    {
        private IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        internal Label Label46;
        internal Label Label45;
        internal TextBox txtAddress;
        internal Label Label51;
        internal TextBox txtEmail;
        internal Label Label52;
        internal TextBox txtWebSite;
        internal Label label1;
        private PictureBox picClose;
        internal ComboBox cmbState;
        internal ComboBox cmbCity;

        #region Properties

        /// <summary>
        /// Set only in InitAsync, so before that call it is Guid.Empty, and a delete request would
        /// carry that value.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// InitAsync takes this from the given location, or sets 0 when location is null.
        /// </summary>
        public int Ordinal { get; set; }

        public string? Address => txtAddress.Text;

        /// <summary>
        /// Reads the combo's Text, not its selected item, so a typed value that is not in the list
        /// is returned too.
        /// </summary>
        public string? State => cmbState.Text;

        public string? City => cmbCity.Text;

        public string? Email => txtEmail.Text;

        public string? WebSite => txtWebSite.Text;

        /// <summary>
        /// Raised only by a click on the close picture; with no subscriber the click does nothing.
        /// </summary>
        public event Func<Guid, Task>? OnDeleteRequest;
        #endregion Properties

        #region Methods
        public async Task InitAsync(string contextGuid, SarNakhLocationBusiness? location, CancellationToken token = default)
        {
            try
            {
                Guid = System.Guid.NewGuid();
                Ordinal = location?.Ordinal ?? 0;

                // Both lists are fetched before the wait loop, so this part can run before the
                // control is shown.
                List<string?>? stateList = await SarNakhBusiness.GetStateListAsync(contextGuid, token);
                List<string?>? cityList = await SarNakhBusiness.GetCityListAsync(contextGuid, token);

                // Polls every 100 ms because BeginInvoke needs a handle; cancellation or disposal
                // ends the loop quietly, noticed at the next check.
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (FindForm()?.IsHandleCreated == true)
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // Only queues the work; InitAsync returns right after, so awaiting it does
                        // not mean the combos are filled yet.
                        BeginInvoke(new Action(() =>
                        {
                            // Checked again because the control may be disposed or the token
                            // cancelled between queuing and running.
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            try
                            {
                                ToolTip tlp = new();

                                tlp.SetToolTip(picClose, "حذف اطلاعات".GetTranslate());

                                if (stateList?.Any() == true)
                                {
                                    foreach (var item in stateList)
                                    {
                                        // Null or empty entries are skipped; duplicates are added
                                        // as they come.
                                        if (!string.IsNullOrEmpty(item))
                                            cmbState.Items.Add(item);
                                    }
                                }

                                if (cityList?.Any() == true)
                                {
                                    foreach (var item in cityList)
                                    {
                                        if (!string.IsNullOrEmpty(item))
                                            cmbCity.Items.Add(item);
                                    }
                                }

                                // With no location, only the lists and tooltip are set and all
                                // fields stay empty.
                                if (location is null)
                                    return;

                                // Runs after the items are loaded; a value missing from the list
                                // still shows as plain text.
                                cmbState.Text = location.State;
                                cmbCity.Text = location.City;
                                txtAddress.Text = location.Address;
                                txtEmail.Text = location.Email;
                                txtWebSite.Text = location.WebSite;
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                        return;
                    }

                    await Task.Delay(100);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers see normal completion.
                Log.Error(ex, "");
            }
        }

        #endregion Methods

        #region Events

        public UcSarNakhLocation()
        {
            InitializeComponent();
            this.Transelate();
        }

        private void txtShaba1_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox tb)
                {
                    // The designer wires all three text boxes to this handler and to the Leave
                    // handler below.
                    tb.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void txtShaba1_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox tb)
                {
                    tb.BackColor = Color.White;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picClose_Click(object sender, EventArgs e) => OnDeleteRequest?.Invoke(Guid);
        #endregion Events

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ucGroupBox1 is added last and docks to fill, so the controls added before it stay in
        /// front of it.
        /// </summary>
        private void InitializeComponent()
        {
            this.Label46 = new Label();
            this.Label45 = new Label();
            this.txtAddress = new TextBox();
            this.Label51 = new Label();
            this.txtEmail = new TextBox();
            this.Label52 = new Label();
            this.txtWebSite = new TextBox();
            this.label1 = new Label();
            this.picClose = new PictureBox();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.cmbState = new ComboBox();
            this.cmbCity = new ComboBox();
            ((ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // Label46
            // 
            this.Label46.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label46.AutoSize = true;
            this.Label46.BackColor = Color.FromArgb(249, 250, 255);
            this.Label46.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label46.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label46.Location = new Point(390, 9);
            this.Label46.Name = "Label46";
            this.Label46.Size = new Size(52, 20);
            this.Label46.TabIndex = 143;
            this.Label46.Text = "[استان:]";
            this.Label46.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label45
            // 
            this.Label45.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label45.AutoSize = true;
            this.Label45.BackColor = Color.FromArgb(249, 250, 255);
            this.Label45.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label45.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label45.Location = new Point(167, 9);
            this.Label45.Name = "Label45";
            this.Label45.Size = new Size(68, 20);
            this.Label45.TabIndex = 142;
            this.Label45.Text = "[شهرستان:]";
            this.Label45.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtAddress
            // 
            this.txtAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtAddress.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtAddress.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtAddress.Location = new Point(31, 36);
            this.txtAddress.Margin = new Padding(3, 4, 3, 4);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new Size(344, 27);
            this.txtAddress.TabIndex = 3;
            this.txtAddress.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtAddress.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // Label51
            // 
            this.Label51.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label51.AutoSize = true;
            this.Label51.BackColor = Color.FromArgb(249, 250, 255);
            this.Label51.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label51.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label51.Location = new Point(391, 69);
            this.Label51.Name = "Label51";
            this.Label51.Size = new Size(51, 20);
            this.Label51.TabIndex = 139;
            this.Label51.Text = "[ایمیل:]";
            this.Label51.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtEmail.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtEmail.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtEmail.Location = new Point(31, 66);
            this.txtEmail.Margin = new Padding(3, 4, 3, 4);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(344, 27);
            this.txtEmail.TabIndex = 4;
            this.txtEmail.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtEmail.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // Label52
            // 
            this.Label52.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label52.AutoSize = true;
            this.Label52.BackColor = Color.FromArgb(249, 250, 255);
            this.Label52.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label52.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label52.Location = new Point(389, 39);
            this.Label52.Name = "Label52";
            this.Label52.Size = new Size(53, 20);
            this.Label52.TabIndex = 138;
            this.Label52.Text = "[آدرس:]";
            this.Label52.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtWebSite
            // 
            this.txtWebSite.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtWebSite.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.txtWebSite.ForeColor = Color.FromArgb(98, 116, 125);
            this.txtWebSite.Location = new Point(31, 96);
            this.txtWebSite.Margin = new Padding(3, 4, 3, 4);
            this.txtWebSite.Name = "txtWebSite";
            this.txtWebSite.Size = new Size(344, 27);
            this.txtWebSite.TabIndex = 5;
            this.txtWebSite.Enter += new EventHandler(this.txtShaba1_Enter);
            this.txtWebSite.Leave += new EventHandler(this.txtShaba1_Leave);
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.FromArgb(249, 250, 255);
            this.label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.label1.Location = new Point(381, 99);
            this.label1.Name = "label1";
            this.label1.Size = new Size(61, 20);
            this.label1.TabIndex = 145;
            this.label1.Text = "[وبسایت:]";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // picClose
            // 
            this.picClose.BackColor = Color.FromArgb(249, 250, 255);
            this.picClose.Cursor = Cursors.Hand;
            this.picClose.Image = AccountingUi.Properties.Resources._19382678031536572522_321;
            this.picClose.Location = new Point(6, 6);
            this.picClose.Name = "picClose";
            this.picClose.Size = new Size(19, 15);
            this.picClose.SizeMode = PictureBoxSizeMode.Zoom;
            this.picClose.TabIndex = 148;
            this.picClose.TabStop = false;
            this.picClose.Click += new EventHandler(this.picClose_Click);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = DockStyle.Fill;
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(0, 0);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(447, 130);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // cmbState
            // 
            this.cmbState.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.cmbState.Cursor = Cursors.Hand;
            this.cmbState.Font = new Font("B Yekan", 9.75F);
            this.cmbState.ForeColor = Color.FromArgb(98, 116, 125);
            this.cmbState.Location = new Point(252, 5);
            this.cmbState.Margin = new Padding(3, 4, 3, 4);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new Size(123, 28);
            this.cmbState.TabIndex = 1;
            // 
            // cmbCity
            // 
            this.cmbCity.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbCity.Cursor = Cursors.Hand;
            this.cmbCity.Font = new Font("B Yekan", 9.75F);
            this.cmbCity.ForeColor = Color.FromArgb(98, 116, 125);
            this.cmbCity.Location = new Point(31, 5);
            this.cmbCity.Margin = new Padding(3, 4, 3, 4);
            this.cmbCity.Name = "cmbCity";
            this.cmbCity.Size = new Size(132, 28);
            this.cmbCity.TabIndex = 2;
            // 
            // UcSarNakhLocation
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.cmbCity);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.picClose);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtWebSite);
            this.Controls.Add(this.Label46);
            this.Controls.Add(this.Label45);
            this.Controls.Add(this.txtAddress);
            this.Controls.Add(this.Label51);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.Label52);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcSarNakhLocation";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(447, 130);
            ((ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Designer
    }
}
