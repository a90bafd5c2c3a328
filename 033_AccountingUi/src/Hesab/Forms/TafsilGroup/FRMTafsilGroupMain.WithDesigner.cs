/*
 * A Windows Forms dialog that hosts a tafsil-level user control and returns the group the user
 * picks. The constructor passes the context, font and select mode to the control, then starts the
 * control's data load under a waiter with a timeout. A non-empty guid from the control's selection
 * event is stored and closes the form with OK, and Escape closes it with Cancel. Closing the form
 * disposes it, and a flag turns later disposal calls into no-ops.
 */
using FormCustom;
using FormCustom.Waiting;
using Serilog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using AccountingDal.Settings;

namespace AccountingUi.Hesab.Forms.TafsilGroup {
    public class FRMTafsilGroupMain : AccountingBaseForm {
        private bool _isDisposed = false;
        private IContainer components;

        public FRMTafsilGroupMain( string contextGuid ,bool selectMode) : base(contextGuid) {
            try {
                InitializeComponent();

                if ( selectMode ) {
                    this.Text = "لطفا گروه تفصیلی را انتخاب نمایید...";
                }
                this.ucTafsilLevel1.ContextGuid = contextGuid;
                this.ucTafsilLevel1.Font = ApllicationSettings.APPSettings.Font;
                this.ucTafsilLevel1.SelecMode = selectMode;

                // The source cancels its token after 60,000 ms, so this timeout is the only way
                // the load gets cancelled.
                var cancellationToken = new CancellationTokenSource(60000).Token;
                
                Waiter waiter = new Waiter("بارگذاری داده", this, this.ucTafsilLevel1.LoadDataAsync(cancellationToken));

            } catch ( Exception ex ) {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// This hides the base member, so it reports true if either the base form or the local flag
        /// says it is disposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        public Guid SelecteTafsilLevelGuid { get; private set; }

        /// <summary>
        /// This closes with OK but does not record the guid.
        /// </summary>
        private void ucKol1_SelectHesab( object sender , Guid selectedGuid ) {
            try {
                if ( selectedGuid == Guid.Empty ) {
                    return;
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            } catch ( Exception ex ) {
                Log.Error(ex, "");
            }
        }

        private void FRMKolMain_KeyDown( object sender , KeyEventArgs e ) {
            try {
                if ( e.KeyCode == Keys.Escape ) {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                // This is checked separately from Escape, so Ctrl+S toggles the control's Status
                // without closing the form.
                if ( ( e.KeyCode == Keys.S ) && ( e.Control ) ) {
                    this.ucTafsilLevel1.Status = !this.ucTafsilLevel1.Status;
                }

            } catch ( Exception ex ) {
                Log.Error(ex, "");
            }
        }

        private void ucTafsilLevel1_SelectHesab( object sender , Guid selectedGuid ) {
            try {
                if ( selectedGuid == Guid.Empty ) {
                    return;
                }

                // The guid is stored before Close so a caller can read it once the dialog returns
                // OK.
                this.SelecteTafsilLevelGuid = selectedGuid;
                this.DialogResult = DialogResult.OK;
                this.Close();
            } catch ( Exception ex ) {
                Log.Error(ex, "");
            }
        }

        private void FRMTafsilLevelMain_FormClosed( object sender , FormClosedEventArgs e ) {
            // The Dispose guard makes any later Dispose call by the form's owner do nothing.
            this.Dispose(true);
        }

        protected override void Dispose( bool disposing ) {
            try {

                if ( _isDisposed ) {
                    return;
                }

                // The flag is set before the members are disposed, so a nested call returns early.
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            } catch ( Exception ex ) {
                Log.Error(ex, "");
            }
        }

        private void InitializeComponent() {
            this.ucTafsilLevel1 = new UC.UCTafsilLevel();
            this.SuspendLayout();
            // 
            // ucTafsilLevel1
            // 
            this.ucTafsilLevel1.ContextGuid = null;
            this.ucTafsilLevel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTafsilLevel1.Location = new System.Drawing.Point(0, 0);
            this.ucTafsilLevel1.Name = "ucTafsilLevel1";
            this.ucTafsilLevel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsilLevel1.Size = new System.Drawing.Size(512, 573);
            this.ucTafsilLevel1.TabIndex = 0;
            this.ucTafsilLevel1.OnSelectTafilGroup += new AccountingUi.Hesab.Forms.UC.UCTafsilLevel.SelectTafilGroupHandler(this.ucTafsilLevel1_SelectHesab);
            // 
            // FRMTafsilGroupMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 573);
            this.Controls.Add(this.ucTafsilLevel1);
            this.KeyPreview = true;
            this.Name = "FRMTafsilGroupMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست گروه های  تفصیلی";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMTafsilLevelMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMKolMain_KeyDown);
            this.ResumeLayout(false);

        }
        private UC.UCTafsilLevel ucTafsilLevel1;
    }
}
