/*
 * Designer-only panel: a rounded Office2007-style GroupPanel wraps a right-to-left ListBox filled
 * at design time with a fixed list of Persian captions, and a BindingSource is created and
 * initialised alongside them.
 */
namespace PayamakUi.UC.Others
{
    public class UCParametr : System.Windows.Forms.UserControl
    {

        public UCParametr()
        {
            InitializeComponent();
        }

        #region Designer

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            GpParametr = new DevComponents.DotNetBar.Controls.GroupPanel();
            LBParametr = new System.Windows.Forms.ListBox();
            PhoneBookBindingSource = new System.Windows.Forms.BindingSource(components);
            GpParametr.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)PhoneBookBindingSource).BeginInit();
            SuspendLayout();
            // 
            // GpParametr
            // 
            GpParametr.BackColor = System.Drawing.Color.Transparent;
            GpParametr.CanvasColor = System.Drawing.Color.Transparent;
            GpParametr.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            GpParametr.Controls.Add(LBParametr);
            GpParametr.Dock = System.Windows.Forms.DockStyle.Fill;
            GpParametr.Location = new System.Drawing.Point(0, 0);
            GpParametr.Name = "GpParametr";
            GpParametr.Size = new System.Drawing.Size(139, 246);
            GpParametr.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            GpParametr.Style.BackColorGradientAngle = 90;
            GpParametr.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            GpParametr.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpParametr.Style.BorderBottomWidth = 1;
            GpParametr.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            GpParametr.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpParametr.Style.BorderLeftWidth = 1;
            GpParametr.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpParametr.Style.BorderRightWidth = 1;
            GpParametr.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            GpParametr.Style.BorderTopWidth = 1;
            GpParametr.Style.Class = "";
            GpParametr.Style.CornerDiameter = 4;
            GpParametr.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            GpParametr.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            GpParametr.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            GpParametr.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            GpParametr.StyleMouseDown.Class = "";
            GpParametr.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            GpParametr.StyleMouseOver.Class = "";
            GpParametr.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            GpParametr.TabIndex = 0;
            GpParametr.Text = "پارامتـــــر ها";
            GpParametr.TitleImagePosition = DevComponents.DotNetBar.eTitleImagePosition.Right;
            // 
            // LBParametr
            // 
            LBParametr.Dock = System.Windows.Forms.DockStyle.Fill;
            LBParametr.FormattingEnabled = true;
            LBParametr.Items.AddRange(new object[] { ((object)" نام"), ((object)" نام خانوادگی"), ((object)" عنوان"), ((object)" کد ملی"), ((object)" کدپستی    "), ((object)" شماره ثابت"), ((object)" شماره همراه"), ((object)" شماره فکس"), ((object)" کدپستی"), ((object)" تاریخ تولد"), ((object)"تاریخ انقضای اعتبار  "), ((object)" نام شرکت  "), ((object)"آدرس  ") });
            LBParametr.Location = new System.Drawing.Point(0, 0);
            LBParametr.Name = "LBParametr";
            LBParametr.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            LBParametr.Size = new System.Drawing.Size(133, 225);
            LBParametr.TabIndex = 0;
            // 
            // UCParametr
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(GpParametr);
            Name = "UCParametr";
            Size = new System.Drawing.Size(139, 246);
            GpParametr.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)PhoneBookBindingSource).EndInit();
            ResumeLayout(false);
        }

        internal DevComponents.DotNetBar.Controls.GroupPanel GpParametr;
        /// <summary>
        /// Its items are set once in InitializeComponent; this class adds no selection handling.
        /// </summary>
        internal System.Windows.Forms.ListBox LBParametr;
        internal System.Windows.Forms.BindingSource PhoneBookBindingSource;

        #endregion Designer

    }
}
