using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using FormCustom.Cache;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Serilog;

namespace AccountingUi.SanadUi.Forms;

[DesignerGenerated]
public class FRMMoeinReport : CacheBaseForm
{
	private decimal _Price;

	private int _SanadNO;

	private System.Guid _guidMoein = System.Guid.Empty;

	private System.Guid _guidTafsil = System.Guid.Empty;

	internal DevComponents.DotNetBar.PanelEx PanelEx1;

	internal DevComponents.DotNetBar.ButtonX BTNMoein;

	internal DevComponents.DotNetBar.ButtonX BTNMoeinTafsil;

	internal Label Label2;

	internal Label Label1;

	internal Label LBLAfterSanad;

	internal Label Label6;

	internal Label LBLMande;

	internal Label Label4;

	internal Label LBLName;

	internal Label LBLCode;

	private System.ComponentModel.Container components;

	public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

	private System.DateTime DateSanad()
	{
		try
		{
			SqlConnection connection = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(base.ContextGuid));
			SqlCommand sqlCommand = new SqlCommand("Select isnull(Date,'') from VSanadDetail where SanadNO=@SanadNO", connection);
			sqlCommand.Parameters.AddWithValue("@SanadNO", _SanadNO);
			connection.Open();
			System.DateTime result = (System.DateTime)sqlCommand.ExecuteScalar();
			connection.Close();
			return result;
		}
		catch (Exception exception)
		{
			Exception ex = exception;
			Log.Error(ex, "");
			return System.DateTime.MinValue;
		}
	}

	private decimal AfterSanad()
	{
		try
		{
			SqlConnection connection = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(base.ContextGuid));
			SqlCommand sqlCommand = new SqlCommand("Select isnull((SELECT sum(isnull([Credit],0)-isnull([Debit],0)) as Mandeh FROM [VSanadDetail] where MoeinGuid=@HTreeGuid and Date<@SanadDate),0)", connection)
			{
				CommandType = CommandType.Text
			};
			sqlCommand.Parameters.AddWithValue("@HTreeGuid", _guidMoein);
			sqlCommand.Parameters.AddWithValue("@SanadDate", DateSanad());
			connection.Open();
			decimal result = (decimal)sqlCommand.ExecuteScalar() + _Price;
			connection.Close();
			return result;
		}
		catch (Exception exception)
		{
			Exception ex = exception;
			Log.Error(ex, "");
			return decimal.Zero;
		}
	}

	private void LoadLables()
	{
		try
		{
			string text = "";
			Decimal num;
			num = default(Decimal);
			EntityCache.Business.Accounting.MoeinBusiness moeinBusiness = EntityCache.Business.Accounting.MoeinBusiness.Get(base.ContextGuid, _guidMoein);
			LBLCode.Text = (moeinBusiness != null ? moeinBusiness.Code.ToString() : null);
			LBLName.Text = moeinBusiness?.Name;
			num = moeinBusiness?.Account ?? decimal.Zero;
			LBLMande.Text = Strings.Format(System.Math.Abs(num), "N0") + Conversions.ToString(Interaction.Choose(System.Math.Sign(num) + 2, "بدهکار", "", "بستانکار"));
			if (_SanadNO == 0)
			{
				LBLAfterSanad.Text = Strings.Format(System.Math.Abs(num + _Price), "N0") + Conversions.ToString(Interaction.Choose(System.Math.Sign(num + _Price) + 2, "بدهکار", "", "بستانکار"));
			}
			else
			{
				LBLAfterSanad.Text = Strings.Format(System.Math.Abs(AfterSanad()), "N0") + Conversions.ToString(Interaction.Choose(System.Math.Sign(AfterSanad()) + 2, "بدهکار", "", "بستانکار"));
			}
			if (_guidTafsil != System.Guid.Empty)
			{
				text = EntityCache.Business.Accounting.TafsilBusiness.Get(base.ContextGuid, _guidTafsil)?.Name ?? "";
			}
			if (!string.IsNullOrEmpty(text))
			{
				((Control)BTNMoeinTafsil).Text = "گزارش معین با تفصیل " + text + " (F4)";
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	public FRMMoeinReport(string contextGuid, System.Guid guidMoein, System.Guid guidTafsil, decimal price, int sanadNo, AccountingDal.Access.Interfaces.IMenuAccess menu)
		: base(contextGuid)
	{
		try
		{
			InitializeComponent();
			Access = menu;
			_guidMoein = guidMoein;
			_guidTafsil = guidTafsil;
			_Price = @price;
			_SanadNO = sanadNo;
			LoadLables();
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void BTNMoein_Click(object sender, EventArgs e)
	{
		try
		{
			if (!(_guidMoein == System.Guid.Empty))
			{
				AccountingUi.Report.Filter_Forms.FRMFilterMoein fRMFilterMoein = new AccountingUi.Report.Filter_Forms.FRMFilterMoein(base.ContextGuid, _guidMoein, Access);
				FormCustom.Utilities.CheckVisibility(this, "BTNMoein_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Forms\\FRMMoeinReport.cs");
				((Form)fRMFilterMoein).ShowDialog(this);
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void BTNMoeinTafsil_Click(object sender, EventArgs e)
	{
		try
		{
			if (!(_guidMoein == System.Guid.Empty | _guidTafsil == System.Guid.Empty))
			{
				AccountingUi.Report.Filter_Forms.FRMFilterForms fRMFilterForms = new AccountingUi.Report.Filter_Forms.FRMFilterForms(base.ContextGuid, _guidMoein, _guidTafsil);
				FormCustom.Utilities.CheckVisibility(this, "BTNMoeinTafsil_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\SanadUi\\Forms\\FRMMoeinReport.cs");
				((Form)fRMFilterForms).ShowDialog(this);
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	private void FRMMoeinReport_KeyDown(object sender, KeyEventArgs e)
	{
		try
		{
			switch (e.KeyCode)
			{
			case Keys.Escape:
				base.DialogResult = DialogResult.Cancel;
				Close();
				break;
			case Keys.F3:
				((DevComponents.DotNetBar.PopupItemControl)BTNMoein).PerformClick();
				break;
			case Keys.F4:
				((DevComponents.DotNetBar.PopupItemControl)BTNMoeinTafsil).PerformClick();
				break;
			}
		}
		catch (Exception exception)
		{
			Log.Error(exception, "");
		}
	}

	[DebuggerNonUserCode]
	protected override void Dispose(bool disposing)
	{
		try
		{
			System.ComponentModel.Container container = components;
			if (container != null)
			{
				container.Dispose();
			}
		}
		finally
		{
			base.Dispose(disposing);
		}
	}

	[DebuggerStepThrough]
	private void InitializeComponent()
	{
		PanelEx1 = new DevComponents.DotNetBar.PanelEx();
		base.KeyDown += FRMMoeinReport_KeyDown;
		LBLAfterSanad = new Label();
		Label6 = new Label();
		LBLMande = new Label();
		Label4 = new Label();
		LBLName = new Label();
		LBLCode = new Label();
		Label1 = new Label();
		Label2 = new Label();
		BTNMoeinTafsil = new DevComponents.DotNetBar.ButtonX();
		((Control)BTNMoeinTafsil).Click += BTNMoeinTafsil_Click;
		BTNMoein = new DevComponents.DotNetBar.ButtonX();
		((Control)BTNMoein).Click += BTNMoein_Click;
		((Control)PanelEx1).SuspendLayout();
		base.SuspendLayout();
		PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
		PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
		((Control)PanelEx1).Controls.Add(LBLAfterSanad);
		((Control)PanelEx1).Controls.Add(Label6);
		((Control)PanelEx1).Controls.Add(LBLMande);
		((Control)PanelEx1).Controls.Add(Label4);
		((Control)PanelEx1).Controls.Add(LBLName);
		((Control)PanelEx1).Controls.Add(LBLCode);
		((Control)PanelEx1).Controls.Add(Label1);
		((Control)PanelEx1).Controls.Add(Label2);
		((Control)PanelEx1).Controls.Add(BTNMoeinTafsil);
		((Control)PanelEx1).Controls.Add(BTNMoein);
		((Control)PanelEx1).Dock = DockStyle.Fill;
		((Control)PanelEx1).Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		((Control)PanelEx1).Location = new System.Drawing.Point(0, 0);
		((Control)PanelEx1).Margin = new Padding(6);
		((Control)PanelEx1).Name = "PanelEx1";
		((Control)PanelEx1).Size = new System.Drawing.Size(519, 172);
		PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
		PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
		PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
		PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
		PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
		PanelEx1.Style.BorderWidth = 5;
		PanelEx1.Style.CornerDiameter = 10;
		PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
		PanelEx1.Style.GradientAngle = 90;
		((Control)PanelEx1).TabIndex = 3;
		LBLAfterSanad.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		LBLAfterSanad.BackColor = System.Drawing.Color.Transparent;
		LBLAfterSanad.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		LBLAfterSanad.ForeColor = System.Drawing.Color.Red;
		LBLAfterSanad.Location = new System.Drawing.Point(11, 68);
		LBLAfterSanad.Margin = new Padding(2, 0, 2, 0);
		LBLAfterSanad.Name = "LBLAfterSanad";
		LBLAfterSanad.Size = new System.Drawing.Size(378, 28);
		LBLAfterSanad.TabIndex = 14;
		LBLAfterSanad.Text = "......";
		LBLAfterSanad.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		Label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label6.BackColor = System.Drawing.Color.Transparent;
		Label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		Label6.Location = new System.Drawing.Point(396, 68);
		Label6.Margin = new Padding(2, 0, 2, 0);
		Label6.Name = "Label6";
		Label6.Size = new System.Drawing.Size(112, 28);
		Label6.TabIndex = 13;
		Label6.Text = "مانده پس از سند :";
		Label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		LBLMande.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		LBLMande.BackColor = System.Drawing.Color.Transparent;
		LBLMande.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		LBLMande.ForeColor = System.Drawing.Color.Red;
		LBLMande.Location = new System.Drawing.Point(11, 40);
		LBLMande.Margin = new Padding(2, 0, 2, 0);
		LBLMande.Name = "LBLMande";
		LBLMande.Size = new System.Drawing.Size(378, 28);
		LBLMande.TabIndex = 12;
		LBLMande.Text = "......";
		LBLMande.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		Label4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label4.BackColor = System.Drawing.Color.Transparent;
		Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		Label4.Location = new System.Drawing.Point(396, 38);
		Label4.Margin = new Padding(2, 0, 2, 0);
		Label4.Name = "Label4";
		Label4.Size = new System.Drawing.Size(112, 28);
		Label4.TabIndex = 11;
		Label4.Text = "مانده فعلی :";
		Label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		LBLName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		LBLName.BackColor = System.Drawing.Color.Transparent;
		LBLName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		LBLName.ForeColor = System.Drawing.Color.Red;
		LBLName.Location = new System.Drawing.Point(11, 9);
		LBLName.Margin = new Padding(2, 0, 2, 0);
		LBLName.Name = "LBLName";
		LBLName.Size = new System.Drawing.Size(213, 28);
		LBLName.TabIndex = 10;
		LBLName.Text = "......";
		LBLName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		LBLCode.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		LBLCode.BackColor = System.Drawing.Color.Transparent;
		LBLCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		LBLCode.ForeColor = System.Drawing.Color.Red;
		LBLCode.Location = new System.Drawing.Point(288, 9);
		LBLCode.Margin = new Padding(2, 0, 2, 0);
		LBLCode.Name = "LBLCode";
		LBLCode.Size = new System.Drawing.Size(101, 28);
		LBLCode.TabIndex = 9;
		LBLCode.Text = "......";
		LBLCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label1.BackColor = System.Drawing.Color.Transparent;
		Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		Label1.Location = new System.Drawing.Point(226, 9);
		Label1.Margin = new Padding(2, 0, 2, 0);
		Label1.Name = "Label1";
		Label1.Size = new System.Drawing.Size(101, 28);
		Label1.TabIndex = 8;
		Label1.Text = "نام معین :";
		Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		Label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		Label2.BackColor = System.Drawing.Color.Transparent;
		Label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		Label2.Location = new System.Drawing.Point(396, 9);
		Label2.Margin = new Padding(2, 0, 2, 0);
		Label2.Name = "Label2";
		Label2.Size = new System.Drawing.Size(112, 28);
		Label2.TabIndex = 7;
		Label2.Text = "کد معین :";
		Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		((Control)BTNMoeinTafsil).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		((Control)BTNMoeinTafsil).BackColor = System.Drawing.Color.Lavender;
		((Control)BTNMoeinTafsil).Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
		((Control)BTNMoeinTafsil).Location = new System.Drawing.Point(15, 104);
		((Control)BTNMoeinTafsil).Margin = new Padding(6, 8, 6, 8);
		((Control)BTNMoeinTafsil).Name = "BTNMoeinTafsil";
		((Control)BTNMoeinTafsil).Size = new System.Drawing.Size(236, 45);
		((Control)BTNMoeinTafsil).TabIndex = 3;
		((Control)BTNMoeinTafsil).Text = "گزارش معین با تفصیل (F4)";
		((Control)BTNMoein).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
		((Control)BTNMoein).BackColor = System.Drawing.Color.Lavender;
		((Control)BTNMoein).Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
		((Control)BTNMoein).Location = new System.Drawing.Point(263, 104);
		((Control)BTNMoein).Margin = new Padding(6, 8, 6, 8);
		((Control)BTNMoein).Name = "BTNMoein";
		((Control)BTNMoein).Size = new System.Drawing.Size(242, 45);
		((Control)BTNMoein).TabIndex = 2;
		((Control)BTNMoein).Text = "گزارش معین (F3)";
		base.AutoScaleDimensions = new System.Drawing.SizeF(11f, 24f);
		base.AutoScaleMode = AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(519, 172);
		base.Controls.Add(PanelEx1);
		Font = new System.Drawing.Font("B Mitra", 12f, System.Drawing.FontStyle.Bold);
		base.KeyPreview = true;
		base.Margin = new Padding(6);
		base.MaximizeBox = false;
		base.MinimizeBox = false;
		base.Name = "FRMMoeinReport";
		base.RightToLeft = RightToLeft.Yes;
		base.ShowIcon = false;
		base.ShowInTaskbar = true;
		base.StartPosition = FormStartPosition.CenterScreen;
		Text = "گزارش حساب معین";
		((Control)PanelEx1).ResumeLayout(false);
		base.ResumeLayout(false);
	}
}
