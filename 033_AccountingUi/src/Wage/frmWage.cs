/*
 * A dialog for editing one wage record held in a WageBusiness object. The constructor keeps a
 * snapshot of the object in _cls. A background task fills both combo boxes from enum values and,
 * once the window handle exists, copies the object's fields into the controls on the UI thread.
 * Confirming (button or F5) writes the control values back, saves, and closes with
 * DialogResult.OK. Any other close reaches Dispose with a non-OK result, which calls the mapper
 * with the snapshot and the live object in the reverse order of the constructor's call.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using FormCustom;
using PacketParser;
using Serilog;

namespace AccountingUi.Wage
{
    public class frmWage : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose so the second call returns at once; FormClosed and the
        /// cancel button can both reach Dispose for the same form.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Snapshot of the edited object, filled in the constructor and used only by Dispose when
        /// the dialog ends without OK.
        /// </summary>
        private WageBusiness _cls;
        public WageBusiness CurrentObject { get; private set; }
        /// <summary>
        /// Hides the base property so it turns true as soon as Dispose begins, letting the checks
        /// in SetDataAsync stop before base disposal finishes.
        /// </summary>
        new public bool IsDisposed => base.IsDisposed || _isDisposed;

        /// <summary>
        /// Updated only by CalculationMethodBindingSource_CurrentChanged, so it follows the combo's
        /// current item.
        /// </summary>
        public WageCalculationMethodForDisplay CurrentWageCalculationMethod { get; private set; }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // btnSabt_OnClick sets OK before Close, so after a successful save this mapping is
                // skipped and the saved values stay.
                if (DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        WageMapper.Instance.MapAsync(ContextGuid, _cls, CurrentObject);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        
        public frmWage(string contextGuid,WageBusiness obj) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                CurrentObject = obj;

                try
                {
                    _cls = new WageBusiness(contextGuid);
                    // Arguments are live object then snapshot; Dispose passes them in the opposite
                    // order.
                    WageMapper.Instance.MapAsync(contextGuid, CurrentObject, _cls);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                // Not awaited, so the constructor returns while SetDataAsync waits for the handle.
                Task.Run(() => { return SetDataAsync(); });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SetDataAsync()
        {
            try
            {
                // One display item per enum member, in the order Enum.GetValues returns them.
                var typeList = new List<WageTypeForDisplay>();
                var calcList = new List<WageCalculationMethodForDisplay>();

                foreach (var item in Enum.GetValues(typeof(EnWageType)))
                {
                    typeList.Add(new WageTypeForDisplay((EnWageType)item));
                }
                foreach (var item in Enum.GetValues(typeof(EnWageCalculationMethod)))
                {
                    calcList.Add(new WageCalculationMethodForDisplay((EnWageCalculationMethod)item));
                }

                // 60000 ms with 100 ms polls allows about 600 checks before the loop gives up
                // without filling the form.
                var token = new CancellationTokenSource(60000).Token;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // BeginInvoke needs a created handle, which is why the loop above waits; the state
                // is checked again because the form can close before the queued delegate runs.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Assigning the data source can raise CurrentChanged and toggle the panels
                        // to the first item; the explicit branch below then sets them from the
                        // object's own method.
                        WageTypeBindingSource.DataSource = typeList.ToSortableBindingList(); ;
                        CalculationMethodBindingSource.DataSource = calcList.ToSortableBindingList();

                        txtName.Text = CurrentObject?.Name;

                        cmbCalculationMethod.SelectedValue = CurrentObject?.CalculationMethod;
                        // Falls back to Amount_Out when there is no object or no type.
                        cmbType.SelectedValue = CurrentObject?.Type ?? EnWageType.Amount_Out;

                        txtMinTransaction.Value = CurrentObject?.MinTransaction ?? 0;
                        txtMaxTransaction.Value = CurrentObject?.MaxTransaction ?? 0;

                        // Price shows the amount panel and any other method shows the percent
                        // panel, matching the choice made when saving.
                        if (CurrentObject.CalculationMethod == EnWageCalculationMethod.Price)
                        {
                            pnlPrice.Visible = true;
                            pnlPercent.Visible = false;

                            txtPrice.Value = CurrentObject?.PriceOrPercent ?? 0;
                        }
                        else
                        {
                            pnlPrice.Visible = false;
                            pnlPercent.Visible = true;

                            // The decimal point is shown as "/", for example 2.5 becomes "2/5";
                            // txtPercent accepts at most 5 characters.
                            txtPercent.Text = $"{CurrentObject?.PriceOrPercent ?? 0}".Replace(".", "/");
                        }

                        // Reception checks its radio button; every other MasterType checks
                        // rbtnPardakht.
                        if (CurrentObject.MasterType == EnKhazaneMaster.Reception)
                        {
                            rbtnReception.Checked = true;
                        }
                        else
                        {
                            rbtnPardakht.Checked = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSanadStatusReport_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after both Close and the window's close box, so every path that closes the form
            // passes through the restore check in Dispose.
            Dispose(true);
        }

        /// <summary>
        /// KeyPreview is true, so these keys reach the form even while a child control has focus.
        /// </summary>
        private void frmSanadStatusReport_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btnSabt.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            // Disposes without setting DialogResult, so Dispose restores from the snapshot.
            Dispose(true);
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            // Collects either the save outcome or the caught exception so the finally block can
            // decide between showing errors and closing.
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                // A new record gets its Guid on first save; later saves keep the same one.
                if (CurrentObject.Guid == Guid.Empty)
                    CurrentObject.Guid = Guid.NewGuid();

                CurrentObject.Name = txtName.Text;
                CurrentObject.CalculationMethod = ((EnWageCalculationMethod)cmbCalculationMethod.SelectedValue);
                CurrentObject.Type = ((EnWageType)cmbType.SelectedValue);

                // Only the field of the visible panel is read, so the hidden panel's value is
                // never saved.
                if (CurrentObject.CalculationMethod == EnWageCalculationMethod.Price)
                {
                    CurrentObject.PriceOrPercent = txtPrice.Value;
                }
                else
                {
                    // Reads the "/"-separated text written by SetDataAsync.
                    CurrentObject.PriceOrPercent = PacketParser.Utilities.ParseToDecimal(txtPercent.Text);
                }

                CurrentObject.MinTransaction = txtMinTransaction.Value;
                CurrentObject.MaxTransaction = txtMaxTransaction.Value;

                if (rbtnReception.Checked == true)
                {
                    CurrentObject.MasterType = EnKhazaneMaster.Reception;
                }
                else
                {
                    CurrentObject.MasterType = EnKhazaneMaster.Pardakht;
                }

                res.AddReturnedValue(await CurrentObject.SaveAsync(system));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception is reported through the same path as errors returned by the save.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // On error the form stays open with the edited values; on success DialogResult is
                // set before Close so Dispose keeps the changes.
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Runs when the user changes the calculation method and also when the data source is
        /// assigned during loading.
        /// </summary>
        private void CalculationMethodBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentWageCalculationMethod = (WageCalculationMethodForDisplay)CalculationMethodBindingSource.Current;

                if (CurrentWageCalculationMethod.CalculationMethod == EnWageCalculationMethod.Price)
                {
                    pnlPrice.Visible = true;
                    pnlPercent.Visible = false;
                }
                else
                {
                    pnlPrice.Visible = false;
                    pnlPercent.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns both binding sources; disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx pnlPublicInfoMaster;
        internal System.Windows.Forms.TextBox txtName;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.ComboBox cmbType;
        internal System.Windows.Forms.Label label6;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
        internal System.Windows.Forms.BindingSource WageTypeBindingSource;
        internal System.Windows.Forms.ComboBox cmbCalculationMethod;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label label4;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtMinTransaction;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtMaxTransaction;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
        internal System.Windows.Forms.BindingSource CalculationMethodBindingSource;
        private System.Windows.Forms.Panel pnlPrice;
        private System.Windows.Forms.Panel pnlPercent;
        internal System.Windows.Forms.Label label7;
        internal System.Windows.Forms.TextBox txtPercent;
        internal System.Windows.Forms.RadioButton rbtnPardakht;
        internal System.Windows.Forms.RadioButton rbtnReception;

        /// <summary>
        /// Wires CurrentChanged, both button OnClick events, FormClosed and KeyDown; pnlPrice sits
        /// inside pnlPublicInfoMaster while pnlPercent is added to the form itself at almost the
        /// same spot, and only one of the two is visible at a time.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
            this.rbtnPardakht = new System.Windows.Forms.RadioButton();
            this.rbtnReception = new System.Windows.Forms.RadioButton();
            this.pnlPrice = new System.Windows.Forms.Panel();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.label3 = new System.Windows.Forms.Label();
            this.txtMinTransaction = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.txtMaxTransaction = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.cmbCalculationMethod = new System.Windows.Forms.ComboBox();
            this.CalculationMethodBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.WageTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.pnlPercent = new System.Windows.Forms.Panel();
            this.txtPercent = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlPublicInfoMaster.SuspendLayout();
            this.pnlPrice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CalculationMethodBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageTypeBindingSource)).BeginInit();
            this.pnlPercent.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPublicInfoMaster
            // 
            this.pnlPublicInfoMaster.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlPublicInfoMaster.Controls.Add(this.rbtnPardakht);
            this.pnlPublicInfoMaster.Controls.Add(this.rbtnReception);
            this.pnlPublicInfoMaster.Controls.Add(this.pnlPrice);
            this.pnlPublicInfoMaster.Controls.Add(this.txtMinTransaction);
            this.pnlPublicInfoMaster.Controls.Add(this.txtMaxTransaction);
            this.pnlPublicInfoMaster.Controls.Add(this.cmbCalculationMethod);
            this.pnlPublicInfoMaster.Controls.Add(this.cmbType);
            this.pnlPublicInfoMaster.Controls.Add(this.label2);
            this.pnlPublicInfoMaster.Controls.Add(this.label5);
            this.pnlPublicInfoMaster.Controls.Add(this.label4);
            this.pnlPublicInfoMaster.Controls.Add(this.label6);
            this.pnlPublicInfoMaster.Controls.Add(this.txtName);
            this.pnlPublicInfoMaster.Controls.Add(this.Label1);
            this.pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlPublicInfoMaster.Location = new System.Drawing.Point(2, 2);
            this.pnlPublicInfoMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            this.pnlPublicInfoMaster.Size = new System.Drawing.Size(660, 146);
            this.pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.pnlPublicInfoMaster.Style.BorderWidth = 2;
            this.pnlPublicInfoMaster.Style.CornerDiameter = 10;
            this.pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlPublicInfoMaster.TabIndex = 0;
            // 
            // rbtnPardakht
            // 
            this.rbtnPardakht.AutoSize = true;
            this.rbtnPardakht.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPardakht.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnPardakht.ForeColor = System.Drawing.Color.Black;
            this.rbtnPardakht.Location = new System.Drawing.Point(348, 10);
            this.rbtnPardakht.Name = "rbtnPardakht";
            this.rbtnPardakht.Size = new System.Drawing.Size(105, 22);
            this.rbtnPardakht.TabIndex = 96;
            this.rbtnPardakht.Text = "کارمزد پرداخت";
            this.rbtnPardakht.UseVisualStyleBackColor = true;
            // 
            // rbtnReception
            // 
            this.rbtnReception.AutoSize = true;
            this.rbtnReception.Checked = true;
            this.rbtnReception.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnReception.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.rbtnReception.ForeColor = System.Drawing.Color.Black;
            this.rbtnReception.Location = new System.Drawing.Point(477, 10);
            this.rbtnReception.Name = "rbtnReception";
            this.rbtnReception.Size = new System.Drawing.Size(164, 22);
            this.rbtnReception.TabIndex = 95;
            this.rbtnReception.TabStop = true;
            this.rbtnReception.Text = "کارمزد دریافت (کارتخوان)";
            this.rbtnReception.UseVisualStyleBackColor = true;
            // 
            // pnlPrice
            // 
            this.pnlPrice.Controls.Add(this.txtPrice);
            this.pnlPrice.Controls.Add(this.label3);
            this.pnlPrice.Location = new System.Drawing.Point(9, 65);
            this.pnlPrice.Name = "pnlPrice";
            this.pnlPrice.Size = new System.Drawing.Size(256, 35);
            this.pnlPrice.TabIndex = 6;
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.BackColor = System.Drawing.Color.White;
            this.txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPrice.CurrencyFormat = "N0";
            this.txtPrice.Font = new System.Drawing.Font("B Mitra", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtPrice.ForeColor = System.Drawing.Color.Black;
            this.txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = true;
            this.txtPrice.HandleKeydown = false;
            this.txtPrice.Location = new System.Drawing.Point(2, 5);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new System.Drawing.Size(195, 27);
            this.txtPrice.TabIndex = 3;
            this.txtPrice.Text = "0";
            this.txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 10000;
            this.txtPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(203, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 19);
            this.label3.TabIndex = 72;
            this.label3.Text = "مبلغ:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMinTransaction
            // 
            this.txtMinTransaction.AllowEmpty = true;
            this.txtMinTransaction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMinTransaction.BackColor = System.Drawing.Color.White;
            this.txtMinTransaction.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtMinTransaction.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtMinTransaction.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtMinTransaction.CurrencyFormat = "N0";
            this.txtMinTransaction.Font = new System.Drawing.Font("B Mitra", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtMinTransaction.ForeColor = System.Drawing.Color.Black;
            this.txtMinTransaction.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtMinTransaction.GetColoresFromSettingDLL = true;
            this.txtMinTransaction.HandleKeydown = false;
            this.txtMinTransaction.Location = new System.Drawing.Point(337, 103);
            this.txtMinTransaction.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMinTransaction.MaxLength = 19;
            this.txtMinTransaction.Name = "txtMinTransaction";
            this.txtMinTransaction.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtMinTransaction.SendShiftTabAfterDown = true;
            this.txtMinTransaction.SendShiftTabAfterEnter = true;
            this.txtMinTransaction.SendTabAfterEnter = true;
            this.txtMinTransaction.SendTabAfterUP = true;
            this.txtMinTransaction.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtMinTransaction.ShowToolTipText = true;
            this.txtMinTransaction.Size = new System.Drawing.Size(195, 27);
            this.txtMinTransaction.TabIndex = 4;
            this.txtMinTransaction.Text = "0";
            this.txtMinTransaction.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMinTransaction.ToolTipPostFix = "";
            this.txtMinTransaction.TootTipDelay = 10000;
            this.txtMinTransaction.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // txtMaxTransaction
            // 
            this.txtMaxTransaction.AllowEmpty = true;
            this.txtMaxTransaction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaxTransaction.BackColor = System.Drawing.Color.White;
            this.txtMaxTransaction.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtMaxTransaction.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtMaxTransaction.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtMaxTransaction.CurrencyFormat = "N0";
            this.txtMaxTransaction.Font = new System.Drawing.Font("B Mitra", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtMaxTransaction.ForeColor = System.Drawing.Color.Black;
            this.txtMaxTransaction.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtMaxTransaction.GetColoresFromSettingDLL = true;
            this.txtMaxTransaction.HandleKeydown = false;
            this.txtMaxTransaction.Location = new System.Drawing.Point(10, 103);
            this.txtMaxTransaction.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMaxTransaction.MaxLength = 19;
            this.txtMaxTransaction.Name = "txtMaxTransaction";
            this.txtMaxTransaction.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtMaxTransaction.SendShiftTabAfterDown = true;
            this.txtMaxTransaction.SendShiftTabAfterEnter = true;
            this.txtMaxTransaction.SendTabAfterEnter = true;
            this.txtMaxTransaction.SendTabAfterUP = true;
            this.txtMaxTransaction.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtMaxTransaction.ShowToolTipText = true;
            this.txtMaxTransaction.Size = new System.Drawing.Size(195, 27);
            this.txtMaxTransaction.TabIndex = 5;
            this.txtMaxTransaction.Text = "0";
            this.txtMaxTransaction.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtMaxTransaction.ToolTipPostFix = "";
            this.txtMaxTransaction.TootTipDelay = 10000;
            this.txtMaxTransaction.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // cmbCalculationMethod
            // 
            this.cmbCalculationMethod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCalculationMethod.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbCalculationMethod.DataSource = this.CalculationMethodBindingSource;
            this.cmbCalculationMethod.DisplayMember = "CalculationMethodName";
            this.cmbCalculationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCalculationMethod.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.cmbCalculationMethod.FormattingEnabled = true;
            this.cmbCalculationMethod.Location = new System.Drawing.Point(10, 38);
            this.cmbCalculationMethod.Name = "cmbCalculationMethod";
            this.cmbCalculationMethod.Size = new System.Drawing.Size(195, 26);
            this.cmbCalculationMethod.TabIndex = 1;
            this.cmbCalculationMethod.ValueMember = "CalculationMethod";
            // 
            // CalculationMethodBindingSource
            // 
            this.CalculationMethodBindingSource.DataSource = typeof(WageCalculationMethodForDisplay);
            this.CalculationMethodBindingSource.CurrentChanged += new System.EventHandler(this.CalculationMethodBindingSource_CurrentChanged);
            // 
            // cmbType
            // 
            this.cmbType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbType.DataSource = this.WageTypeBindingSource;
            this.cmbType.DisplayMember = "TypeName";
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(337, 71);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(224, 26);
            this.cmbType.TabIndex = 2;
            this.cmbType.ValueMember = "Type";
            // 
            // WageTypeBindingSource
            // 
            this.WageTypeBindingSource.DataSource = typeof(WageTypeForDisplay);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(211, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 19);
            this.label2.TabIndex = 72;
            this.label2.Text = "نحوه محاسبه:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(211, 107);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(127, 19);
            this.label5.TabIndex = 72;
            this.label5.Text = "حداکثر مبلغ تراکنش:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(535, 107);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(119, 19);
            this.label4.TabIndex = 72;
            this.label4.Text = "حداقل مبلغ تراکنش:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(567, 74);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 19);
            this.label6.TabIndex = 72;
            this.label6.Text = "نوع عملیات:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtName.Location = new System.Drawing.Point(337, 38);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(224, 26);
            this.txtName.TabIndex = 0;
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label1.Location = new System.Drawing.Point(567, 39);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(87, 22);
            this.Label1.TabIndex = 63;
            this.Label1.Text = "عنوان عملیات:";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "تایید (F5)";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(453, 157);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(209, 30);
            this.btnSabt.TabIndex = 1;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Ok;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(9, 157);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(156, 30);
            this.btn_cancel.TabIndex = 2;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Cancel;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // pnlPercent
            // 
            this.pnlPercent.BackColor = System.Drawing.Color.White;
            this.pnlPercent.Controls.Add(this.txtPercent);
            this.pnlPercent.Controls.Add(this.label7);
            this.pnlPercent.Location = new System.Drawing.Point(11, 67);
            this.pnlPercent.Name = "pnlPercent";
            this.pnlPercent.Size = new System.Drawing.Size(256, 35);
            this.pnlPercent.TabIndex = 11;
            // 
            // txtPercent
            // 
            this.txtPercent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPercent.Location = new System.Drawing.Point(3, 5);
            this.txtPercent.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.txtPercent.MaxLength = 5;
            this.txtPercent.Name = "txtPercent";
            this.txtPercent.Size = new System.Drawing.Size(194, 27);
            this.txtPercent.TabIndex = 73;
            // 
            // label7
            // 
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(203, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 19);
            this.label7.TabIndex = 72;
            this.label7.Text = "درصد:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmWage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 197);
            this.Controls.Add(this.pnlPercent);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.pnlPublicInfoMaster);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadStatusReport_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadStatusReport_KeyDown);
            this.pnlPublicInfoMaster.ResumeLayout(false);
            this.pnlPublicInfoMaster.PerformLayout();
            this.pnlPrice.ResumeLayout(false);
            this.pnlPrice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CalculationMethodBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageTypeBindingSource)).EndInit();
            this.pnlPercent.ResumeLayout(false);
            this.pnlPercent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
