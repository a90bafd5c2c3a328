/*
 * A titled group box: a rounded content panel with a header strip docked at its top that holds the
 * title label, and every property forwards straight to those inner controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    public partial class UcGroupBox : UserControl
    {

        #region Property
        public string Title
        {
            get => lblTitle.Text;
            set => lblTitle.Text = value;
        }
        public bool IsShowHeader
        {
            get => pnlHeader.Visible;
            set => pnlHeader.Visible = value;
        }
        /// <summary>
        /// Read-only, and reports only the first gradient color of the content panel.
        /// </summary>
        public Color BackGroundColor => pnlContent.Style.BackColor1.Color;
        public Font DisplayFont
        {
            get => lblTitle.Font;
            set => lblTitle.Font = value;
        }

        public int HeadHeight
        {
            get => pnlHeader.Height;
            set => pnlHeader.Height = value;
        }
        #endregion Property

        public UcGroupBox()
        {
            InitializeComponent();
        }
    }
}
