/*
 * Turns a Ctrl+V paste, a dropped file list or a pasted or dropped bitmap into one file path and
 * reports it through FilePathChanged. For a file list the first path is used as it is. An image is
 * saved as a PNG in the temp folder and that new path is reported. Exceptions are logged with
 * StartLog rather than thrown, and a failed image save also resets the path to an empty string.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Ui.Accounting.Payment.FileInfo
{
    public class FileDragDropPasteHandler
    {
        /// <summary>
        /// Assigned only through the SelectedFilePath setter, so every change also raises
        /// FilePathChanged.
        /// </summary>
        private string _selectedFilePath;
        /// <summary>
        /// وقتی مسیر فایل تنظیم می‌شود، این رویداد صدا زده می‌شود
        /// </summary>
        public event Func<string, Task> FilePathChanged;

        public string SelectedFilePath
        {
            get => _selectedFilePath;
            private set
            {
                // Nothing compares old and new values, so pasting the same file twice raises the
                // event twice. The returned Task is not awaited, so the setter returns before an
                // async subscriber finishes.
                _selectedFilePath = value;
                // وقتی مسیر فایل تغییر می‌کند → رویداد را فراخوانی کن
                FilePathChanged?.Invoke(_selectedFilePath);
            }
        }

        /// <summary>
        /// فراخوانی در رخداد کلید فشرده شده
        /// </summary>
        public void OnKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.KeyCode == Keys.V)
                {
                    // This is set before the clipboard is checked, so Ctrl+V is consumed even when
                    // the clipboard holds only text.
                    e.Handled = true;
                    if (Clipboard.ContainsData(DataFormats.FileDrop))
                    {
                        // مقدار جدید نگیریم به‌جز فایل
                        var files = (string[])Clipboard.GetData(DataFormats.FileDrop);
                        // A null or empty list leaves the current path unchanged.
                        if (files != null && files.Length > 0)
                            SelectedFilePath = files[0];
                    }
                    else if (Clipboard.ContainsImage())
                    {
                        // The using disposes the clipboard image once ProcessImage has written it
                        // to disk.
                        using var img = Clipboard.GetImage();
                        ProcessImage(img);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        ///فراخوانی در رخداد درگ کردن
        /// </summary>
        public void HandleDragEnter(object sender, DragEventArgs e)
        {
            try
            {
                var hasFileDrop = e.Data.GetDataPresent(DataFormats.FileDrop);
                // Either the Bitmap or the Dib format counts as an image.
                var hasBitmap = e.Data.GetDataPresent(DataFormats.Bitmap) || e.Data.GetDataPresent(DataFormats.Dib);
                if (hasFileDrop)
                {
                    // Files and images both get Copy. Any other data gets None, so the drop cursor
                    // refuses it.
                    e.Effect = DragDropEffects.Copy;
                }
                else if (hasBitmap)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        ///فراخوانی در رخداد رها کردن فایل
        /// </summary>
        public void HandleDragDropAsync(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    var files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    if (files != null && files.Length > 0)
                    {
                        SelectedFilePath = files[0];
                    }
                }
                else if (e.Data.GetDataPresent(DataFormats.Bitmap) || e.Data.GetDataPresent(DataFormats.Dib))
                {
                    // The dropped image itself is saved; it stays owned by the drag source.
                    ProcessImage(e.Data.GetData(DataFormats.Bitmap, true) as Image);
                }

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        ///  تصویر کلیپ‌بورد یا تصویر رها شده در یک فایل موقت ذخیره می شود
        /// </summary>
        private void ProcessImage(Image img)
        {
            try
            {
                // This branch is reached when the Bitmap data is not an Image. The path becomes an
                // empty string, and subscribers are still notified.
                if (img == null)
                {
                    SelectedFilePath = "";
                    return;
                }

                // The N format gives 32 hex digits with no dashes, so each paste gets a new file
                // name. These files are not deleted here.
                string fileName = $"ClipboardImage_{Guid.NewGuid():N}.png";
                string tempPath = Path.Combine(Path.GetTempPath(), fileName);
                Directory.CreateDirectory(Path.GetTempPath());
                img.Save(tempPath, System.Drawing.Imaging.ImageFormat.Png);
                SelectedFilePath = tempPath;
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // The path is cleared so that subscribers see an empty string instead of the
                // previous path.
                SelectedFilePath = "";
            }
        }
    }

}
