/*
 * Backs up a database when the program exits. On load, the form creates a backup folder on each
 * ready drive that is not a CD drive and lists those drives in a grid. It then has DataBaseAction
 * produce one backup file and copies that file into the folder on each fixed or removable drive,
 * colouring that drive's row by the outcome. FirstBackupAsync stores the produced file's path in
 * _path, which _Backup reads, so it must finish before the copy loop. Errors gather in one result;
 * if any remain, the status label turns red and the errors are shown. If the load completes, a
 * one-second timer counts down and then clicks the exit button.
 */
using BackUpDLL;
using BackUpDLL.Assistance;
using DevComponents.DotNetBar;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static WeltaTix.TextResourceManagement;
using JallaLio.AssistanceClasses;
using static JallaLio.AssistanceClasses.SqlBackUpLogMaster;
using PacketParser.Attendance;
using JallaLio;

namespace FormCustom.BackUp.Forms
{
	public class FRMExitAutoBackup : Cache.CacheBaseForm
	{
		/// <summary>
		/// Set on the first Load; a later Load sees it and closes the form with Cancel instead of
		/// backing up again.
		/// </summary>
		private bool _loaded;
		/// <summary>
		/// Set by Dispose so that repeated calls return early; IsDisposed also reads it.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// Each tick subtracts one before the button text is updated, so the button shows 20 down
		/// to 0 and clicks itself on the 21st tick, about 21 seconds at the 1000 ms interval.
		/// </summary>
		private short _count = 21;
		private string Pathspecific = "";
		/// <summary>
		/// Full path of the backup file returned by BackupDbAsync, set only when that call has no
		/// error; _Backup takes the copy's file name from it.
		/// </summary>
		private string _path;
		private string _connectionString = "";

		private ENSource _source;
		private BackUpMethod _method;

		/// <summary>
		/// Appended directly to each drive root, e.g. "D:\" plus this name, to form that drive's
		/// target folder.
		/// </summary>
		private string _autoBkPath = TextResource.DefaultBackUPFolderName;

        /// <summary>
        /// One value per form instance, passed to the backup in BackUpConfig.
        /// </summary>
        private Guid _guid = Guid.NewGuid();

		private IContainer components;
		internal Label Label1;
		internal Label LBLAddress;
		internal Label LBLBackupST;
		internal DataGridView DGrid;
		internal DataGridViewImageColumn DGPic;
		internal DataGridViewTextBoxColumn DGDrive;
		internal DataGridViewTextBoxColumn DGType;
		internal DataGridViewTextBoxColumn DGMessage;
		internal Button BTNExit;
		internal System.Windows.Forms.Timer Exit_Timer;
		internal PanelEx PanelEx1;

		/// <summary>
		/// An empty connection string or path throws before any setup. Any other failure during
		/// setup is logged and swallowed, so controls may not be created if InitAsync throws first.
		/// </summary>
		public FRMExitAutoBackup(string contextGuid, string connectionString, ENSource source, string path, BackUpMethod zipMethod = BackUpMethod.Zip, Guid? userAccGuid = null,IBackUpLog_GetUserName _interface = null, CancellationToken token = default(CancellationToken)) : base(contextGuid)
		{
			using (JaegerMonitor monitor = new JaegerMonitor())
			{
				if(string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(path))
				{
					throw new NullReferenceException("connectionString");
				}

				try
				{
					InitAsync(BackupSettingsRepo.GetInstance(contextGuid), connectionString, Guid.NewGuid(), source, EnBackUpType.BackUp, userAccGuid, _interface);
					_source = source;

					_method = zipMethod;

					InitializeComponent();

					_connectionString = connectionString;

					Pathspecific = path;
				}
				catch (Exception ex)
				{
					WebErrorLog.ErrorLogInstance.StartLog(ex);
				}
			}
		}

		/// <summary>
		/// Combines the base flag with this form's own flag, so the Load finally block skips UI
		/// updates once Dispose has run.
		/// </summary>
		public bool IsDisposed
		{
			get
			{
				return (base.IsDisposed || _isDisposed);
			}
		}

		/// <summary>
		/// Drives that are not ready, or whose folder creation throws, are logged and left out, so
		/// every returned entry has an existing folder. If GetDrives itself fails, the result is an
		/// empty list, not null.
		/// </summary>
		private List<PathInformation> CreateDirectories()
		{
			List<PathInformation> lsPathInformation = new List<PathInformation>();

			try
			{
				PathInformation info = new PathInformation();

				List<DriveInfo> lsDriveInfos = DriveInfo.GetDrives().ToList();

				foreach(var item in lsDriveInfos)
				{
					info = new PathInformation()
					{ Path = item.Name + _autoBkPath, DriveInfo = item };

					if(item.DriveType != DriveType.CDRom && item.IsReady && info.Path != "")
					{
						try
						{
						// The Compressed attribute is only requested on NTFS; other formats get a
						// plain folder.
						if(info.DriveInfo.DriveFormat == "NTFS")
						{
							Directory.CreateDirectory(info.Path).Attributes = FileAttributes.Compressed;
						}
						else
						{
							Directory.CreateDirectory(info.Path);
						}

						lsPathInformation.Add(info);
						}
						catch(Exception ex)
						{
							Log.Error(ex , "");
						}

					}

				}
			}
			catch(Exception ex)
			{
				Log.Error(ex , "");
			}

			return lsPathInformation;
		}

		/// <summary>
		/// Target is the folder plus the source file's name, e.g. _path "C:\tmp\db.bak" and path
		/// "D:\X" give "D:\X\db.bak". An existing file there returns an empty result and leaves the
		/// address label unchanged.
		/// </summary>
		private ReturnedSaveFuncInfo _Backup(string path)
		{
			ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

			try
			{
				path = path + @"\" + new FileInfo(_path).Name;

				if(File.Exists(path))
				{
					return res;
				}

				File.Copy(_path , path);

				LBLAddress.Text = path;
			}
			catch(IOException ex)
			{

				// A full disk is recognised only by this message text and becomes a text error
				// with the path. Other IO errors keep the exception itself.
				if(ex.Message.Contains("There is not enough space on the disk"))
				{
					res.AddError("فضای دیسک پر شده است.\r\n" + path);

					Log.Warning(ex, "path:{@Path}", path);
                }
				else
				{
					res.AddReturnedValue(ex);

					Log.Error(ex, "path:{@Path}", path);
                }
			}
			catch(Exception ex)
			{
				res.AddReturnedValue(ex);

				Log.Warning(ex, "path:{@Path}", path);
			}

			return res;
		}

        /// <summary>
        /// The flag is set before disposing, so a second call returns without touching components
        /// or the base again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if(_isDisposed)
                    return;

                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch(Exception ex)
            {
                Log.Error(ex , "");
            }
        }

		/// <summary>
		/// Matches rows by the path's first character, the drive letter, and updates only the first
		/// matching row. A messagst of 0 gives the accept icon and green; any other value gives the
		/// stop icon and red.
		/// </summary>
		private void SetGrid(string path , string message, short messagst)
		{
			try
			{
				if(String.IsNullOrEmpty(path))
				{
					MessageBox.Show("آدرس مسیر پشتیبان گیری خالی است");
					return;
				}

				for(int i = 0; i < DGrid.RowCount; i++)
				{
					if(DGrid[DGDrive.Index , i].Value.ToString() == path.Substring(0 , 1))
					{
						DGrid[DGPic.Index , i].Value = (messagst == 0 ? "" : "");
						DGrid[DGPic.Index , i].Value = (messagst == 0 ? Properties.Resources.accept : Properties.Resources.stop);
						DGrid[DGMessage.Index , i].Value = message;
						DGrid.Rows[i].DefaultCellStyle.BackColor = (messagst == 0 ? Color.Green : Color.Red);
						return;
					}
				}
			}
			catch(Exception ex)
			{
				Log.Error(ex , "");
			}
		}

		private async Task<ReturnedSaveFuncInfoWithValue<string>> FirstBackupAsync(string contextGuid,string version ,CancellationToken token)
		{
			ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
			
			try
			{
				var config = new BackUpConfig(version)
				{
					StartUpPath = Application.StartupPath,
					ConnectionString = _connectionString,
					Source = _source,
					Path = Pathspecific,
					Guid = _guid,
					CompressMethod = _method,
				};

				// The result returned here replaces res, so the caller sees the backup call's own
				// errors.
				res = await DataBaseAction.Instance.BackupDbAsync(config , BackupSettingsRepo.GetInstance(contextGuid), token);

				if(!res.HasError)
				{
					_path = res.value;
				}

			}
			catch(Exception ex)
			{
				Log.Error(ex , "");
			}

			return res;
		}

		/// <summary>
		/// Async void handler: exceptions are caught inside, and the line variable records the last
		/// step reached for the error log.
		/// </summary>
		private async void FRMExitAutoBackup_Load(object sender , EventArgs e)
		{
			using (JaegerMonitor monitor = new JaegerMonitor())
			{
				ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

				int line = 0;
				try
				{
					line = 1;

					if(_loaded)
					{
						line = 2;
						this.DialogResult = DialogResult.Cancel;
						Close();
						return;
					}

					_loaded = true;

					line = 10;

					// Cancelling the connection dialog returns before any drive work, so the exit
					// timer never starts.
					if (string.IsNullOrEmpty(_connectionString))
					{
						line = 12;
						FrmSetConnectionString frm = new FrmSetConnectionString(ContextGuid, _source, "");

						Utilities.CheckVisibility(this);

				
						frm.ShowDialog(this);
						line = 15;
						if(frm.DialogResult == DialogResult.OK)
						{
							_connectionString = frm.ConnectionString;
						}

						line = 20;
						if(frm.DialogResult == DialogResult.Cancel)
						{
							return;
						}
					}

					line = 25;
					List<PathInformation> lsPathInformation = CreateDirectories();

					if(lsPathInformation == null)
					{
						line = 40;
						this.DialogResult = DialogResult.Cancel;
						Close();
						return;
					}

					line = 45;
					
					foreach(var item in lsPathInformation)
					{
						line = 50;

						string s = "";

						switch(item.DriveInfo.DriveType)
						{
							case DriveType.CDRom:
								s = "سی دی درایو";
								break;
							case DriveType.Fixed:
								s = "هارد";
								break;
							case DriveType.NoRootDirectory:
								s = "غیر ریشه";
								break;
							case DriveType.Ram:
								s = "رم";
								break;
							case DriveType.Removable:
								s = "حافظه جانبی";
								break;
							case DriveType.Unknown:
								s = "نامشخص";
								break;
							case DriveType.Network:
								s = "شبکه";
								break;
							default:
								s = "نامعلوم";
								break;
						}

						line = 70;
						// Rows are added in list order. Network and RAM drives get rows too, but
						// only fixed and removable drives are copied below, so other rows keep the
						// waiting state.
						if(item.DriveInfo.DriveType != DriveType.CDRom)
						{
							line = 71;
							DGrid.Rows.Add();
							DGrid[DGDrive.Index , DGrid.RowCount - 1].Value = item.Path.Substring(0 , 1);
							DGrid[DGMessage.Index , DGrid.RowCount - 1].Value = "کمی صبر کنید ...";
							DGrid[DGType.Index , DGrid.RowCount - 1].Value = s;

							line = 75;
							DGrid[DGPic.Index,DGrid.RowCount - 1].Value = FormCustom.Properties.Resources.wait_Small_JPG;
						}
					
					}

					line = 80;
					// A failure here opens a non-modal error form and the copy loop still runs;
					// _path then keeps whatever it held before.
					var a = await FirstBackupAsync(ContextGuid, Application.ProductVersion ,default(CancellationToken));
					if(a.HasError)
					{
						FrmShowErrorMessage frm = new FrmShowErrorMessage(ContextGuid, a, "خطای پشتیبان گیری در محل اجرای برنامه" , MessageBoxButtons.OK , false , LanguageTypes.Turkish);
						frm.Show();
					}

					foreach(var item in lsPathInformation)
					{
						line = 101;

						if(item.DriveInfo.DriveType == DriveType.Removable || item.DriveInfo.DriveType == DriveType.Fixed)
						{
							try
							{
								line = 103;

								// ret collects the results from every drive; this drive's own
								// result decides its row.
								var driveRet = _Backup(item.Path);
								// Adding each drive's result to ret lets the finally block show
								// the failures of all drives together.
								ret.AddReturnedValue(driveRet);

								if(driveRet.HasError)
								{
									SetGrid(item.Path , "پشتیبان با شکست مواجه شد" , 1);
									continue;
								}

								// Turned green on each success; the finally block switches it to
								// red if any drive or step recorded an error.
								LBLBackupST.Text = "با موفقیت انجام شد";
								LBLBackupST.ForeColor = System.Drawing.Color.LimeGreen;

								line = 110;
								SetGrid(item.Path, "پشتیبان با موفقیت انجام شد" , 0);                              
							}
							catch(Exception ex)
							{
								SetGrid(item.Path , "پشتیبان با شکست مواجه شد" + ex.Message , 1);

								ret.AddReturnedValue(ex);

								WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line:{0}", line));
							}
						}						
					}

					// Reached only if nothing above threw, so an outer exception leaves the exit
					// button disabled.
					Exit_Timer.Enabled = true;
				}
				catch(Exception ex)
				{
					ret.AddReturnedValue(ex);

					WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("line:{0}", line));
				}
				finally
				{
					// Skipped after disposal so that no disposed label is touched.
					if(!IsDisposed && ret.HasError)
					{
						LBLBackupST.Text = "با شکست مواجه شد";
						LBLBackupST.ForeColor = System.Drawing.Color.Red;

						await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در تهیه نسخه پشتیبان");
					}
				}
			}
		}

		private void Exit_Timer_Tick(object sender , EventArgs e)
		{
			try
			{
				// The button starts disabled and becomes usable on the first tick.
				BTNExit.Enabled = true;
				_count -= 1;

				BTNExit.Text = "خروج(" + _count.ToString() + ")";
				if(_count == 0)
				{
					BTNExit.PerformClick();
					Exit_Timer.Enabled = false;
				}
			}
			catch(Exception ex)
			{
				Log.Error(ex , "");
			}
		}

		private void BTNExit_Click(object sender , EventArgs e)
		{
			// Also reached by PerformClick when the countdown hits zero; the button's Cancel
			// DialogResult becomes the form's result.
			Close();
		}

		/// <summary>
		/// Builds a fixed 747×390 borderless right-to-left layout and wires the Load, Tick and
		/// Click handlers that drive the flow above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Label1 = new System.Windows.Forms.Label();
			this.LBLAddress = new System.Windows.Forms.Label();
			this.LBLBackupST = new System.Windows.Forms.Label();
			this.DGrid = new System.Windows.Forms.DataGridView();
			this.DGPic = new System.Windows.Forms.DataGridViewImageColumn();
			this.DGDrive = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DGType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DGMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.BTNExit = new System.Windows.Forms.Button();
			this.Exit_Timer = new System.Windows.Forms.Timer(this.components);
			this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
			((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
			this.PanelEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// Label1
			// 
			this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.Label1.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.Label1.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.Label1.Location = new System.Drawing.Point(17, 5);
			this.Label1.Name = "Label1";
			this.Label1.Size = new System.Drawing.Size(718, 58);
			this.Label1.TabIndex = 0;
			this.Label1.Text = "برنامه در حال تهیه نسخه پشتیبان است\r\nلطفا کمی صبر کنید\r\n";
			// 
			// LBLAddress
			// 
			this.LBLAddress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.LBLAddress.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.LBLAddress.ForeColor = System.Drawing.Color.Crimson;
			this.LBLAddress.Location = new System.Drawing.Point(12, 72);
			this.LBLAddress.Name = "LBLAddress";
			this.LBLAddress.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.LBLAddress.Size = new System.Drawing.Size(723, 27);
			this.LBLAddress.TabIndex = 1;
			this.LBLAddress.Text = "Wait .....";
			this.LBLAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// LBLBackupST
			// 
			this.LBLBackupST.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.LBLBackupST.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
			this.LBLBackupST.ForeColor = System.Drawing.Color.Blue;
			this.LBLBackupST.Location = new System.Drawing.Point(17, 99);
			this.LBLBackupST.Name = "LBLBackupST";
			this.LBLBackupST.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.LBLBackupST.Size = new System.Drawing.Size(713, 33);
			this.LBLBackupST.TabIndex = 2;
			this.LBLBackupST.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DGrid
			// 
			this.DGrid.AllowUserToAddRows = false;
			this.DGrid.AllowUserToDeleteRows = false;
			this.DGrid.AllowUserToResizeRows = false;
			this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.DGPic,
			this.DGDrive,
			this.DGType,
			this.DGMessage});
			this.DGrid.Location = new System.Drawing.Point(17, 135);
			this.DGrid.MultiSelect = false;
			this.DGrid.Name = "DGrid";
			this.DGrid.ReadOnly = true;
			this.DGrid.RowHeadersVisible = false;
			this.DGrid.RowTemplate.Height = 30;
			this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.DGrid.Size = new System.Drawing.Size(718, 207);
			this.DGrid.TabIndex = 6;
			// 
			// DGPic
			// 
			this.DGPic.HeaderText = "";
			this.DGPic.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Stretch;
			this.DGPic.Name = "DGPic";
			this.DGPic.ReadOnly = true;
			this.DGPic.Width = 30;
			// 
			// DGDrive
			// 
			this.DGDrive.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.DGDrive.HeaderText = "درایو";
			this.DGDrive.Name = "DGDrive";
			this.DGDrive.ReadOnly = true;
			this.DGDrive.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.DGDrive.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.DGDrive.Width = 36;
			// 
			// DGType
			// 
			this.DGType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
			this.DGType.HeaderText = "نوع";
			this.DGType.Name = "DGType";
			this.DGType.ReadOnly = true;
			this.DGType.Width = 49;
			// 
			// DGMessage
			// 
			this.DGMessage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.DGMessage.HeaderText = "پیغام";
			this.DGMessage.Name = "DGMessage";
			this.DGMessage.ReadOnly = true;
			// 
			// BTNExit
			// 
			this.BTNExit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.BTNExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BTNExit.Enabled = false;
			this.BTNExit.Location = new System.Drawing.Point(22, 348);
			this.BTNExit.Name = "BTNExit";
			this.BTNExit.Size = new System.Drawing.Size(713, 30);
			this.BTNExit.TabIndex = 7;
			this.BTNExit.Text = "خروج";
			this.BTNExit.UseVisualStyleBackColor = true;
			this.BTNExit.Click += new System.EventHandler(this.BTNExit_Click);
			// 
			// Exit_Timer
			// 
			this.Exit_Timer.Interval = 1000;
			this.Exit_Timer.Tick += new System.EventHandler(this.Exit_Timer_Tick);
			// 
			// PanelEx1
			// 
			this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.PanelEx1.Controls.Add(this.BTNExit);
			this.PanelEx1.Controls.Add(this.DGrid);
			this.PanelEx1.Controls.Add(this.Label1);
			this.PanelEx1.Controls.Add(this.LBLAddress);
			this.PanelEx1.Controls.Add(this.LBLBackupST);
			this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.PanelEx1.Location = new System.Drawing.Point(0, 0);
			this.PanelEx1.Name = "PanelEx1";
			this.PanelEx1.Size = new System.Drawing.Size(747, 390);
			this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.PanelEx1.Style.GradientAngle = 90;
			this.PanelEx1.TabIndex = 8;
			// 
			// FRMExitAutoBackup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(747, 390);
			this.Controls.Add(this.PanelEx1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(747, 390);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(747, 390);
			this.Name = "FRMExitAutoBackup";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FRMExitAutoBackup";
			this.Load += new System.EventHandler(this.FRMExitAutoBackup_Load);
			((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
			this.PanelEx1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
