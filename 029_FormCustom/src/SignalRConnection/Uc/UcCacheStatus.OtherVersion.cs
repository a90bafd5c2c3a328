/*
 * A small WinForms indicator that shows one cache's connection state, chosen by a context GUID, as
 * an icon with a tooltip. Setting ContextGuid starts an async loop that polls ClsCache until the
 * cache exists, subscribes to its logged-in, connected and disconnected events, and paints the
 * current login state once. Every status path ends in CreateMessageAsync, which waits for a window
 * handle and applies the tooltip and image on the UI thread through BeginInvoke. It gives up after
 * 60 seconds, on cancellation or on disposal. Dispose looks the cache up by the same GUID and
 * removes the three handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using Serilog;
using FormCustom.Properties;

namespace FormCustom.SignalRConnection.Uc {

	public class UcCacheStatus : UserControl, IHasContext {
		/// <summary>
		/// Set first thing in Dispose, so IsDisposed reports true at once and stops pending loops
		/// and queued UI updates.
		/// </summary>
		private bool _isDispose;
		private bool _isEventHandlerCreate;
		private string _contextGuid;
		private ToolTip _tip;
		private IContainer components;
		private Panel panel1;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem CmDisplayStatus;
		private ToolStripMenuItem CmReConnect;
		private PictureBox btnStatus;
		/// <summary>
		/// When false, the context menu always hides the display-status item.
		/// </summary>
		public bool ShowStatusMenu { get; set; } = true;

		public UcCacheStatus() {
			InitializeComponent();
		}

		public string ContextGuid {
			get {
				return _contextGuid;
			}
			// Null or empty values are ignored, so the GUID cannot be cleared here; each non-empty
			// assignment replaces the ToolTip and runs BindingSource again.
			set {
				try {
					if (string.IsNullOrEmpty(value)) {
						return;
					}
					_contextGuid = value;
					_tip = new ToolTip();
					BindingSource();
				}
				catch (Exception ex) {
					Log.Error(ex, "");
				  
				}
			}
		}

		/// <summary>
		/// HandledCacheEventsAsync is started without being awaited, so the setter returns at once
		/// and the loop logs its own exceptions.
		/// </summary>
		private void BindingSource() {
			var line=0;
			try {

				var context = WebContextHolder.GetWebContextHolder(ContextGuid);
				line = 10;
				HandledCacheEventsAsync();
			}
			catch (Exception ex) {
				WebErrorLog.ErrorLogInstance.StartLog(ex,
					$"Line:{line}");
				
			}
		}

		private async Task HandledCacheEventsAsync() {
			try {
				// Random.Next(1000) gives a wait of 0 to 999 ms before the first lookup.
				await Task.Delay(new Random().Next(1000));
				// The loop runs until a cache is found, handles it once and breaks; it ends early
				// if the control is disposed or the GUID is empty.
				while (!IsDisposed && !string.IsNullOrEmpty(_contextGuid)) {

					var cache = ClsCache.GetCache(ContextGuid);
					if (cache == null) {
						await Task.Delay(new Random().Next(1000));
						continue;
					}
					// Continuing here re-checks the while condition, which is now false, so the
					// loop ends without subscribing.
					if (IsDisposed) {
						continue;
					}
					this._isEventHandlerCreate = true;
					cache.BufferLoggedIn += LoginExtention_OnLoginResponse;
					cache.BufferConnected += Buffer_Connected;
					cache.BufferDisconnected += Buffer_Disconnected;
					// A null login state means no login result exists yet, so the red
					// not-connected text is shown.
					var loginState = ClsCache.GetCache(ContextGuid).BufferLoginState;
					if (loginState is null) {
						Task.Run(() => CreateMessageAsync("ارتباط با سرور برقرار نیست", Resources.connection_failed, Color.Red, default));
					}
					else {
						// Only Success and unlisted statuses paint anything here; the listed
						// failure statuses are left to the ViewMessage call below.
						switch (loginState.Status) {
							case EnLoginResult.Success:
								Task.Run(() => CreateMessageAsync("ارتباط  با سرور برقرار است", Resources.connection_succsess, Color.Blue, default));
								break;
							case EnLoginResult.ClientNotInitialized:
								break;
							case EnLoginResult.ConnectionError:
								break;
							case EnLoginResult.UserNotDefined:
								break;
							case EnLoginResult.InvalidUserName:
								break;
							case EnLoginResult.UserNotRegister:
								break;
							case EnLoginResult.InvalidPassword:
								break;
							case EnLoginResult.PasswordIsEmptyOrNull:
								break;
							case EnLoginResult.UserBlocked:
								break;
							case EnLoginResult.WindowsUsersNotAllowed:
								break;
							case EnLoginResult.DatabaseExchangeFailed:
								break;
							case EnLoginResult.YouDoNotHavePermissionForCurrentSection:
								break;
							case EnLoginResult.AdministrationAccessRequired:
								break;
							case EnLoginResult.SystemIsNotAvailable:
								break;
							case EnLoginResult.SystemIsNotAvailable2:
								break;
							case EnLoginResult.DbExIsNotAvailable:
								break;
							case EnLoginResult.Failed:
								break;
							case EnLoginResult.WrongServer:
								break;
							case EnLoginResult.FailedToGenerateSingleRequest:
								break;
							case EnLoginResult.MismatchVersion:
								break;
							case EnLoginResult.WrongRegCompany:
								break;
							default:
								// Unlisted statuses show the status display name joined to the
								// server message with a dash.
								Task.Run(() => CreateMessageAsync($"{loginState.Status.GetDisplay()}-{loginState.LoginResultMessage}", Resources.connection_failed, Color.Red, default));
								break;
						}
					}
					// This paints the state a second time, so two updates may be queued; whichever
					// BeginInvoke runs last sets the final icon. A null state gives the
					// settings-disabled text.
					ViewMessage(this, ClsCache.GetCache(ContextGuid)?.BufferLoginState, default);
					break;
				}
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			   
			}
		}

		/// <summary>
		/// The handlers return a completed task at once; painting runs on the thread pool.
		/// </summary>
		private Task Buffer_Disconnected(object sender, BaseEventArgs e) {
			try {
				Task.Run(async () => await CreateMessageAsync("ارتباط با سرور برقرار نیست", Resources.connection_failed, Color.Red, default));
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			}

			return Task.CompletedTask;
		}

		private Task Buffer_Connected(object sender, BaseEventArgs e) {
			try {
				// The connection's own token is passed, so if that connection is cancelled the
				// loading message is dropped.
				Task.Run(async () => await CreateMessageAsync("شروع ارتباط با سرور", Resources.connection_loading, Color.Blue, e.Connection.cancellationToken));

			}

			catch (Exception ex) {
				Log.Error(ex, "");
			}

			return Task.CompletedTask;
		}

		private Task LoginExtention_OnLoginResponse(object sender, LoginResponseEventArgs e) {
			try {
				ViewMessage(sender, e, e.connection.cancellationToken);
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			}

			return Task.CompletedTask;
		}

		/// <summary>
		/// The linked source cancels when the caller's token does or after 60000 ms; a default
		/// token leaves only the timeout.
		/// </summary>
		private async Task CreateMessageAsync(string pMessage, Bitmap pRes, Color pColor, CancellationToken token_) {
			try {
				CancellationTokenSource token =
					CancellationTokenSource.CreateLinkedTokenSource(token_, new CancellationTokenSource(60000).Token);
				if (IsDisposed || token.IsCancellationRequested
					 || string.IsNullOrEmpty(_contextGuid)) {
					return;
				}

				// BeginInvoke needs a window handle, so this polls every 500 ms until one exists
				// or the wait is cancelled.
				while (!this.IsHandleCreated) {
					await Task.Delay(500);
					if (IsDisposed || token.IsCancellationRequested) {
						return;
					}
				}
				if (IsDisposed || token.IsCancellationRequested) {
					return;
				}

				this.BeginInvoke((Action)(() => {
					try {
						// Checked again because disposal or the timeout can happen between
						// queueing and running on the UI thread.
						if (IsDisposed || token.IsCancellationRequested) {
							return;
						}
						_tip.SetToolTip(btnStatus,
							!string.IsNullOrEmpty(pMessage) ? pMessage : "ارتباط با سرور برقرار نیست");
						this.btnStatus.Image = pRes;
					}
					catch (Exception ex) {
						Log.Error(ex, "CreateMessageAsync");
				  
					}
				}));
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			   
			}
		 
		}

		/// <summary>
		/// Maps a login result to one of four displays: a null result, the client-not-initialized
		/// text, success, or a red error. Known failures show the server's message; anything else
		/// shows a generic text.
		/// </summary>
		private void ViewMessage(object sender, LoginResponseEventArgs e, CancellationToken token) {
			try {
				if (e == null) {
					Task.Run(() => CreateMessageAsync("تنظیمات ارتباط با سرور غیر فعال است", Resources.connection_failed, Color.Red, token));
					return;
				}
				switch (e.Status) {
					case EnLoginResult.ClientNotInitialized:
						Task.Run(() => CreateMessageAsync("عدم برقراری ارتباط از سمت کلاینت", Resources.connection_failed, Color.Red, token));
						break;
					case EnLoginResult.Success:
						Task.Run(() => CreateMessageAsync("ارتباط  با سرور برقرار است", Resources.connection_succsess, Color.Blue, token));
						break;
					case EnLoginResult.WrongServer:
					case EnLoginResult.DatabaseExchangeFailed:
					case EnLoginResult.WindowsUsersNotAllowed:
					case EnLoginResult.UserBlocked:
					case EnLoginResult.PasswordIsEmptyOrNull:
					case EnLoginResult.InvalidPassword:
					case EnLoginResult.UserNotRegister:
					case EnLoginResult.UserNotDefined:
					case EnLoginResult.ConnectionError:
					case EnLoginResult.Failed:
					case EnLoginResult.YouDoNotHavePermissionForCurrentSection:
					case EnLoginResult.AdministrationAccessRequired:
					case EnLoginResult.FailedToGenerateSingleRequest:
					case EnLoginResult.SystemIsNotAvailable:
					case EnLoginResult.SystemIsNotAvailable2:
					case EnLoginResult.DbExIsNotAvailable:
						// These statuses show the server-supplied LoginResultMessage with the
						// error icon.
						Task.Run(() => CreateMessageAsync(e.LoginResultMessage, Resources.connetion_error, Color.Red, token));
						break;
					default:
						Task.Run(() => CreateMessageAsync("قطع ارتباط به دلایل نا معلوم", Resources.connection_failed, Color.Red, token));
						break;
				}
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			   
			}
		}

		/// <summary>
		/// Declared with new, so only calls through a UcCacheStatus reference see the early flag; a
		/// Control reference sees only base.IsDisposed.
		/// </summary>
		public new bool IsDisposed => _isDispose || base.IsDisposed;

		protected override void Dispose(bool disposing) {
			var line=0;
			try {
				// A repeat call returns here, so handlers are removed and base.Dispose runs only
				// once.
				if (_isDispose) {
					return;
				}
				_isDispose = true;
				if (!string.IsNullOrEmpty(ContextGuid)) {
					// Unsubscribing depends on GetCache returning the same instance that was
					// subscribed.
					var cache = ClsCache.GetCache(ContextGuid);
					if (cache != null) {
						cache.BufferLoggedIn -= LoginExtention_OnLoginResponse;
						cache.BufferDisconnected -= Buffer_Disconnected;
						cache.BufferConnected -= Buffer_Connected;
					}
				}
				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception ex) {
				WebErrorLog.ErrorLogInstance.StartLog(ex,
					$"Line:{line}");
			   
			}
		}

		private void CmReConnect_click(object sender, EventArgs e) {
			try {
				if (IsDisposed) {
					return;
				}
				// Shows the loading icon before ConnectAsync is called; the outcome then arrives
				// through the cache events.
				Task.Run(() => CreateMessageAsync("درحال برقراری ارتباط با سرور...", Resources.connection_loading, Color.Red, default));
				var cache = ClsCache.GetCache(ContextGuid);
				cache?.ConnectAsync((System.Collections.Generic.IEnumerable<ClientConfig>)null, default, false);
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			 
			}
		}

		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e) {
			try {
				if (ShowStatusMenu) {
					// Hides the display-status item when this control sits on that GUID's
					// sync-status form itself.
					CmDisplayStatus.Visible = FrmConnectionSyncStatus.GetInstance(ContextGuid) != FindForm();
				}
				else {
					CmDisplayStatus.Visible = false;
				}
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			}
		}

		private void CmDisplayStatus_Click(object sender, EventArgs e) {
			try {
				var frm = FrmConnectionSyncStatus.GetInstance(ContextGuid);
				if (frm == FindForm()) {
					// Thrown into its own catch, so the only effect is a log entry and no form is
					// shown.
					throw new Exception("FrmConnectionSyncStatus.GetInstance(ContextGuid) is parent of current!");
				}
				if (!frm.Visible) {
					frm.Show(this);
				}
				else {
					frm.BringToFront();
				}
			}
			catch (Exception ex) {
				Log.Error(ex, "");
			 
			}
		}

		/// <summary>
		/// Designer layout: a 30x27 picture box fills the panel, and both the control and the
		/// picture box use the same context menu.
		/// </summary>
		private void InitializeComponent() {
			this.panel1 = new Panel();
			this.btnStatus = new PictureBox();
			this.contextMenuStrip1 = new ContextMenuStrip();
			this.CmDisplayStatus = new ToolStripMenuItem();
			this.CmReConnect = new ToolStripMenuItem();
			this.panel1.SuspendLayout();
			((ISupportInitialize)this.btnStatus).BeginInit();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnStatus);
			this.panel1.Dock = DockStyle.Fill;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(30, 27);
			this.panel1.TabIndex = 2;
			// 
			// btnStatus
			// 
			this.btnStatus.AccessibleRole = AccessibleRole.PushButton;
			this.btnStatus.ContextMenuStrip = this.contextMenuStrip1;
			this.btnStatus.Dock = DockStyle.Fill;
			this.btnStatus.Image = Resources.connection_loading;
			this.btnStatus.Location = new Point(0, 0);
			this.btnStatus.Name = "btnStatus";
			this.btnStatus.Size = new Size(30, 27);
			this.btnStatus.SizeMode = PictureBoxSizeMode.Zoom;
			this.btnStatus.TabIndex = 3;
			this.btnStatus.TabStop = false;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
				this.CmDisplayStatus,
				this.CmReConnect});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new Size(190, 70);
			this.contextMenuStrip1.Opening += new CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// CmDisplayStatus
			// 
			this.CmDisplayStatus.Name = "CmDisplayStatus";
			this.CmDisplayStatus.Size = new Size(189, 22);
			this.CmDisplayStatus.Text = "مشاهده وضعیت سینک";
			this.CmDisplayStatus.Click += new EventHandler(this.CmDisplayStatus_Click);
			// 
			// CmReConnect
			// 
			this.CmReConnect.Name = "CmReConnect";
			this.CmReConnect.Size = new Size(189, 22);
			this.CmReConnect.Text = "تجدید ارتباط";
			this.CmReConnect.Click += new EventHandler(this.CmReConnect_click);
			// 
			// UcCacheStatus
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.ContextMenuStrip = this.contextMenuStrip1;
			this.Controls.Add(this.panel1);
			this.Name = "UcCacheStatus";
			this.Size = new Size(30, 27);
			this.panel1.ResumeLayout(false);
			((ISupportInitialize)this.btnStatus).EndInit();
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
