/*
 * Shows a kiosk settings page and copies options between its controls and the KioskSetting object
 * given to the constructor. LoadDataAsync builds the currency list, waits for the window handle
 * and then fills the controls on the UI thread through BeginInvoke. FetchDataAsync writes the
 * control values back into the same object. Dispose is guarded by _isDisposed, and closing the
 * form disposes it. Exceptions are logged through WebErrorLog and not rethrown.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Setting.Setting.Classes;
using FormCustom;
using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Setting.Setting.Forms
{
	public class frm09_KioskSetting : frmSettingBaseForm
	{
		/// <summary>
		/// Set at the start of Dispose so that later calls, such as the one from FormClosed
		/// followed by another, return early.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// True as soon as this form's Dispose begins, even before base disposal finishes.
		/// </summary>
		public bool IsDisposed => _isDisposed || base.IsDisposed;

		public override async Task LoadDataAsync(CancellationToken token)
		{
			try
			{
				var currencyList = new List<CurrencyForDisplay>();
				// Each enum value is wrapped for display; the combo box binds by the Currency and
				// CurrencyName members set in the designer.
				foreach (EnCurreny c in Enum.GetValues(typeof(EnCurreny)))
				{
					currencyList.Add(new CurrencyForDisplay(c));
				}

				if (IsDisposed || token.IsCancellationRequested) return;

				// Wait until handle exists
				while (!IsHandleCreated)
				{
					// BeginInvoke needs a window handle, so this polls every 100 ms; the token is
					// not passed to Delay, so a cancel is seen only after each wait.
					await Task.Delay(100);
					if (IsDisposed || token.IsCancellationRequested) return;
				}

				if (IsDisposed || token.IsCancellationRequested) return;

				// BeginInvoke only queues the work, so the returned task can finish before the
				// controls are filled, and errors inside are caught by the inner handlers. The
				// state is checked again because the form may close before the queued work runs.
				BeginInvoke(new Action(() =>
				{
					if (IsDisposed || token.IsCancellationRequested) return;

					try
					{
						// The data source is bound before SelectedValue is set below, because
						// SelectedValue can only match items already bound.
						currencyBindingSource.DataSource = currencyList.ToSortableBindingList(token);

						ucDefaultGroup.Init(ContextGuid, EnEntity.ProductGroup, KioskSetting.ProductGroupSelectedGuid, true);


						// Any theme other than Light selects the dark option.
						if (KioskSetting.Theme == EnTheme.Light)
						{
							rbtnKiosk_LightTheme.Checked = true;
						}
						else
						{
							rbtnKiosk_DarkTheme.Checked = true;
						}

						txtKiosk_MenuTitle.Text = KioskSetting.MenuTitle;

						chbKiosk_ShowPopularProduct.Checked = KioskSetting.ShowPopularProducts;

						chbKiosk_ShowServeType.Checked = KioskSetting.ShowServeType;

						cmbKiosk_Currency.SelectedValue = KioskSetting.CurrenyType;

						chbKiosk_AuthorizeByCard.Checked = KioskSetting.AuthorizeByCard;
						chbKiosk_AuthorizeByCode.Checked = KioskSetting.AuthorizeByCode;
						chbKiosk_AuthorizeByMobile.Checked = KioskSetting.AuthorizeByMobile;
						chbKiosk_AuthorizeByUserName.Checked = KioskSetting.AuthorizeByUserName;


					}
					catch (OperationCanceledException)
					{
						// Task was canceled  
					}
					catch (Exception ex)
					{
						PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
					}
				}));
			}
			catch (OperationCanceledException)
			{
				// Task was canceled  
			}
			catch (Exception ex)
			{
				PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
			}
		}
		/// <summary>
		/// Reads the controls directly and returns a completed task, so all copying happens on the
		/// calling thread.
		/// </summary>
		public override Task FetchDataAsync(CancellationToken token)
		{
			try
			{
				if (rbtnKiosk_LightTheme.Checked)
				{
					KioskSetting.Theme = PacketParser.Entities.EnTheme.Light;
				}
				else
				{
					KioskSetting.Theme = PacketParser.Entities.EnTheme.Dark;
				}

				KioskSetting.MenuTitle = txtKiosk_MenuTitle.Text;
				KioskSetting.ShowPopularProducts = chbKiosk_ShowPopularProduct.Checked;
				KioskSetting.ShowServeType = chbKiosk_ShowServeType.Checked;

				// If the selector holds no group, Guid.Empty is stored.
				KioskSetting.ProductGroupSelectedGuid = ucDefaultGroup.Guid ?? Guid.Empty;
				// When no currency is selected, SelectedValue is null and this unboxing throws;
				// the exception is logged, and the Authorize flags below keep their old values.
				KioskSetting.CurrenyType = (EnCurreny)cmbKiosk_Currency.SelectedValue;

				KioskSetting.AuthorizeByCard = chbKiosk_AuthorizeByCard.Checked;
				KioskSetting.AuthorizeByCode = chbKiosk_AuthorizeByCode.Checked;
				KioskSetting.AuthorizeByMobile = chbKiosk_AuthorizeByMobile.Checked;
				KioskSetting.AuthorizeByUserName = chbKiosk_AuthorizeByUserName.Checked;
			}
			catch (Exception ex)
			{
				PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
			}

			return Task.CompletedTask;
		}


		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
				{
					return;
				}

				// Set before any disposal work, so a reentrant call stops at the check above.
				_isDisposed = true;

				components?.Dispose();
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
			}
		}

		public frm09_KioskSetting(string contextGuid, PacketParser.Settings.Accounting.AccGlobalSettings setting, PacketParser.Settings.Accounting.UserSettings.UserSettings cashierSetting, PacketParser.Settings.Accounting.KioskSettings _kioskSettings)
			: base(contextGuid, setting, cashierSetting)
		{
			try
			{
				InitializeComponent();

				// If InitializeComponent throws, the exception is logged and KioskSetting is never
				// assigned.
				KioskSetting = _kioskSettings;
			}

			catch (Exception ex)
			{
				PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
			}
		}

		private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Disposes the form as soon as it closes.
			Dispose(true);
		}

		private void txtKiosk_MenuTitle_Enter(object sender, EventArgs e)
		{
			// Highlights the box while it has focus; Leave sets it back to white.
			txtKiosk_MenuTitle.BackColor = APPSettings.TXTBackColorFocusedV6;
		}

		private void txtKiosk_MenuTitle_Leave(object sender, EventArgs e)
		{
			txtKiosk_MenuTitle.BackColor = System.Drawing.Color.White;
		}

		#region Designer Generated Code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.BindingSource currencyBindingSource;
		internal System.Windows.Forms.ComboBox cmbKiosk_Currency;
		internal System.Windows.Forms.Label label393;
		internal System.Windows.Forms.Label label391;
		internal System.Windows.Forms.RadioButton rbtnKiosk_DarkTheme;
		internal System.Windows.Forms.Label label392;
		internal System.Windows.Forms.RadioButton rbtnKiosk_LightTheme;
		internal System.Windows.Forms.TextBox txtKiosk_MenuTitle;
		internal System.Windows.Forms.Label label251;
		private FormCustom.UC.UcCheckBox chbKiosk_ShowPopularProduct;
		private FormCustom.UC.UcCheckBox chbKiosk_ShowServeType;
		private FormCustom.UC.UcCheckBox chbKiosk_AuthorizeByCode;
		private FormCustom.UC.UcCheckBox chbKiosk_AuthorizeByMobile;
		private FormCustom.UC.UcCheckBox chbKiosk_AuthorizeByUserName;
		private FormCustom.UC.UcCheckBox chbKiosk_AuthorizeByCard;
		private Report.UC.NewUserControls.UcEntitySelect ucDefaultGroup;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			currencyBindingSource = new System.Windows.Forms.BindingSource(components);
			cmbKiosk_Currency = new System.Windows.Forms.ComboBox();
			label393 = new System.Windows.Forms.Label();
			label391 = new System.Windows.Forms.Label();
			rbtnKiosk_DarkTheme = new System.Windows.Forms.RadioButton();
			label392 = new System.Windows.Forms.Label();
			rbtnKiosk_LightTheme = new System.Windows.Forms.RadioButton();
			txtKiosk_MenuTitle = new System.Windows.Forms.TextBox();
			label251 = new System.Windows.Forms.Label();
			chbKiosk_ShowPopularProduct = new FormCustom.UC.UcCheckBox();
			chbKiosk_ShowServeType = new FormCustom.UC.UcCheckBox();
			chbKiosk_AuthorizeByCode = new FormCustom.UC.UcCheckBox();
			chbKiosk_AuthorizeByMobile = new FormCustom.UC.UcCheckBox();
			chbKiosk_AuthorizeByUserName = new FormCustom.UC.UcCheckBox();
			chbKiosk_AuthorizeByCard = new FormCustom.UC.UcCheckBox();
			ucDefaultGroup = new Report.UC.NewUserControls.UcEntitySelect();
			((System.ComponentModel.ISupportInitialize)currencyBindingSource).BeginInit();
			SuspendLayout();
			// 
			// currencyBindingSource
			// 
			currencyBindingSource.DataSource = typeof(Classes.CurrencyForDisplay);
			// 
			// cmbKiosk_Currency
			// 
			cmbKiosk_Currency.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			cmbKiosk_Currency.Cursor = System.Windows.Forms.Cursors.Hand;
			cmbKiosk_Currency.DataSource = currencyBindingSource;
			cmbKiosk_Currency.DisplayMember = "CurrencyName";
			cmbKiosk_Currency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbKiosk_Currency.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			cmbKiosk_Currency.FormattingEnabled = true;
			cmbKiosk_Currency.Location = new System.Drawing.Point(10, 165);
			cmbKiosk_Currency.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			cmbKiosk_Currency.Name = "cmbKiosk_Currency";
			cmbKiosk_Currency.Size = new System.Drawing.Size(281, 28);
			cmbKiosk_Currency.TabIndex = 1085;
			cmbKiosk_Currency.ValueMember = "Currency";
			// 
			// label393
			// 
			label393.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			label393.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			label393.Location = new System.Drawing.Point(283, 168);
			label393.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label393.Name = "label393";
			label393.Size = new System.Drawing.Size(79, 23);
			label393.TabIndex = 1084;
			label393.Text = "[واحد پول]:";
			label393.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label391
			// 
			label391.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			label391.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			label391.Location = new System.Drawing.Point(234, 101);
			label391.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label391.Name = "label391";
			label391.Size = new System.Drawing.Size(128, 20);
			label391.TabIndex = 1082;
			label391.Text = "[گروه کالاهای انتخابی]:";
			label391.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// rbtnKiosk_DarkTheme
			// 
			rbtnKiosk_DarkTheme.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			rbtnKiosk_DarkTheme.AutoSize = true;
			rbtnKiosk_DarkTheme.Checked = true;
			rbtnKiosk_DarkTheme.Cursor = System.Windows.Forms.Cursors.Hand;
			rbtnKiosk_DarkTheme.Enabled = false;
			rbtnKiosk_DarkTheme.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			rbtnKiosk_DarkTheme.Location = new System.Drawing.Point(93, 7);
			rbtnKiosk_DarkTheme.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			rbtnKiosk_DarkTheme.Name = "rbtnKiosk_DarkTheme";
			rbtnKiosk_DarkTheme.Size = new System.Drawing.Size(57, 24);
			rbtnKiosk_DarkTheme.TabIndex = 1078;
			rbtnKiosk_DarkTheme.TabStop = true;
			rbtnKiosk_DarkTheme.Text = "[تیره]";
			rbtnKiosk_DarkTheme.UseVisualStyleBackColor = true;
			// 
			// label392
			// 
			label392.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			label392.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			label392.Location = new System.Drawing.Point(198, 9);
			label392.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label392.Name = "label392";
			label392.Size = new System.Drawing.Size(164, 21);
			label392.TabIndex = 1081;
			label392.Text = "[قالب صفحه سفارش گیری]:";
			// 
			// rbtnKiosk_LightTheme
			// 
			rbtnKiosk_LightTheme.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			rbtnKiosk_LightTheme.AutoSize = true;
			rbtnKiosk_LightTheme.Cursor = System.Windows.Forms.Cursors.Hand;
			rbtnKiosk_LightTheme.Enabled = false;
			rbtnKiosk_LightTheme.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			rbtnKiosk_LightTheme.Location = new System.Drawing.Point(150, 7);
			rbtnKiosk_LightTheme.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			rbtnKiosk_LightTheme.Name = "rbtnKiosk_LightTheme";
			rbtnKiosk_LightTheme.Size = new System.Drawing.Size(67, 24);
			rbtnKiosk_LightTheme.TabIndex = 1077;
			rbtnKiosk_LightTheme.Text = "[روشن]";
			rbtnKiosk_LightTheme.UseVisualStyleBackColor = true;
			// 
			// txtKiosk_MenuTitle
			// 
			txtKiosk_MenuTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			txtKiosk_MenuTitle.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			txtKiosk_MenuTitle.Location = new System.Drawing.Point(10, 33);
			txtKiosk_MenuTitle.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			txtKiosk_MenuTitle.Name = "txtKiosk_MenuTitle";
			txtKiosk_MenuTitle.Size = new System.Drawing.Size(281, 27);
			txtKiosk_MenuTitle.TabIndex = 1076;
			txtKiosk_MenuTitle.Enter += txtKiosk_MenuTitle_Enter;
			txtKiosk_MenuTitle.Leave += txtKiosk_MenuTitle_Leave;
			// 
			// label251
			// 
			label251.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			label251.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			label251.Location = new System.Drawing.Point(283, 35);
			label251.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label251.Name = "label251";
			label251.Size = new System.Drawing.Size(79, 23);
			label251.TabIndex = 1075;
			label251.Text = "[عنوان منو]:";
			label251.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chbKiosk_ShowPopularProduct
			// 
			chbKiosk_ShowPopularProduct.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_ShowPopularProduct.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_ShowPopularProduct.Checked = false;
			chbKiosk_ShowPopularProduct.Color = System.Drawing.Color.Transparent;
			chbKiosk_ShowPopularProduct.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_ShowPopularProduct.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_ShowPopularProduct.Location = new System.Drawing.Point(12, 68);
			chbKiosk_ShowPopularProduct.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_ShowPopularProduct.Name = "chbKiosk_ShowPopularProduct";
			chbKiosk_ShowPopularProduct.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_ShowPopularProduct.Size = new System.Drawing.Size(347, 24);
			chbKiosk_ShowPopularProduct.TabIndex = 1091;
			chbKiosk_ShowPopularProduct.Title = "[کالاهای محبوب نمایش داده شوند]";
			chbKiosk_ShowPopularProduct.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_ShowPopularProduct.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// chbKiosk_ShowServeType
			// 
			chbKiosk_ShowServeType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_ShowServeType.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_ShowServeType.Checked = false;
			chbKiosk_ShowServeType.Color = System.Drawing.Color.Transparent;
			chbKiosk_ShowServeType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_ShowServeType.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_ShowServeType.Location = new System.Drawing.Point(13, 133);
			chbKiosk_ShowServeType.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_ShowServeType.Name = "chbKiosk_ShowServeType";
			chbKiosk_ShowServeType.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_ShowServeType.Size = new System.Drawing.Size(347, 24);
			chbKiosk_ShowServeType.TabIndex = 1091;
			chbKiosk_ShowServeType.Title = "[بعد از ثبت سفارش، صفحه نوع سرو نمایش داده شود]";
			chbKiosk_ShowServeType.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_ShowServeType.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// chbKiosk_AuthorizeByCode
			// 
			chbKiosk_AuthorizeByCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_AuthorizeByCode.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByCode.Checked = false;
			chbKiosk_AuthorizeByCode.Color = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_AuthorizeByCode.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByCode.Location = new System.Drawing.Point(13, 200);
			chbKiosk_AuthorizeByCode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_AuthorizeByCode.Name = "chbKiosk_AuthorizeByCode";
			chbKiosk_AuthorizeByCode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_AuthorizeByCode.Size = new System.Drawing.Size(347, 24);
			chbKiosk_AuthorizeByCode.TabIndex = 1091;
			chbKiosk_AuthorizeByCode.Title = "[احراز هویت با کد اشتراک فعال باشد]";
			chbKiosk_AuthorizeByCode.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByCode.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// chbKiosk_AuthorizeByMobile
			// 
			chbKiosk_AuthorizeByMobile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_AuthorizeByMobile.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByMobile.Checked = false;
			chbKiosk_AuthorizeByMobile.Color = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByMobile.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_AuthorizeByMobile.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByMobile.Location = new System.Drawing.Point(13, 226);
			chbKiosk_AuthorizeByMobile.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_AuthorizeByMobile.Name = "chbKiosk_AuthorizeByMobile";
			chbKiosk_AuthorizeByMobile.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_AuthorizeByMobile.Size = new System.Drawing.Size(347, 24);
			chbKiosk_AuthorizeByMobile.TabIndex = 1091;
			chbKiosk_AuthorizeByMobile.Title = "[احراز هویت با شماره موبایل فعال باشد]";
			chbKiosk_AuthorizeByMobile.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByMobile.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// chbKiosk_AuthorizeByUserName
			// 
			chbKiosk_AuthorizeByUserName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_AuthorizeByUserName.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByUserName.Checked = false;
			chbKiosk_AuthorizeByUserName.Color = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByUserName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_AuthorizeByUserName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByUserName.Location = new System.Drawing.Point(13, 252);
			chbKiosk_AuthorizeByUserName.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_AuthorizeByUserName.Name = "chbKiosk_AuthorizeByUserName";
			chbKiosk_AuthorizeByUserName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_AuthorizeByUserName.Size = new System.Drawing.Size(347, 24);
			chbKiosk_AuthorizeByUserName.TabIndex = 1091;
			chbKiosk_AuthorizeByUserName.Title = "[احراز هویت با نام کاربری فعال باشد]";
			chbKiosk_AuthorizeByUserName.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByUserName.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// chbKiosk_AuthorizeByCard
			// 
			chbKiosk_AuthorizeByCard.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			chbKiosk_AuthorizeByCard.BackColor = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByCard.Checked = false;
			chbKiosk_AuthorizeByCard.Color = System.Drawing.Color.Transparent;
			chbKiosk_AuthorizeByCard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			chbKiosk_AuthorizeByCard.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByCard.Location = new System.Drawing.Point(13, 278);
			chbKiosk_AuthorizeByCard.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			chbKiosk_AuthorizeByCard.Name = "chbKiosk_AuthorizeByCard";
			chbKiosk_AuthorizeByCard.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			chbKiosk_AuthorizeByCard.Size = new System.Drawing.Size(347, 24);
			chbKiosk_AuthorizeByCard.TabIndex = 1091;
			chbKiosk_AuthorizeByCard.Title = "[احراز هویت با کارت فعال باشد]";
			chbKiosk_AuthorizeByCard.TitleColor = System.Drawing.Color.FromArgb(64, 64, 64);
			chbKiosk_AuthorizeByCard.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			// 
			// ucDefaultGroup
			// 
			ucDefaultGroup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			ucDefaultGroup.BackColor = System.Drawing.Color.Transparent;
			ucDefaultGroup.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			ucDefaultGroup.Location = new System.Drawing.Point(6, 94);
			ucDefaultGroup.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			ucDefaultGroup.Name = "ucDefaultGroup";
			ucDefaultGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			ucDefaultGroup.Size = new System.Drawing.Size(237, 34);
			ucDefaultGroup.TabIndex = 1168;
			// 
			// frm09_KioskSetting
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
			ClientSize = new System.Drawing.Size(366, 308);
			Controls.Add(ucDefaultGroup);
			Controls.Add(chbKiosk_AuthorizeByCard);
			Controls.Add(chbKiosk_AuthorizeByCode);
			Controls.Add(chbKiosk_AuthorizeByUserName);
			Controls.Add(chbKiosk_ShowServeType);
			Controls.Add(chbKiosk_AuthorizeByMobile);
			Controls.Add(chbKiosk_ShowPopularProduct);
			Controls.Add(cmbKiosk_Currency);
			Controls.Add(label393);
			Controls.Add(label391);
			Controls.Add(rbtnKiosk_DarkTheme);
			Controls.Add(label392);
			Controls.Add(rbtnKiosk_LightTheme);
			Controls.Add(txtKiosk_MenuTitle);
			Controls.Add(label251);
			Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			Name = "frm09_KioskSetting";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "frm09_KioskSetting";
			FormClosed += frm09_KioskSetting_FormClosed;
			((System.ComponentModel.ISupportInitialize)currencyBindingSource).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

	}
}
