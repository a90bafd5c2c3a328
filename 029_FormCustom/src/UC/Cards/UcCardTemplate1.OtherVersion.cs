/*
 * Renders one dashboard card. SetDataAsync stores the CardBusiness and action list, then paints
 * the background, fetches and styles the text, adds a tooltip and builds the context menu.
 * Clicking the label runs Action with the card's target, and the picture in the corner opens the
 * context menu. The menu's fixed item raises OnEditCard, and the product items raise
 * OnMoreItemClicked. The Set* steps read _card, so before a successful SetDataAsync they throw and
 * only log.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using FormCustom.Properties;
using PacketParser.Entities;
using PacketParser.Events;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ContentAlignment = PacketParser.Entities.ContentAlignment;

namespace FormCustom.UC.Cards
{
    /// <summary>
    /// Dashboard tile that shows one text line from its CardBusiness and runs the action registered
    /// for the card's Type when clicked.
    /// </summary>
    public class UcCardTemplate1 : UserControl, IMasterCard
    {
        #region Properties
        /// <summary>
        /// Null until SetDataAsync receives a non-null card; the Set* methods and the click
        /// handlers all read it.
        /// </summary>
        CardBusiness _card;
        public CardBusiness Data => _card;

        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;
        public event Func<Guid, Task> OnEditCard;

        public EnCardTheme Theme => EnCardTheme.Template1;

        public UserControl Control => this;

        /// <summary>
        /// Holds the font built by the last SetFont call, which is also assigned to the label.
        /// </summary>
        Font _font;
        private List<CardActions> _actionList;

        /// <summary>
        /// Picks the first registered action whose Type matches the card. Null if no list was given
        /// or none matches, and then a click does nothing.
        /// </summary>
        public Func<Guid, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action => _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;
        #endregion

        #region Controls
        private IContainer components;
        private PanelEx panelEx1;
        private Label lblText1;
        private PictureBox picMore;
        private ContextMenuStrip ContextMenu;
        private ToolStripMenuItem mnuEditCard;
        #endregion

        #region Constructors
        public UcCardTemplate1()
        {
            InitializeComponent();
        }
        #endregion
        #region SetParams

        /// <summary>
        /// The text is fetched for this card's context, type and target; with no Text1, the label
        /// keeps whatever it showed before.
        /// </summary>
        public async Task SetTextAsync()
        {
            try
            {
                if (_card.Text1 != null)
                    lblText1.Text = await _card.Text1.GetTextStringAsync(_card.ContextGuid, _card.Type,
                        _card.TargetGuid);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetForeColor()
        {
            try
            {
                // Only a non-empty color string is converted; otherwise the label keeps its
                // current color, black from the designer on the first call.
                if (!string.IsNullOrEmpty(_card.Text1?.ForeColor ?? ""))
                {
                    lblText1.ForeColor = _card.Text1.ForeColor.RGBConverter();
                }

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetFont()
        {
            try
            {
                if (_card.Text1 == null) return;
                // Missing style values are written back into _card.Text1, so later calls and
                // readers of Data see these defaults.
                if (string.IsNullOrEmpty(_card.Text1.ForeColor))
                    _card.Text1.ForeColor = "#000000";
                if (string.IsNullOrEmpty(_card.Text1.FontName))
                    _card.Text1.FontName = "B Yekan";
                if (_card.Text1.FontSize <= 0)
                    _card.Text1.FontSize = 9.75f;

                // Bold takes precedence: a card marked both bold and italic is drawn bold only.
                if (_card.Text1.Bold)
                    _font = new Font(new FontFamily(_card.Text1.FontName),
                        _card.Text1.FontSize, FontStyle.Bold);
                else if (_card.Text1.IsItalic)
                    _font = new Font(new FontFamily(_card.Text1.FontName),
                        _card.Text1.FontSize, FontStyle.Italic);
                else
                    _font = new Font(new FontFamily(_card.Text1.FontName),
                        _card.Text1.FontSize);

                lblText1.Font = _font;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Does nothing; this template shows no image, yet the step stays in SetDataAsync's fixed
        /// sequence.
        /// </summary>
        public void SetImage()
        {
        }
        #endregion
        public async Task SetDataAsync(CardBusiness _data, List<CardActions> _actions, bool isShowContext)
        {
            try
            {
                if (_data == null) return;
                // _card must be set before the Set* calls below, since they all read it. A null
                // _data returns early and keeps the previous card.
                _card = _data;
                _actionList = _actions;
                SetBackColor();

                // Each Set* method catches and logs its own exceptions, so a failure in one step
                // does not stop the later ones.
                await SetTextAsync();
                // Runs before SetFont, so a ForeColor default filled in by SetFont is only applied
                // on a later call.
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();


                // The tooltip goes on the label only, so hovering over the corner picture does not
                // show it.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage ?? ""))
                {
                    var ToolTip1 = new ToolTip();
                    ToolTip1.SetToolTip(lblText1, _card.ToolTipMessage);
                }

                if (!isShowContext)
                {
                    // Hiding picMore leaves the user no way to open the menu. The early return
                    // also skips the product menu items.
                    ContextMenu.Visible = picMore.Visible = false;
                    return;
                }

                // Only product and product-group cards get the extra item. It raises
                // OnMoreItemClicked with the target and type.
                if (_card.Type == EnCardType.Kala)
                {
                    // MenuItem_Click reads _card when the item is clicked, so it reports the card
                    // that is current at that moment.
                    var mnuItem = new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(mnuItem);
                }
                else if (_card.Type == EnCardType.KalaGroup)
                {
                    var mnuItem = new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                    ContextMenu.Items.Add(mnuItem);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// The handler's Task is discarded, and with no subscriber the click does nothing.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e) => OnMoreItemClicked?.Invoke(_card.TargetGuid, _card.Type);

        public void SetAlignment()
        {
            try
            {
                // With None the label keeps its designer alignment, MiddleCenter.
                if (_card.Text1 != null && _card.Text1.TextAlign != ContentAlignment.None)
                {
                    // The cast keeps the numeric value, so each PacketParser alignment becomes the
                    // System.Drawing member with the same number.
                    lblText1.TextAlign = (System.Drawing.ContentAlignment)_card.Text1.TextAlign;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public void SetBackColor()
        {
            try
            {
                // An empty BackColor leaves the panel with the fill color set in
                // InitializeComponent.
                if (string.IsNullOrEmpty(_card.BackColor)) return;

                // Both gradient stops get the same color, which gives a solid fill.
                panelEx1.Style.BackColor1.Color = _card.BackColor.RGBConverter();
                panelEx1.Style.BackColor2.Color = _card.BackColor.RGBConverter();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Action is looked up anew on each click, so it follows the current card's Type; its Task
        /// is not awaited here.
        /// </summary>
        private void lblText1_Click(object sender, EventArgs e)
        {
            Action?.Invoke(_card.TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // Show(int, int) takes screen coordinates, so the menu opens at the mouse pointer
                // rather than anchored under picMore.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            // Passes the card's own Guid, not TargetGuid as the label click and the product items
            // do.
            OnEditCard?.Invoke(_card.Guid);
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu was created with components as its container, so disposing
            // components disposes the menu too.
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// picMore is added to the panel before the label, so it sits on top in the top-right
        /// corner over the full-size label; both are inside a rounded panel that fills the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panelEx1 = new PanelEx();
            this.picMore = new PictureBox();
            this.lblText1 = new Label();
            this.ContextMenu = new ContextMenuStrip(this.components);
            this.mnuEditCard = new ToolStripMenuItem();
            this.panelEx1.SuspendLayout();
            ((ISupportInitialize)(this.picMore)).BeginInit();
            this.ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = Color.Transparent;
            this.panelEx1.Controls.Add(this.picMore);
            this.panelEx1.Controls.Add(this.lblText1);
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
            this.panelEx1.TabIndex = 21;
            // 
            // picMore
            // 
            this.picMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.picMore.Cursor = Cursors.Hand;
            this.picMore.Image = Resources.More;
            this.picMore.Location = new Point(126, 0);
            this.picMore.Name = "picMore";
            this.picMore.Size = new Size(24, 28);
            this.picMore.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picMore.TabIndex = 4;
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
            this.lblText1.Size = new Size(150, 150);
            this.lblText1.TabIndex = 3;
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
            // UcCardTemplate1
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcCardTemplate1";
            this.RightToLeft = RightToLeft.Yes;
            this.panelEx1.ResumeLayout(false);
            ((ISupportInitialize)(this.picMore)).EndInit();
            this.ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
