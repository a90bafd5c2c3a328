/*
 * A banner slider that fetches posts for a source, shows one large image with a row of thumbnails,
 * and cycles through them every five seconds. InitAsync fetches and maps the posts, waits for the
 * hosting form's handle, then posts the thumbnail building, first image and timer start onto the
 * UI thread. _cls and _current are shared by the timer tick, thumbnail clicks and the large
 * image's click, which move or read the current post. Clicking the large image opens the current
 * post's link when it is an absolute http or https address.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Serilog;
using EntityCache.Business.Global;
using EntityCache.Mapping.Global;
using PacketParser.BusinessLayer;
using PacketParser.Events;
using PacketParser.Entities;
using FormCustom.Properties;
using FormCustom.UC.Cards;
using System.Threading.Tasks;
using Timer = System.Windows.Forms.Timer;

namespace FormCustom.UC.Dashboard.Slider
{
    public partial class UcSlider : UserControl
    {
        #region Fields
        /// <summary>
        /// Posts eligible for display, set by InitAsync; it stays null until then, which the tick
        /// and click handlers check.
        /// </summary>
        private IEnumerable<PostBusiness> _cls;
        /// <summary>
        /// The post shown in picSlider; thumbnails are matched to it by reference through their
        /// Tag.
        /// </summary>
        private PostBusiness _current;
        private Timer _timer;
        #endregion
        #region Events
        /// <summary>
        /// Raised with true once per thumbnail added, so it is never raised when no post qualifies.
        /// </summary>
        public event Action<bool> OnShow;
        #endregion
        #region Properties
        public string ContextGuid { get; set; }
        #endregion
        #region Method
        public async Task InitAsync(string contextGuid, ENSource source, CancellationToken token)
        {
            try
            {
                // Cancellation and disposal are rechecked after every await, because the control
                // may be closed while the fetch is pending.
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                ContextGuid = contextGuid;
                var data = await WebPost.GetAllBySourceAsync(source, token, 15000);
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Nothing is shown and no timer starts when the fetch yields no posts.
                if (data == null || !data.Any())
                    return;

                var slider = await PostMapper.Instance.MapListAsync(ContextGuid, data, null, "", token);
                // Take runs before Where, so at most ten posts by Ordinal are considered and
                // inactive or out-of-date ones among them are dropped, not replaced; e.g. ten
                // fetched with three expired leave seven.
                _cls = slider.OrderBy(q => q.Ordinal).Take(10)?.Where(
                    q => q.Status == true && q.Startdate <= DateTime.Now && q.EndDate >= DateTime.Now);

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // منتظر Handle فرم اصلی بمون
                while (FindForm()?.IsHandleCreated != true)
                {
                    // Polls once a second until the form exists and has a handle, since
                    // BeginInvoke needs a window handle to post to; cancellation or disposal
                    // during the wait ends InitAsync.
                    await Task.Delay(1000);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                // بعد از ایجاد Handle، ادامه منطق بره روی UI thread
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // BeginInvoke returns at once, so InitAsync completes before the thumbnails are
                // built.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;

                        foreach (var item in _cls)
                        {
                            // Each thumbnail carries its post in Tag, which BtnSlider_Click and
                            // SetSizeWhenSelect read back.
                            var btn = new PictureBox
                            {
                                Tag = item,
                                SizeMode = PictureBoxSizeMode.Zoom,
                                Size = new Size(30, 30),
                                Image = item.Image != null
                                    ? Image.FromStream(new MemoryStream(item.Image))
                                    : null,
                                Cursor = Cursors.Hand
                            };
                            flowLayoutPanel.Controls.Add(btn);
                            btn.Click += BtnSlider_Click;
                            OnShow?.Invoke(true);
                        }

                        _current = _cls.FirstOrDefault();
                        if (_current != null && _current.Image != null)
                        {
                            // Decoded into a new Bitmap so the stream and source image can be
                            // disposed right away; the previous image is disposed only after the
                            // swap.
                            using (var ms = new MemoryStream(_current.Image))
                            using (var src = Image.FromStream(ms))
                            {
                                var old = picSlider.Image;
                                picSlider.Image = new Bitmap(src);
                                old?.Dispose();
                            }
                        }

                        SetSizeWhenSelect();

                        // The local copy lets the Disposed handler stop and free this timer even
                        // if _timer is later reassigned.
                        _timer = new Timer { Interval = 5000 };
                        _timer.Tick += Timer_Tick;
                        _timer.Start();
                        var timer = _timer;
                        Disposed += (s, e) => { timer.Stop(); timer.Dispose(); };
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SetSizeWhenSelect()
        {
            try
            {
                // Each child is cast to PictureBox, which holds because InitAsync adds only
                // PictureBoxes to this panel.
                foreach (Control item in flowLayoutPanel.Controls)
                {
                    if (item.Tag == _current)
                    {
                        // The current post's thumbnail grows from 30 to 40 pixels and gains a
                        // border; all others are reset to 30 pixels with no border.
                        item.Size = new Size(40, 40);
                        ((PictureBox)item).BorderStyle = BorderStyle.FixedSingle;
                    }
                    else
                    {
                        item.Size = new Size(30, 30);
                        ((PictureBox)item).BorderStyle = BorderStyle.None;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        #region Constructore
        public UcSlider()
        {
            InitializeComponent();
        }
        #endregion
        #region Events
        private void BtnSlider_Click(object sender, EventArgs e)
        {
            try
            {
                var btn = sender as PictureBox;
                if (btn == null) return;

                var item = btn.Tag as PostBusiness;
                if (item != null)
                {
                    // The thumbnail highlight is not changed here; the next tick runs
                    // SetSizeWhenSelect after advancing from the clicked post.
                    _current = item;
                    if (item.Image != null)
                    {
                        using (var ms = new MemoryStream(item.Image))
                        using (var src = Image.FromStream(ms))
                        {
                            var old = picSlider.Image;
                            picSlider.Image = new Bitmap(src);
                            old?.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (_cls != null && _cls.Any())
                {
                    // IndexOf returns -1 when _current is not in the list, so the next index
                    // becomes 0 and the first post is shown. With three posts at index 2, (2 + 1)
                    // % 3 gives 0, wrapping to the start.
                    var index = _cls.ToList().IndexOf(_current);
                    index = (index + 1) % _cls.Count();
                    _current = _cls.ElementAt(index);

                    SetSizeWhenSelect();

                    // A post without image bytes keeps the previous picture on screen while its
                    // thumbnail is highlighted.
                    if (_current != null && _current.Image != null)
                    {
                        using (var ms = new MemoryStream(_current.Image))
                        using (var src = Image.FromStream(ms))
                        {
                            var old = picSlider.Image;
                            picSlider.Image = new Bitmap(src);
                            old?.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void picSlider_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing before InitAsync has loaded posts or when the current post has no
                // link.
                if (_current != null && !string.IsNullOrEmpty(_current.Link) && _cls?.Any() == true)
                {
                    Uri uri;
                    // Relative, malformed or non-web addresses such as file or mailto are ignored;
                    // only http and https reach the shell.
                    if (!Uri.TryCreate(_current.Link.Trim(), UriKind.Absolute, out uri) ||
                        (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                        return;

                    // UseShellExecute hands the URL to the system, so its default handler for web
                    // addresses opens it.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = uri.AbsoluteUri,
                        UseShellExecute = true
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
