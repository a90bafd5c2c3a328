/*
 * A flat Button fills the control and does the showing, while UcButtons keeps the state and passes
 * it on. A click on the inner button goes through PerformClick, which raises OnClick only while
 * the control is enabled. DisplayText and Text share one caption, which is shown with its square
 * brackets removed. ShowState gives the inner button the enabled or the disabled colour and image
 * whenever one of those four properties or Enabled changes. Type sets the border width. The two
 * enums are the value lists for Type and CornerType.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.UC
{
    /// <summary>The look of a <see cref="UcButtons"/> (the values its forms set).</summary>
    public enum EnButtonType
    {
        Accept, Action, Apply, Approve, Back, Black, Bold, Cancel, CheckBox, Clean, Close, Confirm, Danger, Default, DescriptionLabelTextBox, Exit, Filled, Generic, Green, Info, Insert, LightOrange, List, None, Normal, OK, Ok, OkIcon, OrangeButton, Primary, PrimaryButton, Print, Public, Query, Red, Reject, Sabt, Save, Search, Secondary, Select, SimpleButton, Special, Submit, Success, Tashkili, Update, WhiteWithColoredBorder, cancel, success, event_24,
        Action_Button_Blue_Color, Generic_Button_Black_Color
    }

    /// <summary>The corners of a <see cref="UcButtons"/> (the values its forms set).</summary>
    public enum EnButtonCornerType
    {
        All, AllBorder, AllCorner, Angular, BottomLeft, Centeral, Circle, Corner, Default, Down, Flat, Four, Left, LeftBottom, None, Normal, Rectangle, ReferenceForForm, Right, RightRounded, Round, Rounded, Soft, Square, StraightCorner, SwitchOff, Top, btnCornerCut, general, Corner25X8,
        Four_Corners_Rounded, Down_Top
    }

    /// <summary>
    /// The desktop's button: a caption ("[text (shortcut)]", the brackets are not shown), a look and an
    /// <see cref="OnClick"/> event raised by a mouse click, Enter/Space while focused, or <see cref="PerformClick"/>.
    /// Written from the forms that use it.
    /// </summary>
    [DefaultEvent("OnClick")]
    public class UcButtons : UserControl
    {
        public delegate void OnClickEventHandler(object sender, EventArgs e);

        public event OnClickEventHandler OnClick;

        /// <summary>
        /// The inner button holds what is shown: caption, font, colour and image. The UserControl's
        /// own properties are copied onto it.
        /// </summary>
        private readonly Button _button;
        private string _displayText = "";
        private EnButtonType _type;
        private Image _enableImage;
        private Image _disableImage;
        private Color _enableColor = SystemColors.Control;
        private Color _disableColor = SystemColors.Control;

        public UcButtons()
        {
            _button = new Button
            {
                Dock = DockStyle.Fill,
                FlatStyle = FlatStyle.Flat,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                UseVisualStyleBackColor = false
            };
            // Sending the inner click through PerformClick keeps the Enabled check in one place,
            // so a click on a disabled control raises nothing.
            _button.Click += (s, e) => PerformClick();
            Controls.Add(_button);
        }

        public long Id { get; set; }

        public Guid Guid { get; set; }

        public bool IsShowMoreDetails { get; set; }

        public string ShortCut { get; set; }

        public EnButtonCornerType CornerType { get; set; }

        public Color HoverColor { get; set; }

        public Image HoverImage { get; set; }

        /// <summary>The caption; square brackets around it are dropped when shown.</summary>
        public string DisplayText
        {
            get => _displayText;
            set
            {
                // A null caption is stored as empty, so the getter never returns null and Replace
                // cannot fail. For example, "[Save (F2)]" is kept as given and shown as "Save
                // (F2)".
                _displayText = value ?? "";
                _button.Text = _displayText.Replace("[", "").Replace("]", "");
            }
        }

        /// <summary>
        /// Text forwards to DisplayText, so text set from the designer or from code is stripped of
        /// brackets in the same way.
        /// </summary>
        public override string Text
        {
            get => DisplayText;
            set => DisplayText = value;
        }

        public Font TitleFont
        {
            get => _button.Font;
            set => _button.Font = value;
        }

        public EnButtonType Type
        {
            get => _type;
            set
            {
                _type = value;
                // Only Bold gets a 2-pixel flat border. Every other look uses 1.
                _button.FlatAppearance.BorderSize = value == EnButtonType.Bold ? 2 : 1;
            }
        }

        public Color EnableColor
        {
            get => _enableColor;
            set { _enableColor = value; ShowState(); }
        }

        public Color DisableColor
        {
            get => _disableColor;
            set { _disableColor = value; ShowState(); }
        }

        public Image EnableImage
        {
            get => _enableImage;
            set { _enableImage = value; ShowState(); }
        }

        public Image DisableImage
        {
            get => _disableImage;
            set { _disableImage = value; ShowState(); }
        }

        /// <summary>Raises <see cref="OnClick"/> when the button is enabled.</summary>
        public void PerformClick()
        {
            if (!Enabled)
                return;
            OnClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // ShowState runs again here, so the inner button switches to the other colour and
            // image pair as soon as Enabled changes.
            ShowState();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Focus given to the UserControl is passed on to the inner button, so keys such as
            // Enter and Space go to that button.
            _button.Focus();
        }

        private void ShowState()
        {
            // Both colours start as SystemColors.Control, so the enabled and disabled states look
            // the same until one colour is set. A null image for the current state clears the
            // button's image.
            _button.BackColor = Enabled ? _enableColor : _disableColor;
            _button.Image = Enabled ? _enableImage : _disableImage;
        }
    }
}
