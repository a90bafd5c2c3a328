/*
 * Shows a card as a rounded panel filled by a clickable picture. SetDataAsync stores the card, the
 * action list and the target id. It then applies the card's back color and image; the text,
 * fore-color, font and alignment steps do nothing here. Clicking the picture runs the action that
 * matches the card's type, passing the target id. The corner icon opens a context menu. Its items
 * raise OnEditCard with the card's own Guid, or OnMoreItemClicked with the target id and the card
 * type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Events;
using Serilog;

namespace FormCustom.UC.Cards
{
    public partial class UcCardTemplate3 : UserControl, IMasterCard
    {
        private CardBusiness _card;
        private List<CardActions> _actionList;

        public event Func<Guid, EnCardType, Task> OnMoreItemClicked;

        public event Func<Guid, Task> OnEditCard;

        /// <summary>
        /// Takes the first action whose Type equals the card's type. It is null when no list was
        /// given or nothing matches, and then a picture click does nothing.
        /// </summary>
        public Func<Guid,Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action => _actionList?.FirstOrDefault(q => q.Type == _card.Type)?.Action;

        public CardBusiness Data => _card;

      
        public EnCardTheme Theme => EnCardTheme.Theme3;

        public new UserControl Control => this;

        public Guid TargetGuid { get; private set; }

        public async Task SetDataAsync(CardBusiness _data, Guid targetGuid, List<CardActions> _actions,
            bool isShowContext)
        {
            try
            {
                // A null card returns at once and keeps whatever card, actions and target were set
                // before.
                if (_data == null) return;

                this._card = _data;
                _actionList = _actions;

                TargetGuid = targetGuid;

                // The image and color steps catch and log their own errors. Anything else thrown
                // in this sequence is logged by the outer catch, so the control is still shown.
                SetBackColor();
                await SetTextAsync();
                SetForeColor();
                SetFont();
                SetImage();
                SetAlignment();

                // The ?? "" turns a null message into an empty one, so a tooltip is attached only
                // for real text.
                if (!string.IsNullOrEmpty(_card?.ToolTipMessage??""))
                {
                    ToolTip tool = new ToolTip();
                    tool.SetToolTip(this.Pic, _card.ToolTipMessage);
                }

                // When the context is off, the corner icon is hidden too, so the menu cannot be
                // opened from it.
                if (!isShowContext)
                    ContextMenu.Visible = picMore.Visible = false;
                else
                {
                    // Only Product and PrdGroup cards get an extra item, and both use
                    // MenuItem_Click. Other types keep just the designer's edit item.
                    if (_card.Type == EnCardType.Product)
                    {
                        ToolStripMenuItem item =
                            new ToolStripMenuItem("ویرایش کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(item);
                    }

                    else if (_card.Type == EnCardType.PrdGroup)
                    {
                        ToolStripMenuItem item =
                            new ToolStripMenuItem("ویرایش گروه کالای جاری", null, MenuItem_Click);
                        ContextMenu.Items.Add(item);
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
            OnMoreItemClicked?.Invoke(TargetGuid,_card.Type);
        }

        public void SetImage()
        {
            try
            {
                if (_card.Image == null) return;
                // The stored bytes are decoded as an image. Bytes that cannot be decoded throw and
                // are logged, and the picture keeps its earlier image.
                System.IO.MemoryStream stream = new System.IO.MemoryStream(_card.Image);
                var img = System.Drawing.Image.FromStream(stream);
                this.Pic.Image = img;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public Task SetTextAsync()
        {
            return Task.CompletedTask;
        }

        public void SetForeColor()
        {
        }

        public void SetFont()
        {
        }

        public void SetAlignment()
        {
        }

        public void SetBackColor()
        {
            try
            {
                // An empty color string keeps the designer's light blue. Both gradient stops get
                // the same color, so the fill is flat.
                if (string.IsNullOrEmpty(_card.BackColor)) return;
                panelEx1.Style.BackColor1.Color = AggregatorExtention.RGBConverter(_card.BackColor);
                panelEx1.Style.BackColor2.Color = AggregatorExtention.RGBConverter(_card.BackColor);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcCardTemplate3()
        {
            InitializeComponent();
        }

        private void Pic_Click(object sender, EventArgs e)
        {
            Action?.Invoke(TargetGuid);
        }

        private void picMore_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu opens at the cursor's screen position, next to the icon that was
                // clicked.
                ContextMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "0b74e2de-2111-44d3-8d9f-b54bb16b5f7c");
            }
        }

        private void mnuEditCard_Click(object sender, EventArgs e)
        {
            // Passes the card's own Guid, while the type-specific items pass TargetGuid.
            OnEditCard?.Invoke(this._card.Guid);
        }
    }
}
