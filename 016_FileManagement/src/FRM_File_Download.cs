/*
 * Downloads the given URI into a temporary file, shows progress, then loads the file into Bytes
 * and closes. Load starts an asynchronous WebClient download. Progress events are converted to
 * megabytes and passed to SetProgressValues, which moves onto the UI thread when needed. On
 * completion, the form reads and deletes the temp file and closes with DialogResult OK, or with
 * Cancel if that step throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Serilog;

namespace FileManagement
{
	public class FRM_File_Download : FormCustom.Cache.CacheBaseForm
	{
		public delegate void SetProgress_Delegate(int ProgressPercentage, int bytesIn, int totalBytes);

		private Uri _uri;

		private int _ProgressPercentage;

		private bool _IsDisposed;

		private string localfilename = "";

		private IContainer components;

		private DevComponents.DotNetBar.Controls.ProgressBarX PrgsDownload;

		private Label lblCount;

		/// <summary>
		/// Holds the downloaded contents after a successful completion; set to null if starting the
		/// download throws.
		/// </summary>
		public byte[] Bytes { get; set; }

		public bool IsDisposed
		{
			get
			{
				if (!base.IsDisposed)
				{
					return _IsDisposed;
				}
				return true;
			}
		}

		public FRM_File_Download(string contextGuid, Uri uri)
			: base(contextGuid)
		{
			InitializeComponent();
			_uri = uri;
		}

		private void FRM_File_Download_Load(object sender, EventArgs e)
		{
			try
			{
				WebClient webClient = new WebClient();
				string text = Path.Combine(Application.StartupPath, "tmpdl");
				localfilename = Path.Combine(text, _uri.Segments[_uri.Segments.Length - 1]);
				if (!Directory.Exists(text))
				{
					Directory.CreateDirectory(text);
				}
				webClient.DownloadProgressChanged += Wc_DownloadProgressChanged;
				webClient.DownloadFileCompleted += Wc_DownloadFileCompleted;
				webClient.DownloadFileAsync(_uri, localfilename);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				Bytes = null;
			}
		}

		private void Wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			try
			{
				// The contents must be read before the temp file is deleted.
				Bytes = System.IO.File.ReadAllBytes(localfilename);
				System.IO.File.Delete(localfilename);
				base.DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				base.DialogResult = DialogResult.Cancel;
				Close();
			}
		}

		private void Wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			try
			{
				double received = double.Parse(e.BytesReceived.ToString());
				double total = double.Parse(e.TotalBytesToReceive.ToString());
				if (received > 0.0)
				{
					// Dividing by 1024 twice gives megabytes, and the later int cast truncates, so
					// 5,767,168 bytes (5.5 MB) shows as 5.
					received /= 1024.0;
					received /= 1024.0;
				}
				total /= 1024.0;
				total /= 1024.0;
				SetProgressValues(e.ProgressPercentage, (int)received, (int)total);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void SetProgressValues(int ProgressPercentage, int bytesIn, int totalBytes)
		{
			// A repeated percentage returns early, so the UI only changes when the value changes.
			// The field starts at 0, so a first 0% report is skipped too.
			if (ProgressPercentage == _ProgressPercentage)
			{
				return;
			}
			if (InvokeRequired)
			{
				try
				{
					// When called off the UI thread, this re-enters itself on the form's thread
					// with the same arguments.
					Invoke(new SetProgress_Delegate(SetProgressValues), new object[3] { ProgressPercentage, bytesIn, totalBytes });
					return;
				}
				catch
				{
				}
			}
			_ProgressPercentage = ProgressPercentage;
			PrgsDownload.Value = ProgressPercentage;
			lblCount.Text = bytesIn + " MB of " + totalBytes + " MB";
		}

		protected override void Dispose(bool disposing)
		{
			// The flag turns repeated Dispose calls into no-ops and backs the IsDisposed property.
			if (!_IsDisposed)
			{
				_IsDisposed = true;
				components?.Dispose();
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent()
		{
			PrgsDownload = new DevComponents.DotNetBar.Controls.ProgressBarX();
			lblCount = new System.Windows.Forms.Label();
			SuspendLayout();
			PrgsDownload.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			((DevComponents.DotNetBar.BaseItemControl)PrgsDownload).BackgroundStyle.Class = "";
			PrgsDownload.Text = "";
			PrgsDownload.Location = new System.Drawing.Point(12, 12);
			PrgsDownload.Name = "PrgsDownload";
			PrgsDownload.Size = new System.Drawing.Size(539, 23);
			PrgsDownload.TabIndex = 0;
			PrgsDownload.Text = "درحال دانلود";
			lblCount.AutoSize = true;
			lblCount.Location = new System.Drawing.Point(12, 40);
			lblCount.Name = "lblCount";
			lblCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			lblCount.Size = new System.Drawing.Size(83, 16);
			lblCount.TabIndex = 1;
			lblCount.Text = "0 Mb of 0 Mb";
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 16f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(563, 65);
			base.Controls.Add(lblCount);
			base.Controls.Add(PrgsDownload);
			Font = new System.Drawing.Font("Tahoma", 9.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			base.Name = "FRM_File_Download";
			RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			Load += FRM_File_Download_Load;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
