using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Visit_Tour;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC;

[DesignerGenerated]
public class UCMasir : UserControl, PacketParser.Entities.Interfaces.IHasContext
{
	private bool _enable;

	private string _contextGuid;

	private System.ComponentModel.Container components;

	internal UCPanel UcHesabSelect1;

	internal Panel PanelDescriptionMai;

	private UcArea ucArea1;

	public string ContextGuid
	{
		get
		{
			return _contextGuid;
		}
		set
		{
			_contextGuid = value;
			UcHesabSelect1.ContextGuid = ContextGuid;
			ucArea1.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
			ucArea1.SetContextGuid(ContextGuid, null);
		}
	}

	public bool Enable
	{
		get
		{
			return _enable;
		}
		set
		{
			_enable = UcHesabSelect1.Expand;
			if (_enable)
			{
				UcHesabSelect1.HeaderText2 = "مسیر " + ucArea1.CurrentArea;
			}
			else
			{
				UcHesabSelect1.HeaderText2 = "غیر فعال";
			}
		}
	}

	public Guid SelectedAreaGuid => ucArea1.CurrentAreaGuid;

	public UCMasir()
	{
		InitializeComponent();
		UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
		PanelDescriptionMai.Top = 0;
	}

	public async Task<string> GetFullAreaNameAsync()
	{
		string name = "";
		try
		{
			if (SelectedAreaGuid == Guid.Empty)
			{
				return name;
			}
			EntityCache.Business.VisitorAreaBusiness areaBusiness = await EntityCache.Business.VisitorAreaBusiness.GetAsync(ContextGuid, SelectedAreaGuid, default(System.Threading.CancellationToken), "");
			if (areaBusiness == null)
			{
				return name;
			}
			name = areaBusiness.FullArea;
		}
		catch (Exception ex)
		{
			Serilog.Log.Error(ex, "");
		}
		return name;
	}

	public void UcHesabSelect1_Resized(object sender, EventArgs e)
	{
		base.Size = UcHesabSelect1.Size;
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingUi.Report.UC.UCMasir));
		this.PanelDescriptionMai = new System.Windows.Forms.Panel();
		this.UcHesabSelect1 = new AccountingUi.Report.UC.UCPanel();
		this.ucArea1 = new AccountingUi.Visit_Tour.UcArea();
		this.PanelDescriptionMai.SuspendLayout();
		base.SuspendLayout();
		this.PanelDescriptionMai.BackColor = System.Drawing.Color.Transparent;
		this.PanelDescriptionMai.Controls.Add(this.ucArea1);
		this.PanelDescriptionMai.Location = new System.Drawing.Point(0, 32);
		this.PanelDescriptionMai.Name = "PanelDescriptionMai";
		this.PanelDescriptionMai.Size = new System.Drawing.Size(513, 83);
		this.PanelDescriptionMai.TabIndex = 3;
		this.UcHesabSelect1.ContextGuid = null;
		this.UcHesabSelect1.Expand = true;
		this.UcHesabSelect1.HeaderText = "مسیر";
		this.UcHesabSelect1.HeaderText2 = null;
		this.UcHesabSelect1.IsShowPic = true;
		this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
		this.UcHesabSelect1.Name = "UcHesabSelect1";
		this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		this.UcHesabSelect1.Size = new System.Drawing.Size(513, 117);
		this.UcHesabSelect1.TabIndex = 2;
		this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.UcHesabSelect1.Resize += new System.EventHandler(UcHesabSelect1_Resized);
		this.ucArea1.CurrentAreaGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
		this.ucArea1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ucArea1.IsCheckBoxTree = false;
		this.ucArea1.Location = new System.Drawing.Point(0, 0);
		this.ucArea1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		this.ucArea1.Name = "ucArea1";
		this.ucArea1.SelectedGuids = (System.Collections.Generic.List<System.Guid>)resources.GetObject("ucArea1.SelectedGuids");
		this.ucArea1.Size = new System.Drawing.Size(513, 83);
		this.ucArea1.TabIndex = 7;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(this.PanelDescriptionMai);
		base.Controls.Add(this.UcHesabSelect1);
		base.Name = "UCMasir";
		base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		base.Size = new System.Drawing.Size(513, 115);
		this.PanelDescriptionMai.ResumeLayout(false);
		base.ResumeLayout(false);
	}
}
