using System;
using System.Drawing;

namespace FormCustom.CurrencyTextBox
{
    /// <summary>
    /// The colour the date box shows while it is disabled (the report filters keep it white, so a
    /// turned-off date still reads clearly); Empty leaves the usual look.
    /// </summary>
    public partial class DateBoxFa
    {
        private Color _disabledBackColor = Color.Empty;
        private Color _enabledBackColor = Color.Empty;

        public Color DisabledBackColor
        {
            get => _disabledBackColor;
            set
            {
                _disabledBackColor = value;
                if (!Enabled && !value.IsEmpty)
                    BackColor = value;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            if (!_disabledBackColor.IsEmpty)
            {
                if (!Enabled)
                {
                    _enabledBackColor = BackColor;
                    BackColor = _disabledBackColor;
                }
                else if (!_enabledBackColor.IsEmpty)
                {
                    BackColor = _enabledBackColor;
                }
            }
            base.OnEnabledChanged(e);
        }
    }
}
