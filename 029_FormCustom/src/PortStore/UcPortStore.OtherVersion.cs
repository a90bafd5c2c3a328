/*
 * A picture-box control that opens a port-selection dialog when clicked, passing it the context
 * GUID, port type and font stored by Init. When the dialog returns OK, the control keeps the
 * chosen port and raises OnPortChanged with it. Exceptions in setup and in the click handler are
 * logged rather than thrown.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FormCustom.PortStore
{
    public partial class UcPortStore : UserControl, IHasContext
    {
        public string ContextGuid { get; private set; }
        public int Port { get; private set; }
        public System.Drawing.Font Font { get; private set; }
        public event Action<int> OnPortChanged;
        public EnPortType Type { get; private set; }

        /// <summary>
        /// Call this before the picture is clicked, because the click handler hands these stored
        /// values to the dialog.
        /// </summary>
        public void Init(string contextGuid, EnPortType type, System.Drawing.Font font)
        {
            try
            {
                ContextGuid = contextGuid;
                Font = font;

                Type = type;
                new ToolTip().SetToolTip(this.picPortStore, "راهنمای پورت ها");
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        public UcPortStore()
        {

            InitializeComponent();
            ControlUtilities.Transelate(this, null);

        }

        private async void picPortStore_Click(object sender, EventArgs e)
        {
            try
            {
                frmPortStore frm = new frmPortStore(ContextGuid, Type, Font);


                // Port is updated and the event is raised only on OK, so cancelling leaves the
                // previous port in place.
                if (await frm.ShowAsync(this.FindForm()) == DialogResult.OK)
                {
                    Port = frm.Port;
                    OnPortChanged?.Invoke(Port);
                }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }


    }
}
