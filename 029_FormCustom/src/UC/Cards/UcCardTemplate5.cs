/*
 * Shows one CardBusiness record as a WinForms card: an image beside two text labels on a rounded
 * DotNetBar panel. SetDataAsync is the entry point. It stores the card, the action list and the
 * target Guid, runs the setters for back color, text, fore color, font, image and alignment in
 * that order, then builds the context menu. Clicks on the image or either label run the action
 * matched to the card's type, and the "more" picture opens the context menu. Each setter catches
 * and logs its own exceptions, so one failing part leaves the rest of the card as it was.
 */
namespace FormCustom.UC.Cards
{
    using DevComponents.DotNetBar;
    using EntityCache.Business.Global;
    using FormCustom.Properties;
    using PacketParser.Entities;
    using PacketParser.Events;
    using Serilog;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class UcCardTemplate5 : UserControl, IMasterCard
    {
        public UcCardTemplate5() => this.InitializeComponent();
        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        public event Func<Guid, Task> OnEditCard;
        private CardBusiness _card;
        private Font _font;

        private System.Collections.Generic.List<CardActions> _actionList;
        /// <summary>
        /// Resolved on every read as the first CardActions whose Type equals the card's type. It is
        /// null before SetDataAsync or when nothing matches, and then the click handlers do
        /// nothing. _actionList is only assigned after _card, so the lambda never sees a null
        /// _card.
        /// </summary>
        public Func<Guid, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action => _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;
        public CardBusiness Data => _card;
        public EnCardTheme Theme => (EnCardTheme)5;
        public UserControl Control => this;
        public Guid TargetGuid { get; private set; }

        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, System.Collections.Generic.List<CardActions> _actions, bool isShowContext)
        {
            try
            {
                // A null card returns before any field is touched, so the control keeps showing
                // whatever it showed before.
                if (_data is null) return;
                _card = _data;
                _actionList = _actions;
                TargetGuid = targetGuid;
                // SetFont runs after SetForeColor and writes a default of "#000000" into an empty
                // ForeColor on the entity. On this pass an empty fore color therefore leaves the
                // label at its designer black.
                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();
                // A fresh ToolTip is created on each call and attached to the image and both
                // labels.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    var tool = new ToolTip();
                    tool.SetToolTip(lblText1, _card.ToolTipMessage);
                    tool.SetToolTip(Pic, _card.ToolTipMessage);
                    tool.SetToolTip(lblText2, _card.ToolTipMessage);
                }
                // When the menu is shown, product and product-group cards get one extra item
                // routed to MenuItem_Click. Items are appended to the existing menu rather than
                // replacing it.
                if (!isShowContext) ContextMenu.Visible = picMore.Visible = false;
                else
                {
                    if (_card.Type == EnCardType.Product)
                    {
                        var menu = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(menu);
                    }
                    else if (_card.Type == EnCardType.PrdGroup)
                    {
                        var menu = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(menu);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Passes TargetGuid and the card type, unlike mnuEditCard_Click, which passes the
            // card's own Guid.
            OnMoreItemClicked?.Invoke(TargetGuid, _card.Type);
        }

        public void SetImage()
        {
            try
            {
                if (_card.Image is null) return;
                // Image.FromStream needs its stream to stay open for the lifetime of the image, so
                // ms is left undisposed here. An empty or undecodable byte array throws and is
                // logged, and the previous image stays.
                var ms = new MemoryStream(_card.Image);
                var img = Image.FromStream(ms);
                Pic.Image = img;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task SetTextAsync()
        {
            try
            {
                // Each text is resolved from the card's ContextGuid, its type and TargetGuid. A
                // null text leaves its label unchanged, and if the first lookup throws, the second
                // is skipped.
                if (_card.Text1 != null)
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid);

                if (_card.Text2 != null)
                    lblText2.Text = await _card.Text2.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetForeColor()
        {
            try
            {
                // A null text or an empty color string keeps the label's current color. The string
                // is converted through RGBConverter.
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                {
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
                }
                if (!string.IsNullOrEmpty(_card.Text2?.ForeColor ?? ""))
                {
                    lblText2.ForeColor = _card.Text2.ForeColor.RGBConverter();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetFont()
        {
            try
            {
                {
                    if (_card.Text1 != null)
                    {
                        // Fills missing style values into the entity itself: black, "B Yekan" and
                        // 9.75 pt. A FontSize of 0 or less counts as missing.
                        if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                            _card.Text1.ForeColor = "#000000";
                        if (string.IsNullOrEmpty(_card.Text1.FontName))
                            _card.Text1.FontName = "B Yekan";
                        if (_card.Text1.FontSize <= 0)
                            _card.Text1.FontSize = 9.75f;

                        // Bold is checked first, so a text that is both bold and italic is drawn
                        // bold only.
                        if (_card.Text1.Bold)
                            _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Bold);
                        else if (_card.Text1.IsItalic)
                            _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Italic);
                        else
                            _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize);

                        // _font is shared by both labels in turn, so after a full run it holds
                        // Text2's font.
                        lblText1.Font = _font;
                    }

                    if (_card.Text2 != null)
                    {
                        if (string.IsNullOrEmpty(_card.Text2.ForeColor))
                            _card.Text2.ForeColor = "#000000";
                        if (string.IsNullOrEmpty(_card.Text2.FontName))
                            _card.Text2.FontName = "B Yekan";
                        if (_card.Text2.FontSize <= 0)
                            _card.Text2.FontSize = 9.75f;

                        if (_card.Text2.Bold)
                            _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Bold);
                        else if (_card.Text2.IsItalic)
                            _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize, FontStyle.Italic);
                        else
                            _font = new Font(new FontFamily(_card.Text2.FontName), _card.Text2.FontSize);
                        lblText2.Font = _font;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetAlignment()
        {
            try
            {
                // BottomCenter is treated as "not set", which keeps the designer's MiddleCenter.
                // Any other value is cast by its numeric value onto
                // System.Drawing.ContentAlignment.
                if (_card.Text1 != null && _card.Text1.TextAlign != PacketParser.Entities.ContentAlignment.BottomCenter)
                {
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
                }
                if (_card.Text2 != null && _card.Text2.TextAlign != PacketParser.Entities.ContentAlignment.BottomCenter)
                {
                    lblText2.TextAlign = (System.Drawing.ContentAlignment)_card.Text2.TextAlign;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void SetBackColor()
        {
            try
            {
                // An empty color keeps the designer fill (228, 236, 255). Setting both gradient
                // stops to the same color gives a flat fill.
                if (string.IsNullOrEmpty(_card.BackColor))
                    return;
                panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The image and both labels share this behavior: they invoke the type-matched action with
        /// TargetGuid.
        /// </summary>
        private void Pic_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void lblText1_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void lblText2_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // Cursor.Position is in screen coordinates, which is what this Show overload
                // takes.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            // Raises edit with the card's own Guid rather than TargetGuid.
            OnEditCard?.Invoke(_card.Guid);
        }

        private IContainer components;
        private PanelEx panelEx1;
        private SplitContainer splitContainer1;
        private PictureBox Pic;
        private Label lblText2;
        private Label lblText1;
        private PictureBox picMore;
        private ContextMenuStrip ContextMenu;
        private ToolStripMenuItem mnuEditCard;

        /// <summary>
        /// ContextMenu is built with the components container, so disposing components also
        /// disposes the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The 201x150 card is split 92 px for the picture on one side. Both labels are docked to
        /// the top of the other side, and picMore sits inside Pic, anchored top-right.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.Pic = new System.Windows.Forms.PictureBox();
            this.picMore = new System.Windows.Forms.PictureBox();
            this.lblText2 = new System.Windows.Forms.Label();
            this.lblText1 = new System.Windows.Forms.Label();
            this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEditCard = new System.Windows.Forms.ToolStripMenuItem();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Pic)).BeginInit();
            this.Pic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
            this.ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.splitContainer1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(201, 150);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Black;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.CornerDiameter = 15;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.Pic);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Panel2.Controls.Add(this.lblText2);
            this.splitContainer1.Panel2.Controls.Add(this.lblText1);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Size = new System.Drawing.Size(201, 150);
            this.splitContainer1.SplitterDistance = 92;
            this.splitContainer1.TabIndex = 1;
            // 
            // Pic
            // 
            this.Pic.Controls.Add(this.picMore);
            this.Pic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Pic.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pic.Location = new System.Drawing.Point(0, 0);
            this.Pic.Name = "Pic";
            this.Pic.Size = new System.Drawing.Size(92, 150);
            this.Pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Pic.TabIndex = 38;
            this.Pic.TabStop = false;
            this.Pic.Click += new System.EventHandler(this.Pic_Click);
            // 
            // picMore
            // 
            this.picMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picMore.BackColor = System.Drawing.Color.Silver;
            this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMore.Image = Resources.More;
            this.picMore.Location = new System.Drawing.Point(68, 1);
            this.picMore.Name = "picMore";
            this.picMore.Size = new System.Drawing.Size(24, 28);
            this.picMore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMore.TabIndex = 30;
            this.picMore.TabStop = false;
            this.picMore.Click += new System.EventHandler(this.picMore_Click);
            // 
            // lblText2
            // 
            this.lblText2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText2.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblText2.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblText2.ForeColor = System.Drawing.Color.Black;
            this.lblText2.Location = new System.Drawing.Point(0, 79);
            this.lblText2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblText2.Name = "lblText2";
            this.lblText2.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblText2.Size = new System.Drawing.Size(105, 71);
            this.lblText2.TabIndex = 5;
            this.lblText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText2.Click += new System.EventHandler(this.lblText2_Click);
            // 
            // lblText1
            // 
            this.lblText1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText1.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblText1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblText1.ForeColor = System.Drawing.Color.Black;
            this.lblText1.Location = new System.Drawing.Point(0, 0);
            this.lblText1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblText1.Name = "lblText1";
            this.lblText1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblText1.Size = new System.Drawing.Size(105, 79);
            this.lblText1.TabIndex = 4;
            this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText1.Click += new System.EventHandler(this.lblText1_Click);
            // 
            // ContextMenu
            // 
            this.ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditCard});
            this.ContextMenu.Name = "ContextMenu";
            this.ContextMenu.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenu.Size = new System.Drawing.Size(170, 28);
            // 
            // mnuEditCard
            // 
            this.mnuEditCard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuEditCard.Name = "mnuEditCard";
            this.mnuEditCard.Size = new System.Drawing.Size(169, 24);
            this.mnuEditCard.Text = "ویرایش کارت جاری";
            this.mnuEditCard.Click += new System.EventHandler(this.mnuEditCard_Click);
            // 
            // UcCardTemplate5
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCardTemplate5";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(201, 150);
            this.panelEx1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Pic)).EndInit();
            this.Pic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
            this.ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
