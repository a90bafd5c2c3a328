using System;
using System.Drawing;
using System.Windows.Forms;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
	/// <summary>
	/// Offers the trial when no licence is found (CheckActivation, LkClientManager.ShowDemoForm): it shows
	/// the package and the trial days left (Demo.GetRemDays). OK runs the program as a trial, offered only
	/// while trial days are left; Cancel leaves it not active (the caller then goes on to the activation dialog).
	/// </summary>
	public class FRMDemo : FormCustom.Froms.LkManage.LkUiFactory
	{
		internal Label LblMessage;
		internal Button BtnDemo;
		internal Button BtnCancel;

		public Package Package { get; private set; }

		public FRMDemo(string contextGuid, Package package) : base(contextGuid)
		{
			Package = package;
			InitializeComponent();
			BtnDemo.Enabled = false;
			try
			{
				var rem = Demo.GetRemDays(package);
				BtnDemo.Enabled = rem.value > 0;
				LblMessage.Text = $"قفل سخت افزاری یافت نشد.\r\nنرم افزار ({package}) به صورت نسخه آزمایشی اجرا شود؟\r\nروزهای باقیمانده: {rem.value}";
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void InitializeComponent()
		{
			LblMessage = new Label();
			BtnDemo = new Button();
			BtnCancel = new Button();
			SuspendLayout();
			LblMessage.Dock = DockStyle.Top;
			LblMessage.Size = new Size(420, 110);
			LblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			LblMessage.Name = "LblMessage";
			BtnDemo.Text = "نسخه آزمایشی";
			BtnDemo.Name = "BtnDemo";
			BtnDemo.Location = new Point(230, 125);
			BtnDemo.Size = new Size(150, 32);
			BtnDemo.DialogResult = DialogResult.OK;
			BtnCancel.Text = "انصراف";
			BtnCancel.Name = "BtnCancel";
			BtnCancel.Location = new Point(40, 125);
			BtnCancel.Size = new Size(150, 32);
			BtnCancel.DialogResult = DialogResult.Cancel;
			ClientSize = new Size(420, 175);
			Controls.Add(LblMessage);
			Controls.Add(BtnDemo);
			Controls.Add(BtnCancel);
			AcceptButton = BtnDemo;
			CancelButton = BtnCancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FRMDemo";
			RightToLeft = RightToLeft.Yes;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "نسخه آزمایشی";
			ResumeLayout(false);
		}
	}
}
