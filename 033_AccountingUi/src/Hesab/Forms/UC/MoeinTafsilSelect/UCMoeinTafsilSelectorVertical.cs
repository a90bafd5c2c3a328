/*
 * Right-to-left user control that stacks the Moein and Tafsil pickers one above the other, as link
 * labels in a horizontally split container, and hands all picking logic to a MoeinTafsilSelector
 * created in SetContextGuid. The selector gets this control as IMoeinTafsilUserControl. It reaches
 * the labels and remove pictures through LblMoein, LblTafsil, PicMoein and PicTafsil, and it can
 * call the Fire methods to raise OnClosed, MoeinSelected and TafsilSelected. SetContextGuid must
 * run before the Guid accessors or SelectTafsilAsync, which use the selector without a null check.
 * Type and key handling work without a selector.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using Serilog;

namespace AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect
{
    public partial class UCMoeinTafsilSelectorVertical : UserControl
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
        /// The setter stores what Utilities.GetTranslate returns, so the getter can give back
        /// different text from what was assigned.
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

        /// <summary>
        /// Reads the current text of the Tafsil link label, the same control exposed as LblTafsil.
        /// </summary>
        public string TafsilMotefaregheName => this.LblTafsil.Text;
        public Color TitleForeColor
        {
            // The getter reads only the Moein title's colour, while the setter paints both titles.
            get => lblMoeinTitle.ForeColor;
            set => lblMoeinTitle.ForeColor = lblTafsilTitle.ForeColor = value;
        }

        public Document Type
        {
            // With no selector yet, the getter yields Document.None and the setter drops the
            // value.
            get => this._selector?.Type ?? Document.None;
            set
            {
                if (this._selector != null)
                    this._selector.Type = value;
            }
        }

        public Control LblMoein => this.lblMoein;

        public Control LblTafsil => this.LBLCustomer;

        public PictureBox PicMoein => this.picRemoveMoein;

        public PictureBox PicTafsil => this.picRemoveTafsil;

        public UserControl Uc => this;

        public bool CustomerMotefareghe { get; set; }

        public Font TitleFont
        {
            // The getter reads the Moein link label's font, while the setter applies the value to
            // all four labels.
            get => lblMoein.Font;
            set
            {
                lblMoein.Font = value;
                lblTafsilTitle.Font = value;
                lblMoeinTitle.Font = value;
                LBLCustomer.Font = value;
            }
        }

        public UCMoeinTafsilSelectorVertical()
        {
            InitializeComponent();

        }

        public Guid GetMoeinGuid()
        {
            return this._selector.MoeinGuid;
        }
        public void SetMoeinGuid(Guid value)
        {
            _selector.SetMoeinGuid(value);
        }

        public Guid GetTafsilGuid()
        {
            return this._selector.TafsilGuid;
        }
        public void SetTafsilGuid(Guid value)
        {
            _selector.SetTafsilGuid(value);
        }

        /// <summary>
        /// Lets a host form forward its key events into the same handling as OnKeyDown.
        /// </summary>
        public void FormOnKeyDown(KeyEventArgs e)
        {
            OnKeyDown(e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            try
            {
                // The selector receives the owning form; any exception is logged and swallowed, so
                // a key press cannot propagate an error into the host.
                _selector?.OnKeyDown(FindForm(), e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Each call builds a new selector bound to this control and menu, replacing any earlier
        /// one and its state.
        /// </summary>
        public void SetContextGuid(string contextGuid, IMenuAccess menu)
        {
            this._contextGuid = contextGuid;

            this._selector = new MoeinTafsilSelector(contextGuid, this, menu);
        }

        public void FireOnClosed()
        {
            OnClosed?.Invoke(this, EventArgs.Empty);
        }

        public void FireOnTafsilSelect()
        {
            // The Guid is read from the selector at the moment the event fires.
            TafsilSelected?.Invoke(GetTafsilGuid());
        }

        public void FireOnMoeinSelect()
        {
            MoeinSelected?.Invoke(GetMoeinGuid());
        }
        internal Task SelectTafsilAsync()
        {
            return _selector.SelectTafsilAsync();
        }
    }
}
