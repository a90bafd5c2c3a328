using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

#nullable disable
namespace FormCustom.UC.Dashboard
{
  public class UcChequeChart : UserControl
  {
    private CancellationTokenSource _tokenSource;
    private IContainer components;
    private PanelEx pnlHeader;
    private PictureBox picDate;
    private ComboBox cmbChartType;
    private BindingSource ChartTypeBindingSource;
    private Chart chart1;
    private Label lblDate;

    public event Action OnDateChanged;

    public ChartTypeForDisplay CurrentChartType { get; private set; }

    public DateTime Date1 { get; private set; }

    public DateTime Date2 { get; private set; }

    public string ContextGuid { get; private set; }

    public async Task InitAsync(string contextGuid, DateTime d1, DateTime d2)
    {
      try
      {
        CancellationTokenSource tokenSource = this._tokenSource;
        if (tokenSource != null)
          tokenSource.Cancel();
        this._tokenSource = new CancellationTokenSource();
        CancellationToken cancellationToken = this._tokenSource.Token;
        if (string.IsNullOrEmpty(contextGuid))
          return;
        this.ContextGuid = contextGuid;
        this.Date1 = d1;
        this.Date2 = d2;
        PacketParser.Filters.BedehiTalabReportFilter filter = new PacketParser.Filters.BedehiTalabReportFilter();
        DateTime? nullable = new DateTime?(this.Date1);
        filter.DateFrom = nullable;
        nullable = new DateTime?(this.Date2);
        filter.DateTo = nullable;
        filter.Type = PacketParser.Entities.EnBedehiTalabType.CheckM;
        IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel> all = await EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness.GetAllReportAsync(contextGuid, filter);
        List<PacketParser.BusinessLayer.Models.BedehiTalabModel> chequeMList = all != null ? all.OrderBy<PacketParser.BusinessLayer.Models.BedehiTalabModel, string>((Func<PacketParser.BusinessLayer.Models.BedehiTalabModel, string>) (q => q.DateSh)).ToList<PacketParser.BusinessLayer.Models.BedehiTalabModel>() : (List<PacketParser.BusinessLayer.Models.BedehiTalabModel>) null;
        filter.Type = PacketParser.Entities.EnBedehiTalabType.CheckSh;
        all = await EntityCache.Business.Accounting.Cheque.BedehiTalabReportBusiness.GetAllReportAsync(contextGuid, filter);
        List<PacketParser.BusinessLayer.Models.BedehiTalabModel> chequeShList = all != null ? all.OrderBy<PacketParser.BusinessLayer.Models.BedehiTalabModel, string>((Func<PacketParser.BusinessLayer.Models.BedehiTalabModel, string>) (q => q.DateSh)).ToList<PacketParser.BusinessLayer.Models.BedehiTalabModel>() : (List<PacketParser.BusinessLayer.Models.BedehiTalabModel>) null;
        int num;
        do
        {
          await Task.Delay(100);
          if (this.IsDisposed)
            return;
          num = this.IsHandleCreated ? 1 : 0;
        }
        while (num == 0);
        if (!this.IsDisposed)
        {
          if (!cancellationToken.IsCancellationRequested)
            this.BeginInvoke((Action) (() =>
            {
              try
              {
                if (this.IsDisposed || cancellationToken.IsCancellationRequested)
                  return;
                this.SuspendLayout();
                this.chart1.Palette = ChartColorPalette.Pastel;
                this.chart1.Titles.Clear();
                this.chart1.Series.Clear();
                Series series = new Series()
                {
                  ChartType = this.Cast(this.CurrentChartType.Type),
                  Name = "جمع اسناد دریافتنی"
                };
                series.ChartType = this.Cast(this.CurrentChartType.Type);
                series.Font = new Font(new FontFamily("B Yekan"), 9.75f);
                Series s2 = new Series()
                {
                  ChartType = this.Cast(this.CurrentChartType.Type),
                  Name = "جمع اسناد پرداختنی"
                };
                s2.ChartType = this.Cast(this.CurrentChartType.Type);
                s2.Font = new Font(new FontFamily("B Yekan"), 9.75f);
                for (int index = 0; index < (chequeMList != null ? new int?(chequeMList.Count<PacketParser.BusinessLayer.Models.BedehiTalabModel>()) : new int?()).GetValueOrDefault(); ++index)
                {
                  string yValue = ((decimal?) chequeMList[index]?.Sum).GetValueOrDefault().ToString("N0");
                  series.Points.AddXY((object) chequeMList[index].DateSh, (object) yValue);
                  series.IsValueShownAsLabel = true;
                }
                for (int index = 0; index < (chequeShList != null ? new int?(chequeShList.Count<PacketParser.BusinessLayer.Models.BedehiTalabModel>()) : new int?()).GetValueOrDefault(); ++index)
                {
                  string yValue = ((decimal?) chequeShList[index]?.Sum).GetValueOrDefault().ToString("N0");
                  s2.Points.AddXY((object) chequeShList[index].DateSh, (object) yValue);
                  s2.IsValueShownAsLabel = true;
                }
                this.chart1.Series.Add(series);
                this.chart1.Series.Add(s2);
                foreach (System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea in this.chart1.ChartAreas)
                {
                  chartArea.AxisX.MajorGrid.LineWidth = 0;
                  chartArea.AxisX.MinorGrid.LineWidth = 0;
                  chartArea.AxisY.MajorGrid.LineWidth = 0;
                  chartArea.AxisY.MinorGrid.LineWidth = 0;
                  chartArea.AxisY.LabelStyle.Format = "#,##0";
                }
                this.lblDate.Text = "گزارش از تاریخ " + PacketParser.Calendar.MiladiToShamsi(this.Date1) + " الی " + PacketParser.Calendar.MiladiToShamsi(this.Date2);
              }
              catch (Exception ex)
              {
                Serilog.Log.Error(ex, "");
              }
              finally
              {
                if (!this.IsDisposed && !cancellationToken.IsCancellationRequested)
                  this.ResumeLayout();
              }
            }));
        }
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
      }
    }

    private SeriesChartType Cast(PacketParser.Entities.ChartType _type)
    {
      try
      {
        switch (_type)
        {
          case PacketParser.Entities.ChartType.FastPoint:
            return SeriesChartType.FastPoint;
          case PacketParser.Entities.ChartType.Bubble:
            return SeriesChartType.Bubble;
          case PacketParser.Entities.ChartType.Spline:
            return SeriesChartType.Spline;
          case PacketParser.Entities.ChartType.StackedBar:
            return SeriesChartType.StackedBar;
          case PacketParser.Entities.ChartType.Column:
            return SeriesChartType.Column;
          case PacketParser.Entities.ChartType.Pie:
            return SeriesChartType.Pie;
          case PacketParser.Entities.ChartType.Pyramid:
            return SeriesChartType.Pyramid;
          default:
            return SeriesChartType.Column;
        }
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
        throw;
      }
    }

    private void LoadChartTypes()
    {
      try
      {
        List<ChartTypeForDisplay> chartTypeForDisplayList = new List<ChartTypeForDisplay>();
        foreach (PacketParser.Entities.ChartType enumValue in Enum.GetValues(typeof (PacketParser.Entities.ChartType)))
          chartTypeForDisplayList.Add(new ChartTypeForDisplay(enumValue));
        this.ChartTypeBindingSource.DataSource = (object) chartTypeForDisplayList;
        this.cmbChartType.SelectedValue = (object) PacketParser.Entities.ChartType.StackedBar;
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
      }
    }

    public UcChequeChart()
    {
      this.InitializeComponent();
      this.LoadChartTypes();
    }

    private void ChartTypeBindingSource_CurrentChanged(object sender, EventArgs e)
    {
      try
      {
        this.CurrentChartType = (ChartTypeForDisplay) this.ChartTypeBindingSource.Current;
        foreach (Series series in (Collection<Series>) this.chart1.Series)
          series.ChartType = this.Cast(this.CurrentChartType.Type);
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
      }
    }

    private void picDate_Click(object sender, EventArgs e)
    {
      Action onDateChanged = this.OnDateChanged;
      if (onDateChanged == null)
        return;
      onDateChanged();
    }

    protected override void Dispose(bool disposing)
    {
      IContainer components = this.components;
      if (components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = (IContainer) new Container();
      System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
      Legend legend = new Legend();
      Series series = new Series();
      this.pnlHeader = new PanelEx();
      this.picDate = new PictureBox();
      this.cmbChartType = new ComboBox();
      this.ChartTypeBindingSource = new BindingSource(this.components);
      this.chart1 = new Chart();
      this.lblDate = new Label();
      this.pnlHeader.SuspendLayout();
      ((ISupportInitialize) this.picDate).BeginInit();
      ((ISupportInitialize) this.ChartTypeBindingSource).BeginInit();
      ((ISupportInitialize) this.chart1).BeginInit();
      this.SuspendLayout();
      this.pnlHeader.CanvasColor = Color.Transparent;
      this.pnlHeader.Controls.Add((Control) this.lblDate);
      this.pnlHeader.Controls.Add((Control) this.picDate);
      this.pnlHeader.Controls.Add((Control) this.cmbChartType);
      this.pnlHeader.Controls.Add((Control) this.chart1);
      this.pnlHeader.DisabledBackColor = Color.Empty;
      this.pnlHeader.Dock = DockStyle.Fill;
      this.pnlHeader.Location = new Point(0, 0);
      this.pnlHeader.Margin = new Padding(4, 5, 4, 5);
      this.pnlHeader.Name = "pnlHeader";
      this.pnlHeader.Size = new Size(469, 282);
      this.pnlHeader.Style.BackColor1.Color = Color.White;
      this.pnlHeader.Style.BackColor2.Color = Color.White;
      this.pnlHeader.Style.Border = eBorderType.SingleLine;
      this.pnlHeader.Style.BorderColor.Color = Color.White;
      this.pnlHeader.Style.BorderWidth = 0;
      this.pnlHeader.Style.CornerDiameter = 10;
      this.pnlHeader.Style.CornerType = eCornerType.Rounded;
      this.pnlHeader.TabIndex = 144;
      this.picDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.picDate.Cursor = Cursors.Hand;
      this.picDate.Image = (Image) Properties.Resources.Calendar;
      this.picDate.Location = new Point(322, 12);
      this.picDate.Name = "picDate";
      this.picDate.Size = new Size(33, 29);
      this.picDate.SizeMode = PictureBoxSizeMode.Zoom;
      this.picDate.TabIndex = 5;
      this.picDate.TabStop = false;
      this.picDate.Click += new EventHandler(this.picDate_Click);
      this.cmbChartType.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.cmbChartType.Cursor = Cursors.Hand;
      this.cmbChartType.DataSource = (object) this.ChartTypeBindingSource;
      this.cmbChartType.DisplayMember = "Name";
      this.cmbChartType.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbChartType.FormattingEnabled = true;
      this.cmbChartType.Location = new Point(361, 13);
      this.cmbChartType.Name = "cmbChartType";
      this.cmbChartType.Size = new Size(94, 28);
      this.cmbChartType.TabIndex = 4;
      this.cmbChartType.ValueMember = "Type";
      this.ChartTypeBindingSource.DataSource = (object) typeof (ChartTypeForDisplay);
      this.ChartTypeBindingSource.CurrentChanged += new EventHandler(this.ChartTypeBindingSource_CurrentChanged);
      this.chart1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      chartArea.Name = "ChartArea1";
      this.chart1.ChartAreas.Add(chartArea);
      legend.Name = "Legend1";
      this.chart1.Legends.Add(legend);
      this.chart1.Location = new Point(3, 53);
      this.chart1.Name = "chart1";
      series.ChartArea = "ChartArea1";
      series.Legend = "Legend1";
      series.Name = "Series1";
      this.chart1.Series.Add(series);
      this.chart1.Size = new Size(483, 226);
      this.chart1.TabIndex = 0;
      this.lblDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.lblDate.Cursor = Cursors.Default;
      this.lblDate.Font = new Font("B Yekan", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte) 178);
      this.lblDate.ForeColor = Color.DimGray;
      this.lblDate.Location = new Point(73, 18);
      this.lblDate.Margin = new Padding(4, 0, 4, 0);
      this.lblDate.Name = "lblDate";
      this.lblDate.Size = new Size(242, 17);
      this.lblDate.TabIndex = 9;
      this.lblDate.TextAlign = ContentAlignment.MiddleLeft;
      this.AutoScaleDimensions = new SizeF(8f, 20f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.Transparent;
      this.Controls.Add((Control) this.pnlHeader);
      this.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte) 178);
      this.Margin = new Padding(4, 5, 4, 5);
      this.Name = nameof (UcChequeChart);
      this.RightToLeft = RightToLeft.Yes;
      this.Size = new Size(469, 282);
      this.pnlHeader.ResumeLayout(false);
      ((ISupportInitialize) this.picDate).EndInit();
      ((ISupportInitialize) this.ChartTypeBindingSource).EndInit();
      ((ISupportInitialize) this.chart1).EndInit();
      this.ResumeLayout(false);
    }
  }
}
