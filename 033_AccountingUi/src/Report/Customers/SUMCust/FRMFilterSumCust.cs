/*
 * Filter dialog for a customer summary report. The user picks a date range in the date control,
 * and the button opens FRMSumCustomer with that range, the report type and the menu access kept
 * from construction. Key handling routes Escape to cancel-and-close, F1–F12 to the date control's
 * month jump, and any other key to a shared key handler. Errors in every handler are logged and
 * not rethrown.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualBasic.CompilerServices;
using AccountingUi;
using AccountingDal.Access.Interfaces;
using AccountingUi.Setting.Key.Key;
using PacketParser.Entities;
using Serilog;
using FormCustom.Cache;
using FormCustom;

namespace AccountingUi.Report.Customers.SUMCust
{
    [DesignerGenerated]
    public class FRMFilterSumCust : AccountingBaseForm
    {
        /// <summary>
        /// Set only in the constructor and passed unchanged to the report form.
        /// </summary>
        private RPTCustReportType _Type;

        private Container components;

        internal UC.UCDate UcDate1;

        internal Button BTNGozaresh;

        public IMenuAccess Access { get; private set; }

        public FRMFilterSumCust(string contextGuid, RPTCustReportType type, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                // InitializeComponent creates UcDate1 and sets its ContextGuid to null, so it must
                // run before the context is assigned below.
                InitializeComponent();
                Access = menu;
                UcDate1.ContextGuid = contextGuid;
                _Type = type;
            }
            catch (Exception exception)
            {
                // The exception is logged and not rethrown, so the caller still receives the form
                // instance.
                Exception ex = exception;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Date1 and Date2 are read at click time, so the report gets the range currently shown in
        /// the control.
        /// </summary>
        public async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                FRMSumCustomer c = new(ContextGuid, UcDate1.Date1, UcDate1.Date2, _Type, Access);
                Utilities.CheckVisibility(this, "BTNGozaresh_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Customers\\SUMCust\\FRMFilterSumCust.cs");
                await c.ShowAsync(this);
            }
            catch (Exception exception)
            {
                Exception ex = exception;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so the form sees keys before the focused
        /// control does.
        /// </summary>
        public async void FRMFilterSumCust_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            DialogResult = DialogResult.Cancel;
                            Close();
                            break;
                        }
                    case Keys.F1:
                    case Keys.F2:
                    case Keys.F3:
                    case Keys.F4:
                    case Keys.F5:
                    case Keys.F6:
                    case Keys.F7:
                    case Keys.F8:
                    case Keys.F9:
                    case Keys.F10:
                    case Keys.F11:
                    case Keys.F12:
                        {
                            // Marking the key handled and suppressed keeps the function key from
                            // also reaching the focused control.
                            e.Handled = true;
                            e.SuppressKeyPress = true;
                            UcDate1.GotoMonth(e);
                            break;
                        }
                    default:
                        {
                            // A new handler is built for each keystroke, bound to this form.
                            KeyManagment keyManagment = new(ContextGuid, this, 0);
                            await keyManagment.PressAsync(e);
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception, "", "FRMFilterSumCust_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Report\\Customers\\SUMCust\\FRMFilterSumCust.cs", 66);
            }
        }

        /// <summary>
        /// components is never assigned in InitializeComponent, so the null-conditional call is
        /// needed, and the finally block still runs the base disposal if it throws.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            UcDate1 = new UC.UCDate();
            BTNGozaresh = new Button();
            SuspendLayout();
            UcDate1.AllowCollapse = true;
            UcDate1.ContextGuid = null;
            UcDate1.Date1 = new DateTime(2024, 2, 18, 0, 0, 0, 0);
            UcDate1.Date2 = new DateTime(2024, 2, 18, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableDate = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new Point(14, 13);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = RightToLeft.Yes;
            UcDate1.SanadType = 0;
            UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.ByCustomer;
            UcDate1.Size = new Size(598, 195);
            UcDate1.TabIndex = 5;
            BTNGozaresh.Location = new Point(14, 214);
            BTNGozaresh.Name = "BTNGozaresh";
            BTNGozaresh.Size = new Size(600, 40);
            BTNGozaresh.TabIndex = 6;
            BTNGozaresh.Text = "[تهیه گزارش]";
            BTNGozaresh.UseVisualStyleBackColor = true;
            BTNGozaresh.Click += BTNGozaresh_Click;
            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(620, 268);
            Controls.Add(UcDate1);
            Controls.Add(BTNGozaresh);
            base.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            KeyPreview = true;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FRMFilterSumCust";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[گزارش تجمیع گردش اشخاص]";
            base.KeyDown += FRMFilterSumCust_KeyDown;
            ResumeLayout(false);
        }
    }
}
