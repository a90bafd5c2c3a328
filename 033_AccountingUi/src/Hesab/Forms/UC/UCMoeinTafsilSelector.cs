/*
 * Shows a two-part account picker, with the moein label, link and remove icon in the left split
 * panel and the tafsil counterparts in the right, and hands all selection logic to a
 * MoeinTafsilSelector. SetContextGuid must run first, because the GUID accessors, the Type getter
 * and SelectTafsilAsync use _selector without a null check. Through the interface it exposes its
 * link labels, remove icons and itself, and its FireOn methods raise the host-facing events.
 */
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.UC;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.UC
{
    public partial class UCMoeinTafsilSelector : UserControl, IMoeinTafsilUserControl
    {



        #region Default Event

        [Browsable(true)]
        [Category("Action")]
        [Description("After Close Of Control")]
        public event EventHandler OnClosed;
        public event Action<Guid> TafsilSelected;
        public event Action<Guid> MoeinSelected;
        public string MoeinTitle
        {
            get { return lblMoeinTitle.Text; }
            // The value passes through Utilities.GetTranslate, so the getter returns the
            // translated label text, which may differ from what was assigned.
            set { lblMoeinTitle.Text = Utilities.GetTranslate(value); }
        }
        public string TafsilTitle
        {
            get { return lblTafsilTitle.Text; }
            set { lblTafsilTitle.Text = Utilities.GetTranslate(value); }
        }
        public Guid GetMoeinGuid()
        {
            return _selector.MoeinGuid;
        }

        public void SetMoeinGuid(Guid value)
        {
            _selector.SetMoeinGuid(value);
        }

        public Guid GetTafsilGuid()
        {
            return _selector.TafsilGuid;
        }

        public void SetTafsilGuid(Guid value)
        {
            _selector.SetTafsilGuid(value);
        }

        public Document Type
        {
            get { return _selector.Type; }
            set
            {
                // The assignment is skipped before SetContextGuid has created the selector, and a
                // zero value is ignored, leaving the current type in place.
                if (_selector != null && value != 0)
                {
                    _selector.Type = value;
                }
            }
        }

        public void FormOnKeyDown(KeyEventArgs e)
        {
            // Lets a host form forward its own key presses to the selector.
            OnKeyDown(e);
        }

        /// <summary>
        /// base.OnKeyDown is not called, so the control's KeyDown subscribers are not raised.
        /// Exceptions from the selector are logged and swallowed, so a failed shortcut cannot crash
        /// the form.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                _selector?.OnKeyDown(this.FindForm(), e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
        #region IMoeinTafsilUserControl بندهای   

        #region Declarations

        private string _contextGuid;
        private MoeinTafsilSelector _selector;

        #endregion

        public void SetContextGuid(string contextGuid, IMenuAccess menu)
        {
            _contextGuid = contextGuid;
            // Each call replaces any earlier selector with a new one bound to this control and the
            // given menu access.
            _selector = new MoeinTafsilSelector(contextGuid, this, menu);
        }

        public string TafsilMotefaregheName { get { return LblTafsil.Text; } }
        public Control LblMoein { get { return this.lblMoein; } }
        public Control LblTafsil { get { return this.LBLCustomer; } }
        public PictureBox PicMoein { get { return this.picRemoveMoein; } }
        public PictureBox PicTafsil { get { return this.picRemoveTafsil; } }
        public UserControl Uc { get { return this; } }
        public bool CustomerMotefareghe { get; set; }
        #endregion
        public UCMoeinTafsilSelector()
        {
            InitializeComponent();
        }

        public void FireOnClosed()
        {
            OnClosed?.Invoke(this, EventArgs.Empty);
        }
        public void FireOnTafsilSelect()
        {
            // The GUID is read from the selector when the event fires, not stored with the event.
            TafsilSelected?.Invoke(GetTafsilGuid());
        }
        public void FireOnMoeinSelect()
        {
            MoeinSelected?.Invoke(GetMoeinGuid());
        }
        internal Task SelectTafsilAsync() => _selector.SelectTafsilAsync();


        // ✅ پراپرتی جدید برای مدیریت تنظیمات فونت
        public Font TitleFont
        {
            // The getter reads only the moein link's font, while the setter applies the font to
            // all four labels.
            get => this.lblMoein.Font;
            set
            {
                this.lblMoein.Font = value;
                this.lblTafsilTitle.Font = value;
                this.lblMoeinTitle.Font = value; 
                this.LBLCustomer.Font = value;
            }
        }

    }
}
