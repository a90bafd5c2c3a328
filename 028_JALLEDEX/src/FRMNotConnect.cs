/*
 * Builds a fixed right-to-left dialog whose three buttons each close it with their own
 * DialogResult for the caller to read; Enter retries and Escape cancels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JALLEDEX
{
	/// <summary>
	/// Tells that the network lock server could not be reached (PreClientConnect): its address and the
	/// error. OK tries again, Yes opens the lock client settings, Cancel gives up.
	/// </summary>
	public class FRMNotConnect : FormCustom.Froms.LkManage.LkUiFactory
	{
		internal Label LblMessage;
		internal Button BtnRetry;
		internal Button BtnSetting;
		internal Button BtnCancel;

		public FRMNotConnect(string contextGuid, string ip, short port, string errorText) : base(contextGuid)
		{
			InitializeComponent();
			// This must follow InitializeComponent, which creates LblMessage; before that call the
			// field is null.
			LblMessage.Text = $"ارتباط با سرور قفل {ip}:{port} برقرار نشد.\r\n{errorText}";
		}

		private void InitializeComponent()
		{
			LblMessage = new Label();
			BtnRetry = new Button();
			BtnSetting = new Button();
			BtnCancel = new Button();
			SuspendLayout();
			LblMessage.Dock = DockStyle.Top;
			LblMessage.Size = new Size(480, 120);
			LblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			LblMessage.Name = "LblMessage";
			BtnRetry.Text = "تلاش مجدد";
			BtnRetry.Name = "BtnRetry";
			BtnRetry.Location = new Point(330, 135);
			BtnRetry.Size = new Size(130, 32);
			BtnRetry.DialogResult = DialogResult.OK;
			BtnSetting.Text = "تنظیمات سرور";
			BtnSetting.Name = "BtnSetting";
			BtnSetting.Location = new Point(175, 135);
			BtnSetting.Size = new Size(130, 32);
			BtnSetting.DialogResult = DialogResult.Yes;
			BtnCancel.Text = "انصراف";
			BtnCancel.Name = "BtnCancel";
			BtnCancel.Location = new Point(20, 135);
			BtnCancel.Size = new Size(130, 32);
			BtnCancel.DialogResult = DialogResult.Cancel;
			ClientSize = new Size(480, 185);
			Controls.Add(LblMessage);
			Controls.Add(BtnRetry);
			Controls.Add(BtnSetting);
			Controls.Add(BtnCancel);
			AcceptButton = BtnRetry;
			CancelButton = BtnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FRMNotConnect";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "سرور قفل";
			ResumeLayout(false);
		}
	}
}
