/*
 * Shows a clickable color swatch whose color comes from a hex string, with an optional tooltip.
 * The Init overloads store either an int Id or a Guid and then apply the color and tooltip, and
 * clicking reports both values through OnClick.
 */
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace FormCustom.UC
{
	public class UcShowColor : UserControl
	{
		private IContainer components;

		internal Label lblColorTemplate;

		public int Id { get; private set; }

		public event Action<int, Guid> OnClick;

		public Guid Guid { get; private set; }

		/// <summary>
		/// Sets only Id, so Guid keeps its current value, which is Guid.Empty unless the Guid
		/// overload was called earlier.
		/// </summary>
		public void Init(int id, string tip, string hexColor)
		{
			try
			{
				Id = id;
				Init(tip, hexColor);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "Init", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcShowColor.cs", 21);
			}
		}

		public void Init(Guid guid, string tip, string hexColor)
		{
			try
			{
				Guid = guid;
				Init(tip, hexColor);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "Init", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcShowColor.cs", 30);
			}
		}

		public void Init(string tip, string hexColor)
		{
			try
			{
				lblColorTemplate.BackColor = System.Windows.Forms.AggregatorExtention.RGBConverter(hexColor);
				// An empty or null tip adds no tooltip.
				if (!string.IsNullOrEmpty(tip))
				{
					new ToolTip().SetToolTip(lblColorTemplate, tip);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "", "Init", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\FormCustom\\UC\\UcShowColor.cs", 40);
			}
		}

		public UcShowColor()
		{
			InitializeComponent();
		}

		private void lblColorTemplate_Click(object sender, EventArgs e)
		{
			// Passes both keys; the caller decides which one it set through Init.
			this.OnClick?.Invoke(Id, Guid);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			lblColorTemplate = new Label();
			SuspendLayout();
			lblColorTemplate.BackColor = Color.Transparent;
			lblColorTemplate.BorderStyle = BorderStyle.FixedSingle;
			lblColorTemplate.Cursor = Cursors.Hand;
			lblColorTemplate.Dock = DockStyle.Fill;
			lblColorTemplate.Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			lblColorTemplate.Location = new Point(0, 0);
			lblColorTemplate.Name = "lblColorTemplate";
			lblColorTemplate.Size = new Size(25, 23);
			lblColorTemplate.TabIndex = 155;
			lblColorTemplate.TextAlign = ContentAlignment.MiddleLeft;
			lblColorTemplate.Click += lblColorTemplate_Click;
			AutoScaleDimensions = new SizeF(8f, 20f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(lblColorTemplate);
			Font = new Font("B Yekan", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 178);
			Margin = new Padding(4, 5, 4, 5);
			Name = "UcShowColor";
			Size = new Size(25, 23);
			ResumeLayout(false);
		}
	}
}
