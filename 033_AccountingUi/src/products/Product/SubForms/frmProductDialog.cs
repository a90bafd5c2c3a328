/*
 * Shows a dialog where the user picks a product kind, either by clicking one of four activity
 * buttons or by pressing F1 to F4. All four buttons share one handler, which stores the chosen
 * kind in Kind, sets DialogResult to OK and closes the form. Escape, or the exit button, closes
 * the form without setting DialogResult. Closing runs Dispose more than once, so a flag makes
 * every call after the first do nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using FormCustom.UC;
using Serilog;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frmProductDialog : FormCustom.AccountingBaseForm
    {
        #region Props
        //////////////////////////////////////

        private bool _isDisposed;
        /// <summary>
        /// Read this only after DialogResult is OK, because the exit path never assigns it.
        /// </summary>
        public EnProductKind Kind { get; private set; }

        /// <summary>
        /// Hides the base property so it also reports true once this form's own Dispose has run.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose is reached again after the exit button calls Close and Dispose and
                // FormClosed calls Dispose(true), so later calls return here.
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        #endregion
        #region Ctor
        public frmProductDialog(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Runs after InitializeComponent so these kind values replace the zero Tag the
                // designer gives every button.
                btnAttribute.Tag = ((short)EnProductKind.Attribute);
                btnComposite.Tag = ((short)EnProductKind.Collection);
                btnGold.Tag = ((short)EnProductKind.Gold);
                btnSimple.Tag = ((short)EnProductKind.Simple);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion
        #region Events

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.Close();
                Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }

        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }


        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // The F1 to F4 cases below match the ShortCut labels set on the buttons.
                        btnExit.PerformClick();
                        break;

                    case Keys.F1:
                        btnSimple.PerformClick();
                        break;

                    case Keys.F2:
                        btnComposite.PerformClick();
                        break;

                    case Keys.F3:
                        btnAttribute.PerformClick();
                        break;

                    case Keys.F4:
                        btnGold.PerformClick();
                        break;

                    case Keys.Return:
                        // Only a focused UcButtons, such as the exit button, reacts to Enter; the
                        // four kind buttons are a different control type.
                        if (ActiveControl is UcButtons)
                        {
                            ((UcButtons)ActiveControl).PerformClick();
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private Task btnSimple_OnClick(short e)
        {
            try
            {
                // The short value is cast straight to the enum, with no range check.
                Kind = ((EnProductKind)e);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            // No work is awaited, so a completed task is returned even after an exception has been
            // logged.
            return Task.CompletedTask;
        }

        #endregion
    }
}
