/*
 * Lets the user pick a color: the button opens a ColorDialog, and the chosen color is stored as a
 * hex string in HexColor, whose setter also repaints the swatch label. Both the swatch and Color
 * are derived from that one string through RGBConverter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;

namespace FormCustom.UC
{
    public partial class UcColorPicker : UserControl
    {
        #region Field
        private string _hex;
        #endregion Field

        #region Property
        public string Title
        {
            get => lblTitle.Text;
            set => lblTitle.Text = value;
        }
        public string HexColor
        {
            get => _hex;
            set
            {
                _hex = value;
                lblColorTemplate.BackColor = _hex.RGBConverter();
            }
        }

        /// <summary>
        /// Recomputed from the hex string on every read; no Color value is cached.
        /// </summary>
        public Color Color => HexColor.RGBConverter();
        public Font TitleFont
        {
            get => lblTitle.Font;
            set => lblTitle.Font = value;
        }
        #endregion Property
        #region Constructors
        public UcColorPicker()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Events
        private void btnColorSearch_OnClick(object sender, EventArgs e)
        {
            try
            {
                ColorDialog cd = new ColorDialog
                {
                    AnyColor = true
                };

                // Cancelling the dialog returns early and leaves HexColor and the swatch
                // unchanged.
                if (cd.ShowDialog() != DialogResult.OK)
                    return;

                HexColor = cd.Color.HexConverter();
            }
            catch (Exception exception)
            {
                // Exceptions from the dialog or conversion are logged through Serilog and
                // swallowed, so the click never throws.
                Log.Error(exception, "");
            }
        }
        #endregion Events
    }
}
