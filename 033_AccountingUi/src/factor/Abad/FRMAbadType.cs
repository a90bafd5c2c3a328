/*
 * Modal picker that records whether a shape is handled by perimeter, area or both, and exposes the
 * answer through Type. Each button stores its ShapeInfo value, sets DialogResult to OK and closes
 * the form. Keys 1 to 3 press the three buttons, and Escape presses the first one. Closing the
 * form disposes it at once, so callers read Type after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;
using Microsoft.VisualBasic.CompilerServices;
using Serilog;

namespace AccountingUi.factor.Abad
{
    [DesignerGenerated]
    public partial class FRMAbadType : FormCustom.AccountingBaseForm
    {
        // Fields
        private bool _isDisposed;

        // Properties
        public ShapeInfo Type { get; private set; }

        /// <summary>
        /// Combines the base flag with _isDisposed, which is set before base disposal starts, so it
        /// reports true even when base.Dispose threw and the error was only logged.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        // Methods
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeat calls do nothing. FormClosed already disposes, so a later
                // Dispose from the caller returns here instead of disposing components twice.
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

        public FRMAbadType(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // The default answer, so the form reports Both unless another button was pressed.
                Type = ShapeInfo.Both;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void BTNBoth_Click(object sender, EventArgs e)
        {
            try
            {
                Type = ShapeInfo.Both;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void BTNMohit_Click(object sender, EventArgs e)
        {
            try
            {
                Type = ShapeInfo.Perimeter;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void BTNMasahat_Click(object sender, EventArgs e)
        {
            try
            {
                Type = ShapeInfo.Area;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public void FRMAbadType_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // These keys reach the form before the focused button because the designer turns
                // KeyPreview on.
                switch (e.KeyCode)
                {
                    case Keys.D1:
                        BTNBoth.PerformClick();
                        break;
                    case Keys.D2:
                        BTNMohit.PerformClick();
                        break;
                    case Keys.D3:
                        BTNMasahat.PerformClick();
                        break;
                    // Escape does not cancel: it chooses Both like key 1, so DialogResult is still
                    // OK.
                    case Keys.Escape:
                        BTNBoth.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void FRMAbadType_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Type stays readable after this, since it is a plain stored property.
            Dispose(true);
        }
    }
}
