using DevComponents.DotNetBar;
using FormCustom;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Windows.Forms;
using TimeAttendanceDAL.Entities;
using TimeAttendanceDAL.Enums;
using TimeAttendanceUI.Properties;
using BehComponents;
using DevComponents.Editors;

namespace TimeAttendanceUI.Salary.Forms
{
    /// <summary>
    /// فرم فیش حقوقی 
    /// </summary>
    public partial class FrmFishHoghogh : FormExtention
    {
        /// <summary>
        /// Finishes form setup with EndInit and ResumeLayout, so control property changes meant to
        /// be batched must come before these calls.
        /// </summary>
        private void InitializeComponentPart6()
		{
            // labelX41
            labelX41.Margin = new Padding(3, 2, 3, 2);
            labelX41.Name = "labelX41";
            labelX41.Size = new System.Drawing.Size(48, 26);
            labelX41.TabIndex = 4;
            labelX41.Text = "از تاریخ :";
            labelX41.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX40
            labelX40.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX40.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX40.Location = new System.Drawing.Point(1107, 3);
            labelX40.Margin = new Padding(3, 2, 3, 2);
            labelX40.Name = "labelX40";
            labelX40.Size = new System.Drawing.Size(93, 26);
            labelX40.TabIndex = 2;
            labelX40.Text = "[تاریخ ثبت فیش] :";
            labelX40.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX4
            labelX4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX4.Location = new System.Drawing.Point(1274, 3);
            labelX4.Margin = new Padding(3, 2, 3, 2);
            labelX4.Name = "labelX4";
            labelX4.Size = new System.Drawing.Size(84, 26);
            labelX4.TabIndex = 0;
            labelX4.Text = "[شماره فیش]* :";
            labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // labelX2
            labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Location = new System.Drawing.Point(1107, 33);
            labelX2.Margin = new Padding(3, 2, 3, 2);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(64, 21);
            labelX2.TabIndex = 10;
            labelX2.Text = "[نام شخص] :";
            labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // LblfromDate
            LblfromDate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblfromDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblfromDate.ForeColor = System.Drawing.Color.DarkRed;
            LblfromDate.Location = new System.Drawing.Point(740, 3);
            LblfromDate.Margin = new Padding(3, 2, 3, 2);
            LblfromDate.Name = "LblfromDate";
            LblfromDate.Size = new System.Drawing.Size(97, 26);
            LblfromDate.TabIndex = 0;
            LblfromDate.Text = "--------";
            // LblFName
            LblFName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblFName.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LblFName.ForeColor = System.Drawing.Color.DarkRed;
            LblFName.Location = new System.Drawing.Point(740, 33);
            LblFName.Margin = new Padding(3, 2, 3, 2);
            LblFName.Name = "LblFName";
            LblFName.Size = new System.Drawing.Size(97, 21);
            LblFName.TabIndex = 0;
            LblFName.Text = "--------";
            // LblCodeTafsil
            LblCodeTafsil.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LblCodeTafsil.ForeColor = System.Drawing.Color.DarkRed;
            LblCodeTafsil.LinkBehavior = LinkBehavior.NeverUnderline;
            LblCodeTafsil.LinkColor = System.Drawing.Color.DarkRed;
            LblCodeTafsil.Location = new System.Drawing.Point(1182, 33);
            LblCodeTafsil.Name = "LblCodeTafsil";
            LblCodeTafsil.Size = new System.Drawing.Size(86, 21);
            LblCodeTafsil.TabIndex = 0;
            LblCodeTafsil.TabStop = true;
            LblCodeTafsil.Text = "-------";
            LblCodeTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            LblCodeTafsil.LinkClicked += LblCodeTafsil_LinkClicked;
            // btnModifiedTaradod
            btnModifiedTaradod.AccessibleRole = AccessibleRole.PushButton;
            btnModifiedTaradod.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnModifiedTaradod.ColorTable = eButtonColor.BlueOrb;
            btnModifiedTaradod.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnModifiedTaradod.ImagePosition = eImagePosition.Top;
            btnModifiedTaradod.Location = new System.Drawing.Point(443, 596);
            btnModifiedTaradod.Name = "btnModifiedTaradod";
            btnModifiedTaradod.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnModifiedTaradod.Size = new System.Drawing.Size(72, 30);
            btnModifiedTaradod.Style = eDotNetBarStyle.Windows7;
            btnModifiedTaradod.TabIndex = 60;
            btnModifiedTaradod.Text = "[اصلاح تردد]";
            btnModifiedTaradod.Visible = false;
            btnModifiedTaradod.Click += BtnModifiedTaradod_Click;
            // btnNotifyMe
            btnNotifyMe.AccessibleRole = AccessibleRole.PushButton;
            btnNotifyMe.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnNotifyMe.BackColor = System.Drawing.Color.DarkMagenta;
            btnNotifyMe.ColorTable = eButtonColor.Flat;
            btnNotifyMe.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            btnNotifyMe.Location = new System.Drawing.Point(521, 599);
            btnNotifyMe.Name = "btnNotifyMe";
            btnNotifyMe.Size = new System.Drawing.Size(134, 27);
            btnNotifyMe.Style = eDotNetBarStyle.Windows7;
            btnNotifyMe.TabIndex = 10;
            btnNotifyMe.Text = "[پیام های سیستم]";
            btnNotifyMe.Visible = false;
            btnNotifyMe.Click += BtnNotifyMe_Click;
            // TXTDesc
            TXTDesc.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            TXTDesc.Border.Class = "TextBoxBorder";
            TXTDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TXTDesc.Location = new System.Drawing.Point(458, 629);
            TXTDesc.Multiline = true;
            TXTDesc.Name = "TXTDesc";
            TXTDesc.Size = new System.Drawing.Size(297, 74);
            TXTDesc.TabIndex = 0;
            TXTDesc.TextChanged += TXTDesc_TextChanged;
            // timerReadNotify
            timerReadNotify.Interval = 750;
            // contextMenuStrip1
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // FrmFishHoghogh
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = BtnAbort;
            ClientSize = new System.Drawing.Size(1394, 734);
            Controls.Add(panelEx1);
            Font = new System.Drawing.Font("Tahoma", 8.25F);
            MinimumSize = new System.Drawing.Size(800, 600);
            Name = "FrmFishHoghogh";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[مشخصات حقوقی پرسنل]*";
            WindowState = FormWindowState.Maximized;
            FormClosing += FrmFishHoghogh_FormClosing;
            Load += FrmFishHoghogh_Load;
            KeyDown += FrmFishHoghogh_KeyDown;
            panelEx1.ResumeLayout(false);
            panelEx1.PerformLayout();
            GPKarkerd.ResumeLayout(false);
            GPKarkerd.PerformLayout();
            ((ISupportInitialize)NUHNobat3).EndInit();
            ((ISupportInitialize)NUMNobat3).EndInit();
            ((ISupportInitialize)NUHNobat2).EndInit();
            ((ISupportInitialize)NUMNobat2).EndInit();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            GbxSalaryType.ResumeLayout(false);
            GbxSalaryType.PerformLayout();
            ((ISupportInitialize)NU_Jarime).EndInit();
            ((ISupportInitialize)NumDailyVacation).EndInit();
            ((ISupportInitialize)NUMVacation).EndInit();
            ((ISupportInitialize)NUHVacation).EndInit();
            ((ISupportInitialize)NUH_ClocklyVacation).EndInit();
            ((ISupportInitialize)NUM_ClocklyVacation).EndInit();
            ((ISupportInitialize)NUHKasr3).EndInit();
            ((ISupportInitialize)NUHKasr2).EndInit();
            ((ISupportInitialize)NUHKasr1).EndInit();
            ((ISupportInitialize)NUMKasr3).EndInit();
            ((ISupportInitialize)NUMKasr2).EndInit();
            ((ISupportInitialize)NUMKasr1).EndInit();
            ((ISupportInitialize)NUHJome).EndInit();
            ((ISupportInitialize)NUHTatil).EndInit();
            ((ISupportInitialize)NUHNobat1).EndInit();
            ((ISupportInitialize)NU_Gheybat).EndInit();
            ((ISupportInitialize)NUHEzafe3).EndInit();
            ((ISupportInitialize)NUHShab).EndInit();
            ((ISupportInitialize)NUHEzafe2).EndInit();
            ((ISupportInitialize)NUHEzafe1).EndInit();
            ((ISupportInitialize)NUHKarkerd).EndInit();
            ((ISupportInitialize)NUMEzafe3).EndInit();
            ((ISupportInitialize)NUMKarkerd).EndInit();
            ((ISupportInitialize)NUMEzafe2).EndInit();
            ((ISupportInitialize)NUMEzafe1).EndInit();
            ((ISupportInitialize)NUMShab).EndInit();
            ((ISupportInitialize)NUMJome).EndInit();
            ((ISupportInitialize)NUMTatil).EndInit();
            ((ISupportInitialize)NUMNobat1).EndInit();
            ((ISupportInitialize)NU_workDayMaliat).EndInit();
            ((ISupportInitialize)NU_workDayBime).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)DGMazaya1).EndInit();
            ((ISupportInitialize)fishMDetBindingSource).EndInit();
            ((ISupportInitialize)DGKosorat1).EndInit();
            ((ISupportInitialize)fishKDetBindingSource).EndInit();
            GPHoghogh.ResumeLayout(false);
            GPHoghogh.PerformLayout();
            ((ISupportInitialize)TXTFishNO).EndInit();
            ResumeLayout(false);
        }
    }
}
