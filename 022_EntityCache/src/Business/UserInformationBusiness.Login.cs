/*
 * Turns a successful login response into stored user information. The response's user info is
 * mapped into a new business object for the context and saved. When asked to, and only if the save
 * reported no error, its account guid then becomes the context's current cashier. Failures,
 * including cancellation, are added to the returned result instead of being thrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class UserInformationBusiness
    {
        /// <summary>
        /// Stores the user information of a successful login. With updateAccount the user's
        /// cashier also becomes the current cashier of the context, as at start-up.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ProccessLoginResponse(string contextGuid, LoginResponseEventArgs loginResponse, CancellationToken token, bool updateAccount)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null response or missing user info returns the fresh result with nothing
                // added, so nothing is saved.
                if (loginResponse?.UserInfo == null)
                    return ret;
                var userInfo = await UserInformationMapper.Instance.MapAsync(contextGuid, loginResponse.UserInfo, new UserInformationBusiness(contextGuid), "", token);
                if (userInfo == null)
                    return ret;
                ret.AddReturnedValue(await userInfo.SaveAsync(token));
                // An empty account guid skips the cashier step.
                if (!ret.HasError && updateAccount && userInfo.UserAccGuid != Guid.Empty)
                    await CashierBusiness.SetCurrentCashierAsync(contextGuid, userInfo.UserAccGuid, token);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded without being logged.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
