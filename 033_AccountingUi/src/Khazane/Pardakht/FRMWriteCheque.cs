using System;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.Pardakht
{
    /// <summary>
    /// Writes (prints) a cheque through the cheque printer's window; for a deposit to the centre the payee is the
    /// company's title from the settings.
    /// </summary>
    public class FRMWriteCheque : CheckPrint.FrmCheckStyleSelector
    {
        public FRMWriteCheque(string contextGuid, ENPaymentMode mode) : base(contextGuid)
        {
            Mode = mode;
            Load += async (s, e) =>
            {
                try
                {
                    if (Mode != ENPaymentMode.PaymentMode_Deposit_Center)
                        return;
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    if (!IsDisposed && !string.IsNullOrEmpty(setting?.CompanyInfo?.CompanyTitle))
                        DarVajh = setting.CompanyInfo.CompanyTitle;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            };
        }

        public ENPaymentMode Mode { get; }
    }
}
