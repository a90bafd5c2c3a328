/*
 * Shows four product-kind options plus an exit button and records the chosen kind in Kind, setting
 * DialogResult to OK before closing. The four options share one click handler, and each option's
 * Tag carries its EnProductKind as a short. The constructor starts a background activation check
 * that enables or disables the variation option once the window handle exists. That check is
 * bounded by a 60-second cancellation source, which Dispose cancels. Up/Down moves focus through
 * the controls, F1–F4 and Esc act as shortcuts, and Enter clicks the focused option.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.LkService;
using FormCustom;
using FormCustom.LockService.Class;
using FormCustom.UC;
using PacketParser.Assistance;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frmProductDialog : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so later calls return early, because Close, FormClosed and
        /// btnExit_OnClick can each trigger disposal.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Created in the constructor and cancelled, disposed and nulled in Dispose, which stops
        /// the background access loop.
        /// </summary>
        private System.Threading.CancellationTokenSource _accessToken;

        public EnProductKind Kind { get; private set; }
        /// <summary>
        /// Also reports true once this form's own Dispose has begun, so the background loop stops
        /// even before the base form marks itself disposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        
        /// <summary>
        /// Focus order is btnSimple, btnComposite, btnAttribute, btnGold, btnExit. When focus is on
        /// none of these, Up jumps to btnExit and Down jumps to btnSimple. A handled arrow returns
        /// true, so the key goes no further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                    {
                        // At the top of the order, Up falls through to default handling instead of
                        // wrapping.
                        if (btnSimple.Focused) return base.ProcessCmdKey(ref msg, keyData);

                        if (btnComposite.Focused)
                            btnSimple.Focus();
                        else if (btnAttribute.Focused)
                            btnComposite.Focus();
                        else if (btnGold.Focused)
                            btnAttribute.Focus();
                        else if (btnExit.Focused)
                            btnGold.Focus();
                        else
                            btnExit.Focus();
                        break;
                    }
                    case Keys.Down:
                        {
                            // At the bottom of the order, Down falls through to default handling.
                            if (btnExit.Focused) return base.ProcessCmdKey(ref msg, keyData);
                            if (btnSimple.Focused)
                                btnComposite.Focus();
                            else if (btnComposite.Focused)
                                btnAttribute.Focus();
                            else if (btnAttribute.Focused)
                                btnGold.Focus();
                            else if (btnGold.Focused)
                                btnExit.Focus();
                            else
                                btnSimple.Focus();
                            break;
                        }
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return true;
        }

        /// <summary>
        /// Awaits the activation result first, then polls every 100 ms until the handle exists,
        /// because BeginInvoke needs a handle. It then posts a single UI-thread update and returns.
        /// </summary>
        private async Task SetAccessAsync(System.Threading.CancellationToken token)
        {
            try
            {

                ENSource userType = EntityCache.ClsCache.GetCache(ContextGuid).Source;
                // The token is not passed here, so cancellation only takes effect once this call
                // completes.
                var access = await AccountingLkActivatorBusiness.CheckActivationAsync(ContextGuid,
                                  userType,
                                  new LkClientManager(ContextGuid, this), this);

                  while (!IsDisposed&&!token.IsCancellationRequested)
                  {
                      if (!IsHandleCreated)
                      {
                          await Task.Delay(100);
                          continue;
                      }

                      // Checked again after the wait, since the form may have closed while the
                      // delay was running.
                      if (IsDisposed ||  token.IsCancellationRequested)
                          return;

                      BeginInvoke(new Action(() =>
                      {
                          // Checked again inside the posted action, because disposal can happen
                          // between posting the action and running it.
                          if (IsDisposed ||  token.IsCancellationRequested) return;
                          try
                          {
                              // Enabled only when every link in the chain is non-null and IsActive
                              // is exactly true; a missing result disables the option.
                              this.btnAttribute.Enabled = access?.value?.Depot?.IsActive == true;
                          }
                          catch (OperationCanceledException) { }
                          catch (Exception ex2)
                          {
                              WebErrorLog.Instance.StartLog(ex2);
                          }
                      }));
                      // The loop exists only to wait for the handle, so it ends after one post.
                      return;

                  }
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        public frmProductDialog(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Replaces the designer's zero tags with each option's kind, because the shared
                // handler distinguishes the options only by the short value it receives.
                this.btnAttribute.Tag = (short)EnProductKind.Variation;
                this.btnComposite.Tag = (short)EnProductKind.CompositeProduct;
                this.btnGold.Tag = (short)EnProductKind.Gold;
                this.btnSimple.Tag = (short)EnProductKind.SimpleProduct;

                // 60000 ms means the source cancels itself after 60 seconds, ending the polling
                // loop even if the handle is never created.
                this._accessToken = new System.Threading.CancellationTokenSource(60000);
                var token = _accessToken.Token;

                // The task is discarded; SetAccessAsync logs its own failures.
                _ = Task.Run(
                    () => SetAccessAsync(token));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosed, which disposes the form; the following Dispose then
                // returns early because _isDisposed is already set.
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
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
                    {
                        btnExit.PerformClick();
                        break;
                    }
                    case Keys.F1:
                    {
                        btnSimple.PerformClick();
                        break;
                    }
                    case Keys.F2:
                    {
                        btnComposite.PerformClick();
                        break;
                    }
                    case Keys.F3:
                    {
                        btnAttribute.PerformClick();
                        break;
                    }
                    case Keys.F4:
                    {
                        btnGold.PerformClick();
                        break;
                    }
                    case Keys.Return:
                    {
                        // Enter acts only when the focused control is an option tile.
                        if (ActiveControl is UcDialogActivity ab) ab.PerformClick();

                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// All four options use this handler; for example, F3 clicks btnAttribute, whose tag is
        /// Variation, so Kind becomes Variation.
        /// </summary>
        private Task btnSimple_OnClick(short e)
        {
            try
            {
                Kind = (EnProductKind) e;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }

        private void frmProductDialog_Load(object sender, EventArgs e)
        {
            // Gives Up/Down navigation and Enter a known starting point.
            btnSimple.Focus();
        }
    }
}
