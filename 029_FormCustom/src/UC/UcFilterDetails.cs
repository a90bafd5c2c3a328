/*
 * A removable filter chip: a rounded panel shows DisplayText, and only a click on the close image
 * raises OnClick with this control as sender, so a host can tell which chip to remove, for
 * instance by its Guid.
 */
using System;
using System.Windows.Forms;
using FormCustom.Properties;

namespace FormCustom.UC
{
    public partial class UcFilterDetails : UserControl
    {
        #region Field

        private bool _autoSize;
        #endregion Field

        #region Property
        public delegate void OnClickEventHandler(object sender, EventArgs e);

        public Guid Guid { get; set; }

        public string DisplayText
        {
            get => this.label1.Text;
            set => this.label1.Text = value;
        }

        public bool AutoSize
        {
            get => _autoSize;
            set
            {
                _autoSize = value;
                if (_autoSize)
                {
                    var withAutoSize = TextRenderer.MeasureText(this.DisplayText, this.label1.Font);
                    // Width is measured only when AutoSize is set to true; text 56 px wide gives
                    // Width 96. Later DisplayText changes do not resize it, and setting false
                    // keeps the current width.
                    this.Width = withAutoSize.Width + 40;
                }
            }
        }

        public bool ShowDeleteImage
        {
            get => this.pic.Visible;
            set => this.pic.Visible = value;
        }

        public event OnClickEventHandler OnClick;
        #endregion Property

        #region Constructors
        public UcFilterDetails()
        {
            InitializeComponent();
            // Each instance gets a fresh Guid here; the public setter can replace it.
            this.Guid = Guid.NewGuid();
        }
        #endregion Constructors

        #region Events
        private void pic_Click(object sender, EventArgs e)
        {
            OnClick?.Invoke(this, new EventArgs());
        }
        #endregion Events

    }
}
