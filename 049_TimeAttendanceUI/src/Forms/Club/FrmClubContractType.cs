/*
 * Lets the user pick a club membership contract type (monthly, special days or hourly) as one step
 * in a sequence of club pages. OnLoad shows the club's current type, each radio change writes the
 * choice straight back into the shared Club object, and NextPage then builds the matching contract
 * page for the same club and context. Every method logs its exceptions instead of rethrowing them.
 */
using TimeAttendanceDAL.Enums;
using FormCustom;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL.Dal.DALNENORClub;

namespace TimeAttendanceUI.Forms.Club
{
    /// <summary>
    /// نمایش فرم نوع قرارداد
    /// </summary>
    public class FrmClubContractType : FormExtention, IClubForms
    {
        /// <summary>
        /// The club passed in by the caller and shared with the next page, so the type chosen here
        /// is what that page receives.
        /// </summary>
        private readonly TimeAttendanceDAL.Dal.DALNENORClub.Club _club;
        /// <summary>
        /// Holds the most recent page built by NextPage; a new page is built on every call.
        /// </summary>
        private IClubForms _nextPage;

        private System.ComponentModel.IContainer components;
        public PanelEx PanelEx1;
        private GroupPanel groupPanel4;
        internal LabelX labelX10;
        private RadioButton RbtnDaily;
        private RadioButton RbtnClockly;
        private RadioButton RbtnMonthly;

        public FrmClubContractType(string contextGuid, TimeAttendanceDAL.Dal.DALNENORClub.Club club)
            : base(contextGuid, true, true)
        {
            try
            {
                InitializeComponent();
                // Assigned after InitializeComponent, so the radio handler must not run during
                // designer setup.
                _club = club;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                statusStrip1.Visible = false;
                FillFrmFields();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        public void FillFrmFields()
        {
            try
            {
                // Setting Checked raises Rbtns_CheckedChanged, which writes the same type back to
                // the club.
                switch (_club.ContractType)
                {
                    case EnumsHoghogh.EnumkarkardSt.Monthly:
                        RbtnMonthly.Checked = true;
                        break;
                    case EnumsHoghogh.EnumkarkardSt.Daily:
                        RbtnDaily.Checked = true;
                        break;
                    case EnumsHoghogh.EnumkarkardSt.Hourly:
                        RbtnClockly.Checked = true;
                        break;
                    // An unknown type only shows Monthly; Monthly is already checked from the
                    // designer, so no change event fires and the club's value stays as it was.
                    default:
                        RbtnMonthly.Checked = true;
                        break;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        public IClubForms NextPage()
        {
            try
            {
                switch (_club.ContractType)
                {
                    case EnumsHoghogh.EnumkarkardSt.Monthly:
                        return _nextPage = new FrmClubContractMonthly(ContextGuid, _club); 
                    case EnumsHoghogh.EnumkarkardSt.Daily:
                        return _nextPage = new FrmClubContractDaily(ContextGuid, _club); 
                    case EnumsHoghogh.EnumkarkardSt.Hourly:
                        return _nextPage = new FrmClubContractHourly(ContextGuid, _club); 
                    // Matches the default in FillFrmFields, so an unknown type both shows as
                    // Monthly and leads to the monthly page.
                    default:
                        return _nextPage = new FrmClubContractMonthly(ContextGuid, _club); 
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            // Reached only when building a page throws.
            return null;
        }

        private void Rbtns_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Reads all three buttons instead of the sender, so it gives the same result
                // whichever button raised the event, including the one being cleared.
                if (RbtnDaily.Checked)
                    _club.ContractType = EnumsHoghogh.EnumkarkardSt.Daily;
                else if (RbtnClockly.Checked)
                    _club.ContractType = EnumsHoghogh.EnumkarkardSt.Hourly;
                else
                    _club.ContractType = EnumsHoghogh.EnumkarkardSt.Monthly;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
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
        /// Monthly's Checked is set before its handler is attached, so building the form does not
        /// touch the club.
        /// </summary>
        private void InitializeComponent()
        {
            PanelEx1 = new PanelEx();
            groupPanel4 = new GroupPanel();
            RbtnDaily = new RadioButton();
            RbtnClockly = new RadioButton();
            RbtnMonthly = new RadioButton();
            labelX10 = new LabelX();
            PanelEx1.SuspendLayout();
            groupPanel4.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(groupPanel4);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Font = new Font("B Homa", 9.75f);
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.RightToLeft = RightToLeft.Yes;
            PanelEx1.Size = new Size(582, 500);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.Color = Color.LightSteelBlue;
            PanelEx1.Style.BackColor2.Color = Color.LightSteelBlue;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // groupPanel4
            // 
            groupPanel4.CanvasColor = SystemColors.Control;
            groupPanel4.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            groupPanel4.Controls.Add(RbtnDaily);
            groupPanel4.Controls.Add(RbtnClockly);
            groupPanel4.Controls.Add(RbtnMonthly);
            groupPanel4.Controls.Add(labelX10);
            groupPanel4.DisabledBackColor = Color.Empty;
            groupPanel4.Dock = DockStyle.Fill;
            groupPanel4.Location = new Point(0, 0);
            groupPanel4.Name = "groupPanel4";
            groupPanel4.Size = new Size(582, 500);
            groupPanel4.Style.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
            groupPanel4.Style.BackColorGradientAngle = 90;
            groupPanel4.Style.BackColorSchemePart = eColorSchemePart.PanelBackground;
            groupPanel4.Style.BorderBottom = eStyleBorderType.Solid;
            groupPanel4.Style.BorderBottomWidth = 1;
            groupPanel4.Style.BorderColorSchemePart = eColorSchemePart.PanelBorder;
            groupPanel4.Style.BorderLeft = eStyleBorderType.Solid;
            groupPanel4.Style.BorderLeftWidth = 1;
            groupPanel4.Style.BorderRight = eStyleBorderType.Solid;
            groupPanel4.Style.BorderRightWidth = 1;
            groupPanel4.Style.BorderTop = eStyleBorderType.Solid;
            groupPanel4.Style.BorderTopWidth = 1;
            groupPanel4.Style.CornerDiameter = 4;
            groupPanel4.Style.CornerType = eCornerType.Rounded;
            groupPanel4.Style.TextAlignment = eStyleTextAlignment.Center;
            groupPanel4.Style.TextColorSchemePart = eColorSchemePart.PanelText;
            groupPanel4.Style.TextLineAlignment = eStyleTextAlignment.Near;
            groupPanel4.StyleMouseDown.CornerType = eCornerType.Square;
            groupPanel4.StyleMouseOver.CornerType = eCornerType.Square;
            groupPanel4.TabIndex = 5;
            groupPanel4.Text = "فرم انتخاب نوع قرارداد";
            // 
            // RbtnDaily
            // 
            RbtnDaily.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            RbtnDaily.Font = new Font("B Homa", 11f);
            RbtnDaily.ForeColor = SystemColors.HotTrack;
            RbtnDaily.Location = new Point(347, 162);
            RbtnDaily.Name = "RbtnDaily";
            RbtnDaily.Size = new Size(127, 33);
            RbtnDaily.TabIndex = 17;
            RbtnDaily.Text = "روزهای خاص";
            RbtnDaily.UseVisualStyleBackColor = true;
            RbtnDaily.CheckedChanged += new EventHandler(Rbtns_CheckedChanged);
            // 
            // RbtnClockly
            // 
            RbtnClockly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            RbtnClockly.Font = new Font("B Homa", 11f);
            RbtnClockly.ForeColor = SystemColors.HotTrack;
            RbtnClockly.Location = new Point(347, 202);
            RbtnClockly.Name = "RbtnClockly";
            RbtnClockly.Size = new Size(127, 33);
            RbtnClockly.TabIndex = 18;
            RbtnClockly.Text = "ساعتی";
            RbtnClockly.UseVisualStyleBackColor = true;
            RbtnClockly.CheckedChanged += new EventHandler(Rbtns_CheckedChanged);
            // 
            // RbtnMonthly
            // 
            RbtnMonthly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            RbtnMonthly.Checked = true;
            RbtnMonthly.Font = new Font("B Homa", 11f);
            RbtnMonthly.ForeColor = SystemColors.HotTrack;
            RbtnMonthly.Location = new Point(347, 122);
            RbtnMonthly.Name = "RbtnMonthly";
            RbtnMonthly.Size = new Size(127, 33);
            RbtnMonthly.TabIndex = 16;
            RbtnMonthly.TabStop = true;
            RbtnMonthly.Text = "ماهیانه";
            RbtnMonthly.UseVisualStyleBackColor = true;
            RbtnMonthly.CheckedChanged += new EventHandler(Rbtns_CheckedChanged);
            // 
            // labelX10
            // 
            labelX10.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX10.BackColor = Color.Transparent;
            labelX10.BackgroundStyle.CornerType = eCornerType.Square;
            labelX10.Font = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 178);
            labelX10.Location = new Point(414, 72);
            labelX10.Name = "labelX10";
            labelX10.Size = new Size(159, 23);
            labelX10.TabIndex = 12;
            labelX10.Text = "انتخاب نوع قرارداد عضویت:";
            labelX10.TextAlignment = StringAlignment.Far;
            // 
            // FrmClubContractType
            // 
            AutoScaleDimensions = new SizeF(7f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(582, 500);
            Controls.Add(PanelEx1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "FrmClubContractInfo";
            Text = "FrmCheckOutVacation";
            PanelEx1.ResumeLayout(false);
            groupPanel4.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
