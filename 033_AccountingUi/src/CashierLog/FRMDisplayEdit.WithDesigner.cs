/*
 * A small modal chooser form that is opened for a single document, identified by a Guid and a
 * Document kind. The user picks one of three buttons, either by clicking or with the keys F1, F2
 * or F3. Of the button handlers, only the F3 handler acts, and only for sales factors: it loads
 * the current cashier and the order, then opens the factor form over this one. Closing the form
 * disposes it at once, and a flag guards against disposing it twice.
 */
using AccountingDal.Access.Interfaces;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.CashierLog
{
    public class FRMDisplayEdit : AccountingBaseForm
    {
        /// <summary>
        /// The document's Guid and kind come from the constructor and are read only when a button
        /// is clicked.
        /// </summary>
        private Guid _guid;
        private Document _type;
        /// <summary>
        /// This is set on the first Dispose call, so later calls return early. Both FormClosed and
        /// the framework's own disposal reach Dispose.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private BindingSource logBindingSource;
        internal ButtonX BTNAfterEdit;
        internal ButtonX BTNBeforeEdit;
        internal PanelEx PanelEx1;
        internal ButtonX BTNCurrent;

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// This hides the base property and reports true once either the framework or this class
        /// has disposed the form.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        /// <summary>
        /// Exceptions raised during disposal are logged and not rethrown, so closing the form never
        /// fails back to the caller.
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
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// If InitializeComponent throws, the error is only logged. The caller still gets an
        /// instance, but Access, _guid and _type are left unset.
        /// </summary>
        public FRMDisplayEdit(string contextGuid, Guid guid, Document type, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Access = _menu;
                _guid = guid;
                _type = type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNBeforeEdit_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_type)
                {
                    case Document.fdtPurchaseFactor:
                        break;

                    case Document.fdtPursePayment:
                        break;

                    case Document.fdtPurseReceipt:
                        break;

                    case Document.fdtReturnOfPurchaseFactor:
                        break;

                    case Document.fdtReturnOfSalesFactor:
                        break;

                    case Document.fdtSalesFactor:
                        break;

                    case Document.fdtSpentCard:
                        break;

                    case Document.fdtWalletTransactions:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNAfterEdit_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_type)
                {
                    case Document.fdtPurchaseFactor:
                        break;

                    case Document.fdtPursePayment:
                        break;

                    case Document.fdtPurseReceipt:
                        break;

                    case Document.fdtReturnOfPurchaseFactor:
                        break;

                    case Document.fdtReturnOfSalesFactor:
                        break;

                    case Document.fdtSalesFactor:
                        break;

                    case Document.fdtSpentCard:
                        break;

                    case Document.fdtWalletTransactions:
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The awaits sit inside the try, so a failed lookup or form error is logged rather than
        /// escaping the async void handler. For every kind except sales factor, the click does
        /// nothing.
        /// </summary>
        private async void BTNCurrent_Click(object sender, EventArgs e)
        {
            try
            {
                switch (_type)
                {
                    case Document.fdtPurchaseFactor:
                    case Document.fdtPursePayment:
                    case Document.fdtPurseReceipt:
                    case Document.fdtReturnOfPurchaseFactor:
                    case Document.fdtReturnOfSalesFactor:
                    case Document.fdtSpentCard:
                    case Document.fdtWalletTransactions:
                        break;

                    case Document.fdtSalesFactor:
                        {
                            // Both lookups finish before the factor form is built. The order is
                            // fetched as a sales factor by _guid, whatever Document kind was
                            // passed in.
                            CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                            EntityCache.Business.OrderBusiness order = await EntityCache.Business.OrderBusiness.GetAsync(ContextGuid, _guid, Document.fdtSalesFactor, true);

                            factor.FRM_Factor factorForm = new factor.FRM_Factor(cashier, ContextGuid, order, Access, false);
                            Utilities.CheckVisibility(this);
                            // The factor form is modal and owned by this form, so this form waits
                            // until it is closed.
                            factorForm.ShowDialog(this);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form even while a
        /// button has focus.
        /// </summary>
        private void FRMDisplayEdit_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F1:
                        BTNBeforeEdit.PerformClick();
                        break;

                    case Keys.F2:
                        BTNAfterEdit.PerformClick();
                        break;

                    case Keys.F3:
                        BTNCurrent.PerformClick();
                        break;

                    case Keys.Down:
                        // The Down arrow moves focus to the next control in tab order, the same as
                        // pressing Tab.
                        SendKeys.Send("{TAB}");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The form is disposed on close even when shown with ShowDialog, which would otherwise
        /// leave it alive. Callers should not reuse the instance afterwards.
        /// </summary>
        private void FRMDisplayEdit_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// BTNCurrent sits inside PanelEx1, which fills the form. The other two buttons are added
        /// to the form before the panel, which puts them in front of it in z-order.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            logBindingSource = new BindingSource(components);
            BTNAfterEdit = new ButtonX();
            BTNBeforeEdit = new ButtonX();
            PanelEx1 = new PanelEx();
            BTNCurrent = new ButtonX();
            ((ISupportInitialize)logBindingSource).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            //
            // BTNAfterEdit
            //
            BTNAfterEdit.AccessibleRole = AccessibleRole.PushButton;
            BTNAfterEdit.BackColor = Color.Lavender;
            BTNAfterEdit.Font = new Font("B Mitra", 12f, FontStyle.Bold);
            BTNAfterEdit.Location = new Point(14, 113);
            BTNAfterEdit.Margin = new Padding(3, 4, 3, 4);
            BTNAfterEdit.Name = "BTNAfterEdit";
            BTNAfterEdit.Size = new Size(285, 94);
            BTNAfterEdit.TabIndex = 1;
            BTNAfterEdit.Text = "[نمایش فاکتور پس از ویرایش (F2)]";
            BTNAfterEdit.Click += new EventHandler(BTNAfterEdit_Click);
            //
            // BTNBeforeEdit
            //
            BTNBeforeEdit.AccessibleRole = AccessibleRole.PushButton;
            BTNBeforeEdit.BackColor = Color.Lavender;
            BTNBeforeEdit.Font = new Font("B Mitra", 12f, FontStyle.Bold, GraphicsUnit.Point, 178);
            BTNBeforeEdit.Location = new Point(14, 14);
            BTNBeforeEdit.Margin = new Padding(3, 4, 3, 4);
            BTNBeforeEdit.Name = "BTNBeforeEdit";
            BTNBeforeEdit.Size = new Size(288, 91);
            BTNBeforeEdit.TabIndex = 0;
            BTNBeforeEdit.Text = "[نمایش فاکتور قبل از ویرایش (F1)]";
            BTNBeforeEdit.Click += new EventHandler(BTNBeforeEdit_Click);
            //
            // PanelEx1
            //
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNCurrent);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(314, 317);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.BorderWidth = 5;
            PanelEx1.Style.CornerDiameter = 10;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 2;
            //
            // BTNCurrent
            //
            BTNCurrent.AccessibleRole = AccessibleRole.PushButton;
            BTNCurrent.BackColor = Color.Lavender;
            BTNCurrent.Font = new Font("B Mitra", 12f, FontStyle.Bold);
            BTNCurrent.Location = new Point(14, 215);
            BTNCurrent.Margin = new Padding(3, 4, 3, 4);
            BTNCurrent.Name = "BTNCurrent";
            BTNCurrent.Size = new Size(285, 86);
            BTNCurrent.TabIndex = 2;
            BTNCurrent.Text = "[نمایش فاکتور فعلی (F3)]";
            BTNCurrent.Click += new EventHandler(BTNCurrent_Click);
            //
            // FRMDisplayEdit
            //
            AutoScaleDimensions = new SizeF(10f, 22f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(314, 317);
            Controls.Add(BTNAfterEdit);
            Controls.Add(BTNBeforeEdit);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMDisplayEdit";
            RightToLeft = RightToLeft.Yes;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[لطفا یکی از موارد زیر را انتخاب نمایید]";
            FormClosed += new FormClosedEventHandler(FRMDisplayEdit_FormClosed);
            KeyDown += new KeyEventHandler(FRMDisplayEdit_KeyDown);
            ((ISupportInitialize)logBindingSource).EndInit();
            PanelEx1.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
