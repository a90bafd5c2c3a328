/*
 * Dialog that adds or edits one record with a Name, a Type and a Value through ClsUserAtt. The
 * constructor stores the original name. Load fills the type list from a stored procedure and, when
 * an original name was given, loads that record into _STR and the text boxes. BTNOK_Click copies
 * the controls into _STR and requires a name. In edit mode it also checks that a renamed record
 * does not clash with an existing name and asks for confirmation. It then saves and sets
 * DialogResult to OK on success. Enter moves to the next field and Escape closes the form.
 */
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.ApllicationSettings.Company;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Setting.ApllicationSettings.Company
{
	public class FRMCompanyADD : CacheBaseForm
	{
		/// <summary>
		/// The record being saved: loaded from the database in edit mode during Load, then
		/// overwritten from the controls on OK.
		/// </summary>
		private StrCompany _STR;
		/// <summary>
		/// Original name of the edited record; null or empty means add mode, which decides the
		/// title, whether Load looks the record up, and which branch OK takes.
		/// </summary>
		private string _OName = "";
		private System.ComponentModel.Container components = null;

		internal GroupBox GroupBox1;

		internal Label Label3;

		internal Label Label2;

		internal Label Label1;

		internal TextBox TXTName;

		internal TextBox TXTValue;

		internal ComboBox CMBType;

		internal Button BTNCancel;

		internal Button BTNOK;

		internal BindingSource TypeBindingSource;

		internal DsSetting DsSetting;

		public FRMCompanyADD(string contextGuid, string oName) : base(contextGuid)
		{
			try
			{
				_OName = oName;
				InitializeComponent();
			}
			catch (Exception ex)
			{
				ErrorLogInstance.StartLog(ex);
			}
		}

		private void FRMCompanyADD_KeyDown(object sender, KeyEventArgs e)
		{
			checked
			{
				if (e.KeyCode == Keys.Escape)
				{
					Close();
				}
			}
		}

		private void FRMCompanyADD_Load(object sender, EventArgs e)
		{
            try
            {
                using SqlConnection dataBase = new(base.ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("", dataBase);
                using SqlDataAdapter adapter = new(cmd);
                
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "[sp_Type_SelectAll]";
                dataBase.Open();
                cmd.ExecuteNonQuery();
                dataBase.Close();
                
                // Fill opens the closed connection itself, runs the same command again and loads
                // its rows into DsSetting.Type, the table CMBType is bound to through
                // TypeBindingSource.
                adapter.Fill(DsSetting.Type);

                if (string.IsNullOrEmpty(_OName))
                {
                    Text = "اضافه کردن خصیصه";
                }
                else
                {
                    Text = "ویرایش خصیصه";
                    // Getinfo looks the record up by its original name; its Value is shown through
                    // ToString.
                    _STR = ClsUserAtt.Getinfo(base.ContextGuid, _OName);
                    TXTName.Text = _OName;
                    TXTValue.Text = _STR.Value.ToString();
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
		}

        private void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                ClsUserAtt clsUserATT = new ClsUserAtt(ContextGuid);
                _STR.Name = TXTName.Text;
                // The unboxing cast needs SelectedValue, the ID of the chosen type row, to be a
                // boxed short; any other value throws, and the catch only logs it, leaving the
                // form open.
                _STR.Type = (short)CMBType.SelectedValue;
                _STR.Value = TXTValue.Text;

                // Validation: name required
                if (string.IsNullOrEmpty(_STR.Name))
                {
                    MessageBox.Show("وارد کردن عنوان خصیصه الزامی است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    TXTName.Focus();
                    return;
                }

                // A clash is reported only when the name was changed and Getinfo returns a record
                // with a non-empty Name for the new one; keeping the same name skips the lookup.
                if (!string.IsNullOrEmpty(_OName))
                {
                    // Edit mode
                    if (_STR.Name != _OName && !string.IsNullOrEmpty(ClsUserAtt.Getinfo(base.ContextGuid, _STR.Name).Name))
                    {
                        MessageBox.Show("خصیصه با این نام وجود دارد", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                    }
                    else
                    {
                        if (MessageBox.Show("برای اعمال تغییرات مطمئن هستید؟", "هشدار", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.Yes)
                        {
                            // Disabled while saving so the button cannot submit twice; it is
                            // re-enabled only when Edit returns false, because on success setting
                            // DialogResult closes the dialog.
                            BTNOK.Enabled = false;
                            if (!clsUserATT.Edit(_STR, _OName))
                            {
                                BTNOK.Enabled = true;
                            }
                            else
                            {
                                DialogResult = DialogResult.OK;
                            }
                        }
                    }
                }
                else
                {
                    // Add mode
                    clsUserATT.Add(_STR);
                    // In add mode there is no duplicate-name check or confirmation; the dialog
                    // closes with OK once Add returns without throwing.
                    DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }

		private void TXTName_GotFocus(object sender, EventArgs e)
		{
			// Focus colors come from APPSettings; LostFocus restores the normal color.
			TXTName.BackColor = APPSettings.TXTBackColorFocused;
		}

		private void TXTName_KeyDown(object sender, KeyEventArgs e)
		{
			checked
			{
				if (e.KeyCode == Keys.Return)
				{
					// Sending Tab makes Enter move through the tab order inside the group box:
					// TXTName 0, CMBType 1, TXTValue 2.
					SendKeys.Send("{Tab}");
				}
			}
		}

		private void TXTName_LostFocus(object sender, EventArgs e)
		{
			TXTName.BackColor = APPSettings.TXTColorLosetFocuse;
		}

		private void TXTValue_GotFocus(object sender, EventArgs e)
		{
			TXTValue.BackColor = APPSettings.TXTBackColorFocused;
		}

		private void TXTValue_KeyDown(object sender, KeyEventArgs e)
		{
			checked
			{
				if (e.KeyCode == Keys.Return)
				{
					SendKeys.Send("{Tab}");
				}
			}
		}

		private void TXTValue_LostFocus(object sender, EventArgs e)
		{
			TXTValue.BackColor = APPSettings.TXTColorLosetFocuse;
		}

		private void CMBType_KeyDown(object sender, KeyEventArgs e)
		{
			checked
			{
				if (e.KeyCode == Keys.Return)
				{
					SendKeys.Send("{Tab}");
				}
			}
		}

		private void CMBType_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Releases the components container, which owns TypeBindingSource; finally makes sure the
		/// base form is disposed even if that throws.
		/// </summary>
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			checked
			{
				try
				{
					if (disposing && components != null)
					{
						components.Dispose();
					}
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
		}

		/// <summary>
		/// Creates the controls and wires every event handler, so the handlers above run only
		/// through this wiring. CMBType shows FAName and yields ID.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			base.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMCompanyADD_KeyDown);
			base.Load += new System.EventHandler(FRMCompanyADD_Load);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMCompanyADD));
			GroupBox1 = new System.Windows.Forms.GroupBox();
			TXTValue = new System.Windows.Forms.TextBox();
			TXTValue.GotFocus += new System.EventHandler(TXTValue_GotFocus);
			TXTValue.KeyDown += new System.Windows.Forms.KeyEventHandler(TXTValue_KeyDown);
			TXTValue.LostFocus += new System.EventHandler(TXTValue_LostFocus);
			CMBType = new System.Windows.Forms.ComboBox();
			CMBType.KeyDown += new System.Windows.Forms.KeyEventHandler(CMBType_KeyDown);
			CMBType.SelectedIndexChanged += new System.EventHandler(CMBType_SelectedIndexChanged);
			TypeBindingSource = new System.Windows.Forms.BindingSource(components);
			DsSetting = new AccountingUi.Setting.ApllicationSettings.Company.DsSetting();
			Label3 = new System.Windows.Forms.Label();
			Label2 = new System.Windows.Forms.Label();
			Label1 = new System.Windows.Forms.Label();
			TXTName = new System.Windows.Forms.TextBox();
			TXTName.GotFocus += new System.EventHandler(TXTName_GotFocus);
			TXTName.KeyDown += new System.Windows.Forms.KeyEventHandler(TXTName_KeyDown);
			TXTName.LostFocus += new System.EventHandler(TXTName_LostFocus);
			BTNCancel = new System.Windows.Forms.Button();
			BTNOK = new System.Windows.Forms.Button();
			BTNOK.Click += new System.EventHandler(BTNOK_Click);
			GroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)TypeBindingSource).BeginInit();
			((System.ComponentModel.ISupportInitialize)DsSetting).BeginInit();
			SuspendLayout();
			GroupBox1.Controls.Add(TXTValue);
			GroupBox1.Controls.Add(CMBType);
			GroupBox1.Controls.Add(Label3);
			GroupBox1.Controls.Add(Label2);
			GroupBox1.Controls.Add(Label1);
			GroupBox1.Controls.Add(TXTName);
			GroupBox1.Location = new System.Drawing.Point(12, 12);
			GroupBox1.Name = "GroupBox1";
			GroupBox1.Size = new System.Drawing.Size(384, 178);
			GroupBox1.TabIndex = 0;
			GroupBox1.TabStop = false;
			TXTValue.Location = new System.Drawing.Point(6, 97);
			TXTValue.Multiline = true;
			TXTValue.Name = "TXTValue";
			TXTValue.Size = new System.Drawing.Size(309, 75);
			TXTValue.TabIndex = 2;
			CMBType.DataSource = TypeBindingSource;
			CMBType.DisplayMember = "FAName";
			CMBType.FormattingEnabled = true;
			CMBType.Location = new System.Drawing.Point(123, 55);
			CMBType.Name = "CMBType";
			CMBType.Size = new System.Drawing.Size(192, 21);
			CMBType.TabIndex = 1;
			CMBType.ValueMember = "ID";
			TypeBindingSource.DataMember = "Type";
			TypeBindingSource.DataSource = DsSetting;
			DsSetting.DataSetName = "DsSetting";
			DsSetting.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
			Label3.AutoSize = true;
			Label3.Location = new System.Drawing.Point(321, 97);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(39, 13);
			Label3.TabIndex = 3;
			Label3.Text = "مقدار :";
			Label2.AutoSize = true;
			Label2.Location = new System.Drawing.Point(321, 58);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(29, 13);
			Label2.TabIndex = 2;
			Label2.Text = "نوع :";
			Label1.AutoSize = true;
			Label1.Location = new System.Drawing.Point(321, 22);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(40, 13);
			Label1.TabIndex = 1;
			Label1.Text = "عنوان :";
			TXTName.Location = new System.Drawing.Point(6, 19);
			TXTName.Name = "TXTName";
			TXTName.Size = new System.Drawing.Size(309, 21);
			TXTName.TabIndex = 0;
			BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			BTNCancel.Image = ((System.Drawing.Image)(resources.GetObject("BTNCancel.Image")));
			BTNCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			BTNCancel.Location = new System.Drawing.Point(92, 196);
			BTNCancel.Name = "BTNCancel";
			BTNCancel.Size = new System.Drawing.Size(74, 33);
			BTNCancel.TabIndex = 2;
			BTNCancel.Text = "لغو  ";
			BTNCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			BTNCancel.UseVisualStyleBackColor = true;
			BTNOK.Image = ((System.Drawing.Image)(resources.GetObject("BTNOK.Image")));
			BTNOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			BTNOK.Location = new System.Drawing.Point(12, 196);
			BTNOK.Name = "BTNOK";
			BTNOK.Size = new System.Drawing.Size(74, 33);
			BTNOK.TabIndex = 1;
			BTNOK.Text = "ثبت";
			BTNOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			BTNOK.UseVisualStyleBackColor = true;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(408, 242);
			base.Controls.Add(BTNCancel);
			base.Controls.Add(BTNOK);
			base.Controls.Add(GroupBox1);
			Font = new System.Drawing.Font("Tahoma", 8.25f);
			base.KeyPreview = true;
			base.Name = "FRMCompanyADD";
			RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			base.ShowInTaskbar = true;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "اضافه کردن خصیصه";
			GroupBox1.ResumeLayout(false);
			GroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)TypeBindingSource).EndInit();
			((System.ComponentModel.ISupportInitialize)DsSetting).EndInit();
			ResumeLayout(false);
		}
	}
}
