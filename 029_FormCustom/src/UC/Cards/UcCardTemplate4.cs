/*
 * Shows one card as a picture beside a text label inside a rounded panel, and turns clicks into
 * callbacks for the host. The host calls SetDataAsync, which stores the card, its action list and
 * the target id, then applies the background, text, text color, font, image and alignment in that
 * order. For product and product-group cards it also adds a context-menu item. Clicks on the
 * picture or label run the action that matches the card's type. The More picture opens the context
 * menu, whose items raise OnMoreItemClicked or OnEditCard. Each Set method catches and logs its
 * own exceptions, so one failing step does not stop the steps after it.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Events;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.UC.Cards
{
    public class UcCardTemplate4 : UserControl, IMasterCard
    {
        #region Member
        /// <summary>
        /// Raised by the type-specific menu item with TargetGuid and the card type. The returned
        /// task is not awaited here.
        /// </summary>
        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        public event Func<Guid, Task> OnEditCard;
        /// <summary>
        /// Card last passed to SetDataAsync. Every Set method and click handler reads it, so they
        /// assume SetDataAsync has run.
        /// </summary>
        CardBusiness _card;
        private Font _font;
        List<CardActions> _actionList;

        #endregion Member

        /// <summary>
        /// Picks the first action whose Type equals the card's type. It is null when the list is
        /// null or nothing matches, and then picture and label clicks do nothing.
        /// </summary>
        public Func<Guid, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action => _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;
        public CardBusiness Data => _card;

        public EnCardTheme Theme => EnCardTheme.Theme4;

        public UserControl Control => this;

        public Guid TargetGuid { get; private set; }

        /// <summary>
        /// A null card returns at once, so any card shown earlier stays on screen. When
        /// isShowContext is false, the menu and the More picture are hidden and no type-specific
        /// item is added.
        /// </summary>
        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<CardActions> _actions, bool isShowContext)
        {
            try
            {
                if (_data is null)
                    return;

                _card = _data;
                _actionList = _actions;
                TargetGuid = targetGuid;

                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();

                // The same tooltip text goes on both the label and the picture, so hovering either
                // one shows it.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    ToolTip toolTip = new ToolTip();
                    toolTip.SetToolTip(lblText1, _card.ToolTipMessage);
                    toolTip.SetToolTip(Pic, _card.ToolTipMessage);
                }

                if (!isShowContext)
                {
                    ContextMenu.Visible = picMore.Visible = false;
                    return;
                }

                if (_card.Type == EnCardType.Product)
                {
                    var Menu = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(Menu);
                }
                else if (_card.Type == EnCardType.PrdGroup)
                {
                    var Menu = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(Menu);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// واکنش به انتخاب منو آیتم
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            OnMoreItemClicked?.Invoke(TargetGuid, _card.Type);
        }

        /// <summary>
        /// The memory stream is left open because GDI+ images loaded from a stream need that stream
        /// for the life of the image.
        /// </summary>
        public void SetImage()
        {
            try
            {
                if (_card.Image == null)
                    return;

                var image = Image.FromStream(
                new System.IO.MemoryStream(_card.Image));
                Pic.Image = image;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The label keeps its designer text when Text1 is null.
        /// </summary>
        public async Task SetTextAsync()
        {
            try
            {
                if (_card.Text1 is not null)
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid,  _card.Type, TargetGuid); ;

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
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Empty or zero fields in Text1 are filled with defaults before the font is built. For
        /// example, a FontSize of 0 becomes 9.75. Bold takes priority: a text that is both bold and
        /// italic is drawn bold only.
        /// </summary>
        public void SetFont()
        {
            try
            {
                if (_card.Text1 is not null)
                {
                    if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                        _card.Text1.ForeColor = "#000000";

                    if (string.IsNullOrEmpty(_card.Text1.FontName))
                        _card.Text1.FontName = "B Yekan";

                    if (_card.Text1.FontSize <= 0)
                        _card.Text1.FontSize = 9.75f;

                    if (_card.Text1.Bold)
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Bold);
                    else if (_card.Text1.IsItalic)
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize, FontStyle.Italic);
                    else
                        _font = new Font(new FontFamily(_card.Text1.FontName), _card.Text1.FontSize);

                    lblText1.Font = _font;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// MiddleLeft is skipped, so that value keeps the designer's MiddleCenter. Any other value
        /// is cast by its numeric value onto System.Drawing.ContentAlignment.
        /// </summary>
        public void SetAlignment()
        {
            try
            {
                if (_card.Text1 is not null && _card.Text1.TextAlign != PacketParser.Entities.ContentAlignment.MiddleLeft)
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both gradient stops get the same color, which gives the rounded panel a flat fill.
        /// </summary>
        public void SetBackColor()
        {
            try
            {
                if (!string.IsNullOrEmpty(_card.BackColor))
                {
                    panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                    panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcCardTemplate4()
        {
            InitializeComponent();
        }

        private void Pic_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void lblText1_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        /// <summary>
        /// Cursor.Position is in screen coordinates, so the menu opens where the pointer is.
        /// </summary>
        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// واکنش به انتخاب منو ویرایش کارت
        /// </summary>
        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            // Passes the card's own Guid, unlike the other menu item, which passes TargetGuid.
            OnEditCard?.Invoke(_card.Guid);
        }

        #region Designer
        private System.ComponentModel.IContainer components;
        private PanelEx panelEx1;
        private SplitContainer splitContainer1;
        private Label lblText1;
        private PictureBox Pic;
        private PictureBox picMore;
        private ContextMenuStrip ContextMenu;
        private ToolStripMenuItem mnuEditCard;

        /// <summary>
        /// The context menu was created with the components container, so disposing the container
        /// also frees the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// picMore is a child of Pic and is anchored top-right, so it floats over the image's
        /// corner. With a width of 150 and SplitterDistance 69, the picture gets 69 and the label
        /// gets 150 − 69 − 4 (splitter) = 77.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new PanelEx();
            this.splitContainer1 = new SplitContainer();
            this.Pic = new PictureBox();
            this.picMore = new PictureBox();
            this.lblText1 = new Label();
            this.ContextMenu = new ContextMenuStrip(this.components);
            this.mnuEditCard = new ToolStripMenuItem();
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
            this.panelEx1.CanvasColor = Color.Transparent;
            this.panelEx1.Controls.Add(this.splitContainer1);
            this.panelEx1.DisabledBackColor = Color.Empty;
            this.panelEx1.Dock = DockStyle.Fill;
            this.panelEx1.Location = new Point(0, 0);
            this.panelEx1.Margin = new Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new Size(150, 150);
            this.panelEx1.Style.BackColor1.Color = Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BackColor2.Color = Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BorderColor.Color = Color.Black;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.CornerDiameter = 15;
            this.panelEx1.Style.CornerType = eCornerType.Rounded;
            this.panelEx1.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.Pic);
            this.splitContainer1.Panel1.RightToLeft = RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblText1);
            this.splitContainer1.Panel2.RightToLeft = RightToLeft.Yes;
            this.splitContainer1.Size = new Size(150, 150);
            this.splitContainer1.SplitterDistance = 69;
            this.splitContainer1.TabIndex = 0;
            // 
            // Pic
            // 
            this.Pic.Controls.Add(this.picMore);
            this.Pic.Cursor = Cursors.Hand;
            this.Pic.Dock = DockStyle.Fill;
            this.Pic.Location = new Point(0, 0);
            this.Pic.Name = "Pic";
            this.Pic.Size = new Size(69, 150);
            this.Pic.SizeMode = PictureBoxSizeMode.Zoom;
            this.Pic.TabIndex = 38;
            this.Pic.TabStop = false;
            this.Pic.Click += new EventHandler(this.Pic_Click);
            // 
            // picMore
            // 
            this.picMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picMore.BackColor = Color.Silver;
            this.picMore.Cursor = Cursors.Hand;
            this.picMore.Image = FormCustom.Properties.Resources.More;
            this.picMore.Location = new Point(46, 0);
            this.picMore.Name = "picMore";
            this.picMore.Size = new Size(24, 28);
            this.picMore.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMore.TabIndex = 30;
            this.picMore.TabStop = false;
            this.picMore.Click += new EventHandler(this.picMore_Click);
            // 
            // lblText1
            // 
            this.lblText1.Cursor = Cursors.Hand;
            this.lblText1.Dock = DockStyle.Fill;
            this.lblText1.Font = new Font("B Yekan", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblText1.ForeColor = Color.Black;
            this.lblText1.Location = new Point(0, 0);
            this.lblText1.Margin = new Padding(4, 0, 4, 0);
            this.lblText1.Name = "lblText1";
            this.lblText1.Padding = new Padding(0, 0, 10, 0);
            this.lblText1.Size = new Size(77, 150);
            this.lblText1.TabIndex = 4;
            this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText1.Click += new EventHandler(this.lblText1_Click);
            // 
            // ContextMenu
            // 
            this.ContextMenu.Items.AddRange(new ToolStripItem[] {
            this.mnuEditCard});
            this.ContextMenu.Name = "ContextMenu";
            this.ContextMenu.RightToLeft = RightToLeft.Yes;
            this.ContextMenu.Size = new Size(170, 28);
            // 
            // mnuEditCard
            // 
            this.mnuEditCard.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.mnuEditCard.Name = "mnuEditCard";
            this.mnuEditCard.Size = new Size(169, 24);
            this.mnuEditCard.Text = "ویرایش کارت جاری";
            this.mnuEditCard.Click += new EventHandler(this.mnuEditCard_Click);
            // 
            // UcCardTemplate4
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcCardTemplate4";
            this.RightToLeft = RightToLeft.Yes;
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
        #endregion Designer
    }
}
