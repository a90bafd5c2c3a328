/*
 * A one-line Windows Forms row control that shows a TafsilNumberBusiness item as "Title:
 * OriginalNumber" next to a delete icon. Init must be called after construction to bind the
 * context and item; until then Data is null and both click handlers return without acting.
 * Clicking the icon asks for Yes/No confirmation, then raises OnDeleteRequest with the item's
 * Guid. Clicking the label copies the number, shows a success notification and raises
 * OnEditRequest. Exceptions in these paths are logged and swallowed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.ExtendedControls.Notification;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Customers.Customers.UC
{
	public class UcTafsilNumberDetail : UserControl, IHasContext
	{
		private System.ComponentModel.IContainer? components = null;

		internal Label lblNumber = null!;

		private PictureBox picDelete = null!;

		public event Action<Guid>? OnDeleteRequest;

		public event Action<Guid>? OnEditRequest;

		public TafsilNumberBusiness Data { get; private set; } = null!;

		public string ContextGuid { get; private set; } = null!;

		/// <summary>
		/// A null item leaves the label at its designer text "---", but the tooltip is still set.
		/// </summary>
		public void Init(string contextGuid, TafsilNumberBusiness item)
		{
			try
			{
				ContextGuid = contextGuid;
				Data = item;
				new ToolTip().SetToolTip(picDelete, Utilities.GetTranslate("حذف"));
				if (Data != null)
				{
					lblNumber.Text = string.Format("{0}: {1}", Data.Title, Data.OriginalNumber);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public UcTafsilNumberDetail()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Wired to picDelete's Click in InitializeComponent.
		/// </summary>
		private void picDone_Click(object sender, EventArgs e)
		{
			try
			{
				if (Data == null)
				{
					return;
				}
				string text = Utilities.GetTranslate("آیا از حذف  " + Data.NumberForDisplay() + " اطمینان دارید؟");
				FrmShowErrorMessage frmShowErrorMessage = new FrmShowErrorMessage(ContextGuid, text, Utilities.GetTranslate("هشدار"), MessageBoxButtons.YesNo);
				// Only an explicit Yes proceeds. Any other dialog result cancels the delete
				// request.
				if (frmShowErrorMessage.ShowDialog(this) != DialogResult.Yes)
				{
					frmShowErrorMessage.Dispose();
					return;
				}
				frmShowErrorMessage.Dispose();
				// With no subscriber, a confirmed delete has no further effect.
				if (this.OnDeleteRequest != null)
				{
					this.OnDeleteRequest(Data.Guid);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		private void lblNumber_Click(object sender, EventArgs e)
		{
			try
			{
				if (Data != null)
				{
					// The copy and notification happen even when nothing subscribes to
					// OnEditRequest.
					Clipboard.SetText(Data.OriginalNumber.ToString());
					NotificationManager.MessageBoxShowByNotif(true, EnNotification.Success, Utilities.GetTranslate("شماره در کلیپ بورد کپی شد"));
					if (this.OnEditRequest != null)
					{
						this.OnEditRequest(Data.Guid);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The label is anchored on all sides so it stretches with the control, while the 20x16
		/// icon stays pinned to the top-right corner at x=230 in the 252x17 control.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblNumber = new System.Windows.Forms.Label();
			this.picDelete = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)this.picDelete).BeginInit();
			base.SuspendLayout();
			this.lblNumber.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblNumber.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lblNumber.Font = new System.Drawing.Font("B Yekan", 9.75f);
			this.lblNumber.ForeColor = System.Drawing.Color.FromArgb(98, 116, 125);
			this.lblNumber.Location = new System.Drawing.Point(3, -4);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(220, 21);
			this.lblNumber.TabIndex = 115;
			this.lblNumber.Text = "---";
			this.lblNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblNumber.Click += new System.EventHandler(lblNumber_Click);
			this.picDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.picDelete.Cursor = System.Windows.Forms.Cursors.Hand;
			this.picDelete.Image = global::AccountingUi.Properties.Resources.edit_delete;
			this.picDelete.Location = new System.Drawing.Point(230, -1);
			this.picDelete.Name = "picDelete";
			this.picDelete.Size = new System.Drawing.Size(20, 16);
			this.picDelete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picDelete.TabIndex = 118;
			this.picDelete.TabStop = false;
			this.picDelete.Click += new System.EventHandler(picDone_Click);
			base.AutoScaleDimensions = new System.Drawing.SizeF(8f, 20f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			base.Controls.Add(this.picDelete);
			base.Controls.Add(this.lblNumber);
			this.Font = new System.Drawing.Font("B Yekan", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
			base.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			base.Name = "UcTafsilNumberDetail";
			base.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			base.Size = new System.Drawing.Size(252, 17);
			((System.ComponentModel.ISupportInitialize)this.picDelete).EndInit();
			base.ResumeLayout(false);
		}
	}
}
