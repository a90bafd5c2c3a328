using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.UC;

namespace AccountingUi.SarNakh
{
	public class frmSarNakh : FormCustom.AccountingBaseForm
	{
		private bool _isDisposed = false;
		public new bool IsDisposed => base.IsDisposed || this._isDisposed;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public EntityCache.Business.Global.Tasks.SarNakhBusiness CurrentObject { get; private set; }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (this._isDisposed) return;
				this._isDisposed = true;
				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private async System.Threading.Tasks.Task SetDataAsync(System.Threading.CancellationToken token = default)
		{
			try
			{
				_ = System.Threading.Tasks.Task.Run(() => LoadIntroductionAsync(token));

				if (this.IsDisposed || token.IsCancellationRequested) return;
				while (!this.IsHandleCreated)
				{
					await System.Threading.Tasks.Task.Delay(100);
					if (this.IsDisposed || token.IsCancellationRequested) return;
				}

				if (this.IsDisposed || token.IsCancellationRequested) return;
				this.BeginInvoke(new Action(() =>
				{
					if (this.IsDisposed || token.IsCancellationRequested) return;
					try
					{
						this.txtName.Text = this.CurrentObject?.FullName ?? "";
						this.txtDescription.Text = this.CurrentObject?.Description ?? "";
						this.txtCompany.Text = this.CurrentObject?.Company ?? "";

						if (this.CurrentObject?.LocationList?.Any() == true)
							foreach (var loc in this.CurrentObject.LocationList.OrderBy(q => q.Ordinal).ToList())
							{
								var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhLocation
								{
									Width = this.picAddLocation.Width
								};
								_ = System.Threading.Tasks.Task.Run(() =>
									uc.InitAsync(this.ContextGuid, loc));
								uc.OnDeleteRequest += Uc_OnDeleteRequest;
								this.pnlLocation.Controls.Add(uc);
							}
						else
						{
							var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhLocation
							{
								Width = this.picAddLocation.Width
							};
							_ = System.Threading.Tasks.Task.Run(() =>
								uc.InitAsync(this.ContextGuid));
							uc.OnDeleteRequest += Uc_OnDeleteRequest;
							this.pnlLocation.Controls.Add(uc);
						}

						if (this.CurrentObject?.NumbersList?.Any() == true)
							foreach (var loc in this.CurrentObject.NumbersList.OrderBy(q => q.Title).ToList())
							{
								var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhNumber
								{
									Width = this.picAddNumber.Width
								};
								_ = System.Threading.Tasks.Task.Run(() =>
									uc.InitAsync(this.ContextGuid, loc));
								uc.OnDeleteRequest += this.UcNumber_OnDeleteRequest;
								this.pnlNumber.Controls.Add(uc);
							}
						else
						{
							var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhNumber
							{
								Width = this.picAddNumber.Width
							};
							_ = System.Threading.Tasks.Task.Run(() =>
								uc.InitAsync(this.ContextGuid));
							uc.OnDeleteRequest += this.UcNumber_OnDeleteRequest;
							this.pnlNumber.Controls.Add(uc);
						}


					}
					catch (Exception ex)
					{
						Serilog.Log.Error(ex, "");
					}
				}));

			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
		private async System.Threading.Tasks.Task LoadIntroductionAsync(System.Threading.CancellationToken token)
		{
			try
			{
				EntityCache.Business.Global.IntroductionMethodBusiness into = null;
				if (this.CurrentObject?.IntroductionGuid != null &&
					this.CurrentObject.IntroductionGuid != Guid.Empty)
					into = await EntityCache.Business.Global.IntroductionMethodBusiness.GetAsync(this.ContextGuid,
						this.CurrentObject.IntroductionGuid.Value, token);


				if (this.IsDisposed || token.IsCancellationRequested) return;
				while (!this.IsHandleCreated)
				{
					await System.Threading.Tasks.Task.Delay(100);
					if (this.IsDisposed || token.IsCancellationRequested) return;
				}

				if (this.IsDisposed || token.IsCancellationRequested) return;
				this.BeginInvoke(new Action(() =>
				{
					if (this.IsDisposed || token.IsCancellationRequested) return;
					try
					{
						this.txtIntroduction.Text = into?.Name ?? "";
					}
					catch (Exception ex)
					{
						Serilog.Log.Error(ex, "");
					}
				}));
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}

		}
		private System.Threading.Tasks.Task Uc_OnDeleteRequest(Guid guid)
		{
			try
			{
				if (guid == Guid.Empty) return System.Threading.Tasks.Task.CompletedTask;

				foreach (var co in this.pnlLocation.Controls)
				{
					if (co is not AccountingUi.SarNakh.UserControls.UcSarNakhLocation uc) continue;
					if (uc.Guid != guid) continue;
					this.pnlLocation.Controls.Remove(uc);
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		private System.Threading.Tasks.Task UcNumber_OnDeleteRequest(Guid guid)
		{
			try
			{
				if (guid == Guid.Empty) return System.Threading.Tasks.Task.CompletedTask;

				foreach (var co in this.pnlNumber.Controls)
				{
					if (co is not AccountingUi.SarNakh.UserControls.UcSarNakhNumber uc) continue;
					if (uc.Guid != guid) continue;
					this.pnlNumber.Controls.Remove(uc);
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
			return System.Threading.Tasks.Task.CompletedTask;
		}

		public frmSarNakh(string contextGuid, EntityCache.Business.Global.Tasks.SarNakhBusiness cls) : base(contextGuid)
		{
			try
			{
				InitializeComponent();
				CurrentObject = cls;
				_ = Task.Run(() => SetDataAsync());
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}
		AccountingUi.User.UcKardexAccessList ucKardexAccessList1;

		private void lblPublicInfo_Click(object sender, EventArgs e)
		{
			try
			{
				this.pnlPublicInfo.Visible = true;
				this.pnlProductInfo.Visible = this.pnlHesabInfo.Visible = false;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void lblProductInfo_Click(object sender, EventArgs e)
		{
			try
			{
				this.pnlProductInfo.Visible = true;
				this.pnlPublicInfo.Visible = this.pnlHesabInfo.Visible = false;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void lblHesabInfo_Click(object sender, EventArgs e)
		{
			try
			{
				this.pnlHesabInfo.Visible = true;
				this.pnlProductInfo.Visible = this.pnlPublicInfo.Visible = false;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void lblPublicInfo_MouseEnter(object sender, EventArgs e)
		{
			((Label)sender).ForeColor = Color.FromArgb(65, 81, 220);
		}
		private async void btnSabt_OnClick(object sender, EventArgs e)
		{
			PacketParser.BusinessLayer.ReturnedSaveFuncInfo res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
			var saved = false;
			if (!btnSabt.Enabled) return;
			try
			{
				btnSabt.Enabled = false;

				this.CurrentObject.FullName = this.txtName.Text;
				this.CurrentObject.Description = this.txtDescription.Text;
				this.CurrentObject.Company = this.txtCompany.Text;

				foreach (var co in this.pnlLocation.Controls)
				{
					if (co is not AccountingUi.SarNakh.UserControls.UcSarNakhLocation uc) continue;
					if (string.IsNullOrEmpty(uc.Address) && string.IsNullOrEmpty(uc.City) &&
						string.IsNullOrEmpty(uc.State) && string.IsNullOrEmpty(uc.Email) && string.IsNullOrEmpty(uc.WebSite))
					{
						continue;
					}
					if (uc.Ordinal <= 0)
					{
						uc.Ordinal = this.CurrentObject.GetNextOrdinal();
					}
					var loc =
						await EntityCache.Business.Global.Tasks.SarNakhLocationBusiness.GetFactoryAsync(this.ContextGuid,
							this.CurrentObject);

					loc.Ordinal = uc.Ordinal;
					loc.Address = uc.Address;
					loc.City = uc.City;
					loc.Email = uc.Email;
					loc.State = uc.State;
					loc.WebSite = uc.WebSite;
					await this.CurrentObject.AddDetailLocationListAsync(loc);
				}

				foreach (var co in this.pnlNumber.Controls)
				{
					if (co is not AccountingUi.SarNakh.UserControls.UcSarNakhNumber uc) continue;
					if (string.IsNullOrEmpty(uc.Number)) continue;
					var loc =
						await EntityCache.Business.Global.Tasks.SarNakhNumbersBusiness.GetFactoryAsync(this.ContextGuid,
							this.CurrentObject);

					loc.Number = uc.Number;
					loc.Title = uc.Title;
					await this.CurrentObject.AddDetailNumbersListAsync(loc);
				}

				if (this.CurrentObject.ChangeStatus == PacketParser.Entities.EntityChangeSt.Old)
				{
					var mesagtitre = PacketParser.Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");
					FormCustom.FrmShowErrorMessage frcError = new FormCustom.FrmShowErrorMessage(this.ContextGuid, mesagtitre, PacketParser.Utilities.GetTranslate("هشدار سیستم"),
						MessageBoxButtons.YesNo, true);
					if (frcError.ShowDialog(this) != DialogResult.Yes) return;
				}


				res.AddReturnedValue(await this.CurrentObject.SaveAsync());
				saved = true;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				res.AddReturnedValue(ex);
			}
			finally
			{
				this.btnSabt.Enabled = true;
				if (res.HasError && !this.IsDisposed)
					await this.ShowReturnedSavedFuncInfoAsync(res);
				if (!this.IsDisposed && !res.HasError && saved)
				{
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
			}
		}

		#region Key

		private void frmUserNew_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Escape)
				{
					this.Close();
				}

				if (e.KeyCode == Keys.F5)
				{
					this.btnSabt.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		#endregion

		private void btn_cancel_OnClick(object sender, EventArgs e)
		{
			try
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void frmUserNew_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.Dispose(true);
		}

		System.Threading.CancellationTokenSource _introToken;

		private void lblPublicInfo_MouseLeave(object sender, EventArgs e)
		{
			((Label)sender).ForeColor = Color.FromArgb(98, 116, 125);
		}

		private async void btnIntroduction_OnClick(object sender, EventArgs e)
		{
			try
			{
				var frm = new FormCustom.IntroductionMethod.frmIntroductionMethod(this.ContextGuid,
					AccountingDal.Settings.ApllicationSettings.APPSettings.Font,
					AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
				if (await frm.ShowAsync(this) != DialogResult.OK) return;
				this.CurrentObject.IntroductionGuid = frm.Current.Guid;
				this._introToken?.Cancel();
				this._introToken = new System.Threading.CancellationTokenSource(60000);
				var token = this._introToken.Token;
				var t = Task.Run(() => LoadIntroductionAsync(token));

			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void picRemoveIntroduction_Click(object sender, EventArgs e)
		{
			try
			{
				this.CurrentObject.IntroductionGuid = null;
				this.txtIntroduction.Text = "";
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void picAddLocation_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhLocation
				{
					Width = this.picAddLocation.Width
				};
				_ = System.Threading.Tasks.Task.Run(() => uc.InitAsync(this.ContextGuid));
				uc.OnDeleteRequest += Uc_OnDeleteRequest;
				this.pnlLocation.Controls.Add(uc);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void picAddNumber_Click(object sender, EventArgs e)
		{
			try
			{
				var uc = new AccountingUi.SarNakh.UserControls.UcSarNakhNumber
				{
					Width = this.picAddNumber.Width
				};
				_ = System.Threading.Tasks.Task.Run(() => uc.InitAsync(this.ContextGuid));
				uc.OnDeleteRequest += this.UcNumber_OnDeleteRequest;
				this.pnlNumber.Controls.Add(uc);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		#region Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSarNakh));
			this.panel3 = new System.Windows.Forms.Panel();
			this.pictureBox9 = new System.Windows.Forms.PictureBox();
			this.pictureBox8 = new System.Windows.Forms.PictureBox();
			this.pictureBoxDropDone = new System.Windows.Forms.PictureBox();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.lblPublicInfo = new System.Windows.Forms.Label();
			this.lblLocationInfo = new System.Windows.Forms.Label();
			this.lblNumberInfo = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.pnlPublicInfo = new System.Windows.Forms.Panel();
			this.label8 = new System.Windows.Forms.Label();
			this.txtIntroduction = new System.Windows.Forms.TextBox();
			this.btnIntroduction = new FormCustom.UC.UcButtons();
			this.picRemoveIntroduction = new System.Windows.Forms.PictureBox();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.Label4 = new System.Windows.Forms.Label();
			this.txtCompany = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.Label1 = new System.Windows.Forms.Label();
			this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
			this.pnlProductInfo = new System.Windows.Forms.Panel();
			this.pnlLocation = new System.Windows.Forms.FlowLayoutPanel();
			this.picAddLocation = new System.Windows.Forms.PictureBox();
			this.ucKardexAccessList1 = new AccountingUi.User.UcKardexAccessList();
			this.pnlHesabInfo = new System.Windows.Forms.Panel();
			this.pnlNumber = new System.Windows.Forms.FlowLayoutPanel();
			this.picAddNumber = new System.Windows.Forms.PictureBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnSabt = new FormCustom.UC.UcButtons();
			this.btn_cancel = new FormCustom.UC.UcButtons();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.pnlPublicInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRemoveIntroduction)).BeginInit();
			this.pnlProductInfo.SuspendLayout();
			this.pnlLocation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picAddLocation)).BeginInit();
			this.pnlHesabInfo.SuspendLayout();
			this.pnlNumber.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picAddNumber)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel3
			// 
			this.panel3.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
									| AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.panel3.BackColor = Color.Transparent;
			this.panel3.Controls.Add(this.pictureBox9);
			this.panel3.Controls.Add(this.pictureBox8);
			this.panel3.Controls.Add(this.pictureBoxDropDone);
			this.panel3.Controls.Add(this.pictureBox5);
			this.panel3.Controls.Add(this.pictureBox4);
			this.panel3.Controls.Add(this.pictureBox3);
			this.panel3.Controls.Add(this.lblPublicInfo);
			this.panel3.Controls.Add(this.lblLocationInfo);
			this.panel3.Controls.Add(this.lblNumberInfo);
			this.panel3.Location = new Point(4, 184);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(227, 365);
			this.panel3.TabIndex = 1;
			// 
			// pictureBox9
			// 
			this.pictureBox9.BackgroundImageLayout = ImageLayout.None;
			this.pictureBox9.Cursor = Cursors.Hand;
			this.pictureBox9.Image = global::AccountingUi.Properties.Resources.Untitled_11;
			this.pictureBox9.Location = new Point(7, 113);
			this.pictureBox9.Margin = new Padding(15);
			this.pictureBox9.Name = "pictureBox9";
			this.pictureBox9.Size = new Size(17, 17);
			this.pictureBox9.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox9.TabIndex = 4;
			this.pictureBox9.TabStop = false;
			this.pictureBox9.Click += new EventHandler(this.lblHesabInfo_Click);
			// 
			// pictureBox8
			// 
			this.pictureBox8.BackgroundImageLayout = ImageLayout.None;
			this.pictureBox8.Cursor = Cursors.Hand;
			this.pictureBox8.Image = global::AccountingUi.Properties.Resources.Untitled_11;
			this.pictureBox8.Location = new Point(7, 73);
			this.pictureBox8.Margin = new Padding(15);
			this.pictureBox8.Name = "pictureBox8";
			this.pictureBox8.Size = new Size(17, 17);
			this.pictureBox8.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox8.TabIndex = 4;
			this.pictureBox8.TabStop = false;
			this.pictureBox8.Click += new EventHandler(this.lblProductInfo_Click);
			// 
			// pictureBoxDropDone
			// 
			this.pictureBoxDropDone.BackgroundImageLayout = ImageLayout.None;
			this.pictureBoxDropDone.Cursor = Cursors.Hand;
			this.pictureBoxDropDone.Image = global::AccountingUi.Properties.Resources.Untitled_11;
			this.pictureBoxDropDone.Location = new Point(7, 32);
			this.pictureBoxDropDone.Margin = new Padding(15);
			this.pictureBoxDropDone.Name = "pictureBoxDropDone";
			this.pictureBoxDropDone.Size = new Size(17, 17);
			this.pictureBoxDropDone.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBoxDropDone.TabIndex = 3;
			this.pictureBoxDropDone.TabStop = false;
			this.pictureBoxDropDone.Click += new EventHandler(this.lblPublicInfo_Click);
			// 
			// pictureBox5
			// 
			this.pictureBox5.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.pictureBox5.Cursor = Cursors.Hand;
			this.pictureBox5.Image = global::AccountingUi.Properties.Resources.Tell;
			this.pictureBox5.Location = new Point(182, 100);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new Size(31, 40);
			this.pictureBox5.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox5.TabIndex = 1;
			this.pictureBox5.TabStop = false;
			this.pictureBox5.Click += new EventHandler(this.lblHesabInfo_Click);
			// 
			// pictureBox4
			// 
			this.pictureBox4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.pictureBox4.Cursor = Cursors.Hand;
			this.pictureBox4.Image = global::AccountingUi.Properties.Resources.Loacation;
			this.pictureBox4.Location = new Point(182, 60);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new Size(31, 40);
			this.pictureBox4.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox4.TabIndex = 1;
			this.pictureBox4.TabStop = false;
			this.pictureBox4.Click += new EventHandler(this.lblProductInfo_Click);
			// 
			// pictureBox3
			// 
			this.pictureBox3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.pictureBox3.Cursor = Cursors.Hand;
			this.pictureBox3.Image = global::AccountingUi.Properties.Resources.PublicInfoAccess;
			this.pictureBox3.Location = new Point(182, 20);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new Size(31, 40);
			this.pictureBox3.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox3.TabIndex = 1;
			this.pictureBox3.TabStop = false;
			this.pictureBox3.Click += new EventHandler(this.lblPublicInfo_Click);
			// 
			// lblPublicInfo
			// 
			this.lblPublicInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.lblPublicInfo.Cursor = Cursors.Hand;
			this.lblPublicInfo.Font = new Font("B Yekan", 12.25F, FontStyle.Bold);
			this.lblPublicInfo.ForeColor = Color.FromArgb(98, 116, 125);
			this.lblPublicInfo.Location = new Point(22, 29);
			this.lblPublicInfo.Name = "lblPublicInfo";
			this.lblPublicInfo.Size = new Size(154, 26);
			this.lblPublicInfo.TabIndex = 0;
			this.lblPublicInfo.Text = "[مشخصـات عمومی]";
			this.lblPublicInfo.TextAlign = ContentAlignment.MiddleLeft;
			this.lblPublicInfo.Click += new EventHandler(this.lblPublicInfo_Click);
			this.lblPublicInfo.MouseEnter += new EventHandler(this.lblPublicInfo_MouseEnter);
			this.lblPublicInfo.MouseLeave += new EventHandler(this.lblPublicInfo_MouseLeave);
			// 
			// lblLocationInfo
			// 
			this.lblLocationInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.lblLocationInfo.Cursor = Cursors.Hand;
			this.lblLocationInfo.Font = new Font("B Yekan", 12.25F, FontStyle.Bold);
			this.lblLocationInfo.ForeColor = Color.FromArgb(98, 116, 125);
			this.lblLocationInfo.Location = new Point(22, 70);
			this.lblLocationInfo.Name = "lblLocationInfo";
			this.lblLocationInfo.Size = new Size(154, 26);
			this.lblLocationInfo.TabIndex = 0;
			this.lblLocationInfo.Text = "[مشخصات ارتباطی]";
			this.lblLocationInfo.TextAlign = ContentAlignment.MiddleLeft;
			this.lblLocationInfo.Click += new EventHandler(this.lblProductInfo_Click);
			this.lblLocationInfo.MouseEnter += new EventHandler(this.lblPublicInfo_MouseEnter);
			this.lblLocationInfo.MouseLeave += new EventHandler(this.lblPublicInfo_MouseLeave);
			// 
			// lblNumberInfo
			// 
			this.lblNumberInfo.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.lblNumberInfo.Cursor = Cursors.Hand;
			this.lblNumberInfo.Font = new Font("B Yekan", 12.25F, FontStyle.Bold);
			this.lblNumberInfo.ForeColor = Color.FromArgb(98, 116, 125);
			this.lblNumberInfo.Location = new Point(22, 109);
			this.lblNumberInfo.Name = "lblNumberInfo";
			this.lblNumberInfo.Size = new Size(154, 26);
			this.lblNumberInfo.TabIndex = 0;
			this.lblNumberInfo.Text = "[تلفن های تماس]";
			this.lblNumberInfo.TextAlign = ContentAlignment.MiddleLeft;
			this.lblNumberInfo.Click += new EventHandler(this.lblHesabInfo_Click);
			this.lblNumberInfo.MouseEnter += new EventHandler(this.lblPublicInfo_MouseEnter);
			this.lblNumberInfo.MouseLeave += new EventHandler(this.lblPublicInfo_MouseLeave);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.pictureBox1.BackColor = Color.Transparent;
			this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Logo55;
			this.pictureBox1.Location = new Point(4, 44);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(226, 88);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.pnlPublicInfo);
			this.flowLayoutPanel1.Controls.Add(this.pnlProductInfo);
			this.flowLayoutPanel1.Controls.Add(this.pnlHesabInfo);
			this.flowLayoutPanel1.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new Point(3, 4);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(538, 511);
			this.flowLayoutPanel1.TabIndex = 0;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// pnlPublicInfo
			// 
			this.pnlPublicInfo.Controls.Add(this.label8);
			this.pnlPublicInfo.Controls.Add(this.txtIntroduction);
			this.pnlPublicInfo.Controls.Add(this.btnIntroduction);
			this.pnlPublicInfo.Controls.Add(this.picRemoveIntroduction);
			this.pnlPublicInfo.Controls.Add(this.txtDescription);
			this.pnlPublicInfo.Controls.Add(this.Label4);
			this.pnlPublicInfo.Controls.Add(this.txtCompany);
			this.pnlPublicInfo.Controls.Add(this.label2);
			this.pnlPublicInfo.Controls.Add(this.txtName);
			this.pnlPublicInfo.Controls.Add(this.Label1);
			this.pnlPublicInfo.Controls.Add(this.ucGroupBox1);
			this.pnlPublicInfo.Location = new Point(6, 3);
			this.pnlPublicInfo.Name = "pnlPublicInfo";
			this.pnlPublicInfo.Size = new Size(512, 498);
			this.pnlPublicInfo.TabIndex = 0;
			// 
			// label8
			// 
			this.label8.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label8.AutoSize = true;
			this.label8.BackColor = Color.FromArgb(249, 250, 255);
			this.label8.Font = new Font("B Yekan", 9.75F);
			this.label8.ForeColor = Color.FromArgb(98, 116, 125);
			this.label8.Location = new Point(420, 110);
			this.label8.Name = "label8";
			this.label8.Size = new Size(80, 20);
			this.label8.TabIndex = 107;
			this.label8.Text = "[نحوه آشنایی:]";
			this.label8.TextAlign = ContentAlignment.MiddleRight;
			// 
			// txtIntroduction
			// 
			this.txtIntroduction.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.txtIntroduction.Enabled = false;
			this.txtIntroduction.Font = new Font("B Yekan", 9.75F);
			this.txtIntroduction.Location = new Point(89, 107);
			this.txtIntroduction.Name = "txtIntroduction";
			this.txtIntroduction.Size = new Size(294, 27);
			this.txtIntroduction.TabIndex = 106;
			// 
			// btnIntroduction
			// 
			this.btnIntroduction.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.btnIntroduction.BackColor = Color.Transparent;
			this.btnIntroduction.CornerType = EnButtonCornerType.Right;
			this.btnIntroduction.Cursor = Cursors.Hand;
			this.btnIntroduction.DisplayText = "...";
			this.btnIntroduction.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnIntroduction.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnIntroduction.IsShowMoreDetails = true;
			this.btnIntroduction.Location = new Point(53, 107);
			this.btnIntroduction.Margin = new Padding(4, 5, 4, 5);
			this.btnIntroduction.Name = "btnIntroduction";
			this.btnIntroduction.RightToLeft = RightToLeft.Yes;
			this.btnIntroduction.Size = new Size(29, 26);
			this.btnIntroduction.TabIndex = 108;
			this.btnIntroduction.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnIntroduction.Type = EnButtonType.Save;
			this.btnIntroduction.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnIntroduction_OnClick);
			// 
			// picRemoveIntroduction
			// 
			this.picRemoveIntroduction.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.picRemoveIntroduction.Cursor = Cursors.Hand;
			this.picRemoveIntroduction.Image = global::AccountingUi.Properties.Resources.delete1;
			this.picRemoveIntroduction.Location = new Point(15, 107);
			this.picRemoveIntroduction.Name = "picRemoveIntroduction";
			this.picRemoveIntroduction.Size = new Size(30, 26);
			this.picRemoveIntroduction.SizeMode = PictureBoxSizeMode.Zoom;
			this.picRemoveIntroduction.TabIndex = 109;
			this.picRemoveIntroduction.TabStop = false;
			this.picRemoveIntroduction.Click += new EventHandler(this.picRemoveIntroduction_Click);
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.txtDescription.Font = new Font("B Yekan", 9.75F);
			this.txtDescription.Location = new Point(15, 142);
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.ScrollBars = ScrollBars.Vertical;
			this.txtDescription.Size = new Size(368, 338);
			this.txtDescription.TabIndex = 3;
			// 
			// Label4
			// 
			this.Label4.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.Label4.BackColor = Color.FromArgb(249, 250, 255);
			this.Label4.Font = new Font("B Yekan", 9.75F);
			this.Label4.ForeColor = Color.FromArgb(98, 116, 125);
			this.Label4.Location = new Point(389, 142);
			this.Label4.Name = "Label4";
			this.Label4.Size = new Size(109, 21);
			this.Label4.TabIndex = 10;
			this.Label4.Text = "[توضیحات :]";
			this.Label4.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtCompany
			// 
			this.txtCompany.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.txtCompany.Font = new Font("B Yekan", 9.75F);
			this.txtCompany.Location = new Point(15, 74);
			this.txtCompany.Name = "txtCompany";
			this.txtCompany.Size = new Size(368, 27);
			this.txtCompany.TabIndex = 2;
			// 
			// label2
			// 
			this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.label2.BackColor = Color.FromArgb(249, 250, 255);
			this.label2.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.label2.ForeColor = Color.FromArgb(98, 116, 125);
			this.label2.Location = new Point(389, 77);
			this.label2.Name = "label2";
			this.label2.Size = new Size(112, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "[نام شرکت:]";
			this.label2.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// txtName
			// 
			this.txtName.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
									| AnchorStyles.Right)));
			this.txtName.Font = new Font("B Yekan", 9.75F);
			this.txtName.Location = new Point(15, 41);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(368, 27);
			this.txtName.TabIndex = 1;
			// 
			// Label1
			// 
			this.Label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.Label1.BackColor = Color.FromArgb(249, 250, 255);
			this.Label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.Label1.ForeColor = Color.FromArgb(98, 116, 125);
			this.Label1.Location = new Point(389, 44);
			this.Label1.Name = "Label1";
			this.Label1.Size = new Size(112, 21);
			this.Label1.TabIndex = 2;
			this.Label1.Text = "[نام و نام خانوادگی:]";
			this.Label1.TextAlign = ContentAlignment.MiddleLeft;
			// 
			// ucGroupBox1
			// 
			this.ucGroupBox1.BackColor = Color.Transparent;
			this.ucGroupBox1.DisplayFont = new Font("B Yekan", 12.25F);
			this.ucGroupBox1.Dock = DockStyle.Fill;
			this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.ucGroupBox1.HeadHeight = 30;
			this.ucGroupBox1.IsShowHeader = true;
			this.ucGroupBox1.Location = new Point(0, 0);
			this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
			this.ucGroupBox1.Name = "ucGroupBox1";
			this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
			this.ucGroupBox1.Size = new Size(512, 498);
			this.ucGroupBox1.TabIndex = 0;
			this.ucGroupBox1.Title = "مشخصات عمومی";
			// 
			// pnlProductInfo
			// 
			this.pnlProductInfo.Controls.Add(this.pnlLocation);
			this.pnlProductInfo.Controls.Add(this.ucKardexAccessList1);
			this.pnlProductInfo.Location = new Point(6, 507);
			this.pnlProductInfo.Name = "pnlProductInfo";
			this.pnlProductInfo.Size = new Size(512, 498);
			this.pnlProductInfo.TabIndex = 221;
			this.pnlProductInfo.Visible = false;
			// 
			// pnlLocation
			// 
			this.pnlLocation.AutoScroll = true;
			this.pnlLocation.Controls.Add(this.picAddLocation);
			this.pnlLocation.Dock = DockStyle.Fill;
			this.pnlLocation.FlowDirection = FlowDirection.TopDown;
			this.pnlLocation.Location = new Point(0, 0);
			this.pnlLocation.Name = "pnlLocation";
			this.pnlLocation.Size = new Size(512, 498);
			this.pnlLocation.TabIndex = 228;
			this.pnlLocation.WrapContents = false;
			// 
			// picAddLocation
			// 
			this.picAddLocation.Cursor = Cursors.Hand;
			this.picAddLocation.Image = global::AccountingUi.Properties.Resources.Border2;
			this.picAddLocation.Location = new Point(29, 3);
			this.picAddLocation.Name = "picAddLocation";
			this.picAddLocation.Size = new Size(480, 45);
			this.picAddLocation.SizeMode = PictureBoxSizeMode.StretchImage;
			this.picAddLocation.TabIndex = 0;
			this.picAddLocation.TabStop = false;
			this.picAddLocation.Click += new EventHandler(this.picAddLocation_Click);
			// 
			// ucKardexAccessList1
			// 
			this.ucKardexAccessList1.Font = new Font("B Yekan", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.ucKardexAccessList1.Location = new Point(15, 302);
			this.ucKardexAccessList1.Margin = new Padding(3, 4, 3, 4);
			this.ucKardexAccessList1.Name = "ucKardexAccessList1";
			this.ucKardexAccessList1.RightToLeft = RightToLeft.Yes;
			this.ucKardexAccessList1.Size = new Size(480, 192);
			this.ucKardexAccessList1.TabIndex = 28;
			// 
			// pnlHesabInfo
			// 
			this.pnlHesabInfo.Controls.Add(this.pnlNumber);
			this.pnlHesabInfo.Location = new Point(6, 1011);
			this.pnlHesabInfo.Name = "pnlHesabInfo";
			this.pnlHesabInfo.Size = new Size(512, 498);
			this.pnlHesabInfo.TabIndex = 222;
			this.pnlHesabInfo.Visible = false;
			// 
			// pnlNumber
			// 
			this.pnlNumber.AutoScroll = true;
			this.pnlNumber.Controls.Add(this.picAddNumber);
			this.pnlNumber.Dock = DockStyle.Fill;
			this.pnlNumber.FlowDirection = FlowDirection.TopDown;
			this.pnlNumber.Location = new Point(0, 0);
			this.pnlNumber.Name = "pnlNumber";
			this.pnlNumber.Size = new Size(512, 498);
			this.pnlNumber.TabIndex = 229;
			this.pnlNumber.WrapContents = false;
			// 
			// picAddNumber
			// 
			this.picAddNumber.Cursor = Cursors.Hand;
			this.picAddNumber.Image = global::AccountingUi.Properties.Resources.Border2;
			this.picAddNumber.Location = new Point(29, 3);
			this.picAddNumber.Name = "picAddNumber";
			this.picAddNumber.Size = new Size(480, 45);
			this.picAddNumber.SizeMode = PictureBoxSizeMode.StretchImage;
			this.picAddNumber.TabIndex = 0;
			this.picAddNumber.TabStop = false;
			this.picAddNumber.Click += new EventHandler(this.picAddNumber_Click);
			// 
			// panel2
			// 
			this.panel2.BackColor = Color.White;
			this.panel2.Controls.Add(this.flowLayoutPanel1);
			this.panel2.Controls.Add(this.btnSabt);
			this.panel2.Controls.Add(this.btn_cancel);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(548, 561);
			this.panel2.TabIndex = 164;
			// 
			// btnSabt
			// 
			this.btnSabt.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btnSabt.BackColor = Color.Transparent;
			this.btnSabt.CornerType = EnButtonCornerType.Centeral;
			this.btnSabt.Cursor = Cursors.Hand;
			this.btnSabt.DisplayText = "تایید (F5)";
			this.btnSabt.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnSabt.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btnSabt.IsShowMoreDetails = false;
			this.btnSabt.Location = new Point(185, 523);
			this.btnSabt.Margin = new Padding(4, 5, 4, 5);
			this.btnSabt.Name = "btnSabt";
			this.btnSabt.RightToLeft = RightToLeft.Yes;
			this.btnSabt.Size = new Size(284, 30);
			this.btnSabt.TabIndex = 2;
			this.btnSabt.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btnSabt.Type = EnButtonType.Exit;
			this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
			// 
			// btn_cancel
			// 
			this.btn_cancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			this.btn_cancel.BackColor = Color.Transparent;
			this.btn_cancel.CornerType = EnButtonCornerType.Centeral;
			this.btn_cancel.Cursor = Cursors.Hand;
			this.btn_cancel.DisplayText = "انصراف (Esc)";
			this.btn_cancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btn_cancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
			this.btn_cancel.IsShowMoreDetails = false;
			this.btn_cancel.Location = new Point(26, 523);
			this.btn_cancel.Margin = new Padding(4, 5, 4, 5);
			this.btn_cancel.Name = "btn_cancel";
			this.btn_cancel.RightToLeft = RightToLeft.Yes;
			this.btn_cancel.Size = new Size(156, 30);
			this.btn_cancel.TabIndex = 154;
			this.btn_cancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.btn_cancel.Type = EnButtonType.Save;
			this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
			// 
			// panel1
			// 
			this.panel1.BackgroundImage = global::AccountingUi.Properties.Resources._41;
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = DockStyle.Right;
			this.panel1.Location = new Point(548, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(236, 561);
			this.panel1.TabIndex = 163;
			// 
			// frmSarNakh
			// 
			this.AutoScaleDimensions = new SizeF(8F, 20F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(784, 561);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmSarNakh";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "مدیریت سرنخ های فروش";
			this.FormClosed += new FormClosedEventHandler(this.frmUserNew_FormClosed);
			this.KeyDown += new KeyEventHandler(this.frmUserNew_KeyDown);
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxDropDone)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.pnlPublicInfo.ResumeLayout(false);
			this.pnlPublicInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picRemoveIntroduction)).EndInit();
			this.pnlProductInfo.ResumeLayout(false);
			this.pnlLocation.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picAddLocation)).EndInit();
			this.pnlHesabInfo.ResumeLayout(false);
			this.pnlNumber.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picAddNumber)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.PictureBox pictureBox9;
		private System.Windows.Forms.PictureBox pictureBox8;
		private System.Windows.Forms.PictureBox pictureBoxDropDone;
		private System.Windows.Forms.PictureBox pictureBox5;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label lblPublicInfo;
		private System.Windows.Forms.Label lblLocationInfo;
		private System.Windows.Forms.Label lblNumberInfo;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Panel pnlPublicInfo;
		private System.Windows.Forms.Panel pnlProductInfo;
		private System.Windows.Forms.Panel pnlHesabInfo;
		private System.Windows.Forms.Panel panel2;
		private FormCustom.UC.UcButtons btnSabt;
		private FormCustom.UC.UcButtons btn_cancel;

		private System.Windows.Forms.Panel panel1;
		private FormCustom.UC.UcGroupBox ucGroupBox1;
		internal System.Windows.Forms.TextBox txtName;
		internal System.Windows.Forms.Label Label1;
		internal System.Windows.Forms.TextBox txtDescription;
		internal System.Windows.Forms.Label Label4;
		internal System.Windows.Forms.TextBox txtCompany;
		internal System.Windows.Forms.Label label2;
		internal System.Windows.Forms.Label label8;
		internal System.Windows.Forms.TextBox txtIntroduction;
		private FormCustom.UC.UcButtons btnIntroduction;
		internal System.Windows.Forms.PictureBox picRemoveIntroduction;
		private System.Windows.Forms.FlowLayoutPanel pnlLocation;
		private System.Windows.Forms.PictureBox picAddLocation;
		private System.Windows.Forms.FlowLayoutPanel pnlNumber;
		private System.Windows.Forms.PictureBox picAddNumber;
	}
}
