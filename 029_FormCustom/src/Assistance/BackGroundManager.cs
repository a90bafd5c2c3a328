/*
 * Keeps a form's background image current in the background. A long-running loop picks a default
 * image, a file path from the current cashier's settings, or images from posts; it applies the
 * choice on the form's UI thread, then sleeps until an hour passes or ForceToSetBackGround wakes
 * it. With more than one post it hands off to a slideshow that shows each post image for its own
 * duration. ListData and the completion source are shared by the loop and ForceToSetBackGround,
 * and clearing ListData is what ends a running slideshow.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading.Tasks;
using WeltaTix;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using System.Threading;
using System.IO;
using FormCustom.Cache;
using System.Linq;

namespace FormCustom.Assistance;

/// <summary>
/// One instance drives one background loop; its state lives in instance fields.
/// </summary>
public class BackGroundManager
{
    /// <summary>
    /// Keyed by context guid; GetInstance reads it but does not add to it.
    /// </summary>
    protected static ConcurrentDictionary<string, BackGroundManager> _dictionary = new ConcurrentDictionary<string, BackGroundManager>();
    public List<PostBusiness> ListData { get; private set; }

    /// <summary>
    /// Returns null for a null or empty guid, the stored manager when the guid is found, and
    /// otherwise a new manager that is not stored. Errors are logged and rethrown.
    /// </summary>
    public static BackGroundManager GetInstance(string contextGuid)
    {
        try
        {
            if (String.IsNullOrEmpty(contextGuid)) return null;
            _dictionary.TryGetValue(contextGuid, out var manager);
            if (manager == null) manager = new();
            return manager;
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Set once the loop starts, so a second call on the same instance returns at once instead of
    /// starting a second loop.
    /// </summary>
    private bool _inited = false;

    /// <summary>
    /// بارگذاری و مدیریت پس‌زمینه فرم‌ها به صورت ناهمزمان
    /// </summary>
    /// <param name="frm">فرم هدف</param>
    /// <param name="defaultBackGround">تصویر پیش‌فرض پس‌زمینه</param>
    /// <param name="token">توکن لغو عملیات</param>
    /// <returns>وظیفه ناهمزمان بارگذاری پس‌زمینه</returns>
    public async Task SetBackGroundAsync(CacheBaseForm frm, Image defaultBackGround, CancellationToken token)
    {
        if (!_inited && frm != null && !frm.IsDisposed && !token.IsCancellationRequested)
        {
            // Each pass re-reads settings and posts, so a wake-up from ForceToSetBackGround picks
            // up changed data. It ends only when the form is disposed or the token is cancelled.
            while (!(frm?.IsDisposed ?? false) && !token.IsCancellationRequested)
            {
                try
                {
                    _inited = true;

                    string path = "";
                    bool isPublic = false;
                    // Only a server-sourced cache reads the cashier's image path and dashboard
                    // access; otherwise path stays empty and isPublic stays false.
                    if (EntityCache.ClsCache.GetCache(frm.ContextGuid).Source == PacketParser.Entities.ENSource.Server)
                    {
                        var cash = await CashierBusiness.GetCurrentCashierAsync(frm.ContextGuid);
                        path = cash.Settings.OtherSettings.BackGroungImage;

                        var access = await cash.GetUserAccessAsync(token).ConfigureAwait(false);
                        isPublic = access?.DashboardAccess == true;
                    }
                    // Posts are fetched only when no usable file path exists, so a valid file
                    // always takes precedence over posts.
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    {
                        ListData = await PostBusiness.GetAllBackGroundAsync(frm.ContextGuid, token);
                    }
                    if (frm.IsDisposed || token.IsCancellationRequested) return;
                    // Invoke needs a window handle, so this polls every 100 ms until the form has
                    // one.
                    while (!frm.IsHandleCreated)
                    {
                        await Task.Delay(100).ConfigureAwait(false);
                        if (frm.IsDisposed || token.IsCancellationRequested) return;
                    }
                    if (frm.IsDisposed || token.IsCancellationRequested) return;
                    // Dashboard access wins over both the file and the posts. The fetched list is
                    // dropped and a fixed image is shown: the caller's default, or the bundled
                    // resource when that is null.
                    if (isPublic)
                    {
                        ListData = null;
                        if (defaultBackGround != null)
                        {
                            frm.Invoke(() => frm.BackgroundImage = defaultBackGround);
                        }
                        else
                        {
                            frm.Invoke(() => frm.BackgroundImage = WeltaTix.ImageResourceManagement.Background_Topha);
                        }
                    }
                    else if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        // The bitmap is built inside the UI call so a bad file falls back to the
                        // default there, without leaving this pass.
                        frm.Invoke(() =>
                        {
                            try
                            {
                                frm.BackgroundImage = new Bitmap(path);
                            }
                            catch (Exception ex)
                            {
                                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                                if (defaultBackGround != null)
                                {
                                    frm.BackgroundImage = defaultBackGround;
                                }
                                else
                                {
                                    frm.BackgroundImage = WeltaTix.ImageResourceManagement.Background_Topha;
                                }
                            }
                        });
                    }
                    else if ((ListData?.Count ?? 0) > 1)
                    {
                        // Returns only when the slideshow stops, for example after
                        // ForceToSetBackGround clears ListData.
                        await LoadBackGroundsAsync(frm, token).ConfigureAwait(false);
                    }
                    else
                    {
                        // Count is 0 or 1 here, so SingleOrDefault cannot throw. An empty list, a
                        // null list or a single post without bytes all fall back to the default
                        // image.
                        if (ListData?.SingleOrDefault()?.Image == null)
                        {
                            if (defaultBackGround != null)
                            {
                                frm.Invoke(() => frm.BackgroundImage = defaultBackGround);
                            }
                            else
                            {
                                frm.Invoke(() => frm.BackgroundImage = WeltaTix.ImageResourceManagement.Background_Topha);
                            }
                        }
                        else
                        {
                            frm.Invoke(() => frm.BackgroundImage = ByteArrayToImage(ListData.Single().Image));
                        }
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    // Unlike the other fallbacks, this assigns defaultBackGround even when it is
                    // null.
                    frm.Invoke(() => frm.BackgroundImage = defaultBackGround);
                }
                finally
                {
                    if (!(frm?.IsDisposed ?? false) && !token.IsCancellationRequested)
                    {
                        // WhenAny reads the current completion source now. ForceToSetBackGround
                        // completes that same task, ending the one-hour wait early.
                        await Task.WhenAny(Task.Delay(60 * 60 * 1000), _newTaskAvailable.Task).ConfigureAwait(false);
                    }
                    // A fresh source makes the next wait block again rather than return at once on
                    // an already completed task.
                    _newTaskAvailable = new TaskCompletionSource<bool>(); //ریست تسک
                }
            }
        }
    }

    /// <summary>
    /// Any post data event triggers a full reload through ForceToSetBackGround.
    /// </summary>
    private Task Post_OnDataReceived(object sender, EntityCache.EventArguments.PostEventArgs e)
    {
        ForceToSetBackGround();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Null or empty input returns null. Decoding failures are logged and also return null.
    /// </summary>
    private Image ByteArrayToImage(byte[] byteArrayIn)
    {
        try
        {
            if ((byteArrayIn?.Length ?? 0) <= 0) return null;
            // The stream is left open because Image.FromStream needs it for the image's lifetime.
            return Image.FromStream(new MemoryStream(byteArrayIn));
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
        return null;
    }

    TaskCompletionSource<bool> _newTaskAvailable = new();

    public void ForceToSetBackGround()
    {
        // Completes the task the loop may be waiting on, then swaps in a new source for the next
        // wait.
        _newTaskAvailable?.TrySetResult(true);
        _newTaskAvailable = new TaskCompletionSource<bool>();
        // Clearing the list stops the slideshow loop, and queued Set calls skip their image.
        ListData = null;
    }
    /// <summary>
    /// بارگذاری پس‌زمینه‌های مختلف به صورت نامحسوس
    /// </summary>
    private async Task LoadBackGroundsAsync(CacheBaseForm owner, CancellationToken token)
    {
        // Repeats passes over the slides until ListData is cleared or replaced by a list of one or
        // fewer, for example by ForceToSetBackGround, or a pass finds no slide with an image.
        while ((ListData?.Count ?? 0) > 1)
        {
            try
            {
                // A disposed form or a cancelled token ends the rotation; a cancellation during a
                // pass abandons that pass and is caught below.
                if (owner.IsDisposed || token.IsCancellationRequested) break;
                // Tracks whether this pass showed anything, so a list with no images cannot spin
                // forever.
                bool shown = false;
                foreach (var link in ListData)
                {
                    token.ThrowIfCancellationRequested();
                    // Posts without image bytes are skipped instead of blanking the background.
                    if (link?.Image == null) continue;
                    await LoadBackGroundAsync(owner, link, token).ConfigureAwait(false);
                    shown = true;
                }
                if (!shown) break;
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
    }

    /// <summary>
    /// بارگذاری یک پس‌زمینه خاص به صورت نامحسوس
    /// </summary>
    private async Task LoadBackGroundAsync(CacheBaseForm owner, PostBusiness post, CancellationToken token)
    {
        // A missing or non-positive duration becomes 60. For example, 0 gives 60 seconds and 15
        // gives 15 seconds.
        int delay = post?.SlideDisplayDurationSeconds ?? 60;
        if (delay <= 0) delay = 60;
        try
        {
            Image img;
            token.ThrowIfCancellationRequested();
            // Decoding runs off the UI thread; only the assignment is marshalled.
            img = ByteArrayToImage(post.Image);
            token.ThrowIfCancellationRequested();
            if (owner.IsDisposed || post?.Image == null) return;
            while (!owner.IsHandleCreated)
            {
                token.ThrowIfCancellationRequested();
                await Task.Delay(100, token).ConfigureAwait(false);
                if (owner.IsDisposed || post?.Image == null) return;
            }
            if (owner.IsDisposed || post?.Image == null || token.IsCancellationRequested) return;
            // BeginInvoke does not block, so the hold delay starts while the UI thread applies the
            // image.
            owner.BeginInvoke(Set);
            void Set()
            {
                if (owner.IsDisposed || post?.Image == null) return;
                try
                {
                    // Checked on the UI thread at apply time. A list cleared after this slide was
                    // queued leaves the current background unchanged.
                    if (!(ListData?.Any() ?? false)) return;
                    owner.BackgroundImage = img;
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
        finally
        {
            // This runs on every exit, including early returns and cancellation, and ignores the
            // token. Each slide therefore occupies its full duration, such as 60 seconds, before
            // the next one.
            await Task.Delay(delay * 1000).ConfigureAwait(false);
        }
    }
}
