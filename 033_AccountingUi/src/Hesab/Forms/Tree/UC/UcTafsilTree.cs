/*
 * A user control that shows one Tafsil record's name, code, group, balance and HesabType in five
 * captioned rows. InitAsync loads the record, its group and an account sum through business calls.
 * It then waits for the window handle and posts the label updates to the UI thread. Exceptions
 * from loading and from the UI update are logged, not rethrown.
 */
using AccountingDal;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using PacketParser.Entities;
using PacketParser;
using Serilog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.Tree.UC;

public class UcTafsilTree : UserControl
{
    private IContainer components;

    private GroupPanel Panel1;

    private DevComponents.DotNetBar.PanelEx panelEx5;

    private Label label3;

    private Label lblSum;

    private DevComponents.DotNetBar.PanelEx panelEx1;

    private Label lblCode;

    private Label label2;

    private DevComponents.DotNetBar.PanelEx panelEx6;

    private Label lblTafsilGroup;

    private Label label7;

    private DevComponents.DotNetBar.PanelEx panelEx2;

    private Label lblName;

    private Label label1;

    private DevComponents.DotNetBar.PanelEx panelEx3;

    private Label lblHesabType;

    private Label label5;

    public string ContextGuid { get; private set; }

    /// <summary>
    /// ContextGuid is set before any check, so it is stored even when the method returns early on
    /// an empty tafsilGuid or a missing record.
    /// </summary>
    public async Task InitAsync(string contextGuid, Guid tafsilGuid)
	{
		try
		{
			// The 60000 ms token only limits the handle wait loop below; the data calls do not
			// receive it.
			CancellationToken token = new CancellationTokenSource(60000).Token;
			ContextGuid = contextGuid;
			if (tafsilGuid == Guid.Empty)
			{
				return;
			}
			TafsilBusiness tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, tafsilGuid);
			TafsilBusiness tafsil2 = tafsil;
			if (tafsil2 == null)
			{
				return;
			}
			TafsilGroupBusiness tafsilGroup = await TafsilGroupBusiness.GetAsync(ContextGuid, tafsil2.TafsilGroupGuid);
			decimal account = await AccountBusiness.GetAccountSumAsync(ContextGuid, null, tafsilGuid, true);
			// BeginInvoke needs a created handle, so this polls every 100 ms and gives up if the
			// control is disposed or 60 s pass.
			while (!base.IsHandleCreated)
			{
				await Task.Delay(100);
				if (base.IsDisposed || token.IsCancellationRequested)
				{
					return;
				}
			}
			BeginInvoke(new Action(delegate
			{
				try
				{
					lblName.Text = tafsil2.Name;
					lblCode.Text = tafsil2.Code.ToString();
					// A null tafsilGroup throws here; the inner catch logs it, and the sum and
					// type labels stay unset.
					lblTafsilGroup.Text = tafsilGroup.Name;
					lblSum.Text = account.AccountFormated();
					lblHesabType.Text = tafsil2.HType.GetDisplay<HesabType>();
				}
				catch (Exception ex2)
				{
					Log.Error(ex2, "");
				}
			}));
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}

	public UcTafsilTree()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Each row is a rounded panel holding a caption label and a value label, all built while
	/// layout is suspended.
	/// </summary>
	private void InitializeComponent()
	{
		this.Panel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
		this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
		this.lblHesabType = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.panelEx5 = new DevComponents.DotNetBar.PanelEx();
		this.label3 = new System.Windows.Forms.Label();
		this.lblSum = new System.Windows.Forms.Label();
		this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
		this.lblCode = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.panelEx6 = new DevComponents.DotNetBar.PanelEx();
		this.lblTafsilGroup = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
		this.lblName = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		((System.Windows.Forms.Control)(object)this.Panel1).SuspendLayout();
		((System.Windows.Forms.Control)(object)this.panelEx3).SuspendLayout();
		((System.Windows.Forms.Control)(object)this.panelEx5).SuspendLayout();
		((System.Windows.Forms.Control)(object)this.panelEx1).SuspendLayout();
		((System.Windows.Forms.Control)(object)this.panelEx6).SuspendLayout();
		((System.Windows.Forms.Control)(object)this.panelEx2).SuspendLayout();
		((System.Windows.Forms.Control)(object)this).SuspendLayout();
		((DevComponents.DotNetBar.PanelControl)this.Panel1).CanvasColor = System.Drawing.SystemColors.Control;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
		((System.Windows.Forms.Control)(object)this.Panel1).Controls.Add((System.Windows.Forms.Control)(object)this.panelEx3);
		((System.Windows.Forms.Control)(object)this.Panel1).Controls.Add((System.Windows.Forms.Control)(object)this.panelEx5);
		((System.Windows.Forms.Control)(object)this.Panel1).Controls.Add((System.Windows.Forms.Control)(object)this.panelEx1);
		((System.Windows.Forms.Control)(object)this.Panel1).Controls.Add((System.Windows.Forms.Control)(object)this.panelEx6);
		((System.Windows.Forms.Control)(object)this.Panel1).Controls.Add((System.Windows.Forms.Control)(object)this.panelEx2);
		this.Panel1.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.Panel1).Dock = System.Windows.Forms.DockStyle.Fill;
		((System.Windows.Forms.Control)(object)this.Panel1).Font = new System.Drawing.Font("PeydaWeb", 14.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		((System.Windows.Forms.Control)(object)this.Panel1).Location = new System.Drawing.Point(0, 0);
		((System.Windows.Forms.Control)(object)this.Panel1).Name = "Panel1";
		((System.Windows.Forms.Control)(object)this.Panel1).Size = new System.Drawing.Size(504, 292);
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BackColor = System.Drawing.Color.FromArgb(255, 255, 255);
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BackColor2 = System.Drawing.Color.White;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BackColorGradientAngle = 90;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderBottomWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderColor2 = System.Drawing.Color.Black;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderLeftColor = System.Drawing.Color.FromArgb(0, 0, 0);
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderLeftWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderRightWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.BorderTopWidth = 1;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.CornerDiameter = 4;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.TextColor = System.Drawing.Color.FromArgb(0, 0, 0);
		((DevComponents.DotNetBar.PanelControl)this.Panel1).Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		((DevComponents.DotNetBar.PanelControl)this.Panel1).StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
		((System.Windows.Forms.Control)(object)this.Panel1).TabIndex = 50;
		((System.Windows.Forms.Control)(object)this.Panel1).Text = "حساب تفصیلی";
		((System.Windows.Forms.Control)(object)this.panelEx3).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)(object)this.panelEx3).Controls.Add((System.Windows.Forms.Control)(object)this.lblHesabType);
		((System.Windows.Forms.Control)(object)this.panelEx3).Controls.Add((System.Windows.Forms.Control)(object)this.label5);
		this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.panelEx3).Location = new System.Drawing.Point(45, 106);
		((System.Windows.Forms.Control)(object)this.panelEx3).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		((System.Windows.Forms.Control)(object)this.panelEx3).Name = "panelEx3";
		((System.Windows.Forms.Control)(object)this.panelEx3).Size = new System.Drawing.Size(395, 43);
		this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.Transparent;
		this.panelEx3.Style.BorderWidth = 0;
		this.panelEx3.Style.CornerDiameter = 10;
		this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((System.Windows.Forms.Control)(object)this.panelEx3).TabIndex = 256;
		this.lblHesabType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblHesabType.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.lblHesabType.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold);
		this.lblHesabType.ForeColor = System.Drawing.Color.Black;
		this.lblHesabType.Location = new System.Drawing.Point(0, 0);
		this.lblHesabType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblHesabType.Name = "lblHesabType";
		this.lblHesabType.Size = new System.Drawing.Size(291, 43);
		this.lblHesabType.TabIndex = 187;
		this.lblHesabType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.label5.AutoSize = true;
		this.label5.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.label5.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.label5.ForeColor = System.Drawing.Color.Black;
		this.label5.Location = new System.Drawing.Point(317, 11);
		this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(75, 22);
		this.label5.TabIndex = 218;
		this.label5.Text = "نوع حساب";
		this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		((System.Windows.Forms.Control)(object)this.panelEx5).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelEx5.CanvasColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)(object)this.panelEx5).Controls.Add((System.Windows.Forms.Control)(object)this.label3);
		((System.Windows.Forms.Control)(object)this.panelEx5).Controls.Add((System.Windows.Forms.Control)(object)this.lblSum);
		this.panelEx5.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.panelEx5).Location = new System.Drawing.Point(45, 205);
		((System.Windows.Forms.Control)(object)this.panelEx5).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		((System.Windows.Forms.Control)(object)this.panelEx5).Name = "panelEx5";
		((System.Windows.Forms.Control)(object)this.panelEx5).Size = new System.Drawing.Size(395, 43);
		this.panelEx5.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx5.Style.BackColor2.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx5.Style.BorderColor.Color = System.Drawing.Color.Transparent;
		this.panelEx5.Style.BorderWidth = 0;
		this.panelEx5.Style.CornerDiameter = 10;
		this.panelEx5.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((System.Windows.Forms.Control)(object)this.panelEx5).TabIndex = 240;
		this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.label3.AutoSize = true;
		this.label3.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.label3.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.label3.ForeColor = System.Drawing.Color.Black;
		this.label3.Location = new System.Drawing.Point(304, 11);
		this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(87, 22);
		this.label3.TabIndex = 241;
		this.label3.Text = "مانده حساب";
		this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lblSum.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblSum.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.lblSum.Font = new System.Drawing.Font("B Yekan", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.lblSum.ForeColor = System.Drawing.Color.Black;
		this.lblSum.Location = new System.Drawing.Point(0, 0);
		this.lblSum.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblSum.Name = "lblSum";
		this.lblSum.Size = new System.Drawing.Size(291, 43);
		this.lblSum.TabIndex = 188;
		this.lblSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		((System.Windows.Forms.Control)(object)this.panelEx1).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)(object)this.panelEx1).Controls.Add((System.Windows.Forms.Control)(object)this.lblCode);
		((System.Windows.Forms.Control)(object)this.panelEx1).Controls.Add((System.Windows.Forms.Control)(object)this.label2);
		this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.panelEx1).Location = new System.Drawing.Point(45, 58);
		((System.Windows.Forms.Control)(object)this.panelEx1).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		((System.Windows.Forms.Control)(object)this.panelEx1).Name = "panelEx1";
		((System.Windows.Forms.Control)(object)this.panelEx1).Size = new System.Drawing.Size(395, 43);
		this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Transparent;
		this.panelEx1.Style.BorderWidth = 0;
		this.panelEx1.Style.CornerDiameter = 10;
		this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((System.Windows.Forms.Control)(object)this.panelEx1).TabIndex = 217;
		this.lblCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblCode.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.lblCode.Font = new System.Drawing.Font("B Yekan", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		this.lblCode.ForeColor = System.Drawing.Color.Black;
		this.lblCode.Location = new System.Drawing.Point(0, 0);
		this.lblCode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblCode.Name = "lblCode";
		this.lblCode.Size = new System.Drawing.Size(291, 43);
		this.lblCode.TabIndex = 187;
		this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.label2.AutoSize = true;
		this.label2.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.label2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.label2.ForeColor = System.Drawing.Color.Black;
		this.label2.Location = new System.Drawing.Point(317, 11);
		this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(74, 22);
		this.label2.TabIndex = 218;
		this.label2.Text = "کد حساب";
		this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		((System.Windows.Forms.Control)(object)this.panelEx6).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelEx6.CanvasColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)(object)this.panelEx6).Controls.Add((System.Windows.Forms.Control)(object)this.lblTafsilGroup);
		((System.Windows.Forms.Control)(object)this.panelEx6).Controls.Add((System.Windows.Forms.Control)(object)this.label7);
		this.panelEx6.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.panelEx6).Location = new System.Drawing.Point(45, 155);
		((System.Windows.Forms.Control)(object)this.panelEx6).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		((System.Windows.Forms.Control)(object)this.panelEx6).Name = "panelEx6";
		((System.Windows.Forms.Control)(object)this.panelEx6).Size = new System.Drawing.Size(395, 43);
		this.panelEx6.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx6.Style.BackColor2.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx6.Style.BorderColor.Color = System.Drawing.Color.Transparent;
		this.panelEx6.Style.BorderWidth = 0;
		this.panelEx6.Style.CornerDiameter = 10;
		this.panelEx6.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((System.Windows.Forms.Control)(object)this.panelEx6).TabIndex = 212;
		this.lblTafsilGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblTafsilGroup.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.lblTafsilGroup.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.lblTafsilGroup.ForeColor = System.Drawing.Color.Black;
		this.lblTafsilGroup.Location = new System.Drawing.Point(0, 0);
		this.lblTafsilGroup.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblTafsilGroup.Name = "lblTafsilGroup";
		this.lblTafsilGroup.Size = new System.Drawing.Size(279, 43);
		this.lblTafsilGroup.TabIndex = 185;
		this.lblTafsilGroup.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.label7.AutoSize = true;
		this.label7.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.label7.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.label7.ForeColor = System.Drawing.Color.Black;
		this.label7.Location = new System.Drawing.Point(292, 10);
		this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(99, 22);
		this.label7.TabIndex = 213;
		this.label7.Text = "گروه تفصیلی";
		this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		((System.Windows.Forms.Control)(object)this.panelEx2).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.panelEx2.CanvasColor = System.Drawing.Color.Transparent;
		((System.Windows.Forms.Control)(object)this.panelEx2).Controls.Add((System.Windows.Forms.Control)(object)this.lblName);
		((System.Windows.Forms.Control)(object)this.panelEx2).Controls.Add((System.Windows.Forms.Control)(object)this.label1);
		this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
		((System.Windows.Forms.Control)(object)this.panelEx2).Location = new System.Drawing.Point(45, 9);
		((System.Windows.Forms.Control)(object)this.panelEx2).Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		((System.Windows.Forms.Control)(object)this.panelEx2).Name = "panelEx2";
		((System.Windows.Forms.Control)(object)this.panelEx2).Size = new System.Drawing.Size(395, 43);
		this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(255, 217, 204);
		this.panelEx2.Style.BorderColor.Color = System.Drawing.Color.Transparent;
		this.panelEx2.Style.BorderWidth = 0;
		this.panelEx2.Style.CornerDiameter = 10;
		this.panelEx2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
		((System.Windows.Forms.Control)(object)this.panelEx2).TabIndex = 212;
		this.lblName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.lblName.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.lblName.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.lblName.ForeColor = System.Drawing.Color.Black;
		this.lblName.Location = new System.Drawing.Point(0, 0);
		this.lblName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.lblName.Name = "lblName";
		this.lblName.Size = new System.Drawing.Size(295, 43);
		this.lblName.TabIndex = 185;
		this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.label1.AutoSize = true;
		this.label1.Cursor = System.Windows.Forms.Cursors.Arrow;
		this.label1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
		this.label1.ForeColor = System.Drawing.Color.Black;
		this.label1.Location = new System.Drawing.Point(303, 10);
		this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(88, 22);
		this.label1.TabIndex = 213;
		this.label1.Text = "عنوان حساب";
		this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.Color.Transparent;
		base.Controls.Add((System.Windows.Forms.Control)(object)this.Panel1);
		this.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
		base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		base.Name = "UcTafsilTree";
		base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		base.Size = new System.Drawing.Size(504, 292);
		((System.Windows.Forms.Control)(object)this.Panel1).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx3).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx3).PerformLayout();
		((System.Windows.Forms.Control)(object)this.panelEx5).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx5).PerformLayout();
		((System.Windows.Forms.Control)(object)this.panelEx1).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx1).PerformLayout();
		((System.Windows.Forms.Control)(object)this.panelEx6).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx6).PerformLayout();
		((System.Windows.Forms.Control)(object)this.panelEx2).ResumeLayout(false);
		((System.Windows.Forms.Control)(object)this.panelEx2).PerformLayout();
		((System.Windows.Forms.Control)(object)this).ResumeLayout(false);
	}
}
