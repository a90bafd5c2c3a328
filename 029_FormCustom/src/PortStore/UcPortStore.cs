/*
 * Shows a clickable help picture that lets the user pick a port. Init stores the context id, port
 * type and font, and a click opens frmPortStore with those values and awaits it. On OK the control
 * stores the chosen Port and raises OnPortChanged with it. Init should run before the first click
 * so the dialog gets these values.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace FormCustom.PortStore
{
    /// <summary>
    /// بخش تنظیم پورت ها
    /// </summary>
    public partial class UcPortStore : UserControl,IHasContext
    {
        #region IHasContext

        public string ContextGuid { private set; get; }

        #endregion

        public int Port { private set; get; }

        /// <summary>
        /// فونت کل فرم برای تخصیص به فرم فراخوانی
        /// </summary>
        public System.Drawing.Font Font { private set; get; }

        /// <summary>
        /// نوع پورتی که در حال تنظیم است
        /// </summary>
        public EnPortType Type { private set; get; }

        public void Init(string contextGuid, EnPortType type, System.Drawing.Font font)
        {
            try
            {
                this.ContextGuid = contextGuid;
                this.Font = font;
                this.Type = type;

                // A new ToolTip is created on every Init call and attached to the picture.
                ToolTip toolTip = new ToolTip();
                toolTip.SetToolTip(picPortStore, "راهنمای پورت ها");

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public UcPortStore()
        {
            InitializeComponent();
        }


        // رویداد تغییر پورت
        public event Action<int> OnPortChanged;



        private async void picPortStore_Click(object sender, EventArgs e)
        {
            try
            {
                frmPortStore frm = new frmPortStore(ContextGuid, this.Type,this.Font);
                var res = await frm.ShowAsync(this.FindForm());

                // Cancel or any other non-OK result leaves Port unchanged and raises no event.
                if (res != DialogResult.OK)
                    return;

                this.Port = frm.Port;

                this.OnPortChanged?.Invoke(this.Port);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
