using System.Diagnostics;
using System.Drawing;
using WeltaTix;
using static PacketParser.ResourceManagement;

namespace CheckPrint
{
    public partial class FrmCheckPrintMain
    {
        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        internal global::System.Windows.Forms.MenuStrip MenuStrip2;
        internal global::System.Windows.Forms.ToolStripMenuItem پروندهToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem چاپچکToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem طراحچکپرینتToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem راهنماToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem دربارهToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem3;
        internal global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem4;
        internal global::System.Windows.Forms.ToolStripMenuItem حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem1;
        internal global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem2;
        internal global::System.Windows.Forms.ToolStripMenuItem ToolStripMenuItem5;
        internal global::System.Windows.Forms.Timer Timer_Time;
        internal global::System.Windows.Forms.Timer Timer_Date;
        internal global::System.Windows.Forms.StatusStrip StatusStrip1;
        internal global::System.Windows.Forms.ToolStripStatusLabel ToolStripStatusLabel1;
        internal global::System.Windows.Forms.ToolStripStatusLabel LBLDate;
        internal global::System.Windows.Forms.ToolStripStatusLabel ToolStripStatusLabel2;
        internal global::System.Windows.Forms.ToolStripStatusLabel LBLTime;
        internal global::System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        internal global::System.Windows.Forms.ToolStripMenuItem خروجToolStripMenuItem;
        internal global::System.Windows.Forms.ToolStripSeparator ToolStripSeparator2;
        internal global::System.Windows.Forms.ToolStripSeparator ToolStripSeparator3;
        internal global::System.Windows.Forms.PictureBox PictureBox1;
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.MenuStrip2 = new global::System.Windows.Forms.MenuStrip();
            this.پروندهToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.چاپچکToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.طراحچکپرینتToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
            this.خروجToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem3 = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem4 = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem1 = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem5 = new global::System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator3 = new global::System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuItem2 = new global::System.Windows.Forms.ToolStripMenuItem();
            this.راهنماToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.دربارهToolStripMenuItem = new global::System.Windows.Forms.ToolStripMenuItem();
            this.Timer_Time = new global::System.Windows.Forms.Timer(this.components);
            this.Timer_Date = new global::System.Windows.Forms.Timer(this.components);
            this.StatusStrip1 = new global::System.Windows.Forms.StatusStrip();
            this.ToolStripStatusLabel1 = new global::System.Windows.Forms.ToolStripStatusLabel();
            this.LBLDate = new global::System.Windows.Forms.ToolStripStatusLabel();
            this.ToolStripStatusLabel2 = new global::System.Windows.Forms.ToolStripStatusLabel();
            this.LBLTime = new global::System.Windows.Forms.ToolStripStatusLabel();
            this.PictureBox1 = new global::System.Windows.Forms.PictureBox();
            this.MenuStrip2.SuspendLayout();
            this.StatusStrip1.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // MenuStrip2
            // 
            this.MenuStrip2.BackColor = global::System.Drawing.Color.Transparent;
            this.MenuStrip2.BackgroundImage = global::CheckPrint.My.Resources.Resources.a;
            this.MenuStrip2.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Stretch;
            this.MenuStrip2.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.پروندهToolStripMenuItem,
            this.ToolStripMenuItem3,
            this.ToolStripMenuItem1,
            this.راهنماToolStripMenuItem});
            this.MenuStrip2.Location = new global::System.Drawing.Point(0, 0);
            this.MenuStrip2.Name = "MenuStrip2";
            this.MenuStrip2.Size = new global::System.Drawing.Size(691, 24);
            this.MenuStrip2.TabIndex = 1;
            this.MenuStrip2.Text = "MenuStrip2";
            // 
            // پروندهToolStripMenuItem
            // 
            this.پروندهToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.چاپچکToolStripMenuItem,
            this.طراحچکپرینتToolStripMenuItem,
            this.ToolStripSeparator1,
            this.خروجToolStripMenuItem});
            this.پروندهToolStripMenuItem.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.پروندهToolStripMenuItem.ForeColor = global::System.Drawing.Color.Blue;
            this.پروندهToolStripMenuItem.Name = "پروندهToolStripMenuItem";
            this.پروندهToolStripMenuItem.Size = new global::System.Drawing.Size(57, 20);
            this.پروندهToolStripMenuItem.Text = "پرونده";
            // 
            // چاپچکToolStripMenuItem
            // 
            this.چاپچکToolStripMenuItem.Name = "چاپچکToolStripMenuItem";
            this.چاپچکToolStripMenuItem.ShortcutKeys = global::System.Windows.Forms.Keys.F5;
            this.چاپچکToolStripMenuItem.Size = new global::System.Drawing.Size(163, 22);
            this.چاپچکToolStripMenuItem.Text = "چاپ چک";
            this.چاپچکToolStripMenuItem.Click += new global::System.EventHandler(this.چاپچکToolStripMenuItem_Click);
            // 
            // طراحچکپرینتToolStripMenuItem
            // 
            this.طراحچکپرینتToolStripMenuItem.Name = "طراحچکپرینتToolStripMenuItem";
            this.طراحچکپرینتToolStripMenuItem.ShortcutKeys = global::System.Windows.Forms.Keys.F7;
            this.طراحچکپرینتToolStripMenuItem.Size = new global::System.Drawing.Size(163, 22);
            this.طراحچکپرینتToolStripMenuItem.Text = "طراحی چک";
            this.طراحچکپرینتToolStripMenuItem.Click += new global::System.EventHandler(this.طراحچکپرینتToolStripMenuItem_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new global::System.Drawing.Size(160, 6);
            // 
            // خروجToolStripMenuItem
            // 
            this.خروجToolStripMenuItem.Name = "خروجToolStripMenuItem";
            this.خروجToolStripMenuItem.ShortcutKeys = ((global::System.Windows.Forms.Keys)(((global::System.Windows.Forms.Keys.Alt | global::System.Windows.Forms.Keys.F4))));
            this.خروجToolStripMenuItem.Size = new global::System.Drawing.Size(163, 22);
            this.خروجToolStripMenuItem.Text = "خروج";
            this.خروجToolStripMenuItem.Click += new global::System.EventHandler(this.خروجToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem3
            // 
            this.ToolStripMenuItem3.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem4,
            this.ToolStripSeparator2,
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem});
            this.ToolStripMenuItem3.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ToolStripMenuItem3.ForeColor = global::System.Drawing.Color.Blue;
            this.ToolStripMenuItem3.Name = "ToolStripMenuItem3";
            this.ToolStripMenuItem3.Size = new global::System.Drawing.Size(67, 20);
            this.ToolStripMenuItem3.Text = "امکانات";
            // 
            // ToolStripMenuItem4
            // 
            this.ToolStripMenuItem4.Name = "ToolStripMenuItem4";
            this.ToolStripMenuItem4.Size = new global::System.Drawing.Size(422, 22);
            this.ToolStripMenuItem4.Text = "پاکسازی اطلاعات اشخاص";
            this.ToolStripMenuItem4.Click += new global::System.EventHandler(this.ToolStripMenuItem4_Click);
            // 
            // ToolStripSeparator2
            // 
            this.ToolStripSeparator2.Name = "ToolStripSeparator2";
            this.ToolStripSeparator2.Size = new global::System.Drawing.Size(419, 6);
            // 
            // حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem
            // 
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem.Name = "حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem";
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem.Size = new global::System.Drawing.Size(422, 22);
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem.Text = "حذف کلیه اطلاعات چکهای طراحی شده و انتقال به حالت اولیه";
            this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem.Click += new global::System.EventHandler(this.حذفکلیهاطلاعاتچکهایطراحیشدهوانتقالبهحالتاولیهToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem1
            // 
            this.ToolStripMenuItem1.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuItem5,
            this.ToolStripSeparator3,
            this.ToolStripMenuItem2});
            this.ToolStripMenuItem1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ToolStripMenuItem1.ForeColor = global::System.Drawing.Color.Blue;
            this.ToolStripMenuItem1.Name = "ToolStripMenuItem1";
            this.ToolStripMenuItem1.Size = new global::System.Drawing.Size(62, 20);
            this.ToolStripMenuItem1.Text = "ابزارها";
            // 
            // ToolStripMenuItem5
            // 
            this.ToolStripMenuItem5.Name = "ToolStripMenuItem5";
            this.ToolStripMenuItem5.ShortcutKeys = global::System.Windows.Forms.Keys.F11;
            this.ToolStripMenuItem5.Size = new global::System.Drawing.Size(200, 22);
            this.ToolStripMenuItem5.Text = "دفترچه یادداشت";
            this.ToolStripMenuItem5.Click += new global::System.EventHandler(this.ToolStripMenuItem5_Click);
            // 
            // ToolStripSeparator3
            // 
            this.ToolStripSeparator3.Name = "ToolStripSeparator3";
            this.ToolStripSeparator3.Size = new global::System.Drawing.Size(197, 6);
            // 
            // ToolStripMenuItem2
            // 
            this.ToolStripMenuItem2.Name = "ToolStripMenuItem2";
            this.ToolStripMenuItem2.ShortcutKeyDisplayString = "";
            this.ToolStripMenuItem2.ShortcutKeys = global::System.Windows.Forms.Keys.F12;
            this.ToolStripMenuItem2.Size = new global::System.Drawing.Size(200, 22);
            this.ToolStripMenuItem2.Text = "ماشین حساب";
            this.ToolStripMenuItem2.Click += new global::System.EventHandler(this.ToolStripMenuItem2_Click);
            // 
            // راهنماToolStripMenuItem
            // 
            this.راهنماToolStripMenuItem.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.دربارهToolStripMenuItem});
            this.راهنماToolStripMenuItem.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.راهنماToolStripMenuItem.ForeColor = global::System.Drawing.Color.Blue;
            this.راهنماToolStripMenuItem.Name = "راهنماToolStripMenuItem";
            this.راهنماToolStripMenuItem.Size = new global::System.Drawing.Size(58, 20);
            this.راهنماToolStripMenuItem.Text = "راهنما";
            // 
            // دربارهToolStripMenuItem
            // 
            this.دربارهToolStripMenuItem.Name = "دربارهToolStripMenuItem";
            this.دربارهToolStripMenuItem.ShortcutKeys = global::System.Windows.Forms.Keys.F1;
            this.دربارهToolStripMenuItem.Size = new global::System.Drawing.Size(155, 22);
            this.دربارهToolStripMenuItem.Text = "درباره ...";
            this.دربارهToolStripMenuItem.Click += new global::System.EventHandler(this.دربارهToolStripMenuItem_Click);
            // 
            // Timer_Time
            // 
            this.Timer_Time.Enabled = true;
            this.Timer_Time.Interval = 1000;
            this.Timer_Time.Tick += new global::System.EventHandler(this.Timer_Time_Tick);
            // 
            // Timer_Date
            // 
            this.Timer_Date.Enabled = true;
            this.Timer_Date.Interval = 10000;
            this.Timer_Date.Tick += new global::System.EventHandler(this.Timer_Date_Tick);
            // 
            // StatusStrip1
            // 
            this.StatusStrip1.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right)));
            this.StatusStrip1.AutoSize = false;
            this.StatusStrip1.BackgroundImage = global::CheckPrint.My.Resources.Resources.a;
            this.StatusStrip1.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Stretch;
            this.StatusStrip1.Dock = global::System.Windows.Forms.DockStyle.None;
            this.StatusStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
            this.ToolStripStatusLabel1,
            this.LBLDate,
            this.ToolStripStatusLabel2,
            this.LBLTime});
            this.StatusStrip1.Location = new global::System.Drawing.Point(-27, 490);
            this.StatusStrip1.Name = "StatusStrip1";
            this.StatusStrip1.Size = new global::System.Drawing.Size(718, 22);
            this.StatusStrip1.TabIndex = 2;
            this.StatusStrip1.Text = "StatusStrip1";

            // 
            // ToolStripStatusLabel1
            // 
            this.ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
            this.ToolStripStatusLabel1.Size = new global::System.Drawing.Size(41, 17);
            this.ToolStripStatusLabel1.Text = "امروز : ";
            this.ToolStripStatusLabel1.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLDate
            // 
            this.LBLDate.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.LBLDate.Name = "LBLDate";
            this.LBLDate.Size = new global::System.Drawing.Size(27, 17);
            this.LBLDate.Text = "----";
            this.LBLDate.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // ToolStripStatusLabel2
            // 
            this.ToolStripStatusLabel2.Name = "ToolStripStatusLabel2";
            this.ToolStripStatusLabel2.Size = new global::System.Drawing.Size(47, 17);
            this.ToolStripStatusLabel2.Text = "ساعت : ";
            this.ToolStripStatusLabel2.TextAlign = global::System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLTime
            // 
            this.LBLTime.AutoSize = false;
            this.LBLTime.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.LBLTime.Name = "LBLTime";
            this.LBLTime.Size = new global::System.Drawing.Size(100, 17);
            this.LBLTime.Text = "----";
            this.LBLTime.TextAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // PictureBox1
            // 
            this.PictureBox1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
            | global::System.Windows.Forms.AnchorStyles.Left)
            | global::System.Windows.Forms.AnchorStyles.Right)));
            this.PictureBox1.Image = ImageResourceManagement.CheckPrint_Back1;
            this.PictureBox1.Location = new global::System.Drawing.Point(0, 29);
            this.PictureBox1.Name = "PictureBox1";
            this.PictureBox1.Size = new global::System.Drawing.Size(691, 461);
            this.PictureBox1.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PictureBox1.TabIndex = 20;
            this.PictureBox1.TabStop = false;
            // 
            // FRMMain
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = global::System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new global::System.Drawing.Size(691, 511);
            this.Controls.Add(this.StatusStrip1);
            this.Controls.Add(this.MenuStrip2);
            this.Controls.Add(this.PictureBox1);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FRMMain";
            this.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "چک پرینت " + TextBrandResourceManagement.CompanyName;
            this.WindowState = global::System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new global::System.Windows.Forms.FormClosedEventHandler(this.FRMMain_FormClosed);
            this.Load += new global::System.EventHandler(this.FRMMain_Load);
            this.MenuStrip2.ResumeLayout(false);
            this.MenuStrip2.PerformLayout();
            this.StatusStrip1.ResumeLayout(false);
            this.StatusStrip1.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
