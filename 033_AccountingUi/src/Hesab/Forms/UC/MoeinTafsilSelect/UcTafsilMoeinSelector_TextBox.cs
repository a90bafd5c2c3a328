/*
 * Right-to-left user control that places the Moein and Tafsil pickers side by side in a split
 * container, using text boxes instead of link labels, and delegates picking to a
 * MoeinTafsilSelector created in SetContextGuid. The selector drives the control through
 * IMoeinTafsilUserControl and can call the Fire methods to raise its events. Until SetContextGuid
 * runs, the Guid accessors fail on the null selector, while Type falls back to Document.None.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect
{
    public partial class UcTafsilMoeinSelector_TextBox : UserControl
        , IMoeinTafsilUserControl
    {
        private string _contextGuid;
        private MoeinTafsilSelector _selector = null;

        [Browsable(true)]
        [Category("Action")]
        [Description("After Close Of Control")]
        public event EventHandler OnClosed;
        public event Action<Guid> TafsilSelected;
        public event Action<Guid> MoeinSelected;

        /// <summary>
        /// Setting passes the text through Utilities.GetTranslate before showing it.
        /// </summary>
        public string MoeinTitle
        {
            get
            {
                return this.lblMoeinTitle.Text;
            }
            set
            {
                this.lblMoeinTitle.Text = Utilities.GetTranslate(value);
            }
        }
        public string TafsilTitle
        {
            get
            {
                return this.lblTafsilTitle.Text;
            }
            set
            {
                this.lblTafsilTitle.Text = Utilities.GetTranslate(value);
            }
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

        public void FormOnKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        /// <summary>
        /// Passes the owning form to the selector; exceptions are logged and swallowed.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                _selector?.OnKeyDown(FindForm(), e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Replaces any existing selector with a new one bound to this control and menu.
        /// </summary>
        public void SetContextGuid(string contextGuid, IMenuAccess menu)
        {
            this._contextGuid = contextGuid;

            this._selector = new MoeinTafsilSelector(contextGuid, this, menu);
        }

        /// <summary>
        /// Text typed into the Tafsil box, which becomes read-only once CustomerMotefareghe is set
        /// to true.
        /// </summary>
        public string TafsilMotefaregheName => this.txtTafsil.Text;

        public Document Type
        {
            get => this._selector?.Type ?? Document.None;
            set
            {
                if (this._selector != null)
                    this._selector.Type = value;
            }
        }

        /// <summary>
        /// Gives the selector the read-only Moein text box in the role the link label plays in the
        /// vertical control.
        /// </summary>
        public Control LblMoein => this.txtMoein;

        public Control LblTafsil => this.txtTafsil;

        public PictureBox PicMoein => this.picRemoveMoein;

        public PictureBox PicTafsil => this.picRemoveTafsil;

        public UserControl Uc => this;

        private bool _motefareghe;
        /// <summary>
        /// Setting this also switches the Tafsil box's ReadOnly flag: true blocks typing, false
        /// allows it.
        /// </summary>
        public bool CustomerMotefareghe
        {
            get => _motefareghe;
            set
            {
                _motefareghe = value;
                txtTafsil.ReadOnly = _motefareghe;
            }
        }
        public UcTafsilMoeinSelector_TextBox()
        {
            InitializeComponent();
        }

        public void FireOnClosed()
        {
            OnClosed?.Invoke(this, EventArgs.Empty);
        }

        public void FireOnTafsilSelect()
        {
            // The Guid is read from the selector when the event fires, so SetContextGuid must have
            // run.
            TafsilSelected?.Invoke(GetTafsilGuid());
        }

        public void FireOnMoeinSelect()
        {
            MoeinSelected?.Invoke(GetMoeinGuid());
        }
    }
}
