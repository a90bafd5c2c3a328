/*
 * A small dialog that adds one mobile number to the blacklist. One constructor takes an existing
 * Blacklist record and fills the text box from it on a background task once the window handle
 * exists. The other starts a new record and shows the given number straight away. Register looks
 * the number up with Blacklist.GetAsync and saves the record only if no match is found; otherwise
 * it shows a message box. Any run that doesn't throw then closes the dialog with OK, and F5 and
 * Escape trigger the two buttons.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using PayamakDAL.Business;
using Serilog;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.Cache;

namespace PayamakUi.Forms.FRMPhoneBook
{
    public class FRMBlackListNumbers : CacheBaseForm
    {
        /// <summary>
        /// The record being edited: its Mob fills the text box and is replaced by the typed number
        /// before saving.
        /// </summary>
        private Blacklist _cls;

        /// <summary>
        /// Source of the token handed to SetDataAstnc, so the delayed fill can be told to stop.
        /// </summary>
        private CancellationTokenSource _tokenset;

        private IContainer components;
        internal System.Windows.Forms.TextBox TxtMob1;
        internal System.Windows.Forms.Label Lbl_Won;
        internal ButtonX BtnCancel;
        internal ButtonX BtnRegister;

        /// <summary>
        /// Runs on the thread pool and polls every 100 ms until the window handle exists, because
        /// BeginInvoke needs a handle; the token is checked before and between waits.
        /// </summary>
        private async Task SetDataAstnc(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested)
                        return;
                }
                // BeginInvoke only queues the lambda on the UI thread, so errors inside it are
                // caught by the inner try, not the outer one.
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    try
                    {
                        TxtMob1.Text = _cls.Mob;
                    }
                    catch(Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }
        public FRMBlackListNumbers(string contextGuid, Blacklist blacklist) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = blacklist;
                _tokenset?.Cancel();
                _tokenset= new CancellationTokenSource();
                var Token = _tokenset.Token;
                // Not awaited, since a constructor can't await; the form has no handle yet, which
                // is why SetDataAstnc waits for one.
                Task.Run(() => SetDataAstnc(Token));
            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }

        public FRMBlackListNumbers(string contextGuid, string number):base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _cls = new Blacklist();
                // Set directly because the constructor runs on the UI thread, unlike the delayed
                // fill used by the other constructor.
                TxtMob1.Text = number;
            }
            catch (Exception exceptionN)
            {
                Log.Error(exceptionN,"");
            }
        }

        /// <summary>
        /// Blank text skips the lookup and save but still closes with OK; exceptions are logged and
        /// leave the dialog open.
        /// </summary>
        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(TxtMob1.Text))
                {
                    // A null result means the number isn't listed yet; any match skips the save
                    // and shows the message box instead.
                    if (await Blacklist.GetAsync(TxtMob1.Text) is null)
                    {
                        _cls.Mob = TxtMob1.Text;
                        await _cls.SaveAsync();
                    }
                    else
                        MessageBox.Show("این شماره قبلا در لیست سیاه ثبت شده است", "خطا", MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exceptionN) { Log.Error(exceptionN,""); }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exceptionN) { Log.Error(exceptionN,""); }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form even while the
        /// text box has focus.
        /// </summary>
        private void FRMBlackListNumbers_KeyDown_1(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.F5)
                    BtnRegister.PerformClick();

                if (e.KeyCode == Keys.Escape)
                    BtnCancel.PerformClick();
            }
            catch (Exception exceptionN) { Log.Error(exceptionN,""); }
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FRMBlackListNumbers));
            TxtMob1 = new System.Windows.Forms.TextBox();
            Lbl_Won = new System.Windows.Forms.Label();
            BtnCancel = new ButtonX();
            BtnRegister = new ButtonX();
            SuspendLayout();
            // 
            // TxtMob1
            // 
            TxtMob1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TxtMob1.Location = new System.Drawing.Point(5, 12);
            TxtMob1.MaxLength = 15;
            TxtMob1.Name = "TxtMob1";
            TxtMob1.Size = new System.Drawing.Size(156, 20);
            TxtMob1.TabIndex = 38;
            TxtMob1.TextAlign = HorizontalAlignment.Center;
            // 
            // Lbl_Won
            // 
            Lbl_Won.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Lbl_Won.ForeColor = System.Drawing.Color.White;
            Lbl_Won.Location = new System.Drawing.Point(163, 12);
            Lbl_Won.Name = "Lbl_Won";
            Lbl_Won.Size = new System.Drawing.Size(91, 18);
            Lbl_Won.TabIndex = 39;
            Lbl_Won.Text = "شماره همراه :";
            // 
            // BtnCancel
            // 
            BtnCancel.AccessibleRole = AccessibleRole.PushButton;
            BtnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnCancel.ColorTable = eButtonColor.BlueOrb;
            BtnCancel.Image = (System.Drawing.Image)resources.GetObject("BtnCancel.Image");
            BtnCancel.Location = new System.Drawing.Point(5, 39);
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new System.Drawing.Size(43, 36);
            BtnCancel.TabIndex = 41;
            BtnCancel.TabStop = false;
            BtnCancel.Tooltip = "انصراف از عملیات لیست سیاه";
            BtnCancel.Click += BtnCancel_Click;
            // 
            // BtnRegister
            // 
            BtnRegister.AccessibleRole = AccessibleRole.PushButton;
            BtnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnRegister.ColorTable = eButtonColor.BlueOrb;
            BtnRegister.Image = (System.Drawing.Image)resources.GetObject("BtnRegister.Image");
            BtnRegister.Location = new System.Drawing.Point(54, 39);
            BtnRegister.Name = "BtnRegister";
            BtnRegister.Size = new System.Drawing.Size(43, 36);
            BtnRegister.TabIndex = 40;
            BtnRegister.Tooltip = "ثبت مخاطب در لیست سیاه";
            BtnRegister.Click += BtnRegister_Click;
            // 
            // FRMBlackListNumbers
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.ControlText;
            ClientSize = new System.Drawing.Size(259, 81);
            Controls.Add(BtnCancel);
            Controls.Add(BtnRegister);
            Controls.Add(TxtMob1);
            Controls.Add(Lbl_Won);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMBlackListNumbers";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "لیست سیاه";
            KeyDown += FRMBlackListNumbers_KeyDown_1;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
