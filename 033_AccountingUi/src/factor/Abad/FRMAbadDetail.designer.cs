using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AccountingUi;
using AccountingUi.Setting;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business.OrderDepot;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using FormCustom;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using AccountingUi.Setting.Key;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.factor.Abad
{
	[DesignerGenerated()]
	public class FRMAbadDetail : AccountingBaseForm
	{
		#region _cls
		private AbadDetBusiness _cls;
		#endregion

		private System.ComponentModel.Container components;
		internal System.Windows.Forms.Label LBLX;
		internal System.Windows.Forms.TextBox TXTZ;
		internal System.Windows.Forms.TextBox TXTY;
		internal System.Windows.Forms.TextBox TXTX;
		internal System.Windows.Forms.Label LBLShapeType;
		internal System.Windows.Forms.ComboBox CMBShapeType;
		internal System.Windows.Forms.GroupBox GroupBox1;
		internal System.Windows.Forms.TextBox TXTDescription;
		internal System.Windows.Forms.TextBox TXTMasahat;
		internal System.Windows.Forms.TextBox TXTMohit;
		internal System.Windows.Forms.TextBox TXTCount;
		internal System.Windows.Forms.Label LBLY;
		internal System.Windows.Forms.Label LBLCount;
		internal System.Windows.Forms.Label LBLH;
		internal System.Windows.Forms.Label LBLDescription;
		internal System.Windows.Forms.Label LBLMohit;
		internal System.Windows.Forms.Label LBLMasahat;
		internal System.Windows.Forms.Button BTNCancel;
		internal System.Windows.Forms.Button BTNOK;
		internal System.Windows.Forms.TextBox TXTGhotr;
		internal DevComponents.DotNetBar.PanelEx PanelEx1;

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private bool _isDisposed;
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (_isDisposed)
				{
					return;
				}
				_isDisposed = true;
				if (components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		#endregion

		public bool IsDisposed
		{
			get
			{
				return base.IsDisposed || this._isDisposed;
			}
		}

		public AbadDetBusiness CurrentItem
		{
			get
			{
				return this._cls;
			}
		}

		#region Function

        public Shape ShapeType
		{
			get
			{
				try
				{
                    Shape ShapeType_ = default(Shape);
					switch (CMBShapeType.SelectedIndex)
					{
						case 0:
							ShapeType_ = Shape.Rectangle;
							break;
						case 1:
							ShapeType_ = Shape.Circle;
							break;
						case 2:
							ShapeType_ = Shape.RectangleCube;
							break;
					}
					return ShapeType_;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					return default(Shape);
				}
			}
			set
			{
				try
				{
					switch (value)
					{
						case Shape.Rectangle:
							CMBShapeType.SelectedIndex = 0;
							break;
						case Shape.Circle:
							CMBShapeType.SelectedIndex = 1;
							break;
						case Shape.RectangleCube:
							CMBShapeType.SelectedIndex = 2;
							break;
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
			}
		}

		private void RefreshLables()
		{
			try
			{
				if (_cls == null)
				{
					_cls = new AbadDetBusiness(ContextGuid);
				}
				_cls.ShapeType = ShapeType;
				_cls.X = PacketParser.Utilities.ParseToDecimal(TXTX.Text.Replace("/", "."), 0.0M, 3);
				_cls.Y = PacketParser.Utilities.ParseToDecimal(TXTY.Text.Replace("/", "."), 0.0M, 3);
				_cls.Z = PacketParser.Utilities.ParseToDecimal(TXTZ.Text.Replace("/", "."), 0.0M, 3);
				_cls.Count = PacketParser.Utilities.ParseToDecimal(TXTCount.Text.Replace("/", "."), 0.0M, 3);
				TXTDescription.Text = _cls.GetDescription();
				TXTMohit.Text = _cls.Mohit.ToString().Replace(".", "/");
				TXTMasahat.Text = _cls.Masahat.ToString().Replace(".", "/");
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		#endregion

		#region Controls

		public FRMAbadDetail(string contextGuid, AbadDetBusiness cls) : base(contextGuid)
		{
			// This call is required by the Windows Form Designer.
			try
			{
                this.InitializeComponent();
				this._cls = cls;
				ShapeType = _cls.ShapeType;
				TXTX.Text = _cls.XForDisplay;
				TXTY.Text = _cls.YForDisplay;
				TXTZ.Text = _cls.ZForDisplay;
				if (_cls != null && _cls.Count == 0.0M)
				{
					TXTCount.Text = "1";
				}
				else
				{
					TXTCount.Text = _cls.CountForDisplay;
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void CMBShapeType_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && CMBShapeType.SelectedIndex != -1)
				{
					{
						e.Handled = true;
						e.SuppressKeyPress = true;
						if (TXTX.Enabled && TXTX.Visible)
						{
							TXTX.Focus();
						}
						else
						{
							SendKeys.Send("{Tab}");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void CMBShapeType_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				TXTGhotr.Visible = false;
				TXTY.Visible = false;
				LBLY.Text = PacketParser.Utilities.GetTranslate("&عرض :");
				LBLX.Text = PacketParser.Utilities.GetTranslate("&طول :");
				LBLH.Text = PacketParser.Utilities.GetTranslate("&ارتفاع :");

				switch (ShapeType)
				{
					case Shape.Circle:
						{
							TXTGhotr.BringToFront();
							TXTGhotr.Visible = true;
							LBLY.Text = PacketParser.Utilities.GetTranslate("&قطر :");
							LBLX.Text = PacketParser.Utilities.GetTranslate("&شعاع :");
							break;
						}
					case Shape.Rectangle:
						{
							TXTY.BringToFront();
							TXTY.Visible = true;
							TXTY.Enabled = true;
							break;
						}
					case Shape.RectangleCube:
						{
							TXTY.BringToFront();
							TXTY.Visible = true;
							TXTY.Enabled = true;
							TXTZ.Enabled = true;
							TXTZ.Visible = true;
							LBLH.Enabled = true;
							break;
						}
				}
				if (CMBShapeType.Focused)
				{
					RefreshLables();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTX_GotFocus(object sender, EventArgs e)
		{
			try
			{
				TXTX.SelectAll();
				TXTX.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTX_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && Conversion.Val(TXTX.Text.Replace("/", ".")) > 0.0)
				{
					{
						e.Handled = true;
						e.SuppressKeyPress = false;
						if (TXTY.Enabled && TXTY.Visible)
						{
							TXTY.Focus();
						}
						else
						{
							SendKeys.Send("{Tab}");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTX_LostFocus(object sender, EventArgs e)
		{
			{
				TXTX.BackColor = Color.White;
			}
		}

		public void TXTX_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (TXTX.Focused)
				{
                    TXTGhotr.Text = (PacketParser.Utilities.ParseToDecimal(TXTX.Text.Replace("/", "."), 0.0M, 3) * 2).ToString().Replace(".", "/");
				}
				if (TXTX.Focused)
				{
					RefreshLables();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTGhotr_GotFocus(object sender, EventArgs e)
		{
			try
			{
				TXTGhotr.SelectAll();
				TXTGhotr.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTGhotr_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && Conversion.Val(TXTGhotr.Text.Replace("/", ".")) > 0.0)
				{
					if (TXTCount.Enabled && TXTCount.Visible)
					{
						TXTCount.Focus();
					}
					else
					{
						SendKeys.Send("{Tab}");
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTGhotr_LostFocus(object sender, EventArgs e)
		{
			{
				TXTGhotr.BackColor = Color.White;
			}
		}

		public void TXTGhotr_TextChanged(object sender, EventArgs e)
		{
			try
			{
				if (TXTGhotr.Focused)
				{
                    TXTX.Text = (PacketParser.Utilities.ParseToDecimal(TXTGhotr.Text.Replace("/", "."), 0.0M, 3) / 2).ToString().Replace(".", "/");
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNOK_Click(object sender, EventArgs e)
		{
			try
			{
				{
					RefreshLables();
					if (_cls.Mohit <= 0.0M || _cls.Masahat <= 0.0M)
					{
						MessageBox.Show(PacketParser.Utilities.GetTranslate("مشخصات وارد شده معتبر نمیباشد "), PacketParser.Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
						if (_cls.X == 0M)
						{
							TXTX.Focus();
						}
						else if (TXTY.Enabled && TXTY.Visible && _cls.Y <= 0.0M)
						{
							TXTY.Focus();
						}
						else if (TXTZ.Enabled && TXTZ.Visible && _cls.Z <= 0.0M)
						{
							TXTZ.Focus();
						}
						else if (TXTCount.Enabled && TXTCount.Visible && _cls.Count <= 0.0M)
						{
							TXTCount.Focus();
						}
						return;
					}
					DialogResult = DialogResult.OK;
					Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTY_GotFocus(object sender, EventArgs e)
		{
			try
			{
				TXTY.SelectAll();
				TXTY.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTY_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && PacketParser.Utilities.ParseToDouble(TXTY.Text.Replace("/", "."), 0.0, 3) > 0.0)
				{
					{
						e.Handled = true;
						e.SuppressKeyPress = true;
						if (TXTZ.Enabled && TXTZ.Visible)
						{
							TXTZ.Focus();
						}
						else if (TXTCount.Enabled && TXTCount.Visible)
						{
							TXTCount.Focus();
						}
						else
						{
							SendKeys.Send("{Tab}");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTY_LostFocus(object sender, EventArgs e)
		{
			{
				TXTY.BackColor = Color.White;
			}
		}

		public void TXTY_TextChanged(object sender, EventArgs e)
		{

			if (TXTY.Focused)
			{
				RefreshLables();
			}
		}

		public void TXTZ_GotFocus(object sender, EventArgs e)
		{
			try
			{
				TXTZ.SelectAll();
				TXTZ.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTZ_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && PacketParser.Utilities.ParseToDouble(TXTZ.Text.Replace("/", "."), 0.0, 3) > 0.0)
				{
					{
						e.SuppressKeyPress = true;
						e.Handled = true;
						if (TXTCount.Enabled && TXTCount.Visible)
						{
							TXTCount.Focus();
						}
						else
						{
							SendKeys.Send("{Tab}");
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTZ_LostFocus(object sender, EventArgs e)
		{
			{
				TXTZ.BackColor = Color.White;
			}
		}

		public void TXTZ_TextChanged(object sender, EventArgs e)
		{
			if (TXTZ.Focused)
			{
				RefreshLables();
			}
		}

		public void TXTCount_GotFocus(object sender, EventArgs e)
		{
			try
			{
				TXTCount.SelectAll();
				TXTCount.BackColor = Color.Yellow;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTCount_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return && Conversion.Val(TXTCount.Text.Replace("/", ".")) > 0.0)
				{
					BTNOK.PerformClick();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTCount_LostFocus(object sender, EventArgs e)
		{
			{
				TXTCount.BackColor = Color.White;
			}
		}

		public void TXTCount_TextChanged(object sender, EventArgs e)
		{
		    RefreshLables();
		}

        public async void FRMAbadDetail_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				switch (e.KeyCode)
				{
					case Keys.F5:
                        {
							BTNOK.PerformClick();
							return;
						}

					case Keys.Escape:
                        {
							BTNCancel.PerformClick();
							return;
						}
				}
				AccountingUi.Setting.Key.Key.KeyManagment keyMng = new AccountingUi.Setting.Key.Key.KeyManagment(ContextGuid, this, 0);
				await keyMng.PressAsync(e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void FRMAbadDetail_Load(object sender, EventArgs e)
		{
			try
			{
				if (PacketParser.Utilities.ParseToDouble(TXTCount.Text.Replace("/", "."), 0.0,3) == 0.0)
				{
					TXTCount.Text = "1";
				}
				if (CMBShapeType.SelectedIndex == -1)
				{
					ShapeType = Shape.Rectangle;
				}
                RefreshLables();

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTMohit_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					SendKeys.Send("{Tab}");
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTMasahat_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					SendKeys.Send("{Tab}");
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void TXTDescription_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
				{
					SendKeys.Send("{Tab}");
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public void BTNCancel_Click(object sender, EventArgs e)
		{
			try
			{
				{
					DialogResult = DialogResult.Cancel;
					Close();
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
		#endregion

		private void FRMAbadDetail_FormClosed(object sender, FormClosedEventArgs e)
		{
			Dispose(true);
		}

		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FRMAbadDetail));
			this.LBLX = new System.Windows.Forms.Label();
			this.TXTZ = new System.Windows.Forms.TextBox();
			this.TXTY = new System.Windows.Forms.TextBox();
			this.TXTX = new System.Windows.Forms.TextBox();
			this.LBLShapeType = new System.Windows.Forms.Label();
			this.CMBShapeType = new System.Windows.Forms.ComboBox();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.LBLDescription = new System.Windows.Forms.Label();
			this.LBLCount = new System.Windows.Forms.Label();
			this.TXTDescription = new System.Windows.Forms.TextBox();
			this.TXTMasahat = new System.Windows.Forms.TextBox();
			this.TXTMohit = new System.Windows.Forms.TextBox();
			this.TXTCount = new System.Windows.Forms.TextBox();
			this.LBLMohit = new System.Windows.Forms.Label();
			this.LBLY = new System.Windows.Forms.Label();
			this.LBLMasahat = new System.Windows.Forms.Label();
			this.TXTGhotr = new System.Windows.Forms.TextBox();
			this.LBLH = new System.Windows.Forms.Label();
			this.BTNCancel = new System.Windows.Forms.Button();
			this.BTNOK = new System.Windows.Forms.Button();
			this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
			this.GroupBox1.SuspendLayout();
			this.PanelEx1.SuspendLayout();
			this.SuspendLayout();
			//
			// LBLX
			//
			this.LBLX.BackColor = Color.Transparent;
			this.LBLX.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLX.Location = new Point(466, 62);
			this.LBLX.Name = "LBLX";
			this.LBLX.Size = new Size(87, 23);
			this.LBLX.TabIndex = 2;
			this.LBLX.Text = "[طول :]";
			this.LBLX.TextAlign = ContentAlignment.MiddleRight;
			//
			// TXTZ
			//
			this.TXTZ.Enabled = false;
			this.TXTZ.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTZ.Location = new Point(154, 60);
			this.TXTZ.Name = "TXTZ";
			this.TXTZ.Size = new Size(55, 26);
			this.TXTZ.TabIndex = 7;
			this.TXTZ.TextChanged += new EventHandler(this.TXTZ_TextChanged);
			this.TXTZ.GotFocus += new EventHandler(this.TXTZ_GotFocus);
			this.TXTZ.KeyDown += new KeyEventHandler(this.TXTZ_KeyDown);
			this.TXTZ.LostFocus += new EventHandler(this.TXTZ_LostFocus);
			//
			// TXTY
			//
			this.TXTY.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTY.Location = new Point(284, 59);
			this.TXTY.Name = "TXTY";
			this.TXTY.Size = new Size(55, 26);
			this.TXTY.TabIndex = 5;
			this.TXTY.TextChanged += new EventHandler(this.TXTY_TextChanged);
			this.TXTY.GotFocus += new EventHandler(this.TXTY_GotFocus);
			this.TXTY.KeyDown += new KeyEventHandler(this.TXTY_KeyDown);
			this.TXTY.LostFocus += new EventHandler(this.TXTY_LostFocus);
			//
			// TXTX
			//
			this.TXTX.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTX.Location = new Point(405, 60);
			this.TXTX.Name = "TXTX";
			this.TXTX.Size = new Size(55, 26);
			this.TXTX.TabIndex = 3;
			this.TXTX.TextChanged += new EventHandler(this.TXTX_TextChanged);
			this.TXTX.GotFocus += new EventHandler(this.TXTX_GotFocus);
			this.TXTX.KeyDown += new KeyEventHandler(this.TXTX_KeyDown);
			this.TXTX.LostFocus += new EventHandler(this.TXTX_LostFocus);
			//
			// LBLShapeType
			//
			this.LBLShapeType.BackColor = Color.Transparent;
			this.LBLShapeType.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLShapeType.Location = new Point(466, 22);
			this.LBLShapeType.Name = "LBLShapeType";
			this.LBLShapeType.Size = new Size(87, 23);
			this.LBLShapeType.TabIndex = 0;
			this.LBLShapeType.Text = "[نوع شکل :]";
			this.LBLShapeType.TextAlign = ContentAlignment.MiddleRight;
			//
			// CMBShapeType
			//
			this.CMBShapeType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CMBShapeType.Font = new Font("Arial Narrow", 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.CMBShapeType.FormattingEnabled = true;
			this.CMBShapeType.Items.AddRange(new object[] { "مستطیل", "دایره", "مکعب مستطیل" });
			this.CMBShapeType.Location = new Point(284, 19);
			this.CMBShapeType.Name = "CMBShapeType";
			this.CMBShapeType.Size = new Size(176, 28);
			this.CMBShapeType.TabIndex = 1;
			this.CMBShapeType.SelectedIndexChanged += new EventHandler(this.CMBShapeType_SelectedIndexChanged);
			this.CMBShapeType.KeyDown += new KeyEventHandler(this.CMBShapeType_KeyDown);
			//
			// GroupBox1
			//
			this.GroupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.GroupBox1.BackColor = Color.Transparent;
			this.GroupBox1.Controls.Add(this.LBLDescription);
			this.GroupBox1.Controls.Add(this.LBLCount);
			this.GroupBox1.Controls.Add(this.TXTDescription);
			this.GroupBox1.Controls.Add(this.TXTMasahat);
			this.GroupBox1.Controls.Add(this.TXTMohit);
			this.GroupBox1.Controls.Add(this.TXTCount);
			this.GroupBox1.Controls.Add(this.LBLX);
			this.GroupBox1.Controls.Add(this.CMBShapeType);
			this.GroupBox1.Controls.Add(this.TXTZ);
			this.GroupBox1.Controls.Add(this.LBLShapeType);
			this.GroupBox1.Controls.Add(this.TXTY);
			this.GroupBox1.Controls.Add(this.TXTX);
			this.GroupBox1.Controls.Add(this.LBLMohit);
			this.GroupBox1.Controls.Add(this.LBLY);
			this.GroupBox1.Controls.Add(this.LBLMasahat);
			this.GroupBox1.Controls.Add(this.TXTGhotr);
			this.GroupBox1.Controls.Add(this.LBLH);
			this.GroupBox1.Location = new Point(12, 12);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new Size(546, 181);
			this.GroupBox1.TabIndex = 0;
			this.GroupBox1.TabStop = false;
			//
			// LBLDescription
			//
			this.LBLDescription.BackColor = Color.Transparent;
			this.LBLDescription.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLDescription.Location = new Point(466, 144);
			this.LBLDescription.Name = "LBLDescription";
			this.LBLDescription.Size = new Size(87, 23);
			this.LBLDescription.TabIndex = 14;
			this.LBLDescription.Text = "[شرح :]";
			this.LBLDescription.TextAlign = ContentAlignment.MiddleRight;
			//
			// LBLCount
			//
			this.LBLCount.BackColor = Color.Transparent;
			this.LBLCount.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLCount.Location = new Point(466, 103);
			this.LBLCount.Name = "LBLCount";
			this.LBLCount.Size = new Size(87, 23);
			this.LBLCount.TabIndex = 8;
			this.LBLCount.Text = "[تعداد :]";
			this.LBLCount.TextAlign = ContentAlignment.MiddleRight;
			//
			// TXTDescription
			//
			this.TXTDescription.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTDescription.Location = new Point(6, 142);
			this.TXTDescription.Name = "TXTDescription";
			this.TXTDescription.ReadOnly = true;
			this.TXTDescription.Size = new Size(454, 26);
			this.TXTDescription.TabIndex = 15;
			this.TXTDescription.TabStop = false;
			this.TXTDescription.KeyDown += new KeyEventHandler(this.TXTDescription_KeyDown);
			//
			// TXTMasahat
			//
			this.TXTMasahat.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTMasahat.Location = new Point(154, 100);
			this.TXTMasahat.Name = "TXTMasahat";
			this.TXTMasahat.ReadOnly = true;
			this.TXTMasahat.Size = new Size(55, 26);
			this.TXTMasahat.TabIndex = 13;
			this.TXTMasahat.TabStop = false;
			this.TXTMasahat.KeyDown += new KeyEventHandler(this.TXTMasahat_KeyDown);
			//
			// TXTMohit
			//
			this.TXTMohit.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTMohit.Location = new Point(284, 100);
			this.TXTMohit.Name = "TXTMohit";
			this.TXTMohit.ReadOnly = true;
			this.TXTMohit.Size = new Size(55, 26);
			this.TXTMohit.TabIndex = 11;
			this.TXTMohit.TabStop = false;
			this.TXTMohit.KeyDown += new KeyEventHandler(this.TXTMohit_KeyDown);
			//
			// TXTCount
			//
			this.TXTCount.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTCount.Location = new Point(405, 101);
			this.TXTCount.Name = "TXTCount";
			this.TXTCount.Size = new Size(55, 26);
			this.TXTCount.TabIndex = 9;
			this.TXTCount.Text = "1";
			this.TXTCount.TextChanged += new EventHandler(this.TXTCount_TextChanged);
			this.TXTCount.GotFocus += new EventHandler(this.TXTCount_GotFocus);
			this.TXTCount.KeyDown += new KeyEventHandler(this.TXTCount_KeyDown);
			this.TXTCount.LostFocus += new EventHandler(this.TXTCount_LostFocus);
			//
			// LBLMohit
			//
			this.LBLMohit.BackColor = Color.Transparent;
			this.LBLMohit.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLMohit.Location = new Point(345, 102);
			this.LBLMohit.Name = "LBLMohit";
			this.LBLMohit.Size = new Size(87, 23);
			this.LBLMohit.TabIndex = 10;
			this.LBLMohit.Text = "[محیط :]";
			this.LBLMohit.TextAlign = ContentAlignment.MiddleRight;
			//
			// LBLY
			//
			this.LBLY.BackColor = Color.Transparent;
			this.LBLY.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLY.Location = new Point(345, 62);
			this.LBLY.Name = "LBLY";
			this.LBLY.Size = new Size(87, 23);
			this.LBLY.TabIndex = 4;
			this.LBLY.Text = "[عرض :]";
			this.LBLY.TextAlign = ContentAlignment.MiddleRight;
			//
			// LBLMasahat
			//
			this.LBLMasahat.BackColor = Color.Transparent;
			this.LBLMasahat.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLMasahat.Location = new Point(215, 102);
			this.LBLMasahat.Name = "LBLMasahat";
			this.LBLMasahat.Size = new Size(87, 23);
			this.LBLMasahat.TabIndex = 12;
			this.LBLMasahat.Text = "[مساحت :]";
			this.LBLMasahat.TextAlign = ContentAlignment.MiddleRight;
			//
			// TXTGhotr
			//
			this.TXTGhotr.Font = new Font("Arial", 12F, FontStyle.Bold, GraphicsUnit.Point, (byte)178);
			this.TXTGhotr.Location = new Point(284, 59);
			this.TXTGhotr.Name = "TXTGhotr";
			this.TXTGhotr.Size = new Size(55, 26);
			this.TXTGhotr.TabIndex = 31;
			this.TXTGhotr.TextChanged += new EventHandler(this.TXTGhotr_TextChanged);
			this.TXTGhotr.GotFocus += new EventHandler(this.TXTGhotr_GotFocus);
			this.TXTGhotr.KeyDown += new KeyEventHandler(this.TXTGhotr_KeyDown);
			this.TXTGhotr.LostFocus += new EventHandler(this.TXTGhotr_LostFocus);
			//
			// LBLH
			//
			this.LBLH.BackColor = Color.Transparent;
			this.LBLH.Enabled = false;
			this.LBLH.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.LBLH.Location = new Point(215, 62);
			this.LBLH.Name = "LBLH";
			this.LBLH.Size = new Size(87, 23);
			this.LBLH.TabIndex = 6;
			this.LBLH.Text = "[ارتفاع :]";
			this.LBLH.TextAlign = ContentAlignment.MiddleRight;
			//
			// BTNCancel
			//
			this.BTNCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BTNCancel.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
			this.BTNCancel.Image = (Image)resources.GetObject("BTNCancel.Image");
			this.BTNCancel.ImageAlign = ContentAlignment.MiddleRight;
			this.BTNCancel.ImeMode = ImeMode.NoControl;
			this.BTNCancel.Location = new Point(12, 199);
			this.BTNCancel.Name = "BTNCancel";
			this.BTNCancel.Size = new Size(87, 39);
			this.BTNCancel.TabIndex = 2;
			this.BTNCancel.TabStop = false;
			this.BTNCancel.Text = "[انصراف]";
			this.BTNCancel.TextAlign = ContentAlignment.MiddleLeft;
			this.BTNCancel.UseVisualStyleBackColor = true;
			this.BTNCancel.Click += new EventHandler(this.BTNCancel_Click);
			//
			// BTNOK
			//
			this.BTNOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.BTNOK.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)178);
			this.BTNOK.Image = (Image)resources.GetObject("BTNOK.Image");
			this.BTNOK.ImageAlign = ContentAlignment.MiddleRight;
			this.BTNOK.ImeMode = ImeMode.NoControl;
			this.BTNOK.Location = new Point(105, 199);
			this.BTNOK.Name = "BTNOK";
			this.BTNOK.Size = new Size(87, 39);
			this.BTNOK.TabIndex = 1;
			this.BTNOK.TabStop = false;
			this.BTNOK.Text = "[تایید]";
			this.BTNOK.TextAlign = ContentAlignment.MiddleLeft;
			this.BTNOK.UseVisualStyleBackColor = true;
			this.BTNOK.Click += new EventHandler(this.BTNOK_Click);
			//
			// PanelEx1
			//
			this.PanelEx1.CanvasColor = SystemColors.Control;
			this.PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			this.PanelEx1.Controls.Add(this.BTNCancel);
			this.PanelEx1.Controls.Add(this.BTNOK);
			this.PanelEx1.Controls.Add(this.GroupBox1);
			this.PanelEx1.Dock = DockStyle.Fill;
			this.PanelEx1.Location = new Point(0, 0);
			this.PanelEx1.Name = "PanelEx1";
			this.PanelEx1.Size = new Size(570, 250);
			this.PanelEx1.Style.Alignment = StringAlignment.Center;
			this.PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
			this.PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
			this.PanelEx1.Style.Border = eBorderType.SingleLine;
			this.PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			this.PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.PanelEx1.Style.GradientAngle = 90;
			this.PanelEx1.TabIndex = 3;
			//
			// FRMAbadDetail
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(570, 250);
			this.Controls.Add(this.PanelEx1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FRMAbadDetail";
			this.RightToLeft = RightToLeft.Yes;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "[تعریف ابعاد] ";
			this.FormClosed += new FormClosedEventHandler(this.FRMAbadDetail_FormClosed);
			this.Load += new EventHandler(this.FRMAbadDetail_Load);
			this.KeyDown += new KeyEventHandler(this.FRMAbadDetail_KeyDown);
			this.GroupBox1.ResumeLayout(false);
			this.GroupBox1.PerformLayout();
			this.PanelEx1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
