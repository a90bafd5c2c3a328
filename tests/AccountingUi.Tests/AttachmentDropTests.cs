/*
 * Opens the attachment window over a new FileInfoBusiness and raises its drop handling with a 13×7
 * bitmap as the dragged data. It then checks that CurrentObject.FileContent holds bytes that load
 * back as an image of that same size.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.FileInfoo;
using EntityCache.Business;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The attachment window, given a picture by dropping it on the window.</summary>
    public class AttachmentDropTests
    {
        [Fact]
        public void A_dropped_picture_becomes_the_attached_file()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new frmFileInfoManage(cache.ContextGuid, new FileInfoBusiness(cache.ContextGuid));
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();

            using var picture = new Bitmap(13, 7);
            // The data object offers the bitmap under DataFormats.Bitmap. The key state and
            // coordinates are zero, and Copy is both the allowed and the chosen effect.
            var drop = new DragEventArgs(new DataObject(DataFormats.Bitmap, picture), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
            // OnDragDrop is a non-public member of Control, so it is invoked through reflection on
            // the window, as a real drop would reach it.
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(window, new object[] { drop });
            WaitFor(() => window.CurrentObject.FileContent != null);

            Assert.NotNull(window.CurrentObject.FileContent);
            // A size of 13 by 7 after decoding shows that the stored bytes are the dropped
            // picture.
            using var attached = Image.FromStream(new MemoryStream(window.CurrentObject.FileContent));
            Assert.Equal(new Size(13, 7), attached.Size);
        }
    }
}
