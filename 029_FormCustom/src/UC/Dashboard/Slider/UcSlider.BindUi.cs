/*
 * Runs an image slideshow: posts with image bytes become clickable thumbnails in a bottom strip,
 * and the selected post is shown large above them. InitAsync loads and orders the posts and
 * subscribes to PostBusiness.Instance.OnDataReceived, so later pushes replace the list through
 * Post_OnChanged. Both paths cancel any earlier bind and start BindUiAsync without awaiting it.
 * BindUiAsync builds the thumbnails on the UI thread and starts a WinForms timer. Each tick moves
 * to the next post through ShowPost, which restarts the timer with that post's duration.
 */
using EntityCache.Business.Global;
using EntityCache.EventArguments;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace FormCustom.UC.Dashboard.Slider
{
    public class UcSlider : UserControl
    {
        private bool _isDisposed;
        /// <summary>
        /// The sequence the timer walks. After InitAsync it is a deferred Where/OrderBy query, so
        /// every enumeration reruns the filter and sort.
        /// </summary>
        IEnumerable<PostBusiness> _cls;
        /// <summary>
        /// The post shown large; SetSizeWhenSelect and Timer_Tick look it up by reference.
        /// </summary>
        PostBusiness _current;
        Timer _timer;
        /// <summary>
        /// Each new bind cancels this source, so a superseded bind returns at its next token check.
        /// </summary>
        private CancellationTokenSource _bindToken;
        private IContainer components;
        private PictureBox picSlider;
        private SplitContainer splitContainer1;
        private FlowLayoutPanel flowLayoutPanel;

        /// <summary>
        /// Raised with true once for every thumbnail added, on the UI thread.
        /// </summary>
        public event Action<bool> OnShow;
        public string ContextGuid { get; private set; }

        /// <summary>
        /// The bind token is linked to the caller's token and a 60000 ms timeout, so the bind stops
        /// when either fires. Errors are logged, not thrown.
        /// </summary>
        public async Task InitAsync(string contextGuid, PacketParser.Entities.ENSource source, long lkSerial, CancellationToken token)
        {
            try
            {
                // Subscribing before the cancellation check means pushed posts still arrive even
                // if this load is cancelled; Dispose removes the handler.
                PostBusiness.Instance.OnDataReceived += Post_OnChanged;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                ContextGuid = contextGuid;

                // If GetAllAsync returns null, _cls stays null and BindUiAsync returns at its
                // empty check.
                _cls = (await PostBusiness.GetAllAsync(contextGuid, source, lkSerial, true, token).ConfigureAwait(false))?
                    .Where(q => q.Image != null)         // صرفاً جهت اطمینان
                    .OrderBy(q => q.Ordinal);

                _bindToken?.Cancel();
                _bindToken = new CancellationTokenSource(60000);
                var linked = CancellationTokenSource
                                 .CreateLinkedTokenSource(token, _bindToken.Token)
                                 .Token;


                // Not awaited, so the returned task completes while BindUiAsync is still waiting
                // for the form handle.
                _ = BindUiAsync(_cls?.ToList(), linked);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// A null or empty push returns early and keeps the current slides.
        /// </summary>
        private async Task Post_OnChanged(object sender, PostEventArgs e)
        {
            try
            {
                if (e.Posts?.Any() == true)
                    _cls = e.Posts;
                else
                    return;

                await Task.CompletedTask.ConfigureAwait(false);

                _bindToken?.Cancel();
                _bindToken = new CancellationTokenSource(60000);
                // Unlike InitAsync, this bind is limited only by the 60-second timeout.
                var token = _bindToken.Token;

                _ = BindUiAsync(e.Posts, token);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Polls once a second until the parent form has a handle. After ConfigureAwait(false) the
        /// code may run on a pool thread, so controls are touched only inside the BeginInvoke
        /// delegate.
        /// </summary>
        private async Task BindUiAsync(List<PostBusiness> posts, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed || posts?.Any() != true)
                    return;

                // FindForm returns null until the control sits on a form, which also keeps this
                // loop waiting.
                while (FindForm()?.IsHandleCreated != true)
                {
                    await Task.Delay(1000).ConfigureAwait(false);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Clearing first makes a rebind replace the thumbnails instead of
                        // appending to them.
                        flowLayoutPanel.Controls.Clear(); ;
                        if (token.IsCancellationRequested || IsDisposed) return;

                        foreach (var post in posts)
                        {
                            using (var ms = new MemoryStream(post.Image))
                            {
                                Bitmap img;
                                // The copy lets the thumbnail outlive the MemoryStream, which GDI+
                                // needs kept open for a bitmap loaded from a stream.
                                using (var src = new Bitmap(ms))
                                    img = new Bitmap(src);

                                var btn = new PictureBox
                                {
                                    Tag = post,
                                    SizeMode = PictureBoxSizeMode.Zoom,
                                    Size = new Size(30, 30),
                                    Image = img,
                                    Cursor = Cursors.Hand,
                                };

                                flowLayoutPanel.Controls.Add(btn);
                                btn.Click += BtnSlider_Click;
                                OnShow?.Invoke(true);
                            }
                        }

                        // نمایش اولین مورد
                        _current = posts.FirstOrDefault();
                        if (_current != null && _current.Image != null)
                        {
                            using (var ms = new MemoryStream(_current.Image))
                            using (var src = new Bitmap(ms))
                            {
                                // The old image is disposed only after the new one is assigned, so
                                // the PictureBox never paints a disposed bitmap.
                                var old = picSlider.Image;
                                picSlider.Image = new Bitmap(src);
                                old?.Dispose();
                            }
                        }
                        SetSizeWhenSelect();

                        if (_timer == null) _timer = new Timer();
                        _timer.Tick -= Timer_Tick;
                        _timer.Tick += Timer_Tick;
                        // Example: 3 seconds gives 3000 ms; 0 seconds, a negative value or no post
                        // gives the 500 ms floor.
                        _timer.Interval = Math.Max(500, _current?.SlideDisplayDurationSeconds * 1000 ?? 500);
                        if (!_timer.Enabled)
                            _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Enlarges the thumbnail whose Tag is _current to 40x40 with a border and resets the rest
        /// to 30x30. The cast to PictureBox holds because BindUiAsync adds only PictureBoxes.
        /// </summary>
        private void SetSizeWhenSelect()
        {
            try
            {
                foreach (PictureBox control in flowLayoutPanel.Controls)
                {
                    if (control.Tag == _current)
                    {
                        control.Size = new Size(40, 40);
                        control.BorderStyle = BorderStyle.FixedSingle;
                    }

                    else
                    {
                        control.Size = new Size(30, 30);
                        control.BorderStyle = BorderStyle.None;
                    }

                }

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Posts without image bytes are ignored and leave _current unchanged. The hand cursor is
        /// shown only when the post has a link to open.
        /// </summary>
        private void ShowPost(PostBusiness post)
        {
            try
            {
                if (post == null || post.Image == null || IsDisposed)
                    return;

                _current = post;

                //  نمایش تصویر تازه‌بار
                using (var ms = new MemoryStream(post.Image))
                {
                    var old = picSlider.Image;
                    using (var src = new Bitmap(ms))
                        picSlider.Image = new Bitmap(src);
                    old?.Dispose();
                    picSlider.Cursor = string.IsNullOrEmpty(post.Link) ? Cursors.Default : Cursors.Hand;
                    SetSizeWhenSelect();
                    // Example: 8 gives 8 seconds; 0 or -1 gives 5.
                    int durationSec = post.SlideDisplayDurationSeconds <= 0 ? 5 : post.SlideDisplayDurationSeconds;
                    RestartTimer(durationSec);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// Removing Tick before adding it keeps exactly one handler, however often this runs.
        /// </summary>
        private void RestartTimer(int seconds)
        {
            try
            {
                if (_timer == null)
                    _timer = new Timer();

                _timer.Tick -= Timer_Tick;
                _timer.Tick += Timer_Tick;
                // Stopping and starting again makes the new countdown begin now instead of
                // continuing the previous one.
                _timer.Stop();                       // حتماً ابتدا Stop
                _timer.Interval = seconds * 1000;
                _timer.Start();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }


        }

        // در UcSlider.cs
        protected override void Dispose(bool disposing)
        {
            try
            {
                // A repeated call returns here. Unsubscribing from the singleton's event releases
                // this control, which that subscription would otherwise keep reachable and still
                // notify.
                if (_isDisposed) return;
                _isDisposed = true;

                // هر Event مالی‌اشارت را Un-Subscribe می‌کنیم
                PostBusiness.Instance.OnDataReceived -= Post_OnChanged;


                // Any pending bind or queued delegate then returns at its token check.
                _bindToken?.Cancel();
                _bindToken?.Dispose();
                _bindToken = null;
                _timer?.Dispose();

                components?.Dispose();   // بقیه‌ی منابع حاضر در Designer
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// InitializeComponent must run first, so the child controls exist when the control is
        /// passed to ControlUtilities.Transelate.
        /// </summary>
        public UcSlider()
        {
            InitializeComponent();

            ControlUtilities.Transelate(this);
        }
        /// <summary>
        /// Restarting through ShowPost gives the chosen slide its full duration.
        /// </summary>
        private void BtnSlider_Click(object sender, EventArgs e)
        {

            try
            {
                var arr = sender as PictureBox;
                if (arr == null)
                    return;

                var post = arr.Tag as PostBusiness;
                if (post != null)
                    ShowPost(post);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Example with 3 posts: index 2 becomes (2+1)%3 = 0. If a push replaced _cls and _current
        /// is no longer in it, IndexOf gives -1 and the show restarts at index 0.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_cls == null || !_cls.Any() || IsDisposed)
                    return;

                // پیدا کردن اندیس فعلی
                var list = _cls.ToList();
                int idx = list.IndexOf(_current);

                // نوبت بعد با چرخه‌ی دیسک
                idx = (idx + 1) % list.Count;
                ShowPost(list[idx]);          // ShowPost خودش تایمر را Stop/Start می‌کند
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// Only absolute http or https links are opened. UseShellExecute hands the URL to the
        /// shell's registered handler.
        /// </summary>
        private void picSlider_Click(object sender, EventArgs e)
        {
            try
            {
                if (_current == null || string.IsNullOrEmpty(_current.Link) || _cls?.Any() != true)
                    return;

                if (!Uri.TryCreate(_current.Link, UriKind.Absolute, out var uri) ||
                    (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    return;

                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = uri.AbsoluteUri,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        /// <summary>
        /// A fixed horizontal SplitContainer puts picSlider in the upper 491 pixels and the
        /// auto-sizing thumbnail strip below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new SplitContainer();
            this.picSlider = new PictureBox();
            this.flowLayoutPanel = new FlowLayoutPanel();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)(this.picSlider)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackgroundImage = FormCustom.Properties.Resources.RightSide;
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Panel1.BackgroundImage = FormCustom.Properties.Resources.RightSide;
            this.splitContainer1.Panel1.Controls.Add(this.picSlider);
            this.splitContainer1.Panel1.RightToLeft = RightToLeft.Yes;
            this.splitContainer1.Panel1MinSize = 3;
            this.splitContainer1.Panel2.BackgroundImage = FormCustom.Properties.Resources.RightSide;
            this.splitContainer1.Panel2.Controls.Add(this.flowLayoutPanel);
            this.splitContainer1.Panel2.Padding = new Padding(0, 0, 0, 7);
            this.splitContainer1.Panel2.RightToLeft = RightToLeft.Yes;
            this.splitContainer1.Size = new Size(609, 520);
            this.splitContainer1.SplitterDistance = 491;
            this.splitContainer1.TabIndex = 2;
            // 
            // picSlider
            // 
            this.picSlider.BackgroundImage = FormCustom.Properties.Resources.RightSide;
            this.picSlider.Cursor = Cursors.Hand;
            this.picSlider.Dock = DockStyle.Fill;
            this.picSlider.Location = new Point(0, 0);
            this.picSlider.Margin = new Padding(0);
            this.picSlider.Name = "picSlider";
            this.picSlider.Size = new Size(609, 491);
            this.picSlider.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picSlider.TabIndex = 0;
            this.picSlider.TabStop = false;
            this.picSlider.Click += new EventHandler(this.picSlider_Click);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel.AutoSize = true;
            this.flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel.Location = new Point(490, -2);
            this.flowLayoutPanel.Margin = new Padding(0, 0, 0, 3);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Padding = new Padding(0, 0, 0, 3);
            this.flowLayoutPanel.RightToLeft = RightToLeft.No;
            this.flowLayoutPanel.Size = new Size(0, 3);
            this.flowLayoutPanel.TabIndex = 0;
            // 
            // UcSlider
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = FormCustom.Properties.Resources.RightSide;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UcSlider";
            this.RightToLeft = RightToLeft.Yes;
            this.Size = new Size(609, 520);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)(this.picSlider)).EndInit();
            this.ResumeLayout(false);
        }
    }


}
