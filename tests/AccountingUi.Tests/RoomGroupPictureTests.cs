/*
 * Checks that the room group window shows the picture stored for its group and sets it on the
 * thread that made the window. The test saves a 13 by 7 PNG in the local cache as a file entry
 * tied to the group's Guid. It then opens the window, records the thread on which the picture box
 * is invalidated and waits until the box holds an image.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Hotel.RoomType;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The room group window (frmRoomGroupCreate) opened for a stored group.</summary>
    public class RoomGroupPictureTests
    {
        [Fact]
        public void A_stored_group_shows_its_stored_picture_set_on_the_windows_own_thread()
        {
            var cache = Run(LocalStore.OpenAsync());
            var group = new PrdGroupBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "دوتخته", Code = 7 };
            using var stream = new MemoryStream();
            // The odd 13 by 7 size lets the size assert below tell the stored picture apart from
            // any other image.
            using (var picture = new Bitmap(13, 7)) picture.Save(stream, ImageFormat.Png);
            var file = new FileInfoBusiness(cache.ContextGuid)
            {
                Guid = Guid.NewGuid(), EntityGuid = group.Guid, Part = FileManagement_Parts.PersonalAvatar, FileContent = stream.ToArray(), Status = true
            };
            // The save must succeed first; otherwise the window would find no picture and the wait
            // would run out.
            Assert.False(Run(cache.CacheRepository.IFileInfo.SaveAsync(file, 0, CancellationToken.None)).HasError);

            using var window = new frmRoomGroupCreate(cache.ContextGuid, group);
            // Reading Handle creates the window's handle on the test's thread, the thread that the
            // later assert compares against.
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var shown = (PictureBox)window.Controls.Find("PIC", true)[0];
            // -1 can never be a managed thread id, so it stays if the box is never invalidated,
            // and the thread assert then fails.
            var setOn = -1;
            shown.Invalidated += (s, e) => setOn = Thread.CurrentThread.ManagedThreadId;
            WaitFor(() => shown.Image != null);

            Assert.Equal(new Size(13, 7), shown.Image?.Size);
            // Set where the window was made, the test's thread, as a control must be.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, setOn);
        }
    }
}
