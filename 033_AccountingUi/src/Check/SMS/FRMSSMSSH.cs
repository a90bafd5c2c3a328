/*
 * A borderless form keeps the PardakhtCheckShBusiness list given to its constructor and offers two
 * buttons. Each button builds an SMS sender from that list and awaits SendAsync, the two differing
 * only in the boolean passed, then closes the form. Escape also closes it. Each handler logs
 * exceptions to the WebErrorLog singleton instead of rethrowing. Closing the form calls Dispose,
 * which the _isDisposed flag lets run only once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AccountingUi.Check.SMS
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMSSMSSH : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Set by Dispose in the designer part so that any later Dispose call returns early.
        /// </summary>
        private bool _isDisposed;
        private IEnumerable<EntityCache.Business.PardakhtCheckShBusiness> _listSh;

        /// <summary>
        /// Reports true once either the base form or the local flag counts as disposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        private void FRMSSMSSH_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so Escape reaches this handler even while a button has focus.
                if (e.KeyCode == Keys.Escape)
                    Close();
            }
            catch (Exception exception1)
            {
                PacketParser.Entities.WebErrorLog log = (PacketParser.Entities.WebErrorLog)PacketParser.Entities.WebErrorLog.Instance;
                log.StartLog(exception1, "", "FRMSSMSSH_KeyDown", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\SMS\\FRMSSMSSH.cs", 40);
            }
        }

        public FRMSSMSSH(string contextGuid, IEnumerable<EntityCache.Business.PardakhtCheckShBusiness> list) : base(contextGuid)
        {
            InitializeComponent();
            _listSh = list;
        }

        private async void BTNFori_Click(object sender, EventArgs e)
        {
            try
            {
                var uploader = new SMS(ContextGuid, _listSh);
                // Close is reached only if SendAsync finishes without throwing; on an exception
                // the error is logged and the form stays open. The handler is async void, so this
                // catch is the only place its errors are handled.
                await uploader.SendAsync(true, PacketParser.Entities.EnSystem.Accounting);
                Close();
            }
            catch (Exception exception1)
            {
                PacketParser.Entities.WebErrorLog log = (PacketParser.Entities.WebErrorLog)PacketParser.Entities.WebErrorLog.Instance;
                log.StartLog(exception1, "", "BTNFori_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\SMS\\FRMSSMSSH.cs", 49);
            }
        }

        private async void BTNZaman_Click(object sender, EventArgs e)
        {
            try
            {
                var uploader = new SMS(ContextGuid, _listSh);
                // Same path as the other button, but passes false to SendAsync.
                await uploader.SendAsync(false, PacketParser.Entities.EnSystem.Accounting);
                Close();
            }
            catch (Exception exception1)
            {
                PacketParser.Entities.WebErrorLog log = (PacketParser.Entities.WebErrorLog)PacketParser.Entities.WebErrorLog.Instance;
                log.StartLog(exception1, "", "BTNZaman_Click", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\SMS\\FRMSSMSSH.cs", 58);
            }
        }

        private void FRMSSMSSH_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Cleanup runs on close; the _isDisposed flag turns any repeated Dispose into a no-op.
            Dispose(true);
        }
    }
}
