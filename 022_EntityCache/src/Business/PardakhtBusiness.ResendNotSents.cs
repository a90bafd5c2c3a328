/*
 * Calls the resend routines of the Kol, Moein, Tafsil and Account businesses at the same time for
 * the current context, after a short pause, and logs any failure.
 */
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities;
using Serilog;
using EntityCache.Business.Core;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
namespace EntityCache.Business
{
    public partial class PardakhtBusiness : BaseSanadBusiness<PardakhtBusiness>, IPardakht
    {

        private async Task ResendNotSentsAsync(CancellationToken token)
        {
            try
            {
                ClsCache cache = ClsCache.GetCache(ContextGuid);

                // Returns early when no cache exists for this context or its buffer token is
                // already cancelled.
                if (cache is null || cache.BufferCancellationToken.IsCancellationRequested)
                {
                    return;
                }

                await Task.Delay(500);


                // All four calls start together, and the await ends only when every one has
                // finished. An exception from any of them is caught and logged below.
                _ = await Task.WhenAll(
                KolBusiness.ResendNotSents(ContextGuid, token, "", 5),
                MoeinBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
                TafsilBusiness.ResendNotSentsAsync(ContextGuid, token, "", 20),
                AccountBusiness.ResendNotSentsAsync(ContextGuid, EnSystem.View, token, "", 10)
                );
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
