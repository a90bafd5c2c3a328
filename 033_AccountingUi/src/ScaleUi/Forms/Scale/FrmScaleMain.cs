/*
 * Lets the user pick a connection type for a scale and then opens the scale's settings form with
 * that choice. The constructor starts SetDataAsync on the thread pool with a 60-second token.
 * SetDataAsync builds one display item per ConnectionType value, waits for the window handle, and
 * then binds the list on the UI thread and selects the scale's current type. The OK button stores
 * the chosen type and shows FRMScaleSetting. It closes with OK only if that form returned OK, and
 * otherwise resets and reloads a new scale's selection.
 */
using AccountingUi.Setting.Key.Key;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.ScaleUi.Forms.Scale
{
    public class FrmScaleMain : CacheBaseForm
    {
        /// <summary>
        /// The scale record being edited; the constructor, SetDataAsync and the OK handler share
        /// it, and it is passed on to FRMScaleSetting, which may change it.
        /// </summary>
        private IScaleInfo _cls;
        private bool _isDisposed;
        /// <summary>
        /// Source of the token for the current list load; each new load replaces it, and Dispose
        /// cancels it so a pending load stops.
        /// </summary>
        private CancellationTokenSource _tokenset;
        private IContainer components;
        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private Label label1;
        private ComboBox comScaleType;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcButtons btnCancel;
        private BindingSource bindScaleType;
        /// <summary>
        /// Dispose sets _isDisposed before calling base.Dispose, so the background load and posted
        /// UI callbacks see the form as disposed as soon as disposal begins.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        public ConnectionType SelectType
        {
            get;
            private set;
        }


        #region Dispose

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guards against a second call, for example when Cancel has already disposed the
                // form.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                _tokenset?.Cancel();
                _tokenset?.Dispose();
                _tokenset = null;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion Dispose



        #region SetDataAsync
        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }


                // The list is built off the UI thread; only the binding below must run on it.
                var listType = new List<ConnectionTypeForDisplay>();


                foreach (ConnectionType item in
                          Enum.GetValues(typeof(ConnectionType)))
                {

                    listType.Add(new ConnectionTypeForDisplay(item));
                }




                // BeginInvoke needs a window handle, so the loop polls every 100 ms until the form
                // is shown; the 60-second token timeout ends the wait if that never happens.
                while (!IsHandleCreated)
                {

                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                this.BeginInvoke(new Action(() =>
                {
                    // Checked again because the form may be disposed or the load cancelled between
                    // posting and running.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }


                    try
                    {
                        bindScaleType.DataSource = listType?.ToSortableBindingList();


                        // Matches against ValueMember "ConnectionType", so the item wrapping the
                        // scale's current type becomes selected.
                        comScaleType.SelectedValue = _cls.ConnetcionType;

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

        #endregion SetDataAsync


        public FrmScaleMain(string contextGuid, ScaleUi_CSharp.Entities.ScaleInfo cls) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                _cls = cls;


                // _tokenset is still null at this point, so this Cancel does nothing in the
                // constructor.
                _tokenset?.Cancel();
                _tokenset = new CancellationTokenSource(60000);
                var Token = _tokenset.Token;


                // The load is not awaited, so the constructor returns at once and the list appears
                // once the handle exists.
                Task.Run(() => { return SetDataAsync(Token); });





            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }



        }



        /// <summary>A new scale (Id 0): its connection type is chosen here, then its settings.</summary>
        public FrmScaleMain(string contextGuid) : this(contextGuid, new ScaleUi_CSharp.Entities.ScaleInfo())
        {
        }

        #region FrmScaleMain_KeyDown
        private async void FrmScaleMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // KeyPreview is on, so these keys reach the form even while the combo box has
                    // focus.
                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;

                    case Keys.F5:
                        btnOk.PerformClick();
                        break;
                    default:

                        // Every other key is handed to KeyManagment with this form's context.
                        KeyManagment keyManagment = new KeyManagment(ContextGuid, this);
                        await keyManagment.PressAsync(e);

                        break;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion FrmScaleMain_KeyDown



        #region btnOk_OnClick
        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(comScaleType.SelectedValue.ToString()))
                {
                    return;
                }


                _cls.ConnetcionType = (ConnectionType)comScaleType.SelectedValue;


                // None is one of the listed values, so the user can select it; here it counts as
                // no choice.
                if (_cls.ConnetcionType == ConnectionType.None)
                {
                    MessageBox.Show("لطفا یک ترازو را انتخاب کنید");
                    return;
                }



                FRMScaleSetting frm = new FRMScaleSetting(ContextGuid, _cls);
                await frm.ShowAsync(this);

                if (frm.DialogResult != DialogResult.OK)
                {
                    // For a new scale the type is reset to None and the list reloaded. This puts
                    // the combo box back to None. The previous load is cancelled first so the two
                    // loads do not both set the selection.
                    if (_cls.Id == 0)
                    {
                        _cls.ConnetcionType = ConnectionType.None;


                        _tokenset?.Cancel();
                        _tokenset = new CancellationTokenSource(60000);
                        var Token = _tokenset.Token;


                        Task.Run(() => { return SetDataAsync(Token); });




                    }
                }
                else
                {
                    // The form closes with OK only after the settings form returned OK.
                    DialogResult = DialogResult.OK;
                    Close();
                }





            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion  btnOk_OnClick



        #region btnCancel_OnClick
        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            Dispose(true);
        }
        #endregion  btnCancel_OnClick

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            label1 = new System.Windows.Forms.Label();
            comScaleType = new System.Windows.Forms.ComboBox();
            bindScaleType = new System.Windows.Forms.BindingSource(components);
            btnOk = new FormCustom.UC.UcButtons();
            btnCancel = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)bindScaleType).BeginInit();
            SuspendLayout();
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucGroupBox1.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold);
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(377, 119);
            ucGroupBox1.TabIndex = 3;
            ucGroupBox1.Title = "انتخاب ترازو :";
            // 
            // label1
            // 
            label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label1.Location = new System.Drawing.Point(273, 27);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(78, 20);
            label1.TabIndex = 4;
            label1.Text = "انتخاب ترازو: ";
            // 
            // comScaleType
            // 
            comScaleType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            comScaleType.Cursor = System.Windows.Forms.Cursors.Hand;
            comScaleType.DataSource = bindScaleType;
            comScaleType.DisplayMember = "ForDisplay";
            comScaleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comScaleType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            comScaleType.FormattingEnabled = true;
            comScaleType.Location = new System.Drawing.Point(23, 21);
            comScaleType.Name = "comScaleType";
            comScaleType.Size = new System.Drawing.Size(246, 28);
            comScaleType.TabIndex = 0;
            comScaleType.ValueMember = "ConnectionType";
            // 
            // btnOk
            // 
            btnOk.BackColor = System.Drawing.Color.Transparent;
            btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            btnOk.DisplayText = "تنظیمات ترازو (F5)";
            btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new System.Drawing.Point(167, 65);
            btnOk.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnOk.Size = new System.Drawing.Size(135, 40);
            btnOk.TabIndex = 1;
            btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnOk.Type = FormCustom.UC.EnButtonType.Filled;
            btnOk.OnClick += btnOk_OnClick;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            btnCancel.DisplayText = "انصراف(Esc)";
            btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new System.Drawing.Point(23, 65);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnCancel.Size = new System.Drawing.Size(135, 40);
            btnCancel.TabIndex = 2;
            btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Type = FormCustom.UC.EnButtonType.Clean;
            btnCancel.OnClick += btnCancel_OnClick;
            // 
            // FrmScaleMain
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(377, 119);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(comScaleType);
            Controls.Add(label1);
            Controls.Add(ucGroupBox1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmScaleMain";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            KeyDown += FrmScaleMain_KeyDown;
            ((System.ComponentModel.ISupportInitialize)bindScaleType).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>
    /// Wraps a ConnectionType so the combo box can bind by name: ConnectionType is the value and
    /// ForDisplay is the shown text.
    /// </summary>
    public class ConnectionTypeForDisplay
    {

        public ConnectionType ConnectionType { get; set; }
        public string ForDisplay
        {
            get
            {
                // Computed on each read from the current ConnectionType, so it always follows the
                // value.
                return ConnectionType.GetDisplay();
            }
        }

        public ConnectionTypeForDisplay(ConnectionType connectionType)
        {
            ConnectionType = connectionType;
        }
    }








}
