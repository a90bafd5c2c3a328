/*
 * Shows at most one of three overlaid indicators (picBackUp, PanelBazsazi or PanelRecovery),
 * chosen by Type, and hides them all when Status is End. Both setters route through SetUi, so
 * whichever was set last decides what is visible.
 */
using System;
using System.Windows.Forms;
using Serilog;

namespace FormCustom.BackUp.UserControls
{
    public partial class UC_OperationStart : UserControl
    {
        private enOperationStartType _type;
        private enOperationStartStatus _status;

        public UC_OperationStart()
        {
            InitializeComponent();
        }

        public enOperationStartType Type
        {
            get => _type;
            set
            {
                // Setting Type reapplies visibility even after Status was End, so it brings an
                // indicator back without any Status change.
                _type = value;
                SetUi(_type);
            }
        }

        public enOperationStartStatus Status
        {
            get => _status;
            set
            {
                _status = value;
                // End hides everything but keeps _type, so any later non-End status restores that
                // type's indicator.
                if (_status == enOperationStartStatus.End)
                {
                    picBackUp.Visible = PanelRecovery.Visible = PanelBazsazi.Visible = false;
                    return;
                }
                SetUi(_type);
            }
        }

        private void SetUi(enOperationStartType type)
        {
            try
            {
                // A value matching no case leaves visibility unchanged, since there is no default
                // branch.
                switch (type)
                {
                    case enOperationStartType.BackUp:
                        PanelBazsazi.Visible = PanelRecovery.Visible = false;
                        picBackUp.Visible = true;
                        break;
                    case enOperationStartType.Bazsazi:
                        PanelRecovery.Visible = picBackUp.Visible = false;
                        PanelBazsazi.Visible = true;
                        break;
                    case enOperationStartType.Restore:
                        PanelBazsazi.Visible = picBackUp.Visible = false;
                        PanelRecovery.Visible = true;
                        break;
                    case enOperationStartType.None:
                        PanelBazsazi.Visible = picBackUp.Visible = PanelRecovery.Visible = false;
                        break;
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed and never reach the caller, so visibility may be
                // left half-updated.
                Log.Error(e, "");
            }
        }
    }
}
