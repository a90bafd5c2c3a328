/*
 * Shows a drop-down of server send statuses inside a collapsible panel and exposes the chosen one
 * as a ServerStatusForClient. The constructor builds the designer controls, moves the combo's
 * panel into the collapsible panel's body, then fills the binding source the combo reads from. The
 * control's own size follows the panel on load and on each resize.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser;

namespace AccountingUi.Report.UC
{
    public partial class UCServerStatus : UserControl, IHasContext
    {
        bool _Enable;
        private string _contextGuid;

        /// <summary>
        /// Every enum value except Unknown is wrapped for display; the combo shows
        /// ServerStatusString and uses ServerStatus as its value.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                var list = new List<ServerStatusForDisplay>();
                foreach (ServerStatusForClient _en in Enum.GetValues(typeof(ServerStatusForClient)))
                {
                    if (_en == ServerStatusForClient.Unknown) continue;

                    list.Add(new ServerStatusForDisplay(_en));
                }
                ServerStatusBindingSource.DataSource = list;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public UCServerStatus()
        {
            try
            {
                InitializeComponent();
                UcMaliat1.MainPanel.Controls.Add(PanelPrice);
                // The designer placed PanelPrice at y 32 within this control; inside the panel
                // body it starts at 0.
                PanelPrice.Top = 0;
                FillCombo();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcMaliat1.Size;
        }

        public void UCPrice_Load(object sender, EventArgs e)
        {
            Size = UcMaliat1.Size;
        }

        public bool Enable
        {
            get => _Enable;
            set
            {
                _Enable = UcMaliat1.Expand;
                if (!_Enable)
                    UcMaliat1.HeaderText2 = "غیر فعال";
            }
        }

        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                _contextGuid = value;
                // The same value goes to the inner panel so both share one context.
                UcMaliat1.ContextGuid = ContextGuid;
            }
        }

        public ServerStatusForClient ServerStatus
        {
            get
            {
                if (IsDisposed) { return default; } // In some case, reading control in close will throw exception
                // The binding source's current item follows the combo selection; its enum value is
                // unwrapped.
                return ((ServerStatusForDisplay)ServerStatusBindingSource.Current).ServerStatus;
            }
            set
            {
                // Selects the entry whose ServerStatus equals the value, matched through the
                // combo's ValueMember.
                cmbStatus.SelectedValue = value;
            }
        }
    }


    /// <summary>
    /// Pairs a status with its display text so the combo can bind to both.
    /// </summary>
    public class ServerStatusForDisplay
    {
        public ServerStatusForClient ServerStatus { get; private set; }
        public string ServerStatusString => ServerStatus.GetDisplay();
        public ServerStatusForDisplay(ServerStatusForClient _st)
        {
            ServerStatus = _st;
        }

    }
}
