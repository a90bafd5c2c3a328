/*
 * Renders one sidebar entry as a clickable row holding an SVG icon, a title and a shortcut label,
 * all styled from a SideBarItem. The caller passes the item to InitAsync, which waits for the
 * window handle and then applies text, colours, fonts, icon and tooltip on the UI thread, using
 * either the enabled or the disabled appearance. The Load handler queues SetExpand, which uses the
 * stored IsExpanded and MasterWidth to switch between a 27-pixel icon-only strip and a full-width
 * row. A click on any child raises OnClick with the item's action.
 */
using EntityCache.Business.SideBar;
using FormCustom;
using PacketParser.Entities;
using Svg;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SideBar
{
    public class UcSideBarItem : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Label lblTitle;
        internal PictureBox picIcon;
        private Label lblShortCut;

        /// <summary>
        /// Raised from the click handler of all three child controls; subscribers return a Task
        /// that the control does not await.
        /// </summary>
        public event Func<EnSideBarAction, Task> OnClick;
        public SideBarItem SideBarItem { get; private set; }

        /// <summary>
        /// IsExpanded and MasterWidth are written only by InitAsync and read by SetExpand, so their
        /// values when the queued SetExpand runs decide the layout.
        /// </summary>
        public bool IsExpanded { get; private set; }
        public int MasterWidth { get; private set; }

        /// <summary>
        /// Stores the item and layout values, then applies the styling; it returns early without
        /// changes when the control is disposed, the token is cancelled or the item is null, and it
        /// logs failures instead of throwing them.
        /// </summary>
        public async Task InitAsync(SideBarItem item, bool isExpanded, int masterWidth, CancellationToken token)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested || item == null)
                    return;

                SideBarItem = item;
                IsExpanded = isExpanded;
                MasterWidth = masterWidth;

                // تا زمانی که Handle ساخته نشده صبر کن
                while (!IsHandleCreated)
                {
                    // ConfigureAwait(false) lets the loop resume off the UI thread, which is safe
                    // only because no control is touched until the BeginInvoke below, and
                    // BeginInvoke itself needs the handle this loop waits for.
                    await Task.Delay(100).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // Checked again because disposal or cancellation can happen between the last loop
                // pass and here.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // اجرای کامپوننت‌های UI روی Thread درست
                BeginInvoke(new Action(() =>
                {
                    // The delegate runs later on the UI thread, so the state is checked again at
                    // that time.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // The title text is written only while the label reports itself visible;
                        // SetExpand hides it in the collapsed state.
                        if (lblTitle.Visible)
                        {
                            lblTitle.Text = item.Title;
                        }

                        // The shortcut is shown only in the expanded layout and only when there is
                        // text, so an empty key leaves no blank label beside the title.
                        if (string.IsNullOrEmpty(item.ShortcutKey) || !isExpanded)
                            lblShortCut.Visible = false;
                        else
                        {
                            lblShortCut.Visible = true;
                            lblShortCut.Text = item.ShortcutKey;
                        }

                        if (string.IsNullOrEmpty(item.BackColor))
                            BackColor = Color.Transparent;
                        else
                            BackColor = item.BackColor.RGBConverter();

                        // Enabled picks which appearance set is applied; both branches do the same
                        // steps on EnableAppearance or DisabledAppearance.
                        if (Enabled)
                        {
                            // With no icon bytes the picture box is hidden rather than left
                            // showing an older image.
                            if (item.EnableAppearance?.Icon == null)
                                picIcon.Visible = false;
                            else
                            {
                                picIcon.Visible = true;
                                using (var ms = new MemoryStream(item.EnableAppearance.Icon))
                                {
                                    // The SVG bytes are parsed and sized to the picture box before
                                    // Draw, so the bitmap matches the box and CenterImage shows it
                                    // without scaling.
                                    var svg = SvgDocument.Open<SvgDocument>(ms);
                                    svg.Width = picIcon.Width;
                                    svg.Height = picIcon.Height;
                                    // The previous bitmap is disposed before being replaced, so
                                    // repeated InitAsync calls do not build up undisposed images.
                                    picIcon.Image?.Dispose();
                                    picIcon.Image = svg.Draw();
                                    picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
                                }
                            }

                            if (!string.IsNullOrEmpty(item.EnableAppearance.ToolTipText))
                            {
                                // One ToolTip carries the same text for the title, the visible
                                // icon and shortcut, and the control itself, so hovering any part
                                // of the row shows it.
                                var toolTip = new ToolTip();
                                toolTip.SetToolTip(lblTitle, item.EnableAppearance.ToolTipText);
                                if (picIcon.Visible)
                                    toolTip.SetToolTip(picIcon, item.EnableAppearance.ToolTipText);
                                if (lblShortCut.Visible)
                                    toolTip.SetToolTip(lblShortCut, item.EnableAppearance.ToolTipText);
                                toolTip.SetToolTip(this, item.EnableAppearance.ToolTipText);
                            }

                            if (item.EnableAppearance.Font != null)
                            {
                                // A single colour string sets the fore colour of both labels.
                                if (!string.IsNullOrEmpty(item.EnableAppearance.Font.ForeColor))
                                    lblShortCut.ForeColor = lblTitle.ForeColor = item.EnableAppearance.Font.ForeColor.RGBConverter();

                                if (!string.IsNullOrEmpty(item.EnableAppearance.Font.FontName))
                                {
                                    // Bold is checked before italic, so a font flagged as both is
                                    // drawn bold only; the size comes from FontSize in every case.
                                    if (item.EnableAppearance.Font.Bold)
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.EnableAppearance.Font.FontName), item.EnableAppearance.Font.FontSize, FontStyle.Bold);
                                    else if (item.EnableAppearance.Font.IsItalic)
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.EnableAppearance.Font.FontName), item.EnableAppearance.Font.FontSize, FontStyle.Italic);
                                    else
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.EnableAppearance.Font.FontName), item.EnableAppearance.Font.FontSize);
                                }

                                // A TextAlign of zero leaves the designer alignment (MiddleLeft)
                                // as it is; the other values map name for name and affect only the
                                // title.
                                if (item.EnableAppearance.Font.TextAlign != 0)
                                {
                                    switch (item.EnableAppearance.Font.TextAlign)
                                    {
                                        case PacketParser.Entities.ContentAlignment.TopLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft; break;
                                        case PacketParser.Entities.ContentAlignment.TopCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter; break;
                                        case PacketParser.Entities.ContentAlignment.TopRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopRight; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight; break;
                                        case PacketParser.Entities.ContentAlignment.BottomLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft; break;
                                        case PacketParser.Entities.ContentAlignment.BottomCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter; break;
                                        case PacketParser.Entities.ContentAlignment.BottomRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomRight; break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Same steps as the enabled branch, driven by DisabledAppearance.
                            if (item.DisabledAppearance?.Icon == null)
                                picIcon.Visible = false;
                            else
                            {
                                picIcon.Visible = true;
                                using (var ms = new MemoryStream(item.DisabledAppearance.Icon))
                                {
                                    var svg = SvgDocument.Open<SvgDocument>(ms);
                                    svg.Width = picIcon.Width;
                                    svg.Height = picIcon.Height;
                                    picIcon.Image?.Dispose();
                                    picIcon.Image = svg.Draw();
                                    picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
                                }
                            }

                            if (!string.IsNullOrEmpty(item.DisabledAppearance.ToolTipText))
                            {
                                var toolTip = new ToolTip();
                                toolTip.SetToolTip(lblTitle, item.DisabledAppearance.ToolTipText);
                                if (picIcon.Visible)
                                    toolTip.SetToolTip(picIcon, item.DisabledAppearance.ToolTipText);
                                if (lblShortCut.Visible)
                                    toolTip.SetToolTip(lblShortCut, item.DisabledAppearance.ToolTipText);
                                toolTip.SetToolTip(this, item.DisabledAppearance.ToolTipText);
                            }

                            if (item.DisabledAppearance.Font != null)
                            {
                                if (!string.IsNullOrEmpty(item.DisabledAppearance.Font.ForeColor))
                                    lblShortCut.ForeColor = lblTitle.ForeColor = item.DisabledAppearance.Font.ForeColor.RGBConverter();

                                if (!string.IsNullOrEmpty(item.DisabledAppearance.Font.FontName))
                                {
                                    if (item.DisabledAppearance.Font.Bold)
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.DisabledAppearance.Font.FontName), item.DisabledAppearance.Font.FontSize, FontStyle.Bold);
                                    else if (item.DisabledAppearance.Font.IsItalic)
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.DisabledAppearance.Font.FontName), item.DisabledAppearance.Font.FontSize, FontStyle.Italic);
                                    else
                                        lblShortCut.Font = lblTitle.Font = new Font(new FontFamily(item.DisabledAppearance.Font.FontName), item.DisabledAppearance.Font.FontSize);
                                }

                                if (item.DisabledAppearance.Font.TextAlign != 0)
                                {
                                    switch (item.DisabledAppearance.Font.TextAlign)
                                    {
                                        case PacketParser.Entities.ContentAlignment.TopLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopLeft; break;
                                        case PacketParser.Entities.ContentAlignment.TopCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter; break;
                                        case PacketParser.Entities.ContentAlignment.TopRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.TopRight; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter; break;
                                        case PacketParser.Entities.ContentAlignment.MiddleRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight; break;
                                        case PacketParser.Entities.ContentAlignment.BottomLeft: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft; break;
                                        case PacketParser.Entities.ContentAlignment.BottomCenter: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomCenter; break;
                                        case PacketParser.Entities.ContentAlignment.BottomRight: lblTitle.TextAlign = System.Drawing.ContentAlignment.BottomRight; break;
                                    }
                                }
                            }
                        }
                    }
                    catch (OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        // Errors inside the queued delegate are logged here because the outer try
                        // has already returned by the time it runs.
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Switches the row between layouts and forces an immediate layout pass and repaint so the
        /// new size shows at once.
        /// </summary>
        private void SetExpand()
        {
            try
            {
                if (!IsExpanded)
                {
                    // Collapsed: the control and the icon are both 27 pixels wide and only the
                    // icon is visible; BringToFront keeps it above the hidden labels.
                    Width = 27;
                    lblShortCut.Visible = false;
                    lblTitle.Visible = false;
                    picIcon.Visible = true;
                    picIcon.Width = 27;
                    picIcon.BringToFront();
                }
                else
                {
                    // Expanded: width comes from MasterWidth and both labels are shown again
                    // regardless of the shortcut rule applied in InitAsync.
                    Width = MasterWidth;
                    lblShortCut.Visible = true;
                    lblTitle.Visible = true;
                    picIcon.Dock = DockStyle.Right;
                }
                PerformLayout();
                Refresh();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Draws a 1-pixel gray separator along the bottom edge; Height - 1 is the last pixel row
        /// inside the client area, so a 33-pixel row draws at y = 32.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.Gray, 1))
            {
                e.Graphics.DrawLine(pen, 0, this.Height - 1, this.Width, this.Height - 1);
            }
        }


        /// <summary>
        /// Builds the child controls; any exception is logged, so construction does not fail even
        /// if setup goes wrong.
        /// </summary>
        public UcSideBarItem()
        {
            try
            {
                InitializeComponent();
                this.Transelate();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared click handler for title, icon and shortcut, so the whole row reacts the same way.
        /// </summary>
        private void lblTitle_Click(object sender, EventArgs e)
        {
            // Falls back to action value 0 when no item has been assigned yet; the returned Task
            // is dropped, so the handler returns without waiting.
            OnClick?.Invoke(SideBarItem?.Action ?? 0);
        }

        /// <summary>
        /// Queues SetExpand via BeginInvoke so it runs after Load returns, using whatever
        /// IsExpanded and MasterWidth hold at that moment.
        /// </summary>
        private void UcSideBarItem_Load(object sender, EventArgs e)
        {
            try
            {
                BeginInvoke(new Action(() =>
                {
                    SetExpand();
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Builds the default expanded layout: shortcut docked left at 40 pixels, icon docked right
        /// at 37, and the title filling the remaining 178, together the 255-pixel width of the
        /// control. Docking is applied in reverse order of addition, so the shortcut and icon take
        /// their edges first and the title fills what is left. RightToLeft is set to Yes on the
        /// control.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.picIcon = new PictureBox();
            this.lblShortCut = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Cursor = Cursors.Hand;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblTitle.ForeColor = Color.FromArgb(65, 81, 220);
            this.lblTitle.Location = new Point(40, 0);
            this.lblTitle.Margin = new Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(178, 33);
            this.lblTitle.TabIndex = 8;
            this.lblTitle.Text = "---";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new EventHandler(this.lblTitle_Click);
            // 
            // picIcon
            // 
            this.picIcon.BackColor = Color.Transparent;
            this.picIcon.Cursor = Cursors.Hand;
            this.picIcon.Dock = DockStyle.Right;
            this.picIcon.Location = new Point(218, 0);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new Size(37, 33);
            this.picIcon.SizeMode = PictureBoxSizeMode.Zoom;
            this.picIcon.TabIndex = 1118;
            this.picIcon.TabStop = false;
            this.picIcon.Click += new EventHandler(this.lblTitle_Click);
            // 
            // lblShortCut
            // 
            this.lblShortCut.BackColor = Color.Transparent;
            this.lblShortCut.Cursor = Cursors.Hand;
            this.lblShortCut.Dock = DockStyle.Left;
            this.lblShortCut.Font = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblShortCut.ForeColor = Color.FromArgb(148, 160, 232);
            this.lblShortCut.Location = new Point(0, 0);
            this.lblShortCut.Margin = new Padding(4, 0, 4, 0);
            this.lblShortCut.Name = "lblShortCut";
            this.lblShortCut.Size = new Size(40, 33);
            this.lblShortCut.TabIndex = 1119;
            this.lblShortCut.Text = "--";
            this.lblShortCut.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblShortCut.Click += new EventHandler(this.lblTitle_Click);
            // 
            // UcSideBarItem
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblShortCut);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new Padding(4, 5, 4, 5);
            this.Name = "UcSideBarItem";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(255, 33);
            this.Load += new EventHandler(this.UcSideBarItem_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
