using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Sell_.UC;
using AccountingUi.UC;
using FormCustom.Cache;
using Serilog;

namespace AccountingUi.Sell_.Forms
{
    /// <summary>
    /// The restaurant sale screen (فروش رستورانی): the sale control (UCFactor) filling the window, set to this context
    /// and the user's access before the window is shown (GetFactoryAsync). The control calls SetTextFocus to hand the
    /// focus back to the screen's first box.
    /// </summary>
    public class FRMSell : CacheBaseForm
    {
        private readonly UCFactor ucFactor1;

        public IMenuAccess Access { get; private set; }

        private FRMSell(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            Access = access;
            ucFactor1 = new UCFactor { Dock = DockStyle.Fill };
            Controls.Add(ucFactor1);
            ListFormParts.SetLook(this, "فروش", 1024, 680, centerParent: false);
            WindowState = FormWindowState.Maximized;
        }

        public static async Task<FRMSell> GetFactoryAsync(string contextGuid, IMenuAccess access)
        {
            var frm = new FRMSell(contextGuid, access);
            try
            {
                await frm.ucFactor1.SetContextGuidAsync(contextGuid, access, null);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return frm;
        }

        public void SetTextFocus() => ucFactor1.FocusName();
    }
}
