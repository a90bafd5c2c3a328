/*
 * Provides a fixed-size modal dialog for editing a service endpoint's IP, port and connection
 * string, using an embedded service-manager control. The constructor stores the incoming values.
 * The SelectedConnectionString setter then starts the control's async initialisation on a
 * background task, with a config built from those values. On OK the control's current values are
 * validated. If they pass, they are copied back into Ip, Port and the connection string and the
 * dialog closes with DialogResult.OK; otherwise the errors are shown and the dialog stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.ServiceManagement;
using FormCustom.UC;
using PacketParser.BusinessLayer;
using PayamakUi.Classes.Service;
using Serilog;

namespace PayamakUi.Forms.FRMOthers
{
    public class frmPayamakSignalRSetting : AccountingBaseForm
    {
        private bool _isDisposed;
        /// <summary>
        /// Also reports true once this class's Dispose has started, even before the base form marks
        /// itself disposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        private ServiceManager _serviceManager;
        private string _selectedConnectionString;

        private IContainer components;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        private UcServiceManager ucServiceManager1;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose can be reached twice, from the FormClosed handler and again from the
                // caller, so the guard makes the second call do nothing.
                if (_isDisposed) return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public string Ip { get; private set; }
        public int Port { get; private set; }

        public string SelectedConnectionString
        {
            get => _selectedConnectionString;
            set
            {
                _selectedConnectionString = value;

                // The initialisation runs on a thread-pool task and is not awaited, so the setter
                // returns before the control is populated. It captures the current Ip and Port, so
                // those must be set first.
                Task.Run(() => 
                ucServiceManager1.InitAsync(new ServiceManagerConfig { Manager = _serviceManager, Ip = Ip, Port = Port, ConnectionString = _selectedConnectionString }));
            }
        }


        public frmPayamakSignalRSetting(string contextGuid, string ip, int port,string serviceConString) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                _serviceManager = new ServiceManager(contextGuid);
              
                Ip = ip;
                Port = port;
                // Assigned after Ip and Port on purpose, because the setter builds the control's
                // config from them.
                SelectedConnectionString = serviceConString;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmPayamakSignalRSetting_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Dispose();
        }

        private async void btnOk_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(ucServiceManager1.Config.Ip))
                {
                    returnedInfo.AddError("آدرس IP سرور معتبر نمی باشد");
                }

                if (ucServiceManager1.Config.Port <= 0)
                {
                    returnedInfo.AddError("پورت سرور معتبر نمی باشد");
                }

                if (string.IsNullOrEmpty(ucServiceManager1.ConnectionString))
                {
                    returnedInfo.AddError("رشته اتصال سرور معتبر نمی باشد");
                }

                // Every failed check is recorded before returning, so the user sees all problems
                // at once; the finally block still runs and displays them.
                if (returnedInfo.HasError) return;

                Ip = ucServiceManager1.Config.Ip;
                Port = ucServiceManager1.Config.Port;
                // The field is written directly because going through the setter would start the
                // control's initialisation again.
                _selectedConnectionString = ucServiceManager1.ConnectionString;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                returnedInfo.AddReturnedValue(exception);
            }
            finally
            {
                // Reached after success, after a validation return and after an exception. An
                // exception is added as an error, so the dialog stays open in that case too.
                if (returnedInfo.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(returnedInfo);
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void btnCancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmPayamakSignalRSetting_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        {
                            // PerformClick routes the shortcut through the same OK and Cancel
                            // handlers as a mouse click.
                            btnOk.PerformClick();
                            break;
                        }
                    case Keys.Escape:
                        {
                            btnCancel.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmPayamakSignalRSetting));
            btnCancel = new UcButtons();
            btnOk = new UcButtons();
            ucServiceManager1 = new UcServiceManager();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnCancel.BackColor = Color.Transparent;
            btnCancel.CornerType = EnButtonCornerType.Rounded;
            btnCancel.DisplayText = "انصراف(Esc)";
            btnCancel.Font = new Font("B Yekan", 9.75F);
            btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new Point(17, 283);
            btnCancel.Margin = new Padding(0);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = RightToLeft.Yes;
            btnCancel.Size = new Size(177, 39);
            btnCancel.TabIndex = 10;
            btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnCancel.Type = EnButtonType.Default;
            btnCancel.OnClick += new UcButtons.OnClickEventHandler(btnCancel_OnClick);
            // 
            // btnOk
            // 
            btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnOk.BackColor = Color.Transparent;
            btnOk.CornerType = EnButtonCornerType.Rounded;
            btnOk.DisplayText = "تایید(F5)";
            btnOk.Font = new Font("B Yekan", 9.75F);
            btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new Point(207, 283);
            btnOk.Margin = new Padding(0);
            btnOk.Name = "btnOk";
            btnOk.RightToLeft = RightToLeft.Yes;
            btnOk.Size = new Size(177, 39);
            btnOk.TabIndex = 9;
            btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            btnOk.Type = EnButtonType.Ok;
            btnOk.OnClick += new UcButtons.OnClickEventHandler(btnOk_OnClick);
            // 
            // ucServiceManager1
            // 
            ucServiceManager1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            ucServiceManager1.Location = new Point(6, 5);
            ucServiceManager1.Margin = new Padding(4, 5, 4, 5);
            ucServiceManager1.Name = "ucServiceManager1";
            ucServiceManager1.RightToLeft = RightToLeft.Yes;
            ucServiceManager1.Size = new Size(526, 267);
            ucServiceManager1.TabIndex = 11;
            // 
            // frmPayamakSignalRSetting
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(545, 331);
            Controls.Add(ucServiceManager1);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(561, 296);
            Name = "frmPayamakSignalRSetting";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "تنظیمات سرویس پیامک";
            FormClosed += new FormClosedEventHandler(frmPayamakSignalRSetting_FormClosed);
            KeyDown += new KeyEventHandler(frmPayamakSignalRSetting_KeyDown);
            ResumeLayout(false);
        }
    }
}
