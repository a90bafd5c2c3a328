/*
 * Shows a PictureBox image clipped to an ellipse. Setting ColorBaseText creates an image filled
 * with a colour taken from the text's hash, with the initials of its words centred in black.
 * OnPaint replaces the base painting: it scales Image to three pixels less than the control in
 * each direction and fills an ellipse with it through a texture brush.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace FormCustom.ExtendedControls
{
	public class OvalPictureBox : PictureBox
	{
		private string colorBaseText;
		/// <summary>
		/// The setter stores the text through CreateImageFromString; a null or empty value is
		/// stored, but the current Image stays.
		/// </summary>
		public string ColorBaseText
		{
			get
			{
				return colorBaseText;
			}
			set
			{
				CreateImageFromString(value);
			}
		}

		public Color BorderColor { get; set; }

		Random random = new Random();

		private void CreateImageFromString(string value)
		{
			colorBaseText = value;
			if (string.IsNullOrEmpty(value))
				return;
			// The bitmap uses the size of the control at the time of the set; a later resize does
			// not create it again.
			Bitmap bitmap = new(Width, Height);
			Color color = StringToHslColor(value);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			using (SolidBrush solidBrush = new(color))
			{
				graphics.FillRectangle(solidBrush, 0, 0, Width, Height);
				using (Font font = new("Tahoma", 20))
				{
					string text = CreateText(ColorBaseText).TrimEnd();
					Size size = TextRenderer.MeasureText(text, font);
					solidBrush.Color = Color.Black;
					graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
					graphics.DrawString(text, font, solidBrush, new PointF((Width / 2f) - (size.Width / 2f), (Height - 3) / 2f - (size.Height / 2f)));
				}
			}
			Image = bitmap;
		}

		Color StringToHslColor(string str)
		{
			// The hash is shifted right by 8. A positive hash leaves alpha 0, which is then
			// replaced by a random alpha from 150 to 254 with the same RGB. A negative hash
			// sign-extends to alpha 255. Upper-casing first gives the same colour for any letter
			// case.
			Color color = Color.FromArgb(str.ToUpper().GetHashCode() >> 8);
			if (color.A == 0)
			{
				color = Color.FromArgb(random.Next(150, 255), color);
			}
			return color;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Brush brush;

			try
			{
				Bitmap bitmap = null;
				if (Image != null)
				{
					using Bitmap source = new Bitmap(Image);
					bitmap = new Bitmap(source, new Size(Width - 3, Height - 3));
				}
				else
				{
					bitmap = new Bitmap(Width - 3, Height - 3, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
				}

				brush = new TextureBrush(bitmap);
				using Bitmap textureSource = bitmap;
				using Graphics graphics = Graphics.FromImage(bitmap);
				graphics.FillRectangle(Brushes.White, 0, 0, Width - 3, Height - 3);
				bitmap = new Bitmap(Width - 3, Height - 3, graphics);
				bitmap.Dispose();
			}
			catch
			{
				throw;
			}

			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			using System.Drawing.Drawing2D.GraphicsPath path = new();
			path.AddEllipse(0, 0, Width - 3, Height - 3);
			e.Graphics.FillPath(brush, path);
			brush.Dispose();
		}

		/// <summary>
		/// "ab  cd" gives "A C ": empty pieces from repeated spaces are skipped, and the caller
		/// trims the trailing space.
		/// </summary>
		private string CreateText(string colorBaseText)
		{
			if (string.IsNullOrEmpty(colorBaseText))
			{
				return "";
			}
			var text = "";

			var words = colorBaseText.Split(' ');

			foreach (var item in words)
			{
				if (item.Length == 0)
					continue;
				text += item.Substring(0, 1) + " ";
			}

			return text.ToUpper();

		}

	}
}
