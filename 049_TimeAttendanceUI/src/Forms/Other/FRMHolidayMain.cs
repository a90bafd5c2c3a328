/*
 * A maximized, right-to-left window that hosts the holiday calendar control and routes keyboard
 * commands to it. OnLoad closes the window before the base load runs unless the selected user's
 * access level allows vacation holidays. KeyPreview is on, so the form's KeyDown handler sees keys
 * before the focused control does. Escape and the control's ExitUserControl event both close the
 * window with a Cancel result. Dispose is guarded by its own flag and cancels the token source
 * before the container and base are released.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FormCustom;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Utility;
using TimeAttendanceUI.UC.Base;

namespace TimeAttendanceUI.Forms.Other
{
    public class FRMHolidayMain : BaseForm
    {
        #region Var

        private CancellationTokenSource _loadDataToken;

        private bool _isDisposed;

        private Font _font;

        private System.ComponentModel.IContainer components;

        private UcHoliday ucHoliday1;

        /// <summary>
        /// Hides the base member and also reports true as soon as this form's Dispose has set its
        /// flag.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated Dispose calls return at once, so the token source is
                // cancelled and disposed only once.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                // Any failure during disposal is logged and swallowed, so closing the window never
                // throws from here.
                Serilog.Log.Error(e, "");
            }

        }
        
        #endregion

        #region Const Var

        #endregion

        #region Inti
        private string frm_Text = "[تقویم]";
        public FRMHolidayMain(string contextGuid, Font font)
            : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                Text = @"تقویم";
                frm_Text = "[تقویم]";
               _loadDataToken?.Cancel();
                    _loadDataToken = new CancellationTokenSource();
                    CancellationToken token = _loadDataToken.Token;

            

                ucHoliday1.TxtSearch.Focus();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The check comes before base.OnLoad, so Load handlers do not run for a user without
            // access.
            if (!UserAttendance.SelectedUser.AccessLevelMerg.Vacation.VacationHolidays)
            {
                Close();
                return;
            }

            base.OnLoad(e);
        }

        #endregion

        #region Function

        #endregion

        #region Event

        #region Key
        private void FRMHolidayMain_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // F1 through F12 go to the control's month navigation. SuppressKeyPress keeps the
                // key from also reaching the focused control.
                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    ucHoliday1.GotoMonth(e);
                    return;
                }
                switch (e.KeyCode)
                {
                    case Keys.Insert:
                        e.Handled = true;
                        ucHoliday1.Insert();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.P:
                        if (e.Control)
                        {
                            ucHoliday1.Print();
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                exception.StartLog();
            }
        }

        #endregion

        /// <summary>
        /// Handler for the control's ExitUserControl event, wired in InitializeComponent.
        /// </summary>
        private void ucHoliday1_Exit_UserControl()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
      
        #endregion

        #region Designer

        private void InitializeComponent()
        {
            ucHoliday1 = new UcHoliday(ContextGuid, new Font("tahoma", 12F));
            SuspendLayout();
            // 
            // ucHoliday1
            // 
            ucHoliday1.Dock = DockStyle.Fill;
            ucHoliday1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            ucHoliday1.Location = new Point(0, 0);
            ucHoliday1.Name = "ucHoliday1";
            ucHoliday1.RightToLeft = RightToLeft.Yes;
            ucHoliday1.Size = new Size(744, 448);
            ucHoliday1.TabIndex = 0;
            ucHoliday1.ExitUserControl += new UcHoliday.ExitUserControlEventHandler(ucHoliday1_Exit_UserControl);
            // 
            // FRMHolidayMain
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(744, 448);
            Controls.Add(ucHoliday1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            KeyPreview = true;
            Name = "FRMHolidayMain";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "تعـطـیـلات";
            WindowState = FormWindowState.Maximized;
            KeyDown += new KeyEventHandler(FRMHolidayMain_KeyDown);
            ResumeLayout(false);
        }

        #endregion
    }
}
