/*
 * Checks one context's tax service settings and, when they are complete, sends a login request
 * packet through that context's cache. Problems are reported in the returned ReturnedSaveFuncInfo
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Utilities;

namespace EntityCache.Business.Accounting.Tax
{
    public class TaxLoginBusiness
    {
        #region Properties
        public string ContextGuid { get; private set; }
        #endregion




        #region Constructor
        public TaxLoginBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion




        public async Task<ReturnedSaveFuncInfo> ConnectToTaxServiceAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // A missing setting or a disabled service returns at once with a single error; the
                // field checks below run only when the service is enabled.
                if (setting?.TaxService.TaxServiceEnable != true)
                {
                    return ret.AddError("Setting is Disable");
                }

                // All four fields are checked before returning, so the result lists every empty
                // one together.
                if (string.IsNullOrEmpty(setting.TaxService.URL))
                {
                    ret.AddError(PacketParser.Utilities.GetTranslate("مسیر پیش فرض سرور دارایی معتبر نمی باشد"));
                }

                if (string.IsNullOrEmpty(setting.TaxService.ClientId))
                {
                    ret.AddError(PacketParser.Utilities.GetTranslate("شناسه یکتای حافظه مالیاتی معتبر نمی باشد"));
                }

                if (string.IsNullOrEmpty(setting.TaxService.PrivateKey))
                {
                    ret.AddError(PacketParser.Utilities.GetTranslate("کلید خصوصی معتبر نمی باشد"));
                }

                if (string.IsNullOrEmpty(setting.TaxService.PublicKey))
                {
                    ret.AddError(PacketParser.Utilities.GetTranslate("کلید عمومی معتبر نمی باشد"));
                }

                if (ret.HasError) { return ret; }

                // The stored key strings are converted by PrivateKey and PublicKey before being
                // placed on the request, and the API version is fixed at "v1".
                var packet = PacketParser.Entities.WebTaxLogin.GenerateLoginRequest(new WebTaxLogin()
                {
                    ApiVersion = "v1",
                    BaseUrl = setting.TaxService.URL,
                    ClientId = setting.TaxService.ClientId,
                    PrivateKey = PacketParser.Utilities.PrivateKey(setting.TaxService.PrivateKey),
                    PublicKey = PacketParser.Utilities.PublicKey(setting.TaxService.PublicKey),
                    TokenType = setting.TaxService.TokenType
                });


                // Sent as a one-packet list with high priority. The method returns once SendData
                // completes, without reading any reply here.
                await ClsCache.GetCache(ContextGuid).SendData(new List<Packet>(1) { packet }, Priority.High);

            }
            catch (Exception exception)
            {
                // Exceptions are logged and added to the result instead of propagating to the
                // caller.
                WebErrorLog.Instance.StartLog(exception);
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

    }
}
