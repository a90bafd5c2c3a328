/*
 * Fetches a runtime installer into the application folder and runs it. On Load, an existing copy
 * is kept only when its byte length equals the server's Content-Length; otherwise it is deleted
 * and an asynchronous download starts. Progress events drive the bar, and completion calls Update,
 * which launches the installer, asks the user to restart the program and closes the form. If Load
 * throws, the user may open the download address through the shell instead, or else sees the error
 * text.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace ZendaDor
{
    public partial class FrmDownloadDotNet : Form
    {
        public FrmDownloadDotNet()
        {
            InitializeComponent();
        }

        private void FrmDownloadDotNet_Load(object sender, EventArgs e)
        {
            string URL = @"http://www.vendor.example/download/Software/DotNetFramework4.8.exe";
            try
            {
                BringToFront();
                WebClient Client = new WebClient();
                PrgProg.Maximum = 100;
                

                // Example: a local copy of 1000 bytes against a reported length of 1000 is reused;
                // if the header was missing or the request failed, the remote size is 0, the sizes
                // differ, and the copy is deleted and fetched again.
                if (File.Exists(Path.Combine(Application.StartupPath, "DotNetFramework4.8.exe")))
                {
                    var s = GetRemoteFileSize(URL);
                    var b = GetLocalFileSize();
                    if (s != b)
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "DotNetFramework4.8.exe"));
                    }
                    else
                    {
                        Update();
                        return;
                    }
                }
                // The handlers are attached just after the download starts; its events are raised
                // later, after Load has returned.
                Client.DownloadFileAsync(new Uri(URL), Path.Combine(Application.StartupPath, "DotNetFramework4.8.exe"));
                Client.DownloadProgressChanged += Client_DownloadProgressChanged;
                Client.DownloadFileCompleted += Client_DownloadFileCompleted;
            }
            catch (Exception exeption)
            {
                if (MessageBox.Show("خطایی در دانلود خودکار رخ داده است.تمایل به دانلود این فایل از سایت نمونه افزار را دارید؟", "پیام",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    Process.Start(URL);
                }
                else
                {
                    MessageBox.Show(exeption.Message, "پیام",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                        MessageBoxOptions.RightAlign);
                }
            }
        }

        /// <summary>
        /// Reads the whole file into memory only to get its length; returns 0 when the file is
        /// missing or cannot be read.
        /// </summary>
        private int GetLocalFileSize()
        {
            try
            {
                string location = Path.Combine(Application.StartupPath, "DotNetFramework4.8.exe");
                if (!File.Exists(location)) return 0;
                return File.ReadAllBytes(location).Length;
            }
            catch (Exception e)
            {
                return 0;
            }
           
        }
        /// <summary>
        /// Opens a response only to read its headers; an absent Content-Length converts to 0, and
        /// any failure also gives 0.
        /// </summary>
        private int GetRemoteFileSize(string URL)
        {

            try
            {
                WebClient wc = new WebClient();
                wc.OpenRead(URL);
                int size = Convert.ToInt32(wc.ResponseHeaders["Content-Length"]);
                wc.Dispose();
                return size;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// A cancelled or failed download shows the error text, or a generic message when there is
        /// none, and closes the form without running anything.
        /// </summary>
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled || e.Error != null)
            {
                MessageBox.Show(e.Error != null ? e.Error.Message : "خطایی در دانلود خودکار رخ داده است.", "پیام",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RightAlign);
                CloseFrm();
                return;
            }
            Update();

        }

        /// <summary>
        /// This private Update hides Control.Update, so calls to Update in this form run the
        /// installer instead of repainting. The installer is started without waiting for it to
        /// finish.
        /// </summary>
        private void Update()
        {
            Process.Start(Path.Combine(Application.StartupPath, "DotNetFramework4.8.exe"));
            MessageBox.Show("لطفا پس از نصب برنامه را مجددا اجرا نمایید", "پیام",
                MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                MessageBoxOptions.RightAlign);
            CloseFrm();
        }
        /// <summary>
        /// Re-invokes itself on the UI thread when reached from another thread.
        /// </summary>
        private void CloseFrm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(CloseFrm));
                return;
            }
            Close();
        }
        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            SetPrg(e.ProgressPercentage);
        }

        /// <summary>
        /// Marshals to the progress bar's thread when needed; any exception is ignored, so a late
        /// progress event cannot surface an error.
        /// </summary>
        private void SetPrg(int p)
        {
            try
            {
                if (PrgProg.InvokeRequired)
                {
                    PrgProg.Invoke(new MethodInvoker(()=> { SetPrg(p); }));
                }
                else
                {
                    PrgProg.Value = p;
                }

            }
            catch
            {
            }
            
        }
    }
}
