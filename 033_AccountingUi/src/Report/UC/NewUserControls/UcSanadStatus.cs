/*
 * Wraps a collapsible filter panel holding two radio buttons that choose permanent or temporary
 * document status. Expanding or collapsing the panel runs one handler, which re-syncs the enabled
 * state and its caption from the panel's expand flag, resizes the control, then raises
 * OnExpandChanged.
 */
using System;
using PacketParser.Entities;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcSanadStatus : System.Windows.Forms.UserControl
    {
        public event Action OnExpandChanged;

        public SanadSt SanadStatus
        {
            get
            {
                // Temporary is returned whenever the permanent button is unchecked, including when
                // neither button is checked.
                return rbtnPermanent.Checked ? SanadSt.Permanent : SanadSt.Temporary;
            }
            set
            {
                if (value == SanadSt.Permanent) // دائم
                    rbtnPermanent.Checked = true;
                else
                    rbtnTemp.Checked = true;

            }
        }

        bool _enable = true;
        public bool Enable
        {
            get { return _enable; }
            set
            {
                // The assigned value is not used; the state follows the panel's expand flag, so
                // assigning Enable to itself just refreshes the caption.
                _enable = UcPane1.Expand;
                if (_enable)
                {
                    UcPane1.Title2 = "";
                }
                else
                {
                    UcPane1.Title2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        public UcSanadStatus()
        {
            try
            {
                InitializeComponent();
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 69;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            
        }

        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                // 69 matches the ExpandeHeight set in the constructor.
                if (UcPane1.Expand)
                    Height = 69;
                else
                    Height = 30;

                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
    }
}
