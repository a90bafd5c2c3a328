/*
 * Shows nine template cards in a scrolling panel so the user can pick a card theme. Picking a card
 * stores its theme in Theme and the matching card from CardManagement in Card, then closes the
 * dialog with OK. Pressing Escape closes it with Cancel instead. The constructor hooks all nine
 * cards to one shared handler, and Dispose unhooks them again. Callers read Theme and Card after
 * the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Sell_.UC;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Sell_.Forms
{
    public class frmCardTemplates : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once; FormClosed calls
        /// Dispose(true), and the form can be disposed again after that.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private FlowLayoutPanel panel2;
        private UcTemplateCard UcTemplate2;
        private UcTemplateCard UcTemplate3;
        private UcTemplateCard UcTemplate4;
        private UcTemplateCard UcTemplate5;
        private UcTemplateCard UcTemplate1;
        private UcTemplateCard UcTemplate6;
        private UcTemplateCard UcTemplate7;
        private UcTemplateCard UcTemplate8;
        private UcTemplateCard UcTemplate9;
        public EnCardTheme Theme { get; private set; }
        public FormCustom.UC.Cards.IMasterCard Card { get; private set; }

        /// <summary>
        /// Becomes true as soon as this class's Dispose starts, before the base disposal has run.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        /// <summary>
        /// Shared by every card. A null theme returns early and leaves the form open. Theme is set
        /// before Card because GetTheme reads this.Theme. Any exception is logged, and the dialog
        /// stays open with no result.
        /// </summary>
        private void UcTemplate1_OnThemeSelected(EnCardTheme? theme)
        {
            try
            {
                if (!theme.HasValue)
                    return;
                Theme = theme.Value;
                Card = FormCustom.Card.CardManagement.GetTheme(this.Theme);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Any repeat call stops here, so the handlers are unhooked and the components
                // disposed only once.
                if (_isDisposed) return;
                _isDisposed = true;
                // Each card is null-checked because the constructor swallows exceptions, so
                // InitializeComponent may not have created every card.
                if (UcTemplate1 != null) UcTemplate1.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate2 != null) UcTemplate2.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate3 != null) UcTemplate3.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate4 != null) UcTemplate4.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate5 != null) UcTemplate5.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate6 != null) UcTemplate6.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate7 != null) UcTemplate7.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate8 != null) UcTemplate8.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                if (UcTemplate9 != null) UcTemplate9.OnThemeSelected -= UcTemplate1_OnThemeSelected;
                // Handlers are removed before the components and the base form are disposed.
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public frmCardTemplates(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                UcTemplate1.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate2.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate3.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate4.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate5.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate6.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate7.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate8.OnThemeSelected += UcTemplate1_OnThemeSelected;
                UcTemplate9.OnThemeSelected += UcTemplate1_OnThemeSelected;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void frmCardTemplates_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmCardTemplates_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form on close, so it cannot be shown again once closed.
            Dispose(true);
        }

        /// <summary>
        /// Lays out nine cards of 374 by 231, two per row, with rows 241 pixels apart (y = 5, 246,
        /// 487, 728, 969). The 561-pixel-high panel auto-scrolls to reach the lower rows.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCardTemplates));
            this.panel2 = new FlowLayoutPanel();
            this.UcTemplate1 = new UcTemplateCard();
            this.UcTemplate2 = new UcTemplateCard();
            this.UcTemplate3 = new UcTemplateCard();
            this.UcTemplate4 = new UcTemplateCard();
            this.UcTemplate5 = new UcTemplateCard();
            this.UcTemplate6 = new UcTemplateCard();
            this.UcTemplate7 = new UcTemplateCard();
            this.UcTemplate8 = new UcTemplateCard();
            this.UcTemplate9 = new UcTemplateCard();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.UcTemplate1);
            this.panel2.Controls.Add(this.UcTemplate2);
            this.panel2.Controls.Add(this.UcTemplate3);
            this.panel2.Controls.Add(this.UcTemplate4);
            this.panel2.Controls.Add(this.UcTemplate5);
            this.panel2.Controls.Add(this.UcTemplate6);
            this.panel2.Controls.Add(this.UcTemplate7);
            this.panel2.Controls.Add(this.UcTemplate8);
            this.panel2.Controls.Add(this.UcTemplate9);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(782, 561);
            this.panel2.TabIndex = 6;
            // 
            // UcTemplate1
            // 
            this.UcTemplate1.BackColor = Color.Transparent;
            this.UcTemplate1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate1.Location = new Point(387, 5);
            this.UcTemplate1.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate1.Name = "UcTemplate1";
            this.UcTemplate1.RightToLeft = RightToLeft.Yes;
            this.UcTemplate1.Size = new Size(374, 231);
            this.UcTemplate1.TabIndex = 330;
            this.UcTemplate1.Theme = EnCardTheme.Theme1;
            // 
            // UcTemplate2
            // 
            this.UcTemplate2.BackColor = Color.Transparent;
            this.UcTemplate2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate2.Location = new Point(5, 5);
            this.UcTemplate2.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate2.Name = "UcTemplate2";
            this.UcTemplate2.RightToLeft = RightToLeft.Yes;
            this.UcTemplate2.Size = new Size(374, 231);
            this.UcTemplate2.TabIndex = 331;
            this.UcTemplate2.Theme = EnCardTheme.Theme2;
            // 
            // UcTemplate3
            // 
            this.UcTemplate3.BackColor = Color.Transparent;
            this.UcTemplate3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate3.Location = new Point(387, 246);
            this.UcTemplate3.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate3.Name = "UcTemplate3";
            this.UcTemplate3.RightToLeft = RightToLeft.Yes;
            this.UcTemplate3.Size = new Size(374, 231);
            this.UcTemplate3.TabIndex = 332;
            this.UcTemplate3.Theme = EnCardTheme.Theme3;
            // 
            // UcTemplate4
            // 
            this.UcTemplate4.BackColor = Color.Transparent;
            this.UcTemplate4.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate4.Location = new Point(5, 246);
            this.UcTemplate4.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate4.Name = "UcTemplate4";
            this.UcTemplate4.RightToLeft = RightToLeft.Yes;
            this.UcTemplate4.Size = new Size(374, 231);
            this.UcTemplate4.TabIndex = 333;
            this.UcTemplate4.Theme = EnCardTheme.Theme4;
            // 
            // UcTemplate5
            // 
            this.UcTemplate5.BackColor = Color.Transparent;
            this.UcTemplate5.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate5.Location = new Point(387, 487);
            this.UcTemplate5.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate5.Name = "UcTemplate5";
            this.UcTemplate5.RightToLeft = RightToLeft.Yes;
            this.UcTemplate5.Size = new Size(374, 231);
            this.UcTemplate5.TabIndex = 334;
            this.UcTemplate5.Theme = EnCardTheme.Theme5;
            // 
            // UcTemplate6
            // 
            this.UcTemplate6.BackColor = Color.Transparent;
            this.UcTemplate6.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate6.Location = new Point(5, 487);
            this.UcTemplate6.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate6.Name = "UcTemplate6";
            this.UcTemplate6.RightToLeft = RightToLeft.Yes;
            this.UcTemplate6.Size = new Size(374, 231);
            this.UcTemplate6.TabIndex = 335;
            this.UcTemplate6.Theme = EnCardTheme.Theme6;
            // 
            // UcTemplate7
            // 
            this.UcTemplate7.BackColor = Color.Transparent;
            this.UcTemplate7.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate7.Location = new Point(387, 728);
            this.UcTemplate7.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate7.Name = "UcTemplate7";
            this.UcTemplate7.RightToLeft = RightToLeft.Yes;
            this.UcTemplate7.Size = new Size(374, 231);
            this.UcTemplate7.TabIndex = 336;
            this.UcTemplate7.Theme = EnCardTheme.Theme7;
            // 
            // UcTemplate8
            // 
            this.UcTemplate8.BackColor = Color.Transparent;
            this.UcTemplate8.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate8.Location = new Point(5, 728);
            this.UcTemplate8.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate8.Name = "UcTemplate8";
            this.UcTemplate8.RightToLeft = RightToLeft.Yes;
            this.UcTemplate8.Size = new Size(374, 231);
            this.UcTemplate8.TabIndex = 337;
            this.UcTemplate8.Theme = EnCardTheme.Theme8;
            // 
            // UcTemplate9
            // 
            this.UcTemplate9.BackColor = Color.Transparent;
            this.UcTemplate9.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate9.Location = new Point(387, 969);
            this.UcTemplate9.Margin = new Padding(4, 5, 4, 5);
            this.UcTemplate9.Name = "UcTemplate9";
            this.UcTemplate9.RightToLeft = RightToLeft.Yes;
            this.UcTemplate9.Size = new Size(374, 231);
            this.UcTemplate9.TabIndex = 338;
            this.UcTemplate9.Theme = EnCardTheme.Theme9;
            // 
            // frmCardTemplates
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(782, 561);
            this.Controls.Add(this.panel2);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "frmCardTemplates";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[انتخاب الگوی کارت]";
            this.FormClosed += new FormClosedEventHandler(this.frmCardTemplates_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmCardTemplates_KeyDown);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
