using System.Diagnostics;
using System.Windows.Forms;
using FormCustom;
using FormCustom.UC;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Products.Depot;

[DesignerGenerated()]
public partial class FRMAnbar
{
	// Required by the Windows Form Designer
	private System.ComponentModel.Container components;

	// NOTE: The following procedure is required by the Windows Form Designer
	// It can be modified using the Windows Form Designer.  
	// Do not modify it using the code editor.
	internal TextBox txtDescription;
	internal Label Label2;
	internal TextBox txtName;
	internal Label Label1;
	internal Label Label4;
	private UcGroupBox ucGroupBox1;
	internal RadioButton rbtnWarning;
	internal RadioButton rbtnError;
	internal RadioButton rbtnNone;
	internal Label label22;
	private UcButtons btnSabt;
	private UcButtons ucButtons1;

	[DebuggerStepThrough()]
	private void InitializeComponent()
	{
		var components = new System.ComponentModel.ComponentResourceManager(typeof(FRMAnbar));
		txtDescription = new global::System.Windows.Forms.TextBox();
		Label2 = new global::System.Windows.Forms.Label();
		txtName = new global::System.Windows.Forms.TextBox();
		Label1 = new global::System.Windows.Forms.Label();
		Label4 = new global::System.Windows.Forms.Label();
		ucGroupBox1 = new global::FormCustom.UC.UcGroupBox();
		rbtnWarning = new global::System.Windows.Forms.RadioButton();
		rbtnError = new global::System.Windows.Forms.RadioButton();
		rbtnNone = new global::System.Windows.Forms.RadioButton();
		label22 = new global::System.Windows.Forms.Label();
		btnSabt = new global::FormCustom.UC.UcButtons();
		ucButtons1 = new global::FormCustom.UC.UcButtons();
		SuspendLayout();
		// 
		// txtDescription
		// 
		txtDescription.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		txtDescription.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		txtDescription.Location = new global::System.Drawing.Point(12, 45);
		txtDescription.Multiline = true;
		txtDescription.Name = "txtDescription";
		txtDescription.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		txtDescription.ScrollBars = global::System.Windows.Forms.ScrollBars.Vertical;
		txtDescription.Size = new global::System.Drawing.Size(364, 179);
		txtDescription.TabIndex = 1;
		txtDescription.Enter += txtName_Enter;
		txtDescription.KeyDown += txtName_KeyDown;
		txtDescription.Leave += txtName_Leave;
		// 
		// Label2
		// 
		Label2.AutoSize = true;
		Label2.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		Label2.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		Label2.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		Label2.Location = new global::System.Drawing.Point(382, 48);
		Label2.Name = "Label2";
		Label2.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		Label2.Size = new global::System.Drawing.Size(71, 20);
		Label2.TabIndex = 2;
		Label2.Text = "[توضیحات :]";
		// 
		// txtName
		// 
		txtName.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		txtName.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		txtName.Location = new global::System.Drawing.Point(12, 12);
		txtName.Name = "txtName";
		txtName.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		txtName.Size = new global::System.Drawing.Size(364, 27);
		txtName.TabIndex = 0;
		txtName.Enter += txtName_Enter;
		txtName.KeyDown += txtName_KeyDown;
		txtName.Leave += txtName_Leave;
		// 
		// Label1
		// 
		Label1.AutoSize = true;
		Label1.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		Label1.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		Label1.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		Label1.Location = new global::System.Drawing.Point(413, 15);
		Label1.Name = "Label1";
		Label1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		Label1.Size = new global::System.Drawing.Size(40, 20);
		Label1.TabIndex = 0;
		Label1.Text = "[نام :]";
		// 
		// Label4
		// 
		Label4.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		Label4.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		Label4.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		Label4.Location = new global::System.Drawing.Point(12, 230);
		Label4.Name = "Label4";
		Label4.Size = new global::System.Drawing.Size(364, 66);
		Label4.TabIndex = 6;
		Label4.Text = "[توجــه : چنانچه ویژگی انبار منفی را  غیر فعال نمـایید  هر تراکنشی که منجر به منفی شدن موجودی کالاها در این انبار شود ، لغو میگردد]";
		// 
		// ucGroupBox1
		// 
		ucGroupBox1.BackColor = global::System.Drawing.Color.Transparent;
		ucGroupBox1.DisplayFont = new global::System.Drawing.Font("B Yekan", 12.25f);
		ucGroupBox1.Dock = global::System.Windows.Forms.DockStyle.Fill;
		ucGroupBox1.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		ucGroupBox1.HeadHeight = 30;
		ucGroupBox1.IsShowHeader = false;
		ucGroupBox1.Location = new global::System.Drawing.Point(0, 0);
		ucGroupBox1.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
		ucGroupBox1.Name = "ucGroupBox1";
		ucGroupBox1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		ucGroupBox1.Size = new global::System.Drawing.Size(465, 440);
		ucGroupBox1.TabIndex = 3;
		ucGroupBox1.Title = "[مشخصات عمومی]";
		// 
		// rbtnWarning
		// 
		rbtnWarning.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
		rbtnWarning.AutoSize = true;
		rbtnWarning.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		rbtnWarning.Checked = true;
		rbtnWarning.Cursor = global::System.Windows.Forms.Cursors.Hand;
		rbtnWarning.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		rbtnWarning.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		rbtnWarning.Location = new global::System.Drawing.Point(155, 282);
		rbtnWarning.Margin = new global::System.Windows.Forms.Padding(4, 3, 4, 3);
		rbtnWarning.Name = "rbtnWarning";
		rbtnWarning.Size = new global::System.Drawing.Size(71, 24);
		rbtnWarning.TabIndex = 114;
		rbtnWarning.TabStop = true;
		rbtnWarning.Text = "[هشدار]";
		rbtnWarning.UseVisualStyleBackColor = false;
		// 
		// rbtnError
		// 
		rbtnError.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
		rbtnError.AutoSize = true;
		rbtnError.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		rbtnError.Cursor = global::System.Windows.Forms.Cursors.Hand;
		rbtnError.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		rbtnError.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		rbtnError.Location = new global::System.Drawing.Point(243, 282);
		rbtnError.Margin = new global::System.Windows.Forms.Padding(4, 3, 4, 3);
		rbtnError.Name = "rbtnError";
		rbtnError.Size = new global::System.Drawing.Size(53, 24);
		rbtnError.TabIndex = 113;
		rbtnError.Text = "[خطا]";
		rbtnError.UseVisualStyleBackColor = false;
		// 
		// rbtnNone
		// 
		rbtnNone.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
		rbtnNone.AutoSize = true;
		rbtnNone.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		rbtnNone.Cursor = global::System.Windows.Forms.Cursors.Hand;
		rbtnNone.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		rbtnNone.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		rbtnNone.Location = new global::System.Drawing.Point(67, 282);
		rbtnNone.Margin = new global::System.Windows.Forms.Padding(4, 3, 4, 3);
		rbtnNone.Name = "rbtnNone";
		rbtnNone.Size = new global::System.Drawing.Size(74, 24);
		rbtnNone.TabIndex = 115;
		rbtnNone.Text = "[بی تاثیر]";
		rbtnNone.UseVisualStyleBackColor = false;
		// 
		// label22
		// 
		label22.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
		label22.AutoSize = true;
		label22.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
		label22.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		label22.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
		label22.Location = new global::System.Drawing.Point(303, 284);
		label22.Name = "label22";
		label22.Size = new global::System.Drawing.Size(150, 20);
		label22.TabIndex = 112;
		label22.Text = "[هشدار منفی شدن موجودی:]";
		// 
		// btnSabt
		// 
		btnSabt.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
		btnSabt.BackColor = global::System.Drawing.Color.Transparent;
		btnSabt.CornerType = EnButtonCornerType.None;
		btnSabt.Cursor = global::System.Windows.Forms.Cursors.Hand;
		btnSabt.DisplayText = "[تایید (F5)]";
		btnSabt.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		btnSabt.Guid = new global::System.Guid("00000000-0000-0000-0000-000000000000");
		btnSabt.IsShowMoreDetails = false;
		btnSabt.Location = new global::System.Drawing.Point(168, 396);
		btnSabt.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
		btnSabt.Name = "btnSabt";
		btnSabt.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		btnSabt.Size = new global::System.Drawing.Size(208, 30);
		btnSabt.TabIndex = 155;
		btnSabt.TitleFont = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		btnSabt.Type = EnButtonType.Approve;
		btnSabt.OnClick += btn_sabt_Click;
		// 
		// ucButtons1
		// 
		ucButtons1.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left;
		ucButtons1.BackColor = global::System.Drawing.Color.Transparent;
		ucButtons1.CornerType = EnButtonCornerType.None;
		ucButtons1.Cursor = global::System.Windows.Forms.Cursors.Hand;
		ucButtons1.DisplayText = "[انصراف (Esc)]";
		ucButtons1.Font = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		ucButtons1.Guid = new global::System.Guid("00000000-0000-0000-0000-000000000000");
		ucButtons1.IsShowMoreDetails = false;
		ucButtons1.Location = new global::System.Drawing.Point(9, 396);
		ucButtons1.Margin = new global::System.Windows.Forms.Padding(4, 5, 4, 5);
		ucButtons1.Name = "ucButtons1";
		ucButtons1.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
		ucButtons1.Size = new global::System.Drawing.Size(156, 30);
		ucButtons1.TabIndex = 156;
		ucButtons1.TitleFont = new global::System.Drawing.Font("B Yekan", 9.75f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		ucButtons1.Type = EnButtonType.Reject;
		// 
		// FRMAnbar
		// 
		AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
		AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new global::System.Drawing.Size(465, 440);
		Controls.Add(btnSabt);
		Controls.Add(ucButtons1);
		Controls.Add(rbtnWarning);
		Controls.Add(rbtnError);
		Controls.Add(rbtnNone);
		Controls.Add(label22);
		Controls.Add(txtDescription);
		Controls.Add(Label2);
		Controls.Add(txtName);
		Controls.Add(Label1);
		Controls.Add(Label4);
		Controls.Add(ucGroupBox1);
		Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
		FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
		Icon = ((global::System.Drawing.Icon)(components.GetObject("$this.Icon")));
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "FRMAnbar";
		SizeGripStyle = global::System.Windows.Forms.SizeGripStyle.Hide;
		StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "[ویرایش انبار]";
		FormClosed += FRMAnbar_FormClosed;
		KeyDown += FRMEdit_Anbar_KeyDown;
		ResumeLayout(false);
		PerformLayout();
	}
}
