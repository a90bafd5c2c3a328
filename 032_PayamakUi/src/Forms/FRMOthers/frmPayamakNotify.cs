using System.Collections.Concurrent;
using System.Windows.Forms;
using FormCustom.Cache;

namespace PayamakUi.Forms.FRMOthers
{
    /// <summary>
    /// The SMS service's notice window, one per context: it tells the user that the SMS service is not connected.
    /// The service start-up (PayamakServiceContainter) hides it once its hub clients are in place.
    /// </summary>
    public class frmPayamakNotify : CacheBaseForm
    {
        private static readonly ConcurrentDictionary<string, frmPayamakNotify> _instances = new ConcurrentDictionary<string, frmPayamakNotify>();

        private frmPayamakNotify(string contextGuid) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("سرویس پیامک");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new System.Drawing.Size(300, 60);
            Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                Text = PacketParser.Utilities.GetTranslate("ارتباط با سرویس پیامک برقرار نیست")
            });
            FormClosed += (s, e) => _instances.TryRemove(ContextGuid, out _);
        }

        /// <summary>The notice window of the context, made at the first call (a closed one is made again).</summary>
        public static frmPayamakNotify GetInstance(string contextGuid)
        {
            var frm = _instances.GetOrAdd(contextGuid, c => new frmPayamakNotify(c));
            if (!frm.IsDisposed)
                return frm;
            _instances.TryRemove(contextGuid, out _);
            return _instances.GetOrAdd(contextGuid, c => new frmPayamakNotify(c));
        }
    }
}
